/*
 * Edits the model's initial bottom elevation through a working array that starts as the grid's
 * bottom elevations. That array can be replaced by the interpolation dialog or by an online
 * download. After each replacement the form shows the new average and compares it with the average
 * captured in SetControls, which can switch restart reading off. OK writes the working values into
 * each cell's BELV, recomputes depth from the stored surface elevations with the wetting-drying
 * minimum as a floor, then calls the refresh handler. Every button handler reads m_model and
 * m_values, so SetControls must run with a model first.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.Common.Graphics;

namespace EVRALIX.EE
{
    public class frmIC_Bathy : frmBase
    {
        #region Private Fields

        private EVRALIX.EFDC.Model m_model;

        /// <summary>
        /// Surface elevations per cell, read in SetControls and used only to derive depth on OK.
        /// </summary>
        private float[] m_wsel;

        private float[] m_values;

        private EventHandler OnRefreshData;

        /// <summary>
        /// Baseline average of the bottom elevations from SetControls, used to detect whether the
        /// bathymetry was changed.
        /// </summary>
        private float OriginalAvg;

        #endregion

        #region Designer code
        
        private System.ComponentModel.IContainer components;

        private GroupBox groupBox2;
        private Button btnAssign;
        private TextBox txtAvg;
        private Label label22;
        private TextBox txtScale;
        private Label label1;
        private GroupBox groupBox1;
        private TextBox txtOffset;
        private Label label2;
        private Button btnCancel;
        private Button btnOK;
        private Button btnDownload;
        #endregion

        #region Constructors

        public frmIC_Bathy()
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
        }

        public frmIC_Bathy(Model model, EventHandler OnRefreshEventHandler)
            : this()
        {
            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
        }

        #endregion

        #region Methods

        public void SetControls(Model model)
        {
            // A null model leaves m_model and m_values unset.
            if (model == null) return;

            m_model = model;

            m_wsel = m_model.Grid.SurfaceElevation;
            m_values = m_model.Grid.BottomElevation;

            // Enumerable.Average throws on an empty sequence, so the grid needs at least one
            // bottom elevation.
            float _avg = m_values.Average();

            txtAvg.Text = string.Format("{0:F3}", _avg);

            OriginalAvg = _avg;
         
        }

        #endregion

        #region Event Handlers

        private void btnOK_Click(object sender, EventArgs e)
        {
            int count = m_values.Length;
            float DepMin = m_model.HydroModule.ControlData.WettingDrying.HMin;
            float h;
            for (int i = 0; i < count; i++)
            {
                EVRALIX.EFDC.Cell cell = m_model.Grid.Cells[i];

                cell.BELV = m_values[i];

                h = (m_wsel[i] - m_values[i]);

                // For example, surface 2.0, bottom 1.95 and HMin 0.1 give h = 0.05, which is
                // raised to 0.1.
                if (h < DepMin) h = DepMin;

                cell.Depth = h;
            }

            if (OnRefreshData != null)
            {
                // Called with null event arguments once every cell has been updated.
                OnRefreshData(sender, null);
            }
        }

        private void btnAssign_Click(object sender, EventArgs e)
        {
            frmInterp2D _interp2D = new frmInterp2D(m_model.Grid, m_values)
            {
                Text = $"{EFDC.Constants.InterpolationFormTitle}: Bottom Elevation"
            };

            Utilities.SetControlCenter(this, _interp2D);

            if (_interp2D.ShowDialog(this) == DialogResult.OK)
            {
                // The interpolated results replace the working array only when the dialog closes
                // with OK.
                m_values = _interp2D.Results;

                float Avg = m_values.Average();
                txtAvg.Text = string.Format("{0:F3}", Avg);
                Bathymetry_QAQCCheck(Avg);
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            float[][] _values = new float[1][];
            _values[0] = new float[m_values.Length];

            // The download works on a copy, so the working values stay untouched when DownloadData
            // returns false.
            System.Array.Copy(m_values, _values[0], m_values.Length);

            if (GetOnlineData.DownloadData(this, 
                m_model, 
                ref _values, 
                FileNames.Bathymetry, 
                TimeOption.Sliced, 
                DateTime.MinValue, 
                DateTime.MaxValue,
                null))
            {
                m_values = _values[0];
                float Avg = m_values.Average();
                txtAvg.Text = string.Format("{0:F3}", Avg);
                Bathymetry_QAQCCheck(Avg);

                LimitedLogger.Log("Complete downloading bathymetry!");
            }
        }

        private void frmIC_Bathy_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmIC_Bathy_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            _ = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking the request handled stops it from being passed on after help is shown.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// A baseline of 3.000 and a new average of 3.001 differ by 0.001, which is above 0.0002.
        /// With restart reading on, the user is told, and restart reading, bathymetry overwrite,
        /// continuation and IHTSTRT are all cleared. With restart reading off, nothing changes.
        /// </summary>
        private void Bathymetry_QAQCCheck( float Avg)
        {
            // check the average depth is different from the base case to determine whether the bathymetry has been changed.
            if (m_model.JsonInputData.RunControl.RestartOptions.Read && Math.Abs(OriginalAvg - Avg) > 0.0002)
            {
                // show a dialog that the user is going to have to change the restart selection because of the bathymetry change
                DialogService.Show("You have changed the bathymetry but the model uses a restart file. Disabling Restart", EFDC.EE_Config.ApplicationName());

                // the user has changed the bathymetry, so turn off the restart
                m_model.JsonInputData.RunControl.RestartOptions.Read = false;
                m_model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = false;
                m_model.JsonInputData.RunControl.RestartOptions.Continuation = false;
                m_model.SedimentModule.SedZLJ.IHTSTRT = 0;
            }

        }



        #endregion

        #region Dispose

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

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            groupBox2 = new GroupBox();
            btnDownload = new Button();
            btnAssign = new Button();
            txtAvg = new TextBox();
            label22 = new Label();
            txtScale = new TextBox();
            label1 = new Label();
            groupBox1 = new GroupBox();
            txtOffset = new TextBox();
            label2 = new Label();
            btnCancel = new Button();
            btnOK = new Button();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btnDownload);
            groupBox2.Controls.Add(btnAssign);
            groupBox2.Controls.Add(txtAvg);
            groupBox2.Controls.Add(label22);
            groupBox2.Location = new System.Drawing.Point(14, 14);
            groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            groupBox2.Size = new System.Drawing.Size(376, 92);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Initial Bottom Elevation";
            // 
            // btnDownload
            // 
            btnDownload.Location = new System.Drawing.Point(282, 56);
            btnDownload.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnDownload.Name = "btnDownload";
            btnDownload.Size = new System.Drawing.Size(87, 26);
            btnDownload.TabIndex = 4;
            btnDownload.Text = "Download";
            btnDownload.UseVisualStyleBackColor = true;
            btnDownload.Click += btnDownload_Click;
            // 
            // btnAssign
            // 
            btnAssign.Location = new System.Drawing.Point(282, 21);
            btnAssign.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnAssign.Name = "btnAssign";
            btnAssign.Size = new System.Drawing.Size(87, 26);
            btnAssign.TabIndex = 3;
            btnAssign.Text = "Assign";
            btnAssign.UseVisualStyleBackColor = true;
            btnAssign.Click += btnAssign_Click;
            // 
            // txtAvg
            // 
            txtAvg.Enabled = false;
            txtAvg.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtAvg.Location = new System.Drawing.Point(185, 24);
            txtAvg.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtAvg.Name = "txtAvg";
            txtAvg.Size = new System.Drawing.Size(88, 23);
            txtAvg.TabIndex = 2;
            txtAvg.Text = "0";
            txtAvg.TextAlign = HorizontalAlignment.Right;
            // 
            // label22
            // 
            label22.Location = new System.Drawing.Point(33, 24);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(148, 21);
            label22.TabIndex = 1;
            label22.Text = "Average Level (m):";
            label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtScale
            // 
            txtScale.Enabled = false;
            txtScale.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtScale.Location = new System.Drawing.Point(185, 21);
            txtScale.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtScale.Name = "txtScale";
            txtScale.Size = new System.Drawing.Size(88, 23);
            txtScale.TabIndex = 2;
            txtScale.Text = "1";
            txtScale.TextAlign = HorizontalAlignment.Right;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(7, 20);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(174, 21);
            label1.TabIndex = 1;
            label1.Text = "Scaling Factor:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(txtOffset);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(txtScale);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new System.Drawing.Point(14, 113);
            groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            groupBox1.Size = new System.Drawing.Size(376, 88);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "Adjustment (Legacy)";
            // 
            // txtOffset
            // 
            txtOffset.Enabled = false;
            txtOffset.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtOffset.Location = new System.Drawing.Point(185, 56);
            txtOffset.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtOffset.Name = "txtOffset";
            txtOffset.Size = new System.Drawing.Size(88, 23);
            txtOffset.TabIndex = 4;
            txtOffset.Text = "0";
            txtOffset.TextAlign = HorizontalAlignment.Right;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(5, 55);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(176, 21);
            label2.TabIndex = 3;
            label2.Text = "Vertical Offset (m):";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(305, 208);
            btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(87, 26);
            btnCancel.TabIndex = 32;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(190, 208);
            btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(87, 26);
            btnOK.TabIndex = 31;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // frmIC_Bathy
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(404, 246);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            Enabled = false;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            HelpButton = true;
            Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmIC_Bathy";
            StartPosition = FormStartPosition.CenterParent;
            Tag = "240419005";
            Text = "Bathymetry";
            HelpButtonClicked += frmIC_Bathy_HelpButtonClicked;
            HelpRequested += frmIC_Bathy_HelpRequested;
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
