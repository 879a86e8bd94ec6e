/*
 * Lets the user set a model's starting water level for each grid cell, either as water surface
 * elevations or as water depths. SetControls loads both per-cell arrays from the model. The Assign
 * Elevation, Assign Depth, download and From BC's actions each replace one array and set a flag
 * saying which kind was chosen last. OK calls GetControls, which writes only the chosen array back
 * into the cells as clamped depths, stores HMIN, and then raises the refresh handler. Elevation
 * changes also run a check that can rewrite the time step count and switch off restart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public class frmIC_Depth : EVRALIX.Common.frmBase
    {
        private Button btnCancel;
        private Button btnOK;
        private GroupBox groupBox1;
        private TextBox txtOffset;
        private Label label2;
        private TextBox txtScale;
        private Label label1;

        private EVRALIX.EFDC.Model m_model;

        /// <summary>
        /// Working per-cell arrays in Grid.Cells order; later loops index cells with these arrays,
        /// so the lengths are expected to match.
        /// </summary>
        private float[] m_values_elev;
        private float[] m_values_depth;
        /// <summary>
        /// Raised after OK with the clicked button as sender and null event data.
        /// </summary>
        private EventHandler OnRefreshData;
        private GroupBox groupBox2;
        private TextBox txtMinDepth;
        private Label label3;
        private Button btnAssignElevation;
        private TextBox txtAvgLevel;
        private Label label22;
        private Button btnAssignDepth;
        private TextBox txtMinimumHeight;
        private Label label4;
        private Button btnDownload;
        /// <summary>
        /// Wet-cell average elevation taken at load; Elevation_QAQCCheck compares new averages
        /// against it to decide whether to turn off restart.
        /// </summary>
        private float OriginalAvgLevel;
        private ToolTip toolTip1;
        private IContainer components;
        /// <summary>
        /// Starts true, so pressing OK without assigning anything rewrites cell depths from the
        /// elevations loaded in SetControls.
        /// </summary>
        private bool isAssignElevation = true;
        private Button btnFromBCs;

        public frmIC_Depth()
        {
            InitializeComponent();

            //Changes the entry form icon to match with the application icon
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        public frmIC_Depth
        (
              EVRALIX.EFDC.Model model          //The model for this module
            , EventHandler OnRefreshEventHandler    // time series on form request data refersh
        )
            : this()
        {
            // Runs after the chained default constructor, so the text boxes it fills already
            // exist.
            SetControls(model);
            this.OnRefreshData = OnRefreshEventHandler;
        }

        public void SetControls(EVRALIX.EFDC.Model model)
        {
            // With no model the form keeps its designer defaults, and GetControls writes nothing.
            if (model == null)
                return;
            m_model = model;

            // Both boxes show HMIN; txtMinDepth is disabled in the designer, so its only effect is
            // as the clamp that GetControls parses.
            this.txtMinDepth.Text = m_model.HydroModule.HMIN.ToString("F3");

            m_values_elev = m_model.Grid.SurfaceElevation;
            m_values_depth = m_model.Results.GetWaterDepth(0, 0, null, false, false);
            OriginalAvgLevel = AVGArrays(m_values_elev);

            this.txtMinimumHeight.Text = m_model.HydroModule.HMIN.ToString("F3");

            this.txtAvgLevel.Text = string.Format("{0:F3}", OriginalAvgLevel);
        }

        public void GetControls()
        {
            if (m_model != null)
            {
                //HS
                int ncells = m_values_elev.Length;
                float depth;
                float minDepth = 0.001f;
                if (isAssignElevation)
                {
                    // float.TryParse sets minDepth to 0 when the text does not parse, which
                    // replaces the 0.001 default.
                    float.TryParse(this.txtMinDepth.Text, out minDepth);
                    for (int i = 0; i < ncells; i++)
                    {
                        EVRALIX.EFDC.Cell cell = m_model.Grid.Cells[i];
                        // Depth is elevation minus bed elevation, e.g. 2.5 - 1.0 = 1.5; with
                        // elevation 0.8 over a bed at 1.0 the result is -0.2, which the clamp
                        // lifts to minDepth.
                        depth = m_values_elev[i] - cell.BELV;
                        if (depth < minDepth)
                            depth = minDepth;
                        cell.Depth = depth; //will change surface elevation
                    }
                }
                else
                {
                    // The depth branch never reads the text box, so its clamp stays at 0.001.
                    int ncell = m_values_depth.Length;
                    float avgLevel = 0;
                    for (int i = 0; i < ncell; i++)
                    {
                        depth = m_values_depth[i];
                        if (depth < minDepth)
                            depth = minDepth;

                        m_model.Grid.Cells[i].Depth = depth;
                        avgLevel += m_model.Grid.Cells[i].SurfaceElevation;
                    }
                }

                // The current HMIN is passed as the fallback value for the minimum height text.
                m_model.HydroModule.HMIN = Utilities.ParseDblSafe(this.txtMinimumHeight.Text, m_model.HydroModule.HMIN);
            }
        }

        /// <summary>
        /// Averages only cells whose depth in m_values_depth exceeds HOFF, whichever array is
        /// passed; e.g. values 1,2,3 with depths 0.5,0,0.5 and HOFF 0.1 give (1+3)/2 = 2. With no
        /// qualifying cell, 0f/0 yields NaN.
        /// </summary>
        private float AVGArrays(float[] value)
        {
            double avg = 0;
            int count = 0;
            for (int i = 0; i < value.Length; i++)
            {
                if (m_values_depth[i] > m_model.HOFF)
                {
                    avg += value[i];
                    count++;
                }
            }
            return (float)avg / count;
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the dialog closes after this handler returns.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetControls();

            if (OnRefreshData != null)
                OnRefreshData(sender, null);
        }

        private void btnAssignElevation_Click(object sender, EventArgs e)
        {
            // The interpolation dialog starts from the current elevations; only an OK result
            // replaces them.
            var frmInterp = new frmInterp2D(m_model.Grid, m_values_elev);
            frmInterp.Text = $"{Constants.InterpolationFormTitle}: {"Water Surface Elevations"}";
            Utilities.SetControlCenter(this, frmInterp);
            if (frmInterp.ShowDialog(this) == DialogResult.OK)
            {
                m_values_elev = frmInterp.Results;
                float avgLevel = AVGArrays(m_values_elev);
                this.txtAvgLevel.Text = string.Format("{0:F3}", avgLevel);
                isAssignElevation = true;
                // The check compares the new average against the average taken at load.
                Elevation_QAQCCheck(avgLevel);
            }
        }

        private void btnAssignDepth_Click(object sender, EventArgs e)
        {
            var frmInterp = new frmInterp2D(m_model.Grid, m_values_depth);
            frmInterp.Text = $"{Constants.InterpolationFormTitle}: {"Water Depth"}";
            Utilities.SetControlCenter(this, frmInterp);
            if (frmInterp.ShowDialog(this) == DialogResult.OK)
            {
                isAssignElevation = false;

                m_values_depth = frmInterp.Results;
                int ncell = m_values_depth.Length;
                //HS
                float minDepth = 0.001f;
                float.TryParse(this.txtMinDepth.Text, out minDepth);
                // This figure is a plain mean of all depths with no wet mask, e.g. depths 1,2,3
                // show 2.000 in the Average Level box.
                float avgLevel = 0;
                for (int i = 0; i < ncell; i++)
                {
                    avgLevel += m_values_depth[i];
                }
                this.txtAvgLevel.Text = string.Format("{0:F3}", avgLevel / ncell);
            }
        }

        /// <summary>
        /// Prior to assigning, check to see if Restart or Delta T need to be selected.
        /// </summary>
        /// <param name="AvgLevel"></param>
        private void Elevation_QAQCCheck(float AvgLevel)
        {
            //Recommend Delta T assigned
            if (m_model.Timing.NTSPTC >= 86.3999 && m_model.Timing.NTSPTC <= 86.4001)
            {
                // The replacement is CFL_Min truncated to an int, and the new value is shown to
                // the user.
                m_model.Timing.NTSPTC = (int)m_model.Grid.CFL_Min;
                DialogService.Show($"Initial Estimate of Delta T = {m_model.Timing.NTSPTC}", EE_Config.ApplicationName());
            }

            //Check to see that the Elevation value isn't recommending the restart parameters be kept
            //If elevation average has changed disable the restart turned on
            if (m_model.Restart.ISRESTI > 0 && Math.Abs(OriginalAvgLevel - AvgLevel) > 0.0001)
            {
                // Both restart settings are zeroed, and the model keeps them even if the dialog is
                // later cancelled.
                DialogService.Show("You have changed the water surface elevation but the model uses a restart file. Disabling Restart", EE_Config.ApplicationName());
                m_model.Restart.ISRESTI = 0;
                m_model.Restart.ICONTINUE = 0;
            }
        }

        private void frmIC_Depth_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmIC_Depth_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking the request handled stops WinForms passing it on to parent controls.
            hlpevent.Handled = true;
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // DownloadData receives one row seeded with a copy of the current elevations, so those
            // values remain if it returns false; the same begin date is passed as both the start
            // and the end.
            float[][] results = new float[1][];
            results[0] = new float[m_values_elev.Length];
            System.Array.Copy(m_values_elev, results[0], m_values_elev.Length);

            DateTime beginDate = m_model.Timing.DateBegin;
            if (GetOnlineData.DownloadData(this, m_model, ref results, FileNames.WaterLevel, TimeOption.TimeSeries, beginDate, beginDate))
            {
                m_values_elev = results[0];
                isAssignElevation = true;
                // The box shows an unmasked mean over all cells, while the check below uses the
                // wet-cell average from AVGArrays, so the two numbers can differ.
                this.txtAvgLevel.Text = string.Format("{0:F3}", m_values_elev.Average());

                Console.WriteLine("Complete downloading water surface elevation!");

                Elevation_QAQCCheck(AVGArrays(m_values_elev));
            }
        }

        private void btnFromBCs_Click(object sender, EventArgs e)
        {
            double tbegin = m_model.Timing.TBEGIN;
            int ksc = m_model.Grid.KC;

            List<double> lnghs = new List<double>();
            List<double> lats = new List<double>();
            List<float> values1 = new List<float>();
            // Collects one point per level boundary cell: the cell centre and its series value
            // interpolated at TBEGIN.
            foreach (BoundaryGroup group in m_model.BcGroupLevel)
            {
                foreach (BcLevelCell bcCell in group.Cells)
                {
                    // Cells outside the grid are skipped.
                    Cell cell = m_model.Grid.Cell(bcCell.IBBC, bcCell.JBBC);
                    if (cell == null)
                        continue;

                    // Only the first series index is used; it is 1-based, so values outside
                    // 1..PSER.Count are skipped and a valid id is reduced by one for the lookup.
                    int seriesId = bcCell.NPSER[0];
                    if (seriesId <= 0 || seriesId > m_model.PSER.Count)
                        continue;

                    double[] elevs = ((EFDC_DataSeries)m_model.PSER[seriesId - 1]).Interpolate(tbegin, 0);
                    lnghs.Add(cell.Xc);
                    lats.Add(cell.Yc);
                    values1.Add((float)elevs[0]);
                }
            }
            int n = lnghs.Count;
            // The dialog is told how many boundary points were found.
            var frmInterp = new frmInterpIC("Interpolate Water Surface Elevation", n);
            if (frmInterp.ShowDialog() == DialogResult.OK)
            {
                double[] lghs = lnghs.ToArray();
                double[] lts = lats.ToArray();
                float[] ss = values1.ToArray();
                string res = "";
                if (frmInterp.ToInterp)
                {
                    double power = frmInterp.Power;
                    int neighbors = frmInterp.Neighbours;
                    for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                    {
                        Cell cell = m_model.Grid.Cells[i];
                        // Each cell's current elevation is passed as the default value to
                        // Interpolate_XYZ, together with the chosen power and neighbour count.
                        float defaultvalue = m_values_elev==null?0:m_values_elev[i];
                        m_values_elev[i] = Interpolation2D.Interpolate_XYZ(
                            cell.Xc, cell.Yc, lghs, lts, ss, defaultvalue, power, neighbors);
                    }
                    isAssignElevation = true;
                    this.txtAvgLevel.Text = string.Format("{0:F3}", m_values_elev.Average());

                    Console.WriteLine("Complete interpolating IC for water surface elevation!");
                    Elevation_QAQCCheck(AVGArrays(m_values_elev));
                    res += "interpolated sucessfully from boundary data series\n";
                }

                // Saving is independent of interpolation and writes one "x y value" line per point
                // with three decimals.
                if (frmInterp.ToSave && !string.IsNullOrEmpty(frmInterp.FileName))
                {
                    using (StreamWriter sw = new StreamWriter(frmInterp.FileName))
                    {
                        for (int i = 0; i < n; i++)
                            sw.WriteLine("{0:f3} {1:f3} {2:f3}", lghs[i], lts[i], ss[i]);
                    }
                    // When both options run, the text reads "interpolated sucessfully from
                    // boundary data series", then "and saved to file", then the path.
                    res += (frmInterp.ToInterp ? "and " : "") + "saved to file \n" + frmInterp.FileName;
                }
                // If neither option was chosen, no message is shown.
                if (!string.IsNullOrEmpty(res))
                {
                    DialogService.Show($"Initial Condition of Water Surface Elevation has been\n" + res);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it releases the tooltip too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel closes through its DialogResult without calling GetControls, so cell depths stay
        /// as they were; Timing and Restart changes made by Elevation_QAQCCheck are not undone. The
        /// scale and offset boxes are disabled and never read by this form.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btnCancel = new Button();
            btnOK = new Button();
            groupBox1 = new GroupBox();
            txtMinimumHeight = new TextBox();
            label4 = new Label();
            txtOffset = new TextBox();
            label2 = new Label();
            txtScale = new TextBox();
            label1 = new Label();
            groupBox2 = new GroupBox();
            btnFromBCs = new Button();
            btnAssignDepth = new Button();
            txtMinDepth = new TextBox();
            label3 = new Label();
            btnAssignElevation = new Button();
            txtAvgLevel = new TextBox();
            label22 = new Label();
            toolTip1 = new ToolTip(components);
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(373, 238);
            btnCancel.Margin = new Padding(3, 4, 3, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(87, 26);
            btnCancel.TabIndex = 36;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(245, 238);
            btnOK.Margin = new Padding(3, 4, 3, 4);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(87, 26);
            btnOK.TabIndex = 35;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(txtMinimumHeight);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(txtOffset);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(txtScale);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new Point(14, 116);
            groupBox1.Margin = new Padding(3, 4, 3, 4);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(3, 4, 3, 4);
            groupBox1.Size = new Size(530, 114);
            groupBox1.TabIndex = 34;
            groupBox1.TabStop = false;
            groupBox1.Text = "Adjustment (Legacy)";
            // 
            // txtMinimumHeight
            // 
            txtMinimumHeight.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtMinimumHeight.Location = new Point(170, 22);
            txtMinimumHeight.Margin = new Padding(3, 4, 3, 4);
            txtMinimumHeight.Name = "txtMinimumHeight";
            txtMinimumHeight.Size = new Size(88, 23);
            txtMinimumHeight.TabIndex = 2;
            txtMinimumHeight.Text = "0";
            txtMinimumHeight.TextAlign = HorizontalAlignment.Right;
            // 
            // label4
            // 
            label4.Location = new Point(7, 22);
            label4.Name = "label4";
            label4.Size = new Size(156, 23);
            label4.TabIndex = 1;
            label4.Text = "Minimum Height (m):";
            label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtOffset
            // 
            txtOffset.Enabled = false;
            txtOffset.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtOffset.Location = new Point(170, 81);
            txtOffset.Margin = new Padding(3, 4, 3, 4);
            txtOffset.Name = "txtOffset";
            txtOffset.Size = new Size(88, 23);
            txtOffset.TabIndex = 6;
            txtOffset.Text = "0";
            txtOffset.TextAlign = HorizontalAlignment.Right;
            // 
            // label2
            // 
            label2.Location = new Point(14, 81);
            label2.Name = "label2";
            label2.Size = new Size(148, 23);
            label2.TabIndex = 5;
            label2.Text = "Vertical Offset (m):";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtScale
            // 
            txtScale.Enabled = false;
            txtScale.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtScale.Location = new Point(170, 51);
            txtScale.Margin = new Padding(3, 4, 3, 4);
            txtScale.Name = "txtScale";
            txtScale.Size = new Size(88, 23);
            txtScale.TabIndex = 4;
            txtScale.Text = "1";
            txtScale.TextAlign = HorizontalAlignment.Right;
            // 
            // label1
            // 
            label1.Location = new Point(28, 51);
            label1.Name = "label1";
            label1.Size = new Size(134, 23);
            label1.TabIndex = 3;
            label1.Text = "Scaling Factor:";
            label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btnFromBCs);
            groupBox2.Controls.Add(btnAssignDepth);
            groupBox2.Controls.Add(txtMinDepth);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(btnAssignElevation);
            groupBox2.Controls.Add(txtAvgLevel);
            groupBox2.Controls.Add(label22);
            groupBox2.Location = new Point(14, 14);
            groupBox2.Margin = new Padding(3, 4, 3, 4);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(3, 4, 3, 4);
            groupBox2.Size = new Size(530, 94);
            groupBox2.TabIndex = 33;
            groupBox2.TabStop = false;
            groupBox2.Text = "Initial Water Surface Elevation";
            // 
            // btnFromBCs
            // 
            btnFromBCs.Location = new Point(422, 52);
            btnFromBCs.Margin = new Padding(3, 4, 3, 4);
            btnFromBCs.Name = "btnFromBCs";
            btnFromBCs.Size = new Size(87, 26);
            btnFromBCs.TabIndex = 37;
            btnFromBCs.Text = "From BC's";
            btnFromBCs.UseVisualStyleBackColor = true;
            btnFromBCs.Click += btnFromBCs_Click;
            // 
            // btnAssignDepth
            // 
            btnAssignDepth.Location = new Point(264, 52);
            btnAssignDepth.Margin = new Padding(3, 4, 3, 4);
            btnAssignDepth.Name = "btnAssignDepth";
            btnAssignDepth.Size = new Size(151, 26);
            btnAssignDepth.TabIndex = 7;
            btnAssignDepth.Text = "Assign Depth";
            btnAssignDepth.UseVisualStyleBackColor = true;
            btnAssignDepth.Click += btnAssignDepth_Click;
            // 
            // txtMinDepth
            // 
            txtMinDepth.Enabled = false;
            txtMinDepth.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtMinDepth.Location = new Point(170, 54);
            txtMinDepth.Margin = new Padding(3, 4, 3, 4);
            txtMinDepth.Name = "txtMinDepth";
            txtMinDepth.Size = new Size(88, 23);
            txtMinDepth.TabIndex = 6;
            txtMinDepth.Text = "0.001";
            txtMinDepth.TextAlign = HorizontalAlignment.Right;
            toolTip1.SetToolTip(txtMinDepth, "Minimum depth of inputs depths in meters");
            // 
            // label3
            // 
            label3.Location = new Point(8, 54);
            label3.Name = "label3";
            label3.Size = new Size(154, 23);
            label3.TabIndex = 5;
            label3.Text = "Minimum Depth (m):";
            label3.TextAlign = ContentAlignment.MiddleLeft;
            toolTip1.SetToolTip(label3, "Minimum depth of inputs depths in meters");
            // 
            // btnAssignElevation
            // 
            btnAssignElevation.Location = new Point(264, 21);
            btnAssignElevation.Margin = new Padding(3, 4, 3, 4);
            btnAssignElevation.Name = "btnAssignElevation";
            btnAssignElevation.Size = new Size(151, 26);
            btnAssignElevation.TabIndex = 3;
            btnAssignElevation.Text = "Assign Elevation";
            btnAssignElevation.UseVisualStyleBackColor = true;
            btnAssignElevation.Click += btnAssignElevation_Click;
            // 
            // txtAvgLevel
            // 
            txtAvgLevel.Enabled = false;
            txtAvgLevel.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtAvgLevel.Location = new Point(170, 23);
            txtAvgLevel.Margin = new Padding(3, 4, 3, 4);
            txtAvgLevel.Name = "txtAvgLevel";
            txtAvgLevel.Size = new Size(88, 23);
            txtAvgLevel.TabIndex = 2;
            txtAvgLevel.Text = "0";
            txtAvgLevel.TextAlign = HorizontalAlignment.Right;
            // 
            // label22
            // 
            label22.Location = new Point(12, 23);
            label22.Name = "label22";
            label22.Size = new Size(151, 23);
            label22.TabIndex = 1;
            label22.Text = "Average Level (m):";
            label22.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // frmIC_Depth
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            ClientSize = new Size(558, 274);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            Margin = new Padding(5, 6, 5, 6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmIC_Depth";
            Tag = "240386174";
            Text = "Water Depth/Surface Elevation";
            HelpButtonClicked += frmIC_Depth_HelpButtonClicked;
            HelpRequested += frmIC_Depth_HelpRequested;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
