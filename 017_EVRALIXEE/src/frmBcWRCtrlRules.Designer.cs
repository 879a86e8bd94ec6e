namespace EVRALIX.EE
{
    partial class frmBcWRCtrlRules 
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label2 = new System.Windows.Forms.Label();
            this.txtRulesCount = new System.Windows.Forms.TextBox();
            this.nudRuleIndex = new System.Windows.Forms.NumericUpDown();
            this.btnRemoveRules = new System.Windows.Forms.Button();
            this.btnAddRule = new System.Windows.Forms.Button();
            this.txtRuleName = new System.Windows.Forms.TextBox();
            this.cbxDataRules = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtTriggerCount = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.txtTotal = new System.Windows.Forms.ToolStripTextBox();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.errorProviderBCWR = new System.Windows.Forms.ErrorProvider(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColZ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Level = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.State = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Flow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Rate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Curve = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.nudRuleIndex)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderBCWR)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(30, 45);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 6;
            this.label2.Text = "Name:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRulesCount
            // 
            this.txtRulesCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtRulesCount.Location = new System.Drawing.Point(434, 14);
            this.txtRulesCount.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.txtRulesCount.Name = "txtRulesCount";
            this.txtRulesCount.ReadOnly = true;
            this.txtRulesCount.Size = new System.Drawing.Size(65, 23);
            this.txtRulesCount.TabIndex = 4;
            // 
            // nudRuleIndex
            // 
            this.nudRuleIndex.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.nudRuleIndex.Location = new System.Drawing.Point(327, 13);
            this.nudRuleIndex.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.nudRuleIndex.Name = "nudRuleIndex";
            this.nudRuleIndex.Size = new System.Drawing.Size(68, 23);
            this.nudRuleIndex.TabIndex = 2;
            this.nudRuleIndex.ValueChanged += new System.EventHandler(this.nudRuleIndex_ValueChanged);
            // 
            // btnRemoveRules
            // 
            this.btnRemoveRules.Location = new System.Drawing.Point(425, 44);
            this.btnRemoveRules.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.btnRemoveRules.Name = "btnRemoveRules";
            this.btnRemoveRules.Size = new System.Drawing.Size(89, 27);
            this.btnRemoveRules.TabIndex = 9;
            this.btnRemoveRules.Text = "Delete";
            this.btnRemoveRules.UseVisualStyleBackColor = true;
            this.btnRemoveRules.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAddRule
            // 
            this.btnAddRule.Location = new System.Drawing.Point(327, 44);
            this.btnAddRule.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.btnAddRule.Name = "btnAddRule";
            this.btnAddRule.Size = new System.Drawing.Size(89, 27);
            this.btnAddRule.TabIndex = 8;
            this.btnAddRule.Text = "Add New";
            this.btnAddRule.UseVisualStyleBackColor = true;
            this.btnAddRule.Click += new System.EventHandler(this.btnAddRule_Click);
            // 
            // txtRuleName
            // 
            this.txtRuleName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtRuleName.Location = new System.Drawing.Point(138, 45);
            this.txtRuleName.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.txtRuleName.Name = "txtRuleName";
            this.txtRuleName.Size = new System.Drawing.Size(181, 23);
            this.txtRuleName.TabIndex = 7;
            this.txtRuleName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRuleName_KeyDown);
            // 
            // cbxDataRules
            // 
            this.cbxDataRules.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataRules.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxDataRules.FormattingEnabled = true;
            this.cbxDataRules.Location = new System.Drawing.Point(138, 13);
            this.cbxDataRules.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.cbxDataRules.Name = "cbxDataRules";
            this.cbxDataRules.Size = new System.Drawing.Size(181, 23);
            this.cbxDataRules.TabIndex = 1;
            this.cbxDataRules.SelectedIndexChanged += new System.EventHandler(this.cbxDataRules_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(406, 18);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(26, 17);
            this.label3.TabIndex = 3;
            this.label3.Text = "/ #";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.txtTriggerCount);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.txtRulesCount);
            this.panel1.Controls.Add(this.nudRuleIndex);
            this.panel1.Controls.Add(this.btnRemoveRules);
            this.panel1.Controls.Add(this.btnAddRule);
            this.panel1.Controls.Add(this.txtRuleName);
            this.panel1.Controls.Add(this.cbxDataRules);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(660, 112);
            this.panel1.TabIndex = 0;
            // 
            // txtTriggerCount
            // 
            this.txtTriggerCount.Location = new System.Drawing.Point(544, 77);
            this.txtTriggerCount.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.txtTriggerCount.Name = "txtTriggerCount";
            this.txtTriggerCount.Size = new System.Drawing.Size(86, 23);
            this.txtTriggerCount.TabIndex = 13;
            this.txtTriggerCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTriggerCount_KeyDown);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(350, 77);
            this.label4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(187, 23);
            this.label4.TabIndex = 12;
            this.label4.Text = "Number of Triggers:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(544, 13);
            this.btnOK.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(89, 27);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(544, 44);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(89, 27);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 14);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select Rules:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            this.dgvData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Level,
            this.State,
            this.Flow,
            this.Rate,
            this.Curve});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvData.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(0, 112);
            this.dgvData.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidth = 72;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(660, 183);
            this.dgvData.TabIndex = 2;
            this.dgvData.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellMouseEnter);
            this.dgvData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellValueChanged);
            this.dgvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyDown);
            // 
            // txtTotal
            // 
            this.txtTotal.Name = "txtTotal";
            this.txtTotal.ReadOnly = true;
            this.txtTotal.Size = new System.Drawing.Size(116, 25);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.txtTotal});
            this.toolStrip2.Location = new System.Drawing.Point(0, 295);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.toolStrip2.Size = new System.Drawing.Size(660, 25);
            this.toolStrip2.TabIndex = 63;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // errorProviderBCWR
            // 
            this.errorProviderBCWR.ContainerControl = this;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn1.HeaderText = "Control Value (m)";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 9;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 90;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Y";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F2";
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewTextBoxColumn2.HeaderText = "Height (m)";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 9;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn2.Width = 175;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "K";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewTextBoxColumn3.HeaderText = "Width (m)";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 9;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn3.Width = 175;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "Z";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "F2";
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn4.HeaderText = "Sill (m)";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 9;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 70;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "ViewParID";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn5.HeaderText = "Rate (m)";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 9;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Width = 90;
            // 
            // ColPar
            // 
            this.ColPar.DataPropertyName = "ViewParID";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColPar.DefaultCellStyle = dataGridViewCellStyle8;
            this.ColPar.HeaderText = "Rate (m)";
            this.ColPar.MinimumWidth = 9;
            this.ColPar.Name = "ColPar";
            this.ColPar.Width = 90;
            // 
            // ColK
            // 
            this.ColK.DataPropertyName = "K";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColK.DefaultCellStyle = dataGridViewCellStyle9;
            this.ColK.HeaderText = "Width (m)";
            this.ColK.MinimumWidth = 9;
            this.ColK.Name = "ColK";
            this.ColK.Width = 175;
            // 
            // ColY
            // 
            this.ColY.DataPropertyName = "Y";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle10.Format = "F2";
            this.ColY.DefaultCellStyle = dataGridViewCellStyle10;
            this.ColY.HeaderText = "Height (m)";
            this.ColY.MinimumWidth = 9;
            this.ColY.Name = "ColY";
            this.ColY.Width = 175;
            // 
            // ColID
            // 
            this.ColID.DataPropertyName = "Name";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColID.DefaultCellStyle = dataGridViewCellStyle11;
            this.ColID.HeaderText = "Control Value (m)";
            this.ColID.MinimumWidth = 9;
            this.ColID.Name = "ColID";
            this.ColID.Width = 90;
            // 
            // ColZ
            // 
            this.ColZ.DataPropertyName = "Z";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle12.Format = "F2";
            this.ColZ.DefaultCellStyle = dataGridViewCellStyle12;
            this.ColZ.HeaderText = "Sill (m)";
            this.ColZ.MinimumWidth = 9;
            this.ColZ.Name = "ColZ";
            this.ColZ.Width = 70;
            // 
            // Level
            // 
            this.Level.DataPropertyName = "Threshold";
            this.Level.FillWeight = 20F;
            this.Level.HeaderText = "Control Value (m)";
            this.Level.MinimumWidth = 9;
            this.Level.Name = "Level";
            // 
            // State
            // 
            this.State.DataPropertyName = "State";
            this.State.FillWeight = 10F;
            this.State.HeaderText = "State";
            this.State.MinimumWidth = 9;
            this.State.Name = "State";
            this.State.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.State.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Flow
            // 
            this.Flow.DataPropertyName = "Flow";
            this.Flow.FillWeight = 20F;
            this.Flow.HeaderText = "Maximum Discharge (m3/s)";
            this.Flow.MinimumWidth = 9;
            this.Flow.Name = "Flow";
            this.Flow.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Flow.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Rate
            // 
            this.Rate.DataPropertyName = "Rate";
            this.Rate.FillWeight = 20F;
            this.Rate.HeaderText = "Ramp Rate (m3/s/min.)";
            this.Rate.MinimumWidth = 9;
            this.Rate.Name = "Rate";
            // 
            // Curve
            // 
            this.Curve.DataPropertyName = "CurveID";
            this.Curve.FillWeight = 10F;
            this.Curve.HeaderText = "Curve";
            this.Curve.MinimumWidth = 9;
            this.Curve.Name = "Curve";
            // 
            // frmBcWRCtrlRules
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(660, 320);
            this.Controls.Add(this.dgvData);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip2);
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.Name = "frmBcWRCtrlRules";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Control Rule for Withdraw and Return";
            ((System.ComponentModel.ISupportInitialize)(this.nudRuleIndex)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderBCWR)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridViewTextBoxColumn ColPar;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColY;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtRulesCount;
        private System.Windows.Forms.NumericUpDown nudRuleIndex;
        private System.Windows.Forms.Button btnRemoveRules;
        private System.Windows.Forms.Button btnAddRule;
        private System.Windows.Forms.TextBox txtRuleName;
        private System.Windows.Forms.ComboBox cbxDataRules;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColZ;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.TextBox txtTriggerCount;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolStripTextBox txtTotal;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ErrorProvider errorProviderBCWR;

        public EFDC.Model Model
        {
            get
            {
                return this.m_model;
            }
            set
            {
                this.m_model = value;
            }
        }
        public EFDC.BoundaryConditions.WithdrawalReturnBcGroup Group
        {
            get
            {
                return this.m_group;
            }
            set
            {
                
                this.m_group = value;
            }
        }
        public EFDC.BoundaryConditions.BcWRPair BcCell
        {
            get
            {
                return this.m_cell;
            }
            set
            {
                this.m_cell = value;
            }
        }

        public int idxControlRule
        {
            get
            {
                return this.m_idxControlRule;
            }
            set
            {
                this.m_idxControlRule = value;
            }
        }

        private System.Windows.Forms.DataGridViewTextBoxColumn Level;
        private System.Windows.Forms.DataGridViewTextBoxColumn State;
        private System.Windows.Forms.DataGridViewTextBoxColumn Flow;
        private System.Windows.Forms.DataGridViewTextBoxColumn Rate;
        private System.Windows.Forms.DataGridViewTextBoxColumn Curve;
    }
}
