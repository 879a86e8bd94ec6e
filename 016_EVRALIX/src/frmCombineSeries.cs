/*
 * Dialog that lets the user choose how to combine the series it is given (sum, difference or
 * mean), which source supplies the time base, and the result's title; the caller reads Operation,
 * Sources, TimeBaseIndex and ResultTitle once it closes. Sources and their display numbers are
 * kept as two parallel lists, and every change goes through RefreshView. RefreshView rebuilds both
 * label lists and, until the user types a title, refills the suggested one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Controls;

namespace EVRALIX
{
    // Creates a series from two or more others in the page. The new series
    // is appended to the end of the Data Series list.
    public class frmCombineSeries : Form
    {
        private readonly List<ChartSeries> m_sources;
        /// <summary>
        /// Display numbers, index-paired with m_sources; the two are only ever reordered together.
        /// </summary>
        private readonly List<int> m_numbers;
        /// <summary>
        /// Set once the user types a title; from then on RefreshView stops replacing it with a
        /// suggestion.
        /// </summary>
        private bool m_titleEdited = false;
        /// <summary>
        /// True while RefreshView writes the title, so that write does not count as a user edit.
        /// </summary>
        private bool m_updating = false;

        private System.ComponentModel.IContainer components = null;

        // Created in InitializeComponent.
        private Label lblOperation;
        private RadioButton rdbSum;
        private RadioButton rdbDifference;
        private RadioButton rdbMean;
        private Label lblSources;
        private ListBox lstSources;
        private Button btnSwap;
        private Label lblTimeBase;
        private ComboBox cbxTimeBase;
        private Label lblTitle;
        private TextBox txtTitle;
        private Label lblInfo;
        private Button btnOK;
        private Button btnCancel;

        public EEChart.SeriesOperation Operation { get; private set; }
        public IReadOnlyList<ChartSeries> Sources => m_sources;
        /// <summary>
        /// Clamps SelectedIndex -1 (no selection) to 0.
        /// </summary>
        public int TimeBaseIndex => Math.Max(0, cbxTimeBase.SelectedIndex);
        public string ResultTitle => txtTitle.Text.Trim();

        public frmCombineSeries(IList<ChartSeries> sources, IList<int> numbers)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            m_sources = sources.ToList();
            m_numbers = numbers.ToList();
            // Difference (A - B) is offered only when exactly two sources are given.
            rdbDifference.Enabled = m_sources.Count == 2;
            RefreshView(resetTimeBase: true);
        }

        private void rdbOperation_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            // Both the radio button being cleared and the one being set raise CheckedChanged;
            // acting only on the set one refreshes once per change.
            if (rdb == null || !rdb.Checked) return;

            Operation = rdbDifference.Checked ? EEChart.SeriesOperation.Difference :
                        rdbMean.Checked ? EEChart.SeriesOperation.Mean :
                        EEChart.SeriesOperation.Sum;
            RefreshView(resetTimeBase: false);
        }

        private void btnSwap_Click(object sender, EventArgs e)
        {
            // Both lists are reversed so each number stays with its series; for Difference this
            // turns A - B into B - A.
            m_sources.Reverse();
            m_numbers.Reverse();
            // The time base goes back to index 0, the new A, because the old index now points at
            // the other series.
            RefreshView(resetTimeBase: true);
        }

        private void txtTitle_TextChanged(object sender, EventArgs e)
        {
            if (!m_updating) m_titleEdited = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A blank title drops the user's edit and refills the suggestion before the OK
            // DialogResult closes the form.
            if (ResultTitle.Length == 0)
            {
                m_titleEdited = false;
                RefreshView(resetTimeBase: false);
            }
        }

        private string SourceLabel(int i)
        {
            // Sources are lettered A to Z, then numbered 1-based: i = 0 gives "A", i = 26 gives
            // "27".
            string letter = i < 26 ? ((char)('A' + i)).ToString() : (i + 1).ToString();
            return $"{letter}:  #{m_numbers[i]}  {m_sources[i].Title}";
        }

        private void RefreshView(bool resetTimeBase)
        {
            m_updating = true;

            try
            {
                bool difference = Operation == EEChart.SeriesOperation.Difference;
                btnSwap.Visible = difference;
                lblSources.Text = $"Source series ({m_sources.Count} selected):";

                lstSources.BeginUpdate();
                lstSources.Items.Clear();
                for (int i = 0; i < m_sources.Count; i++) lstSources.Items.Add(SourceLabel(i));
                lstSources.EndUpdate();

                // The selection is read before Items.Clear, which drops it.
                int index = resetTimeBase ? 0 : TimeBaseIndex;
                cbxTimeBase.BeginUpdate();
                cbxTimeBase.Items.Clear();
                for (int i = 0; i < m_sources.Count; i++) cbxTimeBase.Items.Add(SourceLabel(i));
                cbxTimeBase.EndUpdate();
                // Needs at least one source, because index 0 is out of range on an empty list.
                cbxTimeBase.SelectedIndex = index;

                if (!m_titleEdited)
                {
                    txtTitle.Text = EEChart.SeriesArithmetic.SuggestTitle(m_sources.Select(s => s.Title ?? "").ToList(), Operation);
                }
            }
            finally
            {
                m_updating = false;
            }
        }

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
            this.lblOperation = new System.Windows.Forms.Label();
            this.rdbSum = new System.Windows.Forms.RadioButton();
            this.rdbDifference = new System.Windows.Forms.RadioButton();
            this.rdbMean = new System.Windows.Forms.RadioButton();
            this.lblSources = new System.Windows.Forms.Label();
            this.lstSources = new System.Windows.Forms.ListBox();
            this.btnSwap = new System.Windows.Forms.Button();
            this.lblTimeBase = new System.Windows.Forms.Label();
            this.cbxTimeBase = new System.Windows.Forms.ComboBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblOperation
            // 
            this.lblOperation.AutoSize = true;
            this.lblOperation.Location = new System.Drawing.Point(12, 14);
            this.lblOperation.Name = "lblOperation";
            this.lblOperation.Size = new System.Drawing.Size(63, 15);
            this.lblOperation.TabIndex = 0;
            this.lblOperation.Text = "Operation:";
            // 
            // rdbSum
            // 
            this.rdbSum.AutoSize = true;
            this.rdbSum.Checked = true;
            this.rdbSum.Location = new System.Drawing.Point(100, 12);
            this.rdbSum.Name = "rdbSum";
            this.rdbSum.Size = new System.Drawing.Size(115, 19);
            this.rdbSum.TabIndex = 1;
            this.rdbSum.TabStop = true;
            this.rdbSum.Text = "Sum (A + B + ...)";
            this.rdbSum.UseVisualStyleBackColor = true;
            this.rdbSum.CheckedChanged += new System.EventHandler(this.rdbOperation_CheckedChanged);
            // 
            // rdbDifference
            // 
            this.rdbDifference.AutoSize = true;
            this.rdbDifference.Location = new System.Drawing.Point(250, 12);
            this.rdbDifference.Name = "rdbDifference";
            this.rdbDifference.Size = new System.Drawing.Size(122, 19);
            this.rdbDifference.TabIndex = 2;
            this.rdbDifference.Text = "Difference (A - B)";
            this.rdbDifference.UseVisualStyleBackColor = true;
            this.rdbDifference.CheckedChanged += new System.EventHandler(this.rdbOperation_CheckedChanged);
            // 
            // rdbMean
            // 
            this.rdbMean.AutoSize = true;
            this.rdbMean.Location = new System.Drawing.Point(410, 12);
            this.rdbMean.Name = "rdbMean";
            this.rdbMean.Size = new System.Drawing.Size(55, 19);
            this.rdbMean.TabIndex = 3;
            this.rdbMean.Text = "Mean";
            this.rdbMean.UseVisualStyleBackColor = true;
            this.rdbMean.CheckedChanged += new System.EventHandler(this.rdbOperation_CheckedChanged);
            // 
            // lblSources
            // 
            this.lblSources.AutoSize = true;
            this.lblSources.Location = new System.Drawing.Point(12, 44);
            this.lblSources.Name = "lblSources";
            this.lblSources.Size = new System.Drawing.Size(150, 15);
            this.lblSources.TabIndex = 4;
            this.lblSources.Text = "Source series (0 selected):";
            // 
            // lstSources
            // 
            this.lstSources.FormattingEnabled = true;
            this.lstSources.HorizontalScrollbar = true;
            this.lstSources.IntegralHeight = false;
            this.lstSources.ItemHeight = 15;
            this.lstSources.Location = new System.Drawing.Point(12, 64);
            this.lstSources.Name = "lstSources";
            this.lstSources.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.lstSources.Size = new System.Drawing.Size(520, 120);
            this.lstSources.TabIndex = 5;
            // 
            // btnSwap
            // 
            this.btnSwap.Location = new System.Drawing.Point(538, 64);
            this.btnSwap.Name = "btnSwap";
            this.btnSwap.Size = new System.Drawing.Size(80, 26);
            this.btnSwap.TabIndex = 6;
            this.btnSwap.Text = "Swap A/B";
            this.btnSwap.UseVisualStyleBackColor = true;
            this.btnSwap.Visible = false;
            this.btnSwap.Click += new System.EventHandler(this.btnSwap_Click);
            // 
            // lblTimeBase
            // 
            this.lblTimeBase.AutoSize = true;
            this.lblTimeBase.Location = new System.Drawing.Point(12, 197);
            this.lblTimeBase.Name = "lblTimeBase";
            this.lblTimeBase.Size = new System.Drawing.Size(64, 15);
            this.lblTimeBase.TabIndex = 7;
            this.lblTimeBase.Text = "Time base:";
            // 
            // cbxTimeBase
            // 
            this.cbxTimeBase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTimeBase.FormattingEnabled = true;
            this.cbxTimeBase.Location = new System.Drawing.Point(100, 194);
            this.cbxTimeBase.Name = "cbxTimeBase";
            this.cbxTimeBase.Size = new System.Drawing.Size(518, 23);
            this.cbxTimeBase.TabIndex = 8;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(12, 228);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(70, 15);
            this.lblTitle.TabIndex = 9;
            this.lblTitle.Text = "Result title:";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(100, 225);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(518, 23);
            this.txtTitle.TabIndex = 10;
            this.txtTitle.TextChanged += new System.EventHandler(this.txtTitle_TextChanged);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(12, 256);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(606, 34);
            this.lblInfo.TabIndex = 11;
            this.lblInfo.Text = "The result is added to the end of the Data Series list, on the time base\'s time " +
    "steps. Where a source has no value at a time step, it counts as 0.";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(452, 298);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(538, 298);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmCombineSeries
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(630, 336);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.cbxTimeBase);
            this.Controls.Add(this.lblTimeBase);
            this.Controls.Add(this.btnSwap);
            this.Controls.Add(this.lstSources);
            this.Controls.Add(this.lblSources);
            this.Controls.Add(this.rdbMean);
            this.Controls.Add(this.rdbDifference);
            this.Controls.Add(this.rdbSum);
            this.Controls.Add(this.lblOperation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCombineSeries";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Combine Series";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
