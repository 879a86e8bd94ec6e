/*
 * Runs a dialog that edits a working deep copy of the model's channel-modifier list, along with
 * the display settings of its layer. The list box is bound to that copy, and the edit boxes show
 * one item, m_chan, at a time. Before m_chan is switched, added or refreshed, GetSelection writes
 * the boxes back into it. OK saves the shown item first and then puts the copy into the model.
 * Cancel has no handler, so the model's list keeps its old contents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    public class frmModChan : Form
    {
        private Model m_model;
        private ModChanLayer m_layer;
        /// <summary>
        /// Item whose fields are shown in the edit boxes; GetSelection writes into it.
        /// </summary>
        private ChannelModifier m_chan;
        /// <summary>
        /// Working copy bound to lstObjects; it replaces the model's list only in GetValues.
        /// </summary>
        private List<ChannelModifier> m_list = new List<ChannelModifier>();
        private IContainer components;
        private GroupBox groupBox1;
        private Label label2;
        private Label label1;
        private TextBox txtHostJ;
        private TextBox txtHostI;
        private RadioButton rdbDominanceU;
        private RadioButton rdbDominanceV;
        private GroupBox groupBox2;
        private Label label3;
        private Label label4;
        private TextBox txtRecieveJ;
        private TextBox txtRecieveI;
        private GroupBox groupBox3;
        private Button btnCompute;
        private Label label6;
        private TextBox txtLength;
        private Button btnOK;
        private Button btnCancel;
        private CheckBox chkShowLabels;
        private CheckBox chkShowLegend;
        private CheckBox chkVisible;
        private TextBox txtName;
        private Label label5;
        private EVRALIX.Common.Graphics.Controls.LineSettings lineSettingsOption;
        private GroupBox groupBox4;
        private ListBox lstObjects;
        private GroupBox groupBox5;
        private GroupBox groupBox6;
        private Button btnAdd;
        private Button btnDelete;
        private Button btnUpdate;
        public frmModChan(Model model, ModChanLayer layer, ChannelModifier chan)
        {
            InitializeComponent();
            m_model = model;
            m_layer = layer;
            SetValues();
            // The index is looked up in the model's list but applied to the cloned list, which
            // relies on the clone keeping the same order.
            int idx = (m_model != null && chan != null) ? m_model.ModChan.SegChan.IndexOf(chan) : -1;
            if (idx >= 0) lstObjects.SelectedIndex = idx;
            else if (chan != null) m_chan = chan;
            SetSelection();
        }
        public void SetValues()
        {
            if (m_model != null)
            {
                // The list is deep-cloned so that edits made in the dialog do not reach the model
                // until OK.
                m_list = m_model.ModChan.SegChan.DeepClone<List<ChannelModifier>>();
            }
            lstObjects.DataSource = m_list;
            if (m_layer != null)
            {
                txtName.Text = m_layer.Name;
                lineSettingsOption.Style = m_layer.Style;
                chkVisible.Checked = m_layer.IsVisible;
                chkShowLegend.Checked = m_layer.IsLegendOn;
                chkShowLabels.Checked = m_layer.IsLabeled;
            }
        }
        public void GetValues()
        {
            // Replaces the model's list with the edited copy, including any added or deleted
            // items.
            m_model.ModChan.SegChan = m_list;
            if (m_layer != null)
            {
                m_layer.Name = txtName.Text;
                m_layer.Style = lineSettingsOption.Style;
                m_layer.IsVisible = chkVisible.Checked;
                m_layer.IsLegendOn = chkShowLegend.Checked;
                m_layer.IsLabeled = chkShowLabels.Checked;
            }
        }
        public void SetSelection()
        {
            if (m_chan == null) return;
            txtHostI.Text = m_chan.IMDCHH.ToString();
            txtHostJ.Text = m_chan.JMDCHH.ToString();
            // Type 1 checks U and type 2 checks V. Any other value leaves both unchecked, and the
            // receive boxes then show the V pair.
            rdbDominanceU.Checked = (m_chan.MDCHTYP == 1);
            rdbDominanceV.Checked = (m_chan.MDCHTYP == 2);
            if (m_chan.MDCHTYP == 1)
            {
                txtRecieveI.Text = m_chan.IMDCHU.ToString();
                txtRecieveJ.Text = m_chan.JMDCHU.ToString();
            }
            else
            {
                txtRecieveI.Text = m_chan.IMDCHV.ToString();
                txtRecieveJ.Text = m_chan.JMDCHV.ToString();
            }
            txtLength.Text = m_chan.CHANLEN.ToString();
        }
        public void GetSelection()
        {
            if (m_chan == null) return;
            // A failed parse stores 0, so blank or invalid text becomes a 0 index.
            int.TryParse(txtHostI.Text, out m_chan.IMDCHH);
            int.TryParse(txtHostJ.Text, out m_chan.JMDCHH);
            // If neither button is checked, the type is saved as 2.
            m_chan.MDCHTYP = rdbDominanceU.Checked ? 1 : 2;
            // Only the receive pair for the chosen type is overwritten; the other pair keeps its
            // old values.
            if (m_chan.MDCHTYP == 1)
            {
                int.TryParse(txtRecieveI.Text, out m_chan.IMDCHU);
                int.TryParse(txtRecieveJ.Text, out m_chan.JMDCHU);
            }
            else
            {
                int.TryParse(txtRecieveI.Text, out m_chan.IMDCHV);
                int.TryParse(txtRecieveJ.Text, out m_chan.JMDCHV);
            }
            float.TryParse(txtLength.Text, out m_chan.CHANLEN);
        }
        /// <summary>
        /// Fills the length box with the straight-line distance between the two cell centres. For
        /// example, centres (0,0) and (3,4) give "5.000". The result reaches m_chan only on a later
        /// GetSelection, and the box is left unchanged if either cell lookup returns null.
        /// </summary>
        private void btnCompute_Click(object sender, EventArgs e)
        {
            if (m_model == null) return;
            int i1, j1, i2, j2;
            int.TryParse(txtHostI.Text, out i1);
            int.TryParse(txtHostJ.Text, out j1);
            int.TryParse(txtRecieveI.Text, out i2);
            int.TryParse(txtRecieveJ.Text, out j2);
            Cell cell1 = m_model.Grid.Cell(i1, j1);
            Cell cell2 = m_model.Grid.Cell(i2, j2);
            if (cell1 != null && cell2 != null)
            {
                double dx = cell2.Xc - cell1.Xc;
                double dy = cell2.Yc - cell1.Yc;
                double len = Math.Sqrt(dx * dx + dy * dy);
                txtLength.Text = len.ToString("F3");
            }
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Saves the shown item before the list is committed, so edits made without pressing
            // Update are kept.
            GetSelection();
            GetValues();
        }
        private void lstObjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the boxes to the previously shown item before m_chan moves to the new
            // selection.
            GetSelection();
            m_chan = (ChannelModifier)lstObjects.SelectedItem;
            SetSelection();
        }
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The new item takes its values from the boxes as they stand, and the previously shown
            // item does not receive those edits.
            m_chan = new ChannelModifier();
            GetSelection();
            m_list.Add(m_chan);
            // Rebinding to a new BindingSource makes the list box show the changed contents of
            // m_list.
            lstObjects.DataSource = new BindingSource(m_list, null);
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            foreach (object obj in lstObjects.SelectedItems) m_list.Remove((ChannelModifier)obj);
            lstObjects.DataSource = new BindingSource(m_list, null);
        }
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // The index is saved because rebinding can reset the selection.
            var i = lstObjects.SelectedIndex;
            GetSelection();
            // Rebinding refreshes the displayed item text after its fields change.
            lstObjects.DataSource = new BindingSource(m_list, null);
            lstObjects.SelectedIndex = i;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmModChan));
            groupBox1 = new GroupBox();
            label2 = new Label();
            label1 = new Label();
            txtHostJ = new TextBox();
            txtHostI = new TextBox();
            rdbDominanceU = new RadioButton();
            rdbDominanceV = new RadioButton();
            groupBox2 = new GroupBox();
            label3 = new Label();
            label4 = new Label();
            txtRecieveJ = new TextBox();
            txtRecieveI = new TextBox();
            groupBox3 = new GroupBox();
            btnCompute = new Button();
            label6 = new Label();
            txtLength = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            chkShowLabels = new CheckBox();
            chkShowLegend = new CheckBox();
            chkVisible = new CheckBox();
            txtName = new TextBox();
            label5 = new Label();
            lineSettingsOption = new EVRALIX.Common.Graphics.Controls.LineSettings();
            groupBox4 = new GroupBox();
            lstObjects = new ListBox();
            groupBox5 = new GroupBox();
            groupBox6 = new GroupBox();
            btnUpdate = new Button();
            btnAdd = new Button();
            btnDelete = new Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox5.SuspendLayout();
            groupBox6.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(txtHostJ);
            groupBox1.Controls.Add(txtHostI);
            groupBox1.Location = new Point(12, 20);
            groupBox1.Margin = new Padding(2, 2, 2, 2);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(2, 2, 2, 2);
            groupBox1.Size = new Size(120, 92);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Host Cell";
            // 
            // label2
            // 
            label2.Location = new Point(7, 56);
            label2.Margin = new Padding(2, 0, 2, 0);
            label2.Name = "label2";
            label2.Size = new Size(28, 23);
            label2.TabIndex = 1;
            label2.Text = "J:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            label1.Location = new Point(9, 26);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new Size(26, 23);
            label1.TabIndex = 1;
            label1.Text = "I:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtHostJ
            // 
            txtHostJ.Location = new Point(40, 58);
            txtHostJ.Margin = new Padding(2, 2, 2, 2);
            txtHostJ.Name = "txtHostJ";
            txtHostJ.Size = new Size(71, 23);
            txtHostJ.TabIndex = 2;
            // 
            // txtHostI
            // 
            txtHostI.Location = new Point(40, 27);
            txtHostI.Margin = new Padding(2, 2, 2, 2);
            txtHostI.Name = "txtHostI";
            txtHostI.Size = new Size(71, 23);
            txtHostI.TabIndex = 2;
            // 
            // rdbDominanceU
            // 
            rdbDominanceU.AutoSize = true;
            rdbDominanceU.Location = new Point(138, 53);
            rdbDominanceU.Margin = new Padding(2, 2, 2, 2);
            rdbDominanceU.Name = "rdbDominanceU";
            rdbDominanceU.Size = new Size(97, 19);
            rdbDominanceU.TabIndex = 3;
            rdbDominanceU.TabStop = true;
            rdbDominanceU.Text = "U Dominance";
            rdbDominanceU.UseVisualStyleBackColor = true;
            // 
            // rdbDominanceV
            // 
            rdbDominanceV.AutoSize = true;
            rdbDominanceV.Location = new Point(138, 83);
            rdbDominanceV.Margin = new Padding(2, 2, 2, 2);
            rdbDominanceV.Name = "rdbDominanceV";
            rdbDominanceV.Size = new Size(96, 19);
            rdbDominanceV.TabIndex = 3;
            rdbDominanceV.TabStop = true;
            rdbDominanceV.Text = "V Dominance";
            rdbDominanceV.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(txtRecieveJ);
            groupBox2.Controls.Add(txtRecieveI);
            groupBox2.Location = new Point(266, 20);
            groupBox2.Margin = new Padding(2, 2, 2, 2);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(2, 2, 2, 2);
            groupBox2.Size = new Size(124, 92);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "Recieve Cell";
            // 
            // label3
            // 
            label3.Location = new Point(5, 50);
            label3.Margin = new Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new Size(28, 23);
            label3.TabIndex = 1;
            label3.Text = "J:";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.Location = new Point(8, 23);
            label4.Margin = new Padding(2, 0, 2, 0);
            label4.Name = "label4";
            label4.Size = new Size(26, 23);
            label4.TabIndex = 1;
            label4.Text = "I:";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtRecieveJ
            // 
            txtRecieveJ.Location = new Point(37, 51);
            txtRecieveJ.Margin = new Padding(2, 2, 2, 2);
            txtRecieveJ.Name = "txtRecieveJ";
            txtRecieveJ.Size = new Size(71, 23);
            txtRecieveJ.TabIndex = 2;
            // 
            // txtRecieveI
            // 
            txtRecieveI.Location = new Point(37, 25);
            txtRecieveI.Margin = new Padding(2, 2, 2, 2);
            txtRecieveI.Name = "txtRecieveI";
            txtRecieveI.Size = new Size(71, 23);
            txtRecieveI.TabIndex = 2;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(btnCompute);
            groupBox3.Controls.Add(label6);
            groupBox3.Controls.Add(txtLength);
            groupBox3.Location = new Point(12, 127);
            groupBox3.Margin = new Padding(2, 2, 2, 2);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(2, 2, 2, 2);
            groupBox3.Size = new Size(272, 56);
            groupBox3.TabIndex = 0;
            groupBox3.TabStop = false;
            groupBox3.Text = "Channel/Pipe Length";
            // 
            // btnCompute
            // 
            btnCompute.Location = new Point(188, 21);
            btnCompute.Margin = new Padding(2, 2, 2, 2);
            btnCompute.Name = "btnCompute";
            btnCompute.Size = new Size(70, 26);
            btnCompute.TabIndex = 4;
            btnCompute.Text = "Compute";
            btnCompute.UseVisualStyleBackColor = true;
            btnCompute.Click += new EventHandler(btnCompute_Click);
            // 
            // label6
            // 
            label6.Location = new Point(5, 23);
            label6.Margin = new Padding(2, 0, 2, 0);
            label6.Name = "label6";
            label6.Size = new Size(104, 23);
            label6.TabIndex = 1;
            label6.Text = "Length (m):";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtLength
            // 
            txtLength.Location = new Point(114, 23);
            txtLength.Margin = new Padding(2, 2, 2, 2);
            txtLength.Name = "txtLength";
            txtLength.Size = new Size(71, 23);
            txtLength.TabIndex = 2;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(476, 424);
            btnOK.Margin = new Padding(2, 2, 2, 2);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(70, 26);
            btnOK.TabIndex = 4;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(579, 424);
            btnCancel.Margin = new Padding(2, 2, 2, 2);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(70, 26);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkShowLabels
            // 
            chkShowLabels.AutoSize = true;
            chkShowLabels.Checked = true;
            chkShowLabels.CheckState = CheckState.Checked;
            chkShowLabels.Location = new Point(137, 51);
            chkShowLabels.Margin = new Padding(3, 4, 3, 4);
            chkShowLabels.Name = "chkShowLabels";
            chkShowLabels.RightToLeft = RightToLeft.Yes;
            chkShowLabels.Size = new Size(91, 19);
            chkShowLabels.TabIndex = 38;
            chkShowLabels.Text = "Show Labels";
            chkShowLabels.UseVisualStyleBackColor = true;
            // 
            // chkShowLegend
            // 
            chkShowLegend.AutoSize = true;
            chkShowLegend.Checked = true;
            chkShowLegend.CheckState = CheckState.Checked;
            chkShowLegend.Location = new Point(268, 51);
            chkShowLegend.Margin = new Padding(3, 4, 3, 4);
            chkShowLegend.Name = "chkShowLegend";
            chkShowLegend.RightToLeft = RightToLeft.Yes;
            chkShowLegend.Size = new Size(110, 19);
            chkShowLegend.TabIndex = 37;
            chkShowLegend.Text = "Show in Legend";
            chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // chkVisible
            // 
            chkVisible.AutoSize = true;
            chkVisible.Checked = true;
            chkVisible.CheckState = CheckState.Checked;
            chkVisible.Location = new Point(44, 51);
            chkVisible.Margin = new Padding(3, 4, 3, 4);
            chkVisible.Name = "chkVisible";
            chkVisible.RightToLeft = RightToLeft.Yes;
            chkVisible.Size = new Size(60, 19);
            chkVisible.TabIndex = 36;
            chkVisible.Text = "Visible";
            chkVisible.UseVisualStyleBackColor = true;
            // 
            // txtName
            // 
            txtName.Location = new Point(107, 21);
            txtName.Margin = new Padding(3, 4, 3, 4);
            txtName.Name = "txtName";
            txtName.Size = new Size(279, 23);
            txtName.TabIndex = 35;
            // 
            // label5
            // 
            label5.Location = new Point(6, 20);
            label5.Name = "label5";
            label5.Size = new Size(103, 23);
            label5.TabIndex = 34;
            label5.Text = "Layer Name:";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lineSettingsOption
            // 
            lineSettingsOption.Caption = "Line Options";
            lineSettingsOption.Location = new Point(14, 79);
            lineSettingsOption.Margin = new Padding(5, 4, 5, 4);
            lineSettingsOption.Name = "lineSettingsOption";
            lineSettingsOption.SelectedIndex = -1;
            lineSettingsOption.Size = new Size(375, 88);
            lineSettingsOption.TabIndex = 39;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(lstObjects);
            groupBox4.Location = new Point(11, 11);
            groupBox4.Margin = new Padding(2, 2, 2, 2);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new Padding(2, 2, 2, 2);
            groupBox4.Size = new Size(222, 394);
            groupBox4.TabIndex = 40;
            groupBox4.TabStop = false;
            groupBox4.Text = "List of Channel Modifiers";
            // 
            // lstObjects
            // 
            lstObjects.Dock = DockStyle.Fill;
            lstObjects.FormattingEnabled = true;
            lstObjects.ItemHeight = 15;
            lstObjects.Location = new Point(2, 18);
            lstObjects.Margin = new Padding(2, 2, 2, 2);
            lstObjects.Name = "lstObjects";
            lstObjects.Size = new Size(218, 374);
            lstObjects.TabIndex = 41;
            lstObjects.SelectedIndexChanged += new EventHandler(lstObjects_SelectedIndexChanged);
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(txtName);
            groupBox5.Controls.Add(label5);
            groupBox5.Controls.Add(chkVisible);
            groupBox5.Controls.Add(lineSettingsOption);
            groupBox5.Controls.Add(chkShowLegend);
            groupBox5.Controls.Add(chkShowLabels);
            groupBox5.Location = new Point(247, 11);
            groupBox5.Margin = new Padding(2, 2, 2, 2);
            groupBox5.Name = "groupBox5";
            groupBox5.Padding = new Padding(2, 2, 2, 2);
            groupBox5.Size = new Size(401, 182);
            groupBox5.TabIndex = 40;
            groupBox5.TabStop = false;
            groupBox5.Text = "Layer Settings";
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(btnUpdate);
            groupBox6.Controls.Add(groupBox1);
            groupBox6.Controls.Add(groupBox3);
            groupBox6.Controls.Add(groupBox2);
            groupBox6.Controls.Add(rdbDominanceU);
            groupBox6.Controls.Add(rdbDominanceV);
            groupBox6.Location = new Point(249, 208);
            groupBox6.Margin = new Padding(2, 2, 2, 2);
            groupBox6.Name = "groupBox6";
            groupBox6.Padding = new Padding(2, 2, 2, 2);
            groupBox6.Size = new Size(401, 197);
            groupBox6.TabIndex = 40;
            groupBox6.TabStop = false;
            groupBox6.Text = "Selected Channel Modifier";
            // 
            // btnUpdate
            // 
            btnUpdate.Location = new Point(303, 146);
            btnUpdate.Margin = new Padding(2, 2, 2, 2);
            btnUpdate.Name = "btnUpdate";
            btnUpdate.Size = new Size(70, 26);
            btnUpdate.TabIndex = 4;
            btnUpdate.Text = "Update";
            btnUpdate.UseVisualStyleBackColor = true;
            btnUpdate.Click += new EventHandler(btnUpdate_Click);
            // 
            // btnAdd
            // 
            btnAdd.Location = new Point(36, 424);
            btnAdd.Margin = new Padding(2, 2, 2, 2);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(70, 26);
            btnAdd.TabIndex = 4;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // btnDelete
            // 
            btnDelete.Location = new Point(134, 424);
            btnDelete.Margin = new Padding(2, 2, 2, 2);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(70, 26);
            btnDelete.TabIndex = 4;
            btnDelete.Text = "Delete";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += new EventHandler(btnDelete_Click);
            // 
            // frmModChan
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(663, 473);
            Controls.Add(btnDelete);
            Controls.Add(btnAdd);
            Controls.Add(groupBox6);
            Controls.Add(groupBox5);
            Controls.Add(groupBox4);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(2, 2, 2, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmModChan";
            Text = "Channel Modifiers";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            groupBox6.ResumeLayout(false);
            groupBox6.PerformLayout();
            ResumeLayout(false);
        }
    }
}
