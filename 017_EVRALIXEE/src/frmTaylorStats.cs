/*
 * Shows a list of chart series in a grid, lets the user pick one as the base series, and computes
 * Taylor-diagram statistics for every other series against it. The grid and the combo box are
 * bound to the same series list, so the statistics that ComputeStatistics writes back onto each
 * series appear in the grid once it is rebound. The TaylorStats object is filled slot by slot:
 * slot 0 holds the base series and slots 1 and up hold the others in list order. The caller can
 * read Index afterwards to learn which base series was last chosen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Map;
using EVRALIX.Common.Numerics;

using EVRALIX.Controls;

namespace EVRALIX.EE
{

    #region Public Class frmTaylorStats
    public class frmTaylorStats : frmBase
    {
        private EVRALIX.Common.Numerics.TaylorStats m_stats = null;
        private List<EVRALIX.Controls.ChartSeries> m_series = null;
        /// <summary>
        /// A value of -1 means no base series is chosen; the constructor's value is kept unless
        /// Calculate runs.
        /// </summary>
        private int m_index = -1;
        /// <summary>
        /// Set by Add, Remove and Load and cleared by Calculate, so that OK recomputes only when
        /// something changed after the last calculation.
        /// </summary>
        private bool m_data_changed = false;

        public int Index { get { return m_index; } }

        public frmTaylorStats(EVRALIX.Common.Numerics.TaylorStats stats, List<EVRALIX.Controls.ChartSeries> series, int index)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            this.dgvSeries.AutoGenerateColumns = false;

            m_stats = stats;
            m_series = series;
            m_index = index;
            this.ShowValues();
        }

        private void BindingSeries()
        {
            // Each control gets its own BindingSource, so choosing a base series in the combo box
            // does not move the grid's current row.
            this.dgvSeries.DataSource = new BindingSource(m_series, null);
            this.cbxSeries.DataSource = new BindingSource(m_series, null);
            // An index outside the list leaves the combo box at its default selection.
            if (m_series != null && m_index >= 0 && m_index < m_series.Count)
            {
                this.cbxSeries.SelectedIndex = m_index;
            }
        }

        public void ShowValues()
        {
            BindingSeries();
        }

        public void GetValues()
        {
        }

        private void btnCalc_Click(object sender, EventArgs e)
        {
            m_index = this.cbxSeries.SelectedIndex;
            if (m_index >= 0)
            {
                EVRALIX.Controls.ChartSeries series = m_series[m_index];
                ComputeStatistics(series,m_index,this.cbxInterp.Checked);
                // Rebinding makes the grid read again the Mean, StdEv, Correl and CRMSD values
                // just written onto the series.
                this.dgvSeries.DataSource = new BindingSource(m_series, null);
                m_data_changed = false;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if(m_data_changed == true)
            {
                // The button's DialogResult is OK, so the form closes after this handler returns,
                // with statistics that match the current data.
                btnCalc_Click(sender, e);
            }
        }

        private SymbolObject CreateSymbol(EVRALIX.Controls.ChartSeries series)
        {
            // A clone of the series' own symbol is used when there is one, so restyling it here
            // leaves the chart's symbol unchanged; its fill colour is then taken from the line
            // colour.
            SymbolObject symbol = series.Symbol != null ? series.Symbol.Clone() : new SymbolObject(SymbolStyle.Star4, series.LineStyle.Color);
            symbol.FillColor = series.LineStyle.Color;
            symbol.Outline = new Pen(Color.Black);
            return symbol;
        }

        private void ComputeStatistics(EVRALIX.Controls.ChartSeries series, int idx, bool optInterp )
        {
            EVRALIX.Common.TimeSeries.ErrorStat error = new EVRALIX.Common.TimeSeries.ErrorStat();
            if (series != null)
            {
                int nN = m_series.Count;
                m_stats = m_stats != null ? m_stats : new EVRALIX.Common.Numerics.TaylorStats();
                // The size is the full series count: one slot for the base and one for each other
                // series.
                m_stats.SetSize(nN);
                int idx2 = 0;
                m_stats.Name[0] = series.Title;
                m_stats.Correl[0] = 1.0;
                m_stats.CRMSD[0] = 0.0;
                m_stats.Symbols[0] = CreateSymbol(series);
                // Slots follow list order with the base skipped; for example, with three series
                // and base index 1, series 0 fills slot 1 and series 2 fills slot 2.
                foreach (EVRALIX.Controls.ChartSeries series2 in m_series)
                {
                    if (series2 != series)
                    {
                        series2.ErrorStatistics(series, out error,optInterp);
                        idx2++;
                        // A series with no matched points keeps its slot number, but its slot and
                        // its own properties are not written.
                        if (error.N > 0)
                        {
                            // Each comparison writes the base's mean and standard deviation, so
                            // the last comparison with data sets the values for slot 0.
                            m_stats.Mean[0] = error.AvgX;
                            m_stats.Stdev[0] = error.StdX;
                            m_stats.Mean[idx2] = error.AvgY;
                            m_stats.Stdev[idx2] = error.StdY;
                            m_stats.Correl[idx2] = error.R;
                            m_stats.CRMSD[idx2] = error.CRMSE;
                            m_stats.Name[idx2] = series2.Title;
                            m_stats.Symbols[idx2] = CreateSymbol(series2);

                            series2.Mean = m_stats.Mean[idx2];
                            series2.StdEv = m_stats.Stdev[idx2];
                            series2.Correl = m_stats.Correl[idx2];
                            series2.CRMSD = m_stats.CRMSD[idx2];
                        }
                    }
                }
                series.Mean = m_stats.Mean[0];
                series.StdEv = m_stats.Stdev[0];
                series.Correl = m_stats.Correl[0];
                series.CRMSD = m_stats.CRMSD[0];
            }

        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            m_data_changed = true;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            m_data_changed = true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            m_data_changed = true;
        }


        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private Label label1;
        private ComboBox cbxSeries;
        private DataGridView dgvSeries;
        private Button btnCalc;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnOK;
        private Button btnCancel;
        private CheckBox cbxInterp;
        private Button btnSave;
        private Button btnLoad;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colCount;
        private DataGridViewTextBoxColumn colMean;
        private DataGridViewTextBoxColumn colStdEv;
        private DataGridViewTextBoxColumn colCorrel;
        private DataGridViewTextBoxColumn colCRMSD;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            groupBox1 = new GroupBox();
            dgvSeries = new DataGridView();
            colName = new DataGridViewTextBoxColumn();
            colCount = new DataGridViewTextBoxColumn();
            colMean = new DataGridViewTextBoxColumn();
            colStdEv = new DataGridViewTextBoxColumn();
            colCorrel = new DataGridViewTextBoxColumn();
            colCRMSD = new DataGridViewTextBoxColumn();
            label1 = new Label();
            cbxSeries = new ComboBox();
            btnCalc = new Button();
            btnAdd = new Button();
            btnRemove = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            cbxInterp = new CheckBox();
            btnSave = new Button();
            btnLoad = new Button();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvSeries).BeginInit();
            SuspendLayout();

            groupBox1.Controls.Add(dgvSeries);
            groupBox1.Location = new Point(11, 11);
            groupBox1.Margin = new Padding(2, 3, 2, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(2, 3, 2, 3);
            groupBox1.Size = new Size(679, 294);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Data Series";

            dgvSeries.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvSeries.Columns.AddRange(new DataGridViewColumn[] { colName, colCount, colMean, colStdEv, colCorrel, colCRMSD });
            dgvSeries.Dock = DockStyle.Fill;
            dgvSeries.Location = new Point(2, 19);
            dgvSeries.Margin = new Padding(2, 3, 2, 3);
            dgvSeries.Name = "dgvSeries";
            dgvSeries.RowHeadersWidth = 51;
            dgvSeries.RowTemplate.Height = 24;
            dgvSeries.Size = new Size(675, 272);
            dgvSeries.TabIndex = 0;

            colName.DataPropertyName = "Title";
            colName.HeaderText = "Name";
            colName.MinimumWidth = 6;
            colName.Name = "colName";
            colName.Width = 200;

            colCount.DataPropertyName = "Count";
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colCount.DefaultCellStyle = dataGridViewCellStyle1;
            colCount.HeaderText = "# Points";
            colCount.MinimumWidth = 6;
            colCount.Name = "colCount";
            colCount.Width = 90;

            colMean.DataPropertyName = "Mean";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "F3";
            colMean.DefaultCellStyle = dataGridViewCellStyle2;
            colMean.HeaderText = "Mean";
            colMean.MinimumWidth = 6;
            colMean.Name = "colMean";
            colMean.Width = 125;

            colStdEv.DataPropertyName = "StdEv";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "F3";
            colStdEv.DefaultCellStyle = dataGridViewCellStyle3;
            colStdEv.HeaderText = "Stdev";
            colStdEv.MinimumWidth = 6;
            colStdEv.Name = "colStdEv";
            colStdEv.Width = 125;

            colCorrel.DataPropertyName = "Correl";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F3";
            colCorrel.DefaultCellStyle = dataGridViewCellStyle4;
            colCorrel.HeaderText = "Correl.";
            colCorrel.MinimumWidth = 6;
            colCorrel.Name = "colCorrel";
            colCorrel.Width = 90;

            colCRMSD.DataPropertyName = "CRMSD";
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "F3";
            colCRMSD.DefaultCellStyle = dataGridViewCellStyle5;
            colCRMSD.HeaderText = "CRMSD";
            colCRMSD.MinimumWidth = 6;
            colCRMSD.Name = "colCRMSD";
            colCRMSD.Width = 90;

            label1.Location = new Point(2, 318);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new Size(101, 23);
            label1.TabIndex = 1;
            label1.Text = "Base Series:";
            label1.TextAlign = ContentAlignment.MiddleRight;

            cbxSeries.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxSeries.FormattingEnabled = true;
            cbxSeries.Location = new Point(107, 318);
            cbxSeries.Margin = new Padding(2, 3, 2, 3);
            cbxSeries.Name = "cbxSeries";
            cbxSeries.Size = new Size(175, 23);
            cbxSeries.TabIndex = 2;

            btnCalc.Location = new Point(620, 316);
            btnCalc.Margin = new Padding(2, 3, 2, 3);
            btnCalc.Name = "btnCalc";
            btnCalc.Size = new Size(70, 26);
            btnCalc.TabIndex = 3;
            btnCalc.Text = "Calculate";
            btnCalc.UseVisualStyleBackColor = true;
            btnCalc.Click += btnCalc_Click;

            btnAdd.Location = new Point(705, 28);
            btnAdd.Margin = new Padding(2, 3, 2, 3);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(70, 26);
            btnAdd.TabIndex = 3;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Visible = false;
            btnAdd.Click += btnAdd_Click;

            btnRemove.Location = new Point(705, 68);
            btnRemove.Margin = new Padding(2, 3, 2, 3);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new Size(70, 26);
            btnRemove.TabIndex = 3;
            btnRemove.Text = "Remove";
            btnRemove.UseVisualStyleBackColor = true;
            btnRemove.Visible = false;
            btnRemove.Click += btnRemove_Click;

            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(705, 278);
            btnOK.Margin = new Padding(2, 3, 2, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(70, 26);
            btnOK.TabIndex = 3;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;

            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(705, 316);
            btnCancel.Margin = new Padding(2, 3, 2, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(70, 26);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;

            cbxInterp.AutoSize = true;
            cbxInterp.Location = new Point(296, 320);
            cbxInterp.Margin = new Padding(2, 3, 2, 3);
            cbxInterp.Name = "cbxInterp";
            cbxInterp.Size = new Size(247, 19);
            cbxInterp.TabIndex = 4;
            cbxInterp.Text = "Interpolate Series based on the Base Series";
            cbxInterp.UseVisualStyleBackColor = true;

            btnSave.Location = new Point(705, 147);
            btnSave.Margin = new Padding(2, 3, 2, 3);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(70, 26);
            btnSave.TabIndex = 3;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Visible = false;
            btnSave.Click += btnSave_Click;

            btnLoad.Location = new Point(705, 188);
            btnLoad.Margin = new Padding(2, 3, 2, 3);
            btnLoad.Name = "btnLoad";
            btnLoad.Size = new Size(70, 26);
            btnLoad.TabIndex = 3;
            btnLoad.Text = "Load";
            btnLoad.UseVisualStyleBackColor = true;
            btnLoad.Visible = false;
            btnLoad.Click += btnLoad_Click;

            
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(793, 366);
            Controls.Add(cbxInterp);
            Controls.Add(btnLoad);
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            Controls.Add(btnRemove);
            Controls.Add(btnOK);
            Controls.Add(btnAdd);
            Controls.Add(btnCalc);
            Controls.Add(cbxSeries);
            Controls.Add(label1);
            Controls.Add(groupBox1);
            Margin = new Padding(3, 4, 3, 4);
            Name = "frmTaylorStats";
            Text = "Taylor Statistics";
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvSeries).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }

    #endregion
}
