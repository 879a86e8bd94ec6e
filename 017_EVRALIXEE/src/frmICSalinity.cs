/*
 * Edits the salt module's initial salinity, either as one constant or as a field with one value
 * per cell and layer. SetControls copies the module's IC array into m_values and records its
 * starting average. Assign, From BC's and the download handler each replace m_values, set
 * m_fieldChanged and tick the spatially varying box. On OK, GetControls writes the flag, the
 * constant and m_values back to the module, clears ICStats, and turns restart reading off if the
 * average has moved. ShowICValue keeps the text box, label and Assign button in step with the
 * check box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    /// <summary>Represents the frmICSalinity class.</summary>
    public class frmICSalinity : frmBase
    {
        private Button btnCancel;
        private Button btnOK;
        private GroupBox groupBox2;
        private Button btnAssign;
        private TextBox txtAvg;
        private Label label22;
        private CheckBox chkSpatiallyVarying;
        private Button btnFromBCs;
        private ToolTip toolTipSalinity;
        /// <summary>The current model from which the input data is retrieved.</summary>
        private Model m_model;
        /// <summary>
        /// Working field indexed [cell][layer], LC cells by KC layers; SetControls leaves layers
        /// below each cell's KL-1 at 0.
        /// </summary>
        private float[][] m_values;
        /// <summary>
        /// Set by any handler that replaces m_values; GetControls recomputes IcConstant from the
        /// field average only when this is true.
        /// </summary>
        private bool m_fieldChanged;
        /// <summary>
        /// Constant used when the field is not spatially varying; every assignment in this class
        /// stores an absolute value.
        /// </summary>
        private float m_icConstant;
        /// <summary>
        /// Water-column average at load time, the baseline that ICSal_QAQCCheck compares against.
        /// </summary>
        private float OriginalAvgSalinity;
        /// <summary>
        /// Raised after OK with the click sender and null event args, once the module has been
        /// updated.
        /// </summary>
        private EventHandler OnRefreshData;
        private IContainer components;

        /// <summary>Initializes a new instance of the <see cref="frmICSalinity"/> class.</summary>
        public frmICSalinity()
        {
            InitializeComponent();
            Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        /// <summary>Initializes a new instance of the <see cref="frmICSalinity"/> class.</summary>
        /// <param name="model">The current model from which the input data is retrieved.</param>
        /// <param name="OnRefreshEventHandler">The OnRefreshEventHandler to use.</param>
        public frmICSalinity(Model model, System.EventHandler OnRefreshEventHandler)
            : this()
        {
            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
        }

        /// <summary>Sets the controls.</summary>
        /// <param name="model">The current model from which the input data is retrieved.</param>
        public void SetControls(Model model)
        {
            // Without a salt module, m_model stays null and the guarded methods below return
            // without doing anything.
            if (model == null || model.SaltModule == null) return;

            m_model = model;

            var coordsCount = m_model.Grid.LC;
            var layersCount = m_model.Grid.KC;

            var saltModule = m_model.SaltModule;
            InitialConditionsBase data = saltModule.ControlData.InitialConditions;

            // Adjust the dimensions of the array to match the cell count
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref saltModule.IC, 1, coordsCount, layersCount);

            m_values = new float[coordsCount][];
            for (int i = 0; i < coordsCount; i++)
            {
                m_values[i] = new float[layersCount];
                // Copying starts at layer KL-1 of each cell, and earlier layers keep 0; with KC=5
                // and KL=3, only layers 2 to 4 are read.
                for (int j = m_model.Grid.Cells[i].KL - 1; j < layersCount; j++)
                    m_values[i][j] = saltModule.IC[0][i][j];
            }

            // Element 0 of the WCAverage result is the average kept for the later restart check.
            OriginalAvgSalinity = saltModule.WCAverage(m_values, -1, null, null, false)[0];

            chkSpatiallyVarying.Checked = data.Icflag > 0;
            m_icConstant = data.IcConstant;

            ShowICValue();
        }

        private void ShowICValue()
        {
            if (m_model == null || m_model.SaltModule == null) return;

            // In spatial mode the box shows the field average, otherwise the constant, both with
            // three decimals (35 shows as "35.000").
            if (chkSpatiallyVarying.Checked)
            {
                var avgWcSalinity = m_model.SaltModule.WCAverage(m_values, -1, null, null, false);
                txtAvg.Text = string.Format("{0:F3}", avgWcSalinity[0]);
            }
            else
            {
                txtAvg.Text = string.Format("{0:F3}", m_icConstant);
            }

            // The text box can be edited only in constant mode, and Assign works only in spatial
            // mode.
            txtAvg.Enabled = !chkSpatiallyVarying.Checked;
            btnAssign.Enabled = chkSpatiallyVarying.Checked;

            label22.Text = (!chkSpatiallyVarying.Checked)
                ? "Constant Salinity (ppt):"
                : "Average Salinity (ppt):";
        }

        private void chkSpatiallyVarying_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_model == null || m_model.SaltModule == null) return;

            // Turning spatial mode on saves the typed constant, so switching back restores it;
            // "-12.5" is kept as 12.5. Text that does not parse leaves the old constant.
            if (chkSpatiallyVarying.Checked)
            {
                // Check if we have a valid salinity
                var tempC = 0f;
                if (float.TryParse(txtAvg.Text, out tempC))
                    m_icConstant = System.Math.Abs(tempC);
            }
            else
            {
                // Turning spatial mode off with no constant seeds it from the absolute field
                // average, so the box does not show 0.
                if (m_icConstant == 0)
                {
                    var avgWcSalinity = m_model.SaltModule.WCAverage(m_values, -1, null, null, false);
                    m_icConstant = System.Math.Abs(avgWcSalinity[0]);
                }
            }

            ShowICValue();
        }

        /// <summary>Retrieves the current Initial Conditions for Salinity</summary>
        public void GetControls()
        {
            if (m_model == null || m_model.SaltModule == null) return;
            var salinityParam = m_model.SaltModule;
            InitialConditionsBase data = salinityParam.ControlData.InitialConditions;

            // Icflag is 1 for a spatially varying field and 0 for a constant.
            data.Icflag = chkSpatiallyVarying.Checked ? 1 : 0;

            if (chkSpatiallyVarying.Checked)
            {
                // Spatially-varying IC -> Set to a constant for the average salinity
                if (m_fieldChanged)
                    data.IcConstant = System.Math.Abs(salinityParam.WCAverage(m_values, -1, null, null, false)[0]);
            }
            else
            {
                // Constant IC -> Apply the current constant to the grid
                var wcAverage = 0f;
                // Text that does not parse falls back to the last m_icConstant.
                if (float.TryParse(txtAvg.Text, out wcAverage))
                    m_icConstant = System.Math.Abs(wcAverage);

                data.IcConstant = m_icConstant;

                // In constant mode the working field is overwritten with the constant for all KC
                // layers before it is stored.
                salinityParam.SetConstantIC(ref m_values, m_model.Grid.KC, data.IcConstant);
            }

            // Wraps the field in a one-element outer array, the same [1][LC][KC] shape SetControls
            // resized IC to.
            salinityParam.IC = new[] { m_values };
            salinityParam.ICStats = null;

            ShowICValue();
            // Checks the average of the saved field against the average at load.
            ICSal_QAQCCheck(salinityParam.WCAverage(m_values, -1, null, null, false)[0]);
        }

        void btnOK_Click(object sender, System.EventArgs e)
        {
            // The OK button's DialogResult closes the form after this handler, so the module is
            // updated first; Cancel skips GetControls and discards edits.
            GetControls();

            // Raise our OnRefreshData event
            if (OnRefreshData != null)
                OnRefreshData(sender, null);
        }

        private void btnAssign_Click(object sender, System.EventArgs e)
        {
            // The layer interpolation dialog starts from the current field, and its Results
            // replace m_values only on OK.
            var form = new frmInterpLayer(m_model.Grid, m_values);
            form.Text = "" + Constants.InterpolationFormTitle + ": Salinity";

            this.SetControlCenter(form);

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                m_values = form.Results;
                m_fieldChanged = true;
                // If the box was unchecked, setting it fires CheckedChanged, which saves the typed
                // constant before the average is shown.
                chkSpatiallyVarying.Checked = true;
                ShowICValue();
            }
        }

        // Checks salinity changes relative to restart files in use.
        private void ICSal_QAQCCheck(float AvgSalinity)
        {
            // Applies only when restart reading is on and the salt restart flag is positive. The
            // tolerance is 0.0001 ppt, so going from 30.0 to 30.00005 gives no warning.
            if (m_model.JsonInputData.RunControl.RestartOptions.Read &&
               (m_model.SaltModule.ControlData.Restart.InFlag > 0) &&
               (System.Math.Abs(AvgSalinity - OriginalAvgSalinity) > 0.0001))
            {
                DialogService.Show("You have changed the salinity but the model uses a restart file. Disabling Restart", EE_Config.ApplicationName());
                // Disable restart files
                m_model.JsonInputData.RunControl.RestartOptions.Read = false;
                m_model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = false;
                m_model.JsonInputData.RunControl.RestartOptions.Continuation = false;
            }
        }

        private void frmICSalinity_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmICSalinity_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // set sender
            var ctrl = sender as Control;

            CommonLib.ShowHelp(this);
            // Marks the help request as handled so it does not go on to parent controls.
            hlpevent.Handled = true;
        }

        private void btnDownload_Click(object sender, System.EventArgs e)
        {
            var coordsCount = m_model.Grid.LC;
            var layersCount = m_model.Grid.KC;
            var remoteData = new float[1][];
            remoteData[0] = new float[coordsCount];
            // Each cell is depth-averaged over layers KL-1 to KC-1; with KC=4, KL=2 and layers 1
            // to 3 at 10, 12 and 14, the cell gets 36/3 = 12.
            for (int i = 0; i < coordsCount; i++)
            {
                var kStart = m_model.Grid.Cells[i].KL - 1;
                var val = 0f;
                for (int k = kStart; k < layersCount; k++)
                    val += m_values[i][k];
                remoteData[0][i] = val / (float)(layersCount - kStart); // get the average conc value.
            }
            var todayDate = m_model.JsonInputData.RunControl.Timing.DateBegin;
            // The model begin date is passed as both the start and the end of the request.
            // remoteData is passed by ref, one value per cell.
            var downloaded = EVRALIX.GetOnlineData.DownloadData(this, m_model, ref remoteData, FileNames.Salinity, TimeOption.ParamStartTime, todayDate, todayDate);
            if (downloaded)
            {
                // Convert to 3D data
                m_values = new float[coordsCount][];
                // Each downloaded cell value is copied to every layer, including layers below
                // KL-1.
                for (int x = 0; x < coordsCount; x++)
                {
                    m_values[x] = new float[layersCount];
                    for (int l = 0; l < layersCount; l++)
                        m_values[x][l] = remoteData[0][x];
                }

                m_fieldChanged = true;
                chkSpatiallyVarying.Checked = true;
                ShowICValue();
                LimitedLogger.Log("Complete downloading salinity!");
            }
        }

        private void btnFromBCs_Click(object sender, System.EventArgs e)
        {
            double targetTimeStep = m_model.JsonInputData.RunControl.Timing.StartTime;
            int layersCount = m_model.Grid.KC;
            List<double> coordsX = new List<double>();
            List<double> coordsY = new List<double>();
            // One list per layer; entry n of every list belongs to the point at coordsX[n] and
            // coordsY[n].
            var coordsValues = new List<float>[layersCount];
            for (int le = 0; le < layersCount; le++)
                coordsValues[le] = new List<float>();

            #region point source boundaries fetching data
            foreach (var bcPtSource in m_model.BoundaryConditionRepository.BcGroupPointSource)
            {
                foreach (var cellBC in bcPtSource.Cells)
                {
                    var ptSrcCell = m_model.Grid.Cell(cellBC.Options.column_idx, cellBC.Options.row_idx);
                    if (ptSrcCell == null)
                        continue;

                    // The series index is 1-based into SSER; 0 or an index beyond the count falls
                    // through to the constant concentration.
                    var tsIndex = cellBC.Group.Options.SeriesIndices[SeriesKey.Salinity];
                    bool valid = false;
                    if (tsIndex > 0 && tsIndex <= m_model.SSER.Count)
                    {
                        double[] concs = ((DataSeries)m_model.SSER[tsIndex - 1]).Interpolate(targetTimeStep, 0);
                        // A series counts only if interpolation at the start time gives exactly KC
                        // values.
                        valid = concs != null && concs.Length == layersCount; // Vol. variable series;
                        if (valid)
                        {
                            for (int le = 0; le < layersCount; le++)
                                coordsValues[le].Add((float)concs[le]);
                        }
                    }
                    if (!valid)
                    {
                        // The fallback uses the same constant in every layer, so each found cell
                        // adds a full set of values and the lists stay the same length.
                        var conc = cellBC.Group.Options.ConstantConcentration.Salinity;
                        for (int le = 0; le < layersCount; le++)
                            coordsValues[le].Add(conc);
                        valid = true;
                    }
                    if (valid)
                    {
                        coordsX.Add(ptSrcCell.Xc);
                        coordsY.Add(ptSrcCell.Yc);
                    }
                }
            }
            #endregion

            #region OBC level/pipe boundaries

            foreach (var bcOpen in m_model.BoundaryConditionRepository.BcGroupLevel)
            {
                foreach (var cellBC in bcOpen.Cells)
                {
                    var openBCCell = m_model.Grid.Cell(cellBC.Options.column_idx, cellBC.Options.row_idx);
                    if (openBCCell == null)
                        continue;
                    var tsIndex = cellBC.Group.Options.SeriesIndices[SeriesKey.Salinity];
                    bool valid = false;
                    if (tsIndex > 0 && tsIndex <= m_model.SSER.Count)
                    {
                        double[] concs = ((DataSeries)m_model.SSER[tsIndex - 1]).Interpolate(targetTimeStep, 0);
                        valid = concs != null && concs.Length == layersCount;
                        if (valid)
                        {
                            for (int le = 0; le < layersCount; le++)
                                coordsValues[le].Add((float)concs[le]);
                        }
                    }
                    // Layers below KL-1 stay NaN, and the save step drops them. Each layer above
                    // is a linear blend of the two constants at the layer midpoint zMid. If DZCK
                    // gives 0.5 for each of two layers and the constants are 10 and 30, zMid is
                    // 0.25 then 0.75, giving 0.75*10+0.25*30 = 15 and 0.25*10+0.75*30 = 25.
                    if (!valid)
                    {
                        //Open boundary has multi-layer contib
                        //Assign surface, interface concs for bottom layer
                        var concs = new float[layersCount];
                        for (int le = 0; le < layersCount; le++)
                            concs[le] = float.NaN;
                        TimeConstantConcentrations surfConc = cellBC.Group.Options.ConstantConcentration;
                        TimeConstantConcentrations interfaceConc = cellBC.Group.Options.BottomConcentration;
                        int Targetedlayer = openBCCell.KL - 1;
                        // nSeg is the zero-based form of the cell ID that DZCK takes.
                        int nSeg = openBCCell.ID - 1;//1+ seg
                        double zBot = 0;
                        for (int le = Targetedlayer; le < layersCount; le++)
                        {
                            var dzLayer = m_model.Grid.DZCK(nSeg, le);
                            var zMid = zBot + 0.5 * dzLayer;
                            zBot += dzLayer;
                            concs[le] = (float)((1 - zMid) * surfConc.Salinity + zMid * interfaceConc.Salinity);

                        }
                        for (int le = 0; le < layersCount; le++)
                            coordsValues[le].Add(concs[le]);
                        valid = true;
                    }
                    if (valid)
                    {
                        coordsX.Add(openBCCell.Xc);
                        coordsY.Add(openBCCell.Yc);
                    }
                }
            }
            #endregion
            // One point per boundary cell found on the grid; cells with no grid match were skipped
            // above.
            int coordsCount = coordsX.Count;
            var frmInterp = new frmInterpIC("Interpolate Salinity", coordsCount);
            if (frmInterp.ShowDialog() == DialogResult.OK)
            {
                var xdata = coordsX.ToArray();
                var ydata = coordsY.ToArray();
                var zdata = new float[layersCount][];
                for (int le = 0; le < layersCount; le++)
                    zdata[le] = coordsValues[le].ToArray();
                var rst = "";
                // Every grid cell and layer is interpolated from that layer's sample points using
                // the chosen power and neighbour count. The cell's current value is also passed
                // in.
                if (frmInterp.ToInterp)
                {
                    double power = frmInterp.Power;
                    int numBreak = frmInterp.Neighbours;
                    for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                    {
                        var grid = m_model.Grid.Cells[i];
                        for (int l = 0; l < layersCount; l++)
                            m_values[i][l] = Interpolation2D.Interpolate_XYZ(grid.Xc, grid.Yc, xdata, ydata, zdata[l], m_values[i][l], power, numBreak);
                    }
                    //Update IC field                
                    //Apply to Spatially-varying IC                
                    m_fieldChanged = true;
                    // Forces spatial mode so the interpolated field is what GetControls stores.
                    chkSpatiallyVarying.Checked = true;
                    ShowICValue();
                    LimitedLogger.Log("Complete interpolating IC salinity!");
                    rst += "interpolated sucessfully from boundary data series\n";
                }
                // Writes one "x y value" line per point and layer, omitting NaN entries. The file
                // name, not its folder, is lower-cased before writing.
                if (frmInterp.ToSave && !string.IsNullOrEmpty(frmInterp.FileName))
                {
                    using (var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(frmInterp.FileName), Path.GetFileName(frmInterp.FileName).ToLower())))
                    {
                        for (var i = 0; i < coordsCount; i++)
                        {
                            for (int l = 0; l < layersCount; l++)
                                if (!float.IsNaN(zdata[l][i]))
                                    sw.WriteLine("{0:f3} {1:f3} {2:f3}", xdata[i], ydata[i], zdata[l][i]);
                        }
                    }
                    // The message joins the interpolation and save outcomes, for example
                    // "interpolated ... and saved to file" followed by the path.
                    rst += (frmInterp.ToInterp ? "and " : "") + "saved to file \n" + frmInterp.FileName;
                }
                // A message is shown only if at least one of interpolation or saving was done.
                if (!string.IsNullOrEmpty(rst))
                    DialogService.Show("Initial Condition of Salinity has been\n" + rst);
            }
        }

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns the tooltip component.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the dialog layout. OK and Cancel carry DialogResult values, and the OK, Assign,
        /// From BC's, check box and help events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnFromBCs = new System.Windows.Forms.Button();
            this.chkSpatiallyVarying = new System.Windows.Forms.CheckBox();
            this.btnAssign = new System.Windows.Forms.Button();
            this.txtAvg = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.toolTipSalinity = new ToolTip(this.components);
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(358, 128);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 26);
            this.btnCancel.TabIndex = 35;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(264, 128);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 26);
            this.btnOK.TabIndex = 34;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnFromBCs);
            this.groupBox2.Controls.Add(this.chkSpatiallyVarying);
            this.groupBox2.Controls.Add(this.btnAssign);
            this.groupBox2.Controls.Add(this.txtAvg);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Location = new System.Drawing.Point(10, 10);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.groupBox2.Size = new System.Drawing.Size(447, 108);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // btnFromBCs
            // 
            this.btnFromBCs.Location = new System.Drawing.Point(254, 68);
            this.btnFromBCs.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.btnFromBCs.Name = "btnFromBCs";
            this.btnFromBCs.Size = new System.Drawing.Size(87, 26);
            this.btnFromBCs.TabIndex = 5;
            this.btnFromBCs.Text = "From BC's";
            this.btnFromBCs.UseVisualStyleBackColor = true;
            this.btnFromBCs.Click += new System.EventHandler(this.btnFromBCs_Click);
            // 
            // chkSpatiallyVarying
            // 
            this.chkSpatiallyVarying.AutoSize = true;
            this.chkSpatiallyVarying.Location = new System.Drawing.Point(11, 8);
            this.chkSpatiallyVarying.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.chkSpatiallyVarying.Name = "chkUseIC";
            this.chkSpatiallyVarying.Size = new System.Drawing.Size(227, 19);
            this.chkSpatiallyVarying.TabIndex = 1;
            this.chkSpatiallyVarying.Text = "Use Spatially Varying Initial Conditions";
            this.toolTipSalinity.SetToolTip(this.chkSpatiallyVarying, "Use SALT.INP");
            this.chkSpatiallyVarying.UseVisualStyleBackColor = true;
            this.chkSpatiallyVarying.CheckedChanged += new System.EventHandler(this.chkSpatiallyVarying_CheckedChanged);
            // 
            // btnAssign
            // 
            this.btnAssign.Location = new System.Drawing.Point(348, 37);
            this.btnAssign.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(87, 26);
            this.btnAssign.TabIndex = 4;
            this.btnAssign.Text = "Assign";
            this.btnAssign.UseVisualStyleBackColor = true;
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // txtAvg
            // 
            this.txtAvg.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtAvg.Location = new System.Drawing.Point(254, 38);
            this.txtAvg.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.txtAvg.Name = "txtAvg";
            this.txtAvg.Size = new System.Drawing.Size(87, 23);
            this.txtAvg.TabIndex = 3;
            this.txtAvg.Text = "0";
            this.txtAvg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipSalinity.SetToolTip(this.txtAvg, "Constant IC value, or the average of the IC field when spatially varying");
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(6, 38);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(241, 23);
            this.label22.TabIndex = 2;
            this.label22.Text = "Constant/Average Salinity (ppt):";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmICSalinity
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(471, 165);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmICSalinity";
            this.Tag = "240255316";
            this.Text = "Initial Water Column Salinity Concentrations";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmICSalinity_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmICSalinity_HelpRequested);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
