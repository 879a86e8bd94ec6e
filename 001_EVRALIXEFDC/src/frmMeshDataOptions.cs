/*
 * Shows a modal dialog for editing a propeller wash mesh layer's display settings. The layer
 * constructor copies the layer's properties into the controls, and the OK click handler copies
 * them back. Cancel writes nothing, so edits made in the main controls are lost. The label and
 * symbol sub-dialogs are different: they assign to the layer as soon as their own OK is pressed,
 * so those changes stay even if this form is then cancelled.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.Common;
using EVRALIX.Common.Graphics.Settings;

namespace EVRALIX.EFDC
{
    public class frmMeshDataOptions : Form
    {
        /// <summary>
        /// The layer being edited. It stays null when the parameterless constructor is used, and
        /// then OK writes nothing.
        /// </summary>
        PropWashMeshLayer m_layer = null;

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before they are filled
        /// from the layer.
        /// </summary>
        public frmMeshDataOptions(PropWashMeshLayer layer)
           : this()
        {

            m_layer = layer;
            if (m_layer != null)
            {
                txtName.Text = m_layer.Name;
                chkVisible.Checked = m_layer.IsVisible;

                // NumericUpDown throws ArgumentOutOfRangeException when Value falls outside
                // Minimum 0 and Maximum 10, so a layer size of 12 would fail here.
                nudPointSize.Value = (decimal)m_layer.Size;

                chkSmooth.Checked = m_layer.IsSmooth;

                fillSettings1.txtFormat.Text = m_layer.Format;
                fillSettings1.ColorRamp = m_layer.ColorRamp;
                fillSettings1.Color = m_layer.ColorPoint;

                fillSettings1.ShadingStyle = m_layer.ShadingStyle;

                chkShowLegend.Checked = m_layer.IsLegendOn;

                chkShowShip.Checked = m_layer.ShowVessel;
                chkShowName.Checked = m_layer.IsLabeled;

                chkInterpolateMesh.Checked = m_layer.IsInterp;

                LabelList lbls = m_layer.Labels;
            }
        }

        public frmMeshDataOptions() 
        {
            InitializeComponent();

            SetToolTips();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_layer != null)
            {
                // The flag is only ever set here, never cleared. Renaming "A" to "B" marks the
                // layer, but pressing OK with the name unchanged leaves the flag as it was.
                if (m_layer.Name != txtName.Text)
                {
                    m_layer.IsUserChanged = true;
                }
                m_layer.Name = txtName.Text;
                m_layer.IsVisible = chkVisible.Checked;

                // The control keeps two decimal places, so a value of 2.35 comes back as 2.35f.
                m_layer.Size = (float)nudPointSize.Value;

                m_layer.IsSmooth = chkSmooth.Checked;

                m_layer.Format = fillSettings1.txtFormat.Text;
                // Copies the format into the layer's Parameter as well, so both hold the same
                // text.
                m_layer.Parameter.Format = m_layer.Format;
                m_layer.ColorRamp = fillSettings1.ColorRamp;
                m_layer.ColorPoint = fillSettings1.Color;

                m_layer.ShadingStyle = fillSettings1.ShadingStyle;

                m_layer.IsLegendOn = chkShowLegend.Checked;

                m_layer.ShowVessel = chkShowShip.Checked;
                m_layer.IsLabeled = chkShowName.Checked;

                m_layer.IsInterp = chkInterpolateMesh.Checked;

                LabelList lbls = m_layer.Labels;
            }
        }

        private void SetToolTips()
        {
            ToolTip toolLayerVisible = new ToolTip();
            toolLayerVisible.SetToolTip(this.txtName, "Layer name");
            toolLayerVisible.SetToolTip(this.chkVisible, "Toggle layer on/off");
            toolLayerVisible.SetToolTip(this.chkShowLegend, "Show layer in View2DH legend");
            toolLayerVisible.SetToolTip(this.fillSettings1.txtFormat, "Format for displaying min./max. values in the legend. Double click to change the format");
            toolLayerVisible.SetToolTip(this.btnOK, "Apply the changes and return");
            toolLayerVisible.SetToolTip(this.btnCancel, "Return and discard the changes");
            toolLayerVisible.SetToolTip(this.fillSettings1.btnNumberFormat, "Number format options");
        }


        private void frmScatterDataOptions_Load(object sender, EventArgs e)
        {

        }

        private void btnLableSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // When Labels is null, nothing happens. The catch below swallows any exception, so
                // a failure leaves the labels unchanged and this dialog open.
                if (m_layer.Labels != null)
                {
                    //Launch the label options dialog and bind it to the current layers label settings
                    frmLabelOptions frm = new frmLabelOptions(m_layer.Labels, (TextLabel)null, (LabelLayer)null, 1);
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        // Applied at once rather than on OK, so it survives a later Cancel.
                        m_layer.Labels = frm.Labels;
                    }
                }
            }
            catch (Exception ex)
            {
                string test = ex.Message;
            }
        }

        private void btnSymbolSettings_Click(object sender, EventArgs e)
        {
            //Set the current symbol to the layers symbol setting
            SymbolObject l_symbol = m_layer.Symbol.Clone();

            // Works on a clone, so cancelling the symbol dialog leaves the layer's symbol
            // untouched. OK replaces the symbol immediately. The button is hidden in the layout.
            frmSymbolOptions frm = new frmSymbolOptions(l_symbol,false);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_layer.Symbol = frm.Symbol;
            }

            frm = null;
        }

        private void btnNumberFormat_Click(object sender, EventArgs e)
        {
            // The format dialog is seeded with the current text, and OK only updates the text box.
            // The layer receives it when this form's OK is pressed.
            frmNumFormat frmNF = new frmNumFormat(fillSettings1.txtFormat.Text);
            Utilities.SetControlCenter(this, frmNF);
            if (frmNF.ShowDialog(this) == DialogResult.OK)
            {
                fillSettings1.txtFormat.Text = frmNF.Format;
            }
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void chkShowShip_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns toolTip1, so disposing it releases that tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Because btnOK and btnCancel carry DialogResult values, the form
        /// closes with that result, and btnOK's Click handler runs first. The decimal bits give
        /// nudPointSize an increment of 0.1 and a maximum of 10.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            EVRALIX.Common.Graphics.ColorRamp colorRamp1 = new EVRALIX.Common.Graphics.ColorRamp();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.nudPointSize = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.chkSmooth = new System.Windows.Forms.CheckBox();
            this.btnLableSettings = new System.Windows.Forms.Button();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.btnSymbolSettings = new System.Windows.Forms.Button();
            this.chkShowName = new System.Windows.Forms.CheckBox();
            this.chkShowShip = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkInterpolateMesh = new System.Windows.Forms.CheckBox();
            this.fillSettings1 = new EVRALIX.Common.Graphics.Controls.FillSettings();
            ((System.ComponentModel.ISupportInitialize)(this.nudPointSize)).BeginInit();
            this.SuspendLayout();
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(45, 73);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(175, 33);
            this.chkVisible.TabIndex = 12;
            this.chkVisible.Text = "Layer Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(160, 21);
            this.txtName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(421, 31);
            this.txtName.TabIndex = 11;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(2, 23);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 38);
            this.label1.TabIndex = 10;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(458, 531);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(125, 46);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(323, 531);
            this.btnOK.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(125, 46);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // nudPointSize
            // 
            this.nudPointSize.DecimalPlaces = 2;
            this.nudPointSize.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudPointSize.Location = new System.Drawing.Point(138, 152);
            this.nudPointSize.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.nudPointSize.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudPointSize.Name = "nudPointSize";
            this.nudPointSize.Size = new System.Drawing.Size(133, 31);
            this.nudPointSize.TabIndex = 17;
            this.nudPointSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(7, 150);
            this.label3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(130, 38);
            this.label3.TabIndex = 16;
            this.label3.Text = "Point Size:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSmooth
            // 
            this.chkSmooth.Location = new System.Drawing.Point(307, 150);
            this.chkSmooth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkSmooth.Name = "chkSmooth";
            this.chkSmooth.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSmooth.Size = new System.Drawing.Size(277, 33);
            this.chkSmooth.TabIndex = 18;
            this.chkSmooth.Text = "Rounded";
            this.chkSmooth.UseVisualStyleBackColor = true;
            // 
            // btnLableSettings
            // 
            this.btnLableSettings.Location = new System.Drawing.Point(22, 531);
            this.btnLableSettings.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.btnLableSettings.Name = "btnLableSettings";
            this.btnLableSettings.Size = new System.Drawing.Size(180, 46);
            this.btnLableSettings.TabIndex = 21;
            this.btnLableSettings.Text = "Label Settings";
            this.btnLableSettings.UseVisualStyleBackColor = true;
            this.btnLableSettings.Click += new System.EventHandler(this.btnLableSettings_Click);
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.Location = new System.Drawing.Point(307, 73);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowLegend.Size = new System.Drawing.Size(277, 33);
            this.chkShowLegend.TabIndex = 20;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // btnSymbolSettings
            // 
            this.btnSymbolSettings.Location = new System.Drawing.Point(212, 531);
            this.btnSymbolSettings.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.btnSymbolSettings.Name = "btnSymbolSettings";
            this.btnSymbolSettings.Size = new System.Drawing.Size(87, 46);
            this.btnSymbolSettings.TabIndex = 22;
            this.btnSymbolSettings.Text = "Symbol";
            this.btnSymbolSettings.UseVisualStyleBackColor = true;
            this.btnSymbolSettings.Visible = false;
            this.btnSymbolSettings.Click += new System.EventHandler(this.btnSymbolSettings_Click);
            // 
            // chkShowName
            // 
            this.chkShowName.Location = new System.Drawing.Point(307, 112);
            this.chkShowName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkShowName.Name = "chkShowName";
            this.chkShowName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowName.Size = new System.Drawing.Size(277, 33);
            this.chkShowName.TabIndex = 27;
            this.chkShowName.Text = "Show Vessel Name";
            this.chkShowName.UseVisualStyleBackColor = true;
            // 
            // chkShowShip
            // 
            this.chkShowShip.Location = new System.Drawing.Point(15, 112);
            this.chkShowShip.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.chkShowShip.Name = "chkShowShip";
            this.chkShowShip.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowShip.Size = new System.Drawing.Size(205, 33);
            this.chkShowShip.TabIndex = 28;
            this.chkShowShip.Text = "Show Vessel";
            this.chkShowShip.UseVisualStyleBackColor = true;
            this.chkShowShip.CheckedChanged += new System.EventHandler(this.chkShowShip_CheckedChanged);
            // 
            // chkInterpolateMesh
            // 
            this.chkInterpolateMesh.Location = new System.Drawing.Point(307, 194);
            this.chkInterpolateMesh.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkInterpolateMesh.Name = "chkInterpolateMesh";
            this.chkInterpolateMesh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkInterpolateMesh.Size = new System.Drawing.Size(277, 33);
            this.chkInterpolateMesh.TabIndex = 46;
            this.chkInterpolateMesh.Text = "Interpolate Mesh";
            this.toolTip1.SetToolTip(this.chkInterpolateMesh, "Will plot the vessel if it is active at the time of the display.");
            this.chkInterpolateMesh.UseVisualStyleBackColor = true;
            // 
            // fillSettings1
            // 
            this.fillSettings1.Caption = "Point Color Options";
            this.fillSettings1.Color = System.Drawing.Color.Black;
            colorRamp1.ID = 0;
            colorRamp1.IsAuto = false;
            colorRamp1.IsReverse = false;
            colorRamp1.IsVisible = true;
            colorRamp1.MissingColor = System.Drawing.Color.Transparent;
            colorRamp1.Name = "Default";
            colorRamp1.Opacity = ((byte)(255));
            colorRamp1.OverColor = System.Drawing.Color.FromArgb(255, 0, 0);
            colorRamp1.SingleColor = System.Drawing.Color.Gray;
            colorRamp1.Tolerance = 1E-30F;
            colorRamp1.Type = EVRALIX.Common.Graphics.ColorFillStyle.Gradient;
            colorRamp1.UnderColor = System.Drawing.Color.FromArgb(0, 0, 255);
            this.fillSettings1.ColorRamp = colorRamp1;
            this.fillSettings1.Location = new System.Drawing.Point(15, 225);
            this.fillSettings1.Margin = new System.Windows.Forms.Padding(7, 10, 7, 10);
            this.fillSettings1.Name = "fillSettings1";
            this.fillSettings1.ShadingStyle = EVRALIX.Common.Graphics.ShadingStyle.NodeGradient;
            this.fillSettings1.Size = new System.Drawing.Size(565, 294);
            this.fillSettings1.TabIndex = 15;
            // 
            // frmMeshDataOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(593, 598);
            this.Controls.Add(this.chkInterpolateMesh);
            this.Controls.Add(this.chkShowName);
            this.Controls.Add(this.chkShowShip);
            this.Controls.Add(this.btnSymbolSettings);
            this.Controls.Add(this.btnLableSettings);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkShowLegend);
            this.Controls.Add(this.chkSmooth);
            this.Controls.Add(this.nudPointSize);
            this.Controls.Add(this.chkVisible);
            this.Controls.Add(this.fillSettings1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMeshDataOptions";
            this.Text = "Propeller Wash Sub-Grid Data Properties";
            this.Load += new System.EventHandler(this.frmScatterDataOptions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudPointSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private EVRALIX.Common.Graphics.Controls.FillSettings fillSettings1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.NumericUpDown nudPointSize;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkSmooth;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private System.Windows.Forms.Button btnLableSettings;
        private System.Windows.Forms.Button btnSymbolSettings;
        private System.Windows.Forms.CheckBox chkShowName;
        private System.Windows.Forms.CheckBox chkShowShip;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkInterpolateMesh;
    }
}
