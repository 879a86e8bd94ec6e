/*
 * A dialog that edits a ConnectionLayer's display settings: name, visibility, legend, labels,
 * cell-match count, connection option code, and separate N-S and E-W line styles. The constructor
 * builds the controls, and then ShowValues copies the layer's values into them. The OK click runs
 * GetValues, which writes everything back and redraws the layer. Cancel has no click handler, so
 * nothing is written back. One line editor serves both directions, so the two radio handlers swap
 * styles through m_styleNS and m_styleEW, and each direction's edits survive a switch.
 */
namespace EVRALIX.EFDC
{
    using System;
    using System.Windows.Forms;
    using EVRALIX.Common;
    using EVRALIX.Common.Graphics.Settings;
    using EVRALIX.Common.Geometry;
    using EVRALIX.Common.Graphics.Controls;

    public class frmConnectorOptions : Form
    {
        /// <summary>
        /// When this is null, ShowValues and GetValues do nothing.
        /// </summary>
        private ConnectionLayer m_layer;
        /// <summary>
        /// These hold each direction's pen while the shared line editor is showing the other
        /// direction.
        /// </summary>
        private System.Drawing.Pen m_styleNS, m_styleEW;
        private System.ComponentModel.IContainer components;
        private LineSettings lineSettingsOption;
        private Button btnCancel;
        private Button btnOK;
        private CheckBox chkShowLabels;
        private CheckBox chkShowLegend;
        private CheckBox chkVisible;
        private TextBox txtName;
        private Label label1;
        private GroupBox grpStyle;
        private RadioButton rdbEW;
        private RadioButton rdbNS;
        private SymbolObject NESymb = new SymbolObject();
        private SymbolObject SWSymb = new SymbolObject();
        private ToolTip toolTip1;
        private Label label2;
        private GroupBox grpOptions;
        private RadioButton rdbLowestElev;
        private RadioButton rdbHighestElev;
        private NumericUpDown nudCells;
        private RadioButton rdbDistOnly;

        public frmConnectorOptions(ConnectionLayer layer)
        {
            // This must run before ShowValues, because ShowValues writes into these controls.
            this.InitializeComponent();

            this.m_layer = layer;
            this.ShowValues();

            this.SetToolTips();
        }

        private void SetToolTips()
        {
            ToolTip tTip = new ToolTip();
            tTip.SetToolTip(rdbNS, "North-South Connection");
            tTip.SetToolTip(rdbEW, "East-West Connection");
            tTip.SetToolTip(nudCells, "Number of Cells Match into one connecter.");
            tTip.SetToolTip(rdbHighestElev, "Find the highest bathymetry in the nearby cells.");
            tTip.SetToolTip(rdbLowestElev, "Find the lowest bathymetry in the nearby cells.");
        }

        public void ShowValues()
        {
            if (m_layer != null)
            {
                txtName.Text = m_layer.Name;
                chkVisible.Checked = m_layer.IsVisible;
                chkShowLegend.Checked = m_layer.IsLegendOn;
                chkShowLabels.Checked = m_layer.IsLabeled;
                // NumericUpDown rejects values outside Minimum..Maximum, and neither is set here,
                // so the defaults of 0 to 100 apply. A FindCells of 150 would throw here.
                nudCells.Value = (decimal)m_layer.FindCells;
                // The option codes are 0 for distance only, 1 for lowest and 2 for highest. With
                // ConnOpt = 3, all three assignments are false, and the lowest-elevation button
                // checked by the designer is cleared, so no option is selected.
                rdbDistOnly.Checked = (m_layer.ConnOpt == 0);
                rdbLowestElev.Checked = (m_layer.ConnOpt == 1);
                rdbHighestElev.Checked = (m_layer.ConnOpt == 2);
                m_styleNS = m_layer.StyleNS;
                m_styleEW = m_layer.StyleEW;
                // The designer checks rdbNS, so on the first call the N-S pen is loaded into the
                // editor.
                if (rdbNS.Checked)
                {
                    this.lineSettingsOption.Style = m_styleNS;
                }
                else
                {
                    this.lineSettingsOption.Style = m_styleEW;
                }
            }
        }

        private void GetValues()
        {
            if (m_layer != null)
            {
                m_layer.Name = txtName.Text;
                m_layer.IsVisible = chkVisible.Checked;
                m_layer.IsLegendOn = chkShowLegend.Checked;
                m_layer.IsLabeled = chkShowLabels.Checked;
                // DecimalPlaces is left at 0, so the cast loses nothing. A value of 2 becomes 2.
                m_layer.FindCells = (int)nudCells.Value;

                // If no option is checked, as in the ConnOpt = 3 case, ConnOpt keeps its previous
                // value.
                if (rdbDistOnly.Checked)
                    m_layer.ConnOpt = 0;
                else if (rdbLowestElev.Checked)
                    m_layer.ConnOpt = 1;
                else if (rdbHighestElev.Checked)
                    m_layer.ConnOpt = 2;


                // The selected direction comes from the editor; the other was kept when the radio
                // selection last changed.
                if (rdbNS.Checked)
                {
                    m_styleNS = this.lineSettingsOption.Style;
                }
                else
                {
                    m_styleEW = this.lineSettingsOption.Style;
                }
                // Both pens are written, so a direction that was edited and then switched away
                // from is still saved.
                m_layer.StyleNS = m_styleNS;
                m_layer.StyleEW = m_styleEW;

                // The layer is redrawn once, after every property is set.
                m_layer.ReDraw();
            }
        }




        private void ColorPanel1Clicked(object sender, EventArgs e)
        {

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            GetValues();
        }

        private void btnNSym_Click(object sender, EventArgs e)
        {
            frmSymbolOptions optsSymbol = new frmSymbolOptions(NESymb, false);

            // The dialog is centered over the layer manager's parent and shown modally. The result
            // is not read.
            Utilities.SetControlCenter(m_layer.Manager.Parent, optsSymbol);
            optsSymbol.ShowDialog(m_layer.Manager.Parent);

        }

        private void btnSSym_Click(object sender, EventArgs e)
        {
            frmSymbolOptions optsSymbol = new frmSymbolOptions(SWSymb, false);

            Utilities.SetControlCenter(m_layer.Manager.Parent, optsSymbol);
            optsSymbol.ShowDialog(m_layer.Manager.Parent);
        }

        /// <summary>
        /// Keeping the editor's current style as the N-S style before loading the E-W one keeps
        /// edits made while N-S was selected, since one line editor serves both directions; OK
        /// writes both into the layer.
        /// </summary>
        private void rdbEW_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on the button losing its check too, so this test lets only the
            // newly selected button's handler do the swap.
            if (rdbEW.Checked)
            {
                m_styleNS = this.lineSettingsOption.Style;
                this.lineSettingsOption.Style = m_styleEW;
            }
        }

        /// <summary>
        /// Mirror of the E-W handler: the E-W edits are kept before the N-S style is loaded.
        /// </summary>
        private void rdbNS_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbNS.Checked)
            {
                m_styleEW = this.lineSettingsOption.Style;
                this.lineSettingsOption.Style = m_styleNS;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container disposes toolTip1, which was created with it.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

       
        /// <summary>
        /// Designer layout. The default checks and the cell count of 2 set here are overwritten by
        /// ShowValues whenever a layer is given.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkShowLabels = new System.Windows.Forms.CheckBox();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.grpStyle = new System.Windows.Forms.GroupBox();
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.nudCells = new System.Windows.Forms.NumericUpDown();
            this.rdbLowestElev = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.rdbDistOnly = new System.Windows.Forms.RadioButton();
            this.rdbHighestElev = new System.Windows.Forms.RadioButton();
            this.rdbEW = new System.Windows.Forms.RadioButton();
            this.rdbNS = new System.Windows.Forms.RadioButton();
            this.lineSettingsOption = new EVRALIX.Common.Graphics.Controls.LineSettings();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpStyle.SuspendLayout();
            this.grpOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCells)).BeginInit();
            this.SuspendLayout();
            // btnCancel
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(458, 411);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 35);
            this.btnCancel.TabIndex = 36;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // btnOK
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(336, 411);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(112, 35);
            this.btnOK.TabIndex = 35;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // chkShowLabels
            this.chkShowLabels.Checked = true;
            this.chkShowLabels.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowLabels.Location = new System.Drawing.Point(188, 48);
            this.chkShowLabels.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkShowLabels.Name = "chkShowLabels";
            this.chkShowLabels.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowLabels.Size = new System.Drawing.Size(164, 26);
            this.chkShowLabels.TabIndex = 33;
            this.chkShowLabels.Text = "Show Labels";
            this.chkShowLabels.UseVisualStyleBackColor = true;
            // chkShowLegend
            this.chkShowLegend.Checked = true;
            this.chkShowLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowLegend.Location = new System.Drawing.Point(360, 48);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowLegend.Size = new System.Drawing.Size(210, 26);
            this.chkShowLegend.TabIndex = 32;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // chkVisible
            this.chkVisible.Checked = true;
            this.chkVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVisible.Location = new System.Drawing.Point(22, 48);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(156, 26);
            this.chkVisible.TabIndex = 31;
            this.chkVisible.Text = "Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // txtName
            this.txtName.Location = new System.Drawing.Point(158, 8);
            this.txtName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(410, 26);
            this.txtName.TabIndex = 30;
            // label1
            this.label1.Location = new System.Drawing.Point(6, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(146, 31);
            this.label1.TabIndex = 29;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // grpStyle
            this.grpStyle.Controls.Add(this.grpOptions);
            this.grpStyle.Controls.Add(this.rdbEW);
            this.grpStyle.Controls.Add(this.rdbNS);
            this.grpStyle.Controls.Add(this.lineSettingsOption);
            this.grpStyle.Location = new System.Drawing.Point(18, 83);
            this.grpStyle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpStyle.Name = "grpStyle";
            this.grpStyle.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpStyle.Size = new System.Drawing.Size(552, 318);
            this.grpStyle.TabIndex = 39;
            this.grpStyle.TabStop = false;
            this.grpStyle.Text = "Style";
            // grpOptions
            this.grpOptions.Controls.Add(this.nudCells);
            this.grpOptions.Controls.Add(this.rdbLowestElev);
            this.grpOptions.Controls.Add(this.label2);
            this.grpOptions.Controls.Add(this.rdbDistOnly);
            this.grpOptions.Controls.Add(this.rdbHighestElev);
            this.grpOptions.Location = new System.Drawing.Point(10, 192);
            this.grpOptions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpOptions.Size = new System.Drawing.Size(531, 108);
            this.grpOptions.TabIndex = 41;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "Cell Connection Options";
            // nudCells
            this.nudCells.Location = new System.Drawing.Point(458, 31);
            this.nudCells.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.nudCells.Name = "nudCells";
            this.nudCells.Size = new System.Drawing.Size(64, 26);
            this.nudCells.TabIndex = 41;
            this.nudCells.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // rdbLowestElev
            this.rdbLowestElev.AutoSize = true;
            this.rdbLowestElev.Checked = true;
            this.rdbLowestElev.Location = new System.Drawing.Point(18, 31);
            this.rdbLowestElev.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rdbLowestElev.Name = "rdbLowestElev";
            this.rdbLowestElev.Size = new System.Drawing.Size(164, 24);
            this.rdbLowestElev.TabIndex = 40;
            this.rdbLowestElev.TabStop = true;
            this.rdbLowestElev.Text = "Lowest Bathymety";
            this.rdbLowestElev.UseVisualStyleBackColor = true;
            // label2
            this.label2.Location = new System.Drawing.Point(264, 29);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(190, 31);
            this.label2.TabIndex = 29;
            this.label2.Text = "# Cells Match:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // rdbDistOnly
            this.rdbDistOnly.AutoSize = true;
            this.rdbDistOnly.Location = new System.Drawing.Point(280, 66);
            this.rdbDistOnly.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rdbDistOnly.Name = "rdbDistOnly";
            this.rdbDistOnly.Size = new System.Drawing.Size(170, 24);
            this.rdbDistOnly.TabIndex = 40;
            this.rdbDistOnly.Text = "Cells Distance Only";
            this.rdbDistOnly.UseVisualStyleBackColor = true;
            // rdbHighestElev
            this.rdbHighestElev.AutoSize = true;
            this.rdbHighestElev.Location = new System.Drawing.Point(18, 66);
            this.rdbHighestElev.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rdbHighestElev.Name = "rdbHighestElev";
            this.rdbHighestElev.Size = new System.Drawing.Size(168, 24);
            this.rdbHighestElev.TabIndex = 40;
            this.rdbHighestElev.Text = "Highest Bathymety";
            this.rdbHighestElev.UseVisualStyleBackColor = true;
            // rdbEW
            this.rdbEW.AutoSize = true;
            this.rdbEW.Location = new System.Drawing.Point(302, 29);
            this.rdbEW.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rdbEW.Name = "rdbEW";
            this.rdbEW.Size = new System.Drawing.Size(150, 24);
            this.rdbEW.TabIndex = 40;
            this.rdbEW.Text = "E-W Connection";
            this.rdbEW.UseVisualStyleBackColor = true;
            this.rdbEW.CheckedChanged += new System.EventHandler(this.rdbEW_CheckedChanged);
            // rdbNS
            this.rdbNS.AutoSize = true;
            this.rdbNS.Checked = true;
            this.rdbNS.Location = new System.Drawing.Point(82, 29);
            this.rdbNS.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rdbNS.Name = "rdbNS";
            this.rdbNS.Size = new System.Drawing.Size(146, 24);
            this.rdbNS.TabIndex = 40;
            this.rdbNS.TabStop = true;
            this.rdbNS.Text = "N-S Connection";
            this.rdbNS.UseVisualStyleBackColor = true;
            this.rdbNS.CheckedChanged += new System.EventHandler(this.rdbNS_CheckedChanged);
            // lineSettingsOption
            this.lineSettingsOption.Caption = "Line Options";
            this.lineSettingsOption.Location = new System.Drawing.Point(10, 65);
            this.lineSettingsOption.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.lineSettingsOption.Name = "lineSettingsOption";
            this.lineSettingsOption.SelectedIndex = -1;
            this.lineSettingsOption.Size = new System.Drawing.Size(531, 117);
            this.lineSettingsOption.TabIndex = 37;
            // frmConnectorOptions
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(588, 465);
            this.Controls.Add(this.grpStyle);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkShowLabels);
            this.Controls.Add(this.chkShowLegend);
            this.Controls.Add(this.chkVisible);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConnectorOptions";
            this.Text = "Cell Connector Properties";
            this.grpStyle.ResumeLayout(false);
            this.grpStyle.PerformLayout();
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCells)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
