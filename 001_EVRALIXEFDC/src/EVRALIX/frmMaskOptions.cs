/*
 * Dialog that edits a mask layer's name, visibility, legend flag and two line styles. The
 * constructor copies the layer's values into the controls, and only the OK handler writes them
 * back and redraws the layer, so Cancel leaves the layer untouched. In 3D views the partially
 * blocking style panel is hidden and the dialog shrinks to match.
 */
using System;
using System.Windows.Forms;

using EVRALIX.Common.Graphics.Controls;
using EVRALIX.EFDC;

namespace EVRALIX
{
    /// <summary>
    /// This form takes care of masks
    /// </summary>
    public class frmMaskOptions : Form
    {
        private MaskLayer m_layer;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox txtName;
        private CheckBox chkVisible;
        private CheckBox chkShowLegend;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox groupBox1;
        private LineSettings maskStyle;
        private LineSettings blockStyle;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;

        public frmMaskOptions(MaskLayer layer) {
            InitializeComponent();

            m_layer = layer;

            // With a null layer the controls keep their designer defaults and OK changes nothing.
            if (m_layer != null) {
                txtName.Text = m_layer.Name;
                chkVisible.Checked = m_layer.IsVisible;
                chkShowLegend.Checked = m_layer.IsLegendOn;
                // Syncs the legend checkbox's enabled state even when Checked kept its value and
                // so raised no CheckedChanged event.
                chkVisible_CheckedChanged(null, null);

                maskStyle.Style = m_layer.LineStyle;
                blockStyle.Style = m_layer.BlockLine;
                blockStyle.Visible = m_layer.IsView3D == false;
                if(m_layer.IsView3D) {
                    maskStyle.Caption = "Blocking Masks";
                    panel3.Visible = false;
                    // panel3 fills the remaining space, so the fixed dialog is shortened by its
                    // height to leave no empty gap.
                    Height -= panel3.Height;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e) {
            if (m_layer != null) {
                m_layer.IsUserChanged = true;
                m_layer.Name = txtName.Text;
                m_layer.IsVisible = chkVisible.Checked;
                m_layer.IsLegendOn = chkShowLegend.Checked;
                m_layer.LineStyle = maskStyle.Style;
                m_layer.BlockLine = blockStyle.Style;
                
                // Redrawn once, after every property is set, so the view shows all edits together.
                m_layer.ReDraw();
            }
        }

        private void chkVisible_CheckedChanged(object sender, EventArgs e) {
            // The legend box is disabled while the layer is hidden, but its value is still saved
            // on OK.
            chkShowLegend.Enabled = chkVisible.Checked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            label1 = new Label();
            txtName = new TextBox();
            chkVisible = new CheckBox();
            chkShowLegend = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            groupBox1 = new GroupBox();
            maskStyle = new LineSettings();
            blockStyle = new LineSettings();
            panel1 = new Panel();
            panel2 = new Panel();
            panel3 = new Panel();
            groupBox1.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();

            label1.Location = new System.Drawing.Point(9, 27);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(126, 31);
            label1.TabIndex = 0;
            label1.Text = "Layer Name:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            txtName.Location = new System.Drawing.Point(141, 29);
            txtName.Margin = new Padding(4, 5, 4, 5);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(286, 26);
            txtName.TabIndex = 1;
            chkVisible.Location = new System.Drawing.Point(9, 69);
            chkVisible.Margin = new Padding(4, 5, 4, 5);
            chkVisible.Name = "chkVisible";
            chkVisible.RightToLeft = RightToLeft.Yes;
            chkVisible.Size = new System.Drawing.Size(153, 26);
            chkVisible.TabIndex = 2;
            chkVisible.Text = "Layer Visible";
            chkVisible.UseVisualStyleBackColor = true;
            chkVisible.CheckedChanged += chkVisible_CheckedChanged;
            chkShowLegend.Location = new System.Drawing.Point(214, 69);
            chkShowLegend.Margin = new Padding(4, 5, 4, 5);
            chkShowLegend.Name = "chkShowLegend";
            chkShowLegend.RightToLeft = RightToLeft.Yes;
            chkShowLegend.Size = new System.Drawing.Size(214, 26);
            chkShowLegend.TabIndex = 11;
            chkShowLegend.Text = "Show in Legend";
            chkShowLegend.UseVisualStyleBackColor = true;
            btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(188, 9);
            btnOK.Margin = new Padding(4, 5, 4, 5);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(112, 35);
            btnOK.TabIndex = 12;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(340, 9);
            btnCancel.Margin = new Padding(4, 5, 4, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(112, 35);
            btnCancel.TabIndex = 13;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            groupBox1.Controls.Add(txtName);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(chkVisible);
            groupBox1.Controls.Add(chkShowLegend);
            groupBox1.Location = new System.Drawing.Point(15, 9);
            groupBox1.Margin = new Padding(4, 5, 4, 5);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4, 5, 4, 5);
            groupBox1.Size = new System.Drawing.Size(441, 106);
            groupBox1.TabIndex = 19;
            groupBox1.TabStop = false;
            groupBox1.Text = "General Information";
            maskStyle.Caption = "Completely Blocking Masks";
            maskStyle.Location = new System.Drawing.Point(15, 115);
            maskStyle.Margin = new Padding(6);
            maskStyle.Name = "maskStyle";
            maskStyle.SelectedIndex = -1;
            maskStyle.Size = new System.Drawing.Size(441, 122);
            maskStyle.TabIndex = 24;
            blockStyle.Caption = "Partially Blocking Masks";
            blockStyle.Location = new System.Drawing.Point(15, 6);
            blockStyle.Margin = new Padding(6);
            blockStyle.Name = "blockStyle";
            blockStyle.SelectedIndex = -1;
            blockStyle.Size = new System.Drawing.Size(441, 122);
            blockStyle.TabIndex = 24;
            panel1.Controls.Add(groupBox1);
            panel1.Controls.Add(maskStyle);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(474, 257);
            panel1.TabIndex = 25;
            panel2.Controls.Add(btnCancel);
            panel2.Controls.Add(btnOK);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new System.Drawing.Point(0, 397);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(474, 57);
            panel2.TabIndex = 25;
            panel3.Controls.Add(blockStyle);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new System.Drawing.Point(0, 257);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(474, 140);
            panel3.TabIndex = 25;
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(474, 454);
            Controls.Add(panel3);
            Controls.Add(panel2);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmMaskOptions";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Mask Properties";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
