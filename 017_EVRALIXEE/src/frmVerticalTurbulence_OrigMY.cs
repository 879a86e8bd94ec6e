/*
 * A dialog for editing the vertical eddy viscosity and diffusivity settings held in a
 * HydrodynamicModule's control data: the constant background values, an optional spatial map for
 * each, and optional maximums. On Load, SetControls copies the stored values into the text boxes
 * and checkboxes. The OK click runs GetControls, which parses them back into the same objects. The
 * Assign button edits MapAVO or MapABO in a 2D interpolation dialog and shows the map's cell
 * average. The handlers read m_model and m_hyd, so the form relies on the two-argument constructor
 * having set them.
 */
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Windows;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.EE;
using EVRALIX.EFDC;
using System;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public class frmVerticalTurbulence_OrigMY : frmBase
    {

        public frmVerticalTurbulence_OrigMY()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so every control exists before the model
        /// and module are stored.
        /// </summary>
        public frmVerticalTurbulence_OrigMY(Model model, HydrodynamicModule hyd) : this()
        {
            m_model = model;
            m_hyd = hyd;
        }
        private Model m_model = null;
        private HydrodynamicModule m_hyd = null;

        /// <summary>
        /// Returns early on a null model. Otherwise it fills every control from m_hyd, which must
        /// already be set.
        /// </summary>
        public void SetControls(Model model)
        {
            if (model == null) { return; }
            // Index 0 is the "AVO" entry, so Assign edits the viscosity map until the user picks
            // another entry.
            cbxCoefficient.SelectedIndex = 0;
            grpVertical.Visible = true;
            TurbulenceVerticalBackground bg = m_hyd.ControlData.Turbulence.Vertical.Background;
            // Shows the magnitude, so a stored value of -0.5 appears as 0.5.
            txtEFDCAVO.Text = Math.Abs(bg.ConstantViscosity).ToString();
            txtEFDCABO.Text = Math.Abs(bg.ConstantDiffusivity).ToString();
            // Only 1 counts as spatially varying; any other stored value leaves the box unchecked.
            chkSpatial.Checked = (bg.SpatiallyVary == 1 ? true : false);
            chkISAVBMN.Checked = m_hyd.ControlData.Turbulence.Vertical.MaxValue.Enabled;
            txtABMX.Text = m_hyd.ControlData.Turbulence.Vertical.MaxValue.Diffusivity.ToString();
            txtAVMX.Text = m_hyd.ControlData.Turbulence.Vertical.MaxValue.Viscosity.ToString();
            // Setting Checked to the value it already has raises no CheckedChanged event, so the
            // handler is called directly to set the maximum text boxes' enabled state.
            chkISAVBMN_CheckedChanged(null, null);
        }

        /// <summary>
        /// Writes the controls back into m_hyd. Any text that fails to parse is stored as 0.
        /// </summary>
        public void GetControls()
        {
            TurbulenceVerticalBackground bg = m_hyd.ControlData.Turbulence.Vertical.Background;
            bg.ConstantViscosity = txtEFDCAVO.Text.ParseTo<float>(0f);
            bg.ConstantDiffusivity = txtEFDCABO.Text.ParseTo<float>(0f);
            bg.SpatiallyVary = (chkSpatial.Checked ? 1 : 0);

            // The maps are rebuilt only when the constant values apply, after the new constants
            // have been written.
            if (!chkSpatial.Checked)
            {
                m_hyd.RebuildBackgroundAVOABOMaps();
            }

            m_hyd.ControlData.Turbulence.Vertical.MaxValue.Enabled = chkISAVBMN.Checked;
            m_hyd.ControlData.Turbulence.Vertical.MaxValue.Diffusivity = txtABMX.Text.ParseTo<float>(0f);
            m_hyd.ControlData.Turbulence.Vertical.MaxValue.Viscosity = txtAVMX.Text.ParseTo<float>(0f);
            
            // The checks run after the maximums are already stored, so the warnings only inform
            // the user and change no values. For example, a maximum diffusivity of 1e-8 against a
            // background of 0.25 shows the first message.
            if (chkISAVBMN.Checked)//If we are using a maximum in the calculation
            {
                m_hyd.ControlData.Turbulence.Vertical.MaxValue.Enabled = true;//we are using it in the model calculation
                if (m_hyd.ControlData.Turbulence.Vertical.MaxValue.Diffusivity < m_hyd.ControlData.Turbulence.Vertical.Background.ConstantDiffusivity)//If the diffusivity is SMALLER than the background
                {
                    Common.SystemHelpers.DialogService.Show("You have activated maximum Vertical Molecular Diffusuvities but the Max specified is < Background/Constant.  Please correct.", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                }
                
                if (m_hyd.ControlData.Turbulence.Vertical.MaxValue.Viscosity < m_hyd.ControlData.Turbulence.Vertical.Background.ConstantViscosity)//if the viscosity is SMALLER than the background
                {
                    Common.SystemHelpers.DialogService.Show("You have activated maximum Vertical Viscosities but the Max specified is < Background/Constant.  Please correct.", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    return;
                }
            }
            else
            {
                m_hyd.ControlData.Turbulence.Vertical.MaxValue.Enabled = false;//we are NOT using it in the calculation
            }
        }

        /// <summary>
        /// The average shown always comes from MapAVO, whichever coefficient the combo box selects.
        /// A null map shows 0.
        /// </summary>
        private void chkSpatial_CheckedChanged(object sender, EventArgs e)
        {
            this.label29.Visible = chkSpatial.Checked;
            this.cbxCoefficient.Visible = chkSpatial.Checked;
            this.btnAssign.Visible = chkSpatial.Checked;
            this.txtEFDCAVO.Enabled = !chkSpatial.Checked;
            this.txtEFDCABO.Enabled = !chkSpatial.Checked;
            lblAverageValue.Visible = chkSpatial.Checked;
            txtAverageValue.Visible = chkSpatial.Checked;
            txtAverageValue.Text = GetAverage(m_hyd.MapAVO)[0].ToString();
        }
        /// <summary>
        /// Scans the first m_model.Grid.LC entries, skipping NaN, and returns {average, min, max}.
        /// The data must have at least LC entries when it is not null. For example, {2, NaN, 4}
        /// with LC 3 gives sum 6 and count 2, so the result is {3, 2, 4}. A null array, or one with
        /// only NaN entries, gives {0, 0, 0}.
        /// </summary>
        public float[] GetAverage(float[] data)
        {
            float average = 0;
            float sum = 0;
            float min = float.MaxValue;
            float max = float.MinValue;
            Int32 count = 0;
            if (data != null)
            {
                for (Int32 i = 0; i < m_model.Grid.LC; i++)
                {
                    if (!float.IsNaN(data[i]))
                    {
                        sum += data[i];
                        if (min > data[i])
                        {
                            min = data[i];
                        }
                        if (max < data[i])
                        {
                            max = data[i];
                        }
                        count++;
                    }
                }
            }
            if (count > 0)
            {
                // When all counted values are equal, the shared value is returned directly instead
                // of sum / count, which could differ from it by float rounding.
                if (min == max)
                {
                    average = min;
                }
                else
                {
                    average = sum / count;
                }
                return new float[] { average, min, max };
            }
            return new float[] { average, 0f, 0f };
        }

        /// <summary>
        /// Index 0 edits MapAVO and index 1 edits MapABO, following the combo box's item order.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            if (cbxCoefficient.SelectedIndex == 0)
            {
                if (m_hyd.MapAVO == null)
                {
                    // A missing map becomes a zero-filled array of LC cells. This array stays on
                    // m_hyd even if the dialog is cancelled.
                    m_hyd.MapAVO = new float[m_model.Grid.LC];
                }
                frmInterp2D interp2D = new frmInterp2D(m_model.Grid, m_hyd.MapAVO);
                interp2D.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "AVO");
                EVRALIX.Common.Utilities.SetControlCenter(this, interp2D);
                if (interp2D.ShowDialog(this) == DialogResult.OK)
                {
                    // The map is replaced only on OK, and the average is then recomputed from the
                    // new values.
                    m_hyd.MapAVO = interp2D.Results;
                    txtAverageValue.Text = GetAverage(m_hyd.MapAVO)[0].ToString();
                }
            }
            else if (cbxCoefficient.SelectedIndex == 1)
            {
                if (m_hyd.MapABO == null)
                {
                    m_hyd.MapABO = new float[m_model.Grid.LC];
                }
                frmInterp2D interp2D = new frmInterp2D(m_model.Grid, m_hyd.MapABO);
                interp2D.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "ABO");
                EVRALIX.Common.Utilities.SetControlCenter(this, interp2D);
                if (interp2D.ShowDialog(this) == DialogResult.OK)
                {
                    m_hyd.MapABO = interp2D.Results;
                    txtAverageValue.Text = GetAverage(m_hyd.MapABO)[0].ToString();
                }
            }
        }

        private void chkISAVBMN_CheckedChanged(object sender, EventArgs e)
        {
            this.txtAVMX.Enabled = chkISAVBMN.Checked;//Extra textbox, enable it
            this.txtABMX.Enabled = chkISAVBMN.Checked;//Extra textbox, enable it
        }

        /// <summary>
        /// btnOK has DialogResult.OK, so the dialog closes once GetControls returns, including
        /// after a warning message.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetControls();//Fill the HydrodynamicsControlData.Turbulence.Vertical with the associated controls data
        }

        /// <summary>
        /// Load fills the controls from the model stored by the constructor.
        /// </summary>
        private void frmHydroTurbAVBO_Load(object sender, EventArgs e)
        {
            SetControls(m_model);
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it was created and the call comes from Dispose
            // rather than a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls. The default texts set here are replaced by SetControls on Load.
        /// The CheckedChanged and Click handlers wired here drive the enabling and visibility logic
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlOK = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpVertical = new System.Windows.Forms.GroupBox();
            this.chkISAVBMN = new System.Windows.Forms.CheckBox();
            this.cbxCoefficient = new System.Windows.Forms.ComboBox();
            this.txtABMX = new System.Windows.Forms.TextBox();
            this.txtAverageValue = new System.Windows.Forms.TextBox();
            this.lblAverageValue = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtEFDCABO = new System.Windows.Forms.TextBox();
            this.txtAVMX = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.txtEFDCAVO = new System.Windows.Forms.TextBox();
            this.label54 = new System.Windows.Forms.Label();
            this.btnAssign = new System.Windows.Forms.Button();
            this.chkSpatial = new System.Windows.Forms.CheckBox();
            this.pnlOK.SuspendLayout();
            this.grpVertical.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOK
            // 
            this.pnlOK.Controls.Add(this.btnCancel);
            this.pnlOK.Controls.Add(this.btnOK);
            this.pnlOK.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlOK.Location = new System.Drawing.Point(0, 205);
            this.pnlOK.Name = "pnlOK";
            this.pnlOK.Size = new System.Drawing.Size(585, 44);
            this.pnlOK.TabIndex = 96;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(487, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 91;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(403, 9);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 90;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpVertical
            // 
            this.grpVertical.Controls.Add(this.chkISAVBMN);
            this.grpVertical.Controls.Add(this.cbxCoefficient);
            this.grpVertical.Controls.Add(this.txtABMX);
            this.grpVertical.Controls.Add(this.txtAverageValue);
            this.grpVertical.Controls.Add(this.lblAverageValue);
            this.grpVertical.Controls.Add(this.label29);
            this.grpVertical.Controls.Add(this.label8);
            this.grpVertical.Controls.Add(this.txtEFDCABO);
            this.grpVertical.Controls.Add(this.txtAVMX);
            this.grpVertical.Controls.Add(this.label9);
            this.grpVertical.Controls.Add(this.label53);
            this.grpVertical.Controls.Add(this.txtEFDCAVO);
            this.grpVertical.Controls.Add(this.label54);
            this.grpVertical.Controls.Add(this.btnAssign);
            this.grpVertical.Controls.Add(this.chkSpatial);
            this.grpVertical.Location = new System.Drawing.Point(12, 12);
            this.grpVertical.Name = "grpVertical";
            this.grpVertical.Size = new System.Drawing.Size(562, 187);
            this.grpVertical.TabIndex = 99;
            this.grpVertical.TabStop = false;
            this.grpVertical.Text = "Vertical Eddy Viscosity and Diffusivity";
            // 
            // chkISAVBMN
            // 
            this.chkISAVBMN.AutoSize = true;
            this.chkISAVBMN.Location = new System.Drawing.Point(403, 146);
            this.chkISAVBMN.Name = "chkISAVBMN";
            this.chkISAVBMN.Size = new System.Drawing.Size(97, 17);
            this.chkISAVBMN.TabIndex = 30;
            this.chkISAVBMN.Text = "Use Maximums";
            this.chkISAVBMN.UseVisualStyleBackColor = true;
            this.chkISAVBMN.CheckedChanged += new System.EventHandler(this.chkISAVBMN_CheckedChanged);
            // 
            // cbxCoefficient
            // 
            this.cbxCoefficient.FormattingEnabled = true;
            this.cbxCoefficient.Items.AddRange(new object[] {
            "AVO",
            "ABO"});
            this.cbxCoefficient.Location = new System.Drawing.Point(303, 76);
            this.cbxCoefficient.Name = "cbxCoefficient";
            this.cbxCoefficient.Size = new System.Drawing.Size(86, 21);
            this.cbxCoefficient.TabIndex = 105;
            this.cbxCoefficient.Visible = false;
            // 
            // txtABMX
            // 
            this.txtABMX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtABMX.Location = new System.Drawing.Point(303, 156);
            this.txtABMX.Name = "txtABMX";
            this.txtABMX.Size = new System.Drawing.Size(86, 20);
            this.txtABMX.TabIndex = 29;
            this.txtABMX.Text = "1.0e-8";
            this.txtABMX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtAverageValue
            // 
            this.txtAverageValue.Enabled = false;
            this.txtAverageValue.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAverageValue.Location = new System.Drawing.Point(303, 104);
            this.txtAverageValue.Name = "txtAverageValue";
            this.txtAverageValue.Size = new System.Drawing.Size(86, 20);
            this.txtAverageValue.TabIndex = 103;
            this.txtAverageValue.Text = "0";
            this.txtAverageValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtAverageValue.Visible = false;
            // 
            // lblAverageValue
            // 
            this.lblAverageValue.Location = new System.Drawing.Point(131, 103);
            this.lblAverageValue.Name = "lblAverageValue";
            this.lblAverageValue.Size = new System.Drawing.Size(166, 20);
            this.lblAverageValue.TabIndex = 102;
            this.lblAverageValue.Text = "Average Value (m²/s):";
            this.lblAverageValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblAverageValue.Visible = false;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(193, 75);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(104, 20);
            this.label29.TabIndex = 104;
            this.label29.Text = "Coefficient:";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label29.Visible = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(25, 156);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(272, 20);
            this.label8.TabIndex = 28;
            this.label8.Text = "Max. Eddy Diffusivity (ABMX, m²/s):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEFDCABO
            // 
            this.txtEFDCABO.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEFDCABO.Location = new System.Drawing.Point(303, 50);
            this.txtEFDCABO.Name = "txtEFDCABO";
            this.txtEFDCABO.Size = new System.Drawing.Size(86, 20);
            this.txtEFDCABO.TabIndex = 10;
            this.txtEFDCABO.Text = "0.25";
            this.txtEFDCABO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtAVMX
            // 
            this.txtAVMX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAVMX.Location = new System.Drawing.Point(303, 130);
            this.txtAVMX.Name = "txtAVMX";
            this.txtAVMX.Size = new System.Drawing.Size(86, 20);
            this.txtAVMX.TabIndex = 27;
            this.txtAVMX.Text = "1.0e-6";
            this.txtAVMX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(22, 130);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(275, 20);
            this.label9.TabIndex = 26;
            this.label9.Text = "Max. Kinematic Eddy Viscosity (AVMX, m²/s):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(32, 49);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(265, 20);
            this.label53.TabIndex = 9;
            this.label53.Text = "Background Eddy Diffusivity (ABO, m²/s):";
            this.label53.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEFDCAVO
            // 
            this.txtEFDCAVO.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEFDCAVO.Location = new System.Drawing.Point(303, 22);
            this.txtEFDCAVO.Name = "txtEFDCAVO";
            this.txtEFDCAVO.Size = new System.Drawing.Size(86, 20);
            this.txtEFDCAVO.TabIndex = 8;
            this.txtEFDCAVO.Text = "1.0";
            this.txtEFDCAVO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(46, 21);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(251, 20);
            this.label54.TabIndex = 7;
            this.label54.Text = "Background Eddy Viscosity (AVO, m²/s):";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAssign
            // 
            this.btnAssign.Location = new System.Drawing.Point(403, 75);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(75, 23);
            this.btnAssign.TabIndex = 24;
            this.btnAssign.Text = "Assign";
            this.btnAssign.UseVisualStyleBackColor = true;
            this.btnAssign.Visible = false;
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // chkSpatial
            // 
            this.chkSpatial.AutoSize = true;
            this.chkSpatial.Location = new System.Drawing.Point(403, 37);
            this.chkSpatial.Name = "chkSpatial";
            this.chkSpatial.Size = new System.Drawing.Size(89, 17);
            this.chkSpatial.TabIndex = 18;
            this.chkSpatial.Text = "Spatially Vary";
            this.chkSpatial.UseVisualStyleBackColor = true;
            this.chkSpatial.CheckedChanged += new System.EventHandler(this.chkSpatial_CheckedChanged);
            // 
            // frmVerticalTurbulence_OrigMY
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(585, 249);
            this.Controls.Add(this.grpVertical);
            this.Controls.Add(this.pnlOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmHydroTurbAVBO";
            this.Text = "Vertical Eddy Viscosity and Diffusivity";
            this.Load += new System.EventHandler(this.frmHydroTurbAVBO_Load);
            this.pnlOK.ResumeLayout(false);
            this.grpVertical.ResumeLayout(false);
            this.grpVertical.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stays null unless components are added to the container, which is why Dispose checks it
        /// first.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpVertical;
        private System.Windows.Forms.CheckBox chkISAVBMN;
        private System.Windows.Forms.ComboBox cbxCoefficient;
        private System.Windows.Forms.TextBox txtABMX;
        private System.Windows.Forms.TextBox txtAverageValue;
        private System.Windows.Forms.Label lblAverageValue;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtEFDCABO;
        private System.Windows.Forms.TextBox txtAVMX;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.TextBox txtEFDCAVO;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Button btnAssign;
        private System.Windows.Forms.CheckBox chkSpatial;
    }
}
