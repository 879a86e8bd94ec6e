/*
 * Lets the user edit and remove the rose timing frames of a plan view in a grid with ID, begin
 * time, end time, show and remove columns. A constructor either shares the caller's frame list or
 * copies a host's frames, and BindGridViewRoses fills one row per frame, tagging each row with its
 * RoseFrame. Clicking the remove image takes the frame out at once, through the host or the
 * frmView2D parent, then rebinds. OK writes the edited cells back into the tagged frames, reloads
 * any frame whose ID or times changed, and rebuilds the list in row order.
 */
#region Using Directives

using EVRALIX.Common;
using EVRALIX.Controls;
using EVRALIX.EFDC;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
#endregion
namespace EVRALIX.EE
{

    public class frmRoseFrame : frmBase
    {
        protected Form m_parent;
        /// <summary>
        /// After each bind, row i of dgvFrames matches m_roses[i], and the remove handler relies on
        /// this to index the list by row.
        /// </summary>
        protected List<RoseFrame> m_roses;
        /// <summary>
        /// When set, removals go through the host instead of the parent form.
        /// </summary>
        private RoseFrameHost m_host;
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox3;
        private Button btnCancel;
        private Button btnOK;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private EVRALIX.Controls.GridViewCheckBoxColumn gridViewCheckBoxColumn1;
        private DataGridViewButtonColumn dataGridViewButtonColumn1;
        private DataGridViewTextBoxColumn ColID;
        private DataGridViewTextBoxColumn ColBegin;
        private DataGridViewTextBoxColumn ColEnd;
        private EVRALIX.Controls.GridViewCheckBoxColumn ColShow;
        private DataGridViewImageColumn imgRemove;
        private DataGridView dgvFrames;

        public frmRoseFrame()
        {
            InitializeComponent();
        }

        public frmRoseFrame(Form parent, Model model, List<RoseFrame> roses)
        {
            InitializeComponent();
            // The caller's list is kept by reference, not copied, so the clear and refill in
            // btnOK_Click change the caller's list directly.
            m_roses = roses;
            m_parent = parent;

            BindGridViewRoses();
        }

        /// <summary>
        /// The frames a 2DH view's RoseFrameHost holds; a removed frame leaves the view through the host.
        /// </summary>
        public frmRoseFrame(RoseFrameHost host) : this()
        {
            m_host = host;
            // The list is copied, so clearing it in btnOK_Click leaves host.Frames alone, but the
            // RoseFrame objects are shared and edits to them reach the host.
            m_roses = new List<RoseFrame>(host.Frames);

            BindGridViewRoses();
        }

        void BindGridViewRoses()
        {
            // Setting RowCount adds or drops rows to match the list, which also shrinks the grid
            // after a removal.
            dgvFrames.RowCount = m_roses.Count;
            dgvFrames.ClearSelection();
            for (int i=0; i< m_roses.Count; i++)
            {
                RoseFrame rf = m_roses[i];

                DataGridViewRow dgr = dgvFrames.Rows[i];
                // The tag lets btnOK_Click write edits back to this exact frame object.
                dgr.Tag = rf;
                dgr.Cells[0].Value = rf.ID; ;
                dgr.Cells[1].Value = rf.Begin;
                dgr.Cells[2].Value = rf.End;
                dgr.Cells[3].Value = rf.Visible;
            }

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_roses == null)
                return;
            // The list is rebuilt from the row tags in row order, so any row without a RoseFrame
            // tag drops out.
            m_roses.Clear();

            for (int i=0; i<dgvFrames.RowCount; i++)
            {
                DataGridViewRow dgr = dgvFrames.Rows[i];
                if (dgr.Tag is RoseFrame)
                {

                    bool changed = false;
                    RoseFrame rf = dgr.Tag as RoseFrame;
                    if (dgr.Cells[0].Value != null)
                    {
                        if (rf.ID != dgr.Cells[0].Value.ToString())
                            changed = true;
                        rf.ID = dgr.Cells[0].Value.ToString();
                    }

                    if (dgr.Cells[1].Value != null)
                    {
                        // The frame's current Begin is passed as the second argument, so a change
                        // is flagged only when the parsed value differs from it.
                        double t1 = Utilities.ParseDblSafe(dgr.Cells[1].Value == null ? "0" : dgr.Cells[1].Value.ToString(), rf.Begin);
                        if (rf.Begin != t1)
                            changed = true;
                        rf.Begin = t1;
                    }

                    if (dgr.Cells[2].Value != null)
                    {
                        double t2 = Utilities.ParseDblSafe(dgr.Cells[2].Value == null ? "0" : dgr.Cells[2].Value.ToString(), rf.End);
                        if (rf.End != t2)
                            changed = true;
                        rf.End = t2;
                    }

                    if (dgr.Cells[3].Value != null)
                        rf.Visible = Utilities.ParseBool(dgr.Cells[3].EditedFormattedValue == null ? "0" : dgr.Cells[3].EditedFormattedValue.ToString(), rf.Visible);

                    // Only ID or time edits trigger Reload, so toggling Show alone does not reload
                    // the frame.
                    if (changed)
                        rf.Reload();
                    m_roses.Add(rf);
                }                
            }
        }

        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((sender as DataGridView).Columns[e.ColumnIndex] is DataGridViewImageColumn)
            {
                // Header clicks give RowIndex -1 and are ignored.
                if (e.RowIndex >= 0 && e.RowIndex < m_roses.Count)
                {
                    // Removal takes effect immediately, so pressing Cancel afterwards does not
                    // bring the frame back.
                    if (m_host != null)
                        m_host.Remove(m_roses[e.RowIndex]);
                    else if (m_parent is frmView2D)
                    {
                        (m_parent as frmView2D).RemoveRoseFrame(m_roses[e.RowIndex]);
                    }
                    m_roses.RemoveAt(e.RowIndex);
                    BindGridViewRoses();
                }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRoseFrame));
            groupBox3 = new GroupBox();
            dgvFrames = new DataGridView();
            ColID = new DataGridViewTextBoxColumn();
            ColBegin = new DataGridViewTextBoxColumn();
            ColEnd = new DataGridViewTextBoxColumn();
            ColShow = new EVRALIX.Controls.GridViewCheckBoxColumn();
            imgRemove = new DataGridViewImageColumn();
            btnCancel = new Button();
            btnOK = new Button();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            gridViewCheckBoxColumn1 = new EVRALIX.Controls.GridViewCheckBoxColumn();
            dataGridViewButtonColumn1 = new DataGridViewButtonColumn();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvFrames).BeginInit();
            SuspendLayout();
            // groupBox3
            groupBox3.Controls.Add(dgvFrames);
            groupBox3.Location = new System.Drawing.Point(12, 12);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(728, 283);
            groupBox3.TabIndex = 11;
            groupBox3.TabStop = false;
            groupBox3.Text = "Show Timing Frames";
            // dgvFrames
            dgvFrames.AllowUserToAddRows = false;
            dgvFrames.AllowUserToResizeRows = false;
            dgvFrames.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dgvFrames.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvFrames.Columns.AddRange(new DataGridViewColumn[] { ColID, ColBegin, ColEnd, ColShow, imgRemove });
            dgvFrames.Dock = DockStyle.Fill;
            dgvFrames.Location = new System.Drawing.Point(3, 16);
            dgvFrames.Name = "dgvFrames";
            dgvFrames.Size = new System.Drawing.Size(722, 264);
            dgvFrames.TabIndex = 0;
            dgvFrames.CellContentClick += dgvFrames_CellContentClick;
            // ColID
            ColID.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            ColID.HeaderText = "ID";
            ColID.Name = "ColID";
            ColID.Width = 120;
            // ColBegin
            ColBegin.FillWeight = 70F;
            ColBegin.HeaderText = "Time Begin";
            ColBegin.Name = "ColBegin";
            ColBegin.Width = 85;
            // ColEnd
            ColEnd.FillWeight = 70F;
            ColEnd.HeaderText = "Time End";
            ColEnd.Name = "ColEnd";
            ColEnd.Width = 77;
            // ColShow
            ColShow.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColShow.FlatStyle = FlatStyle.Flat;
            ColShow.HeaderText = "Show";
            ColShow.MinimumWidth = 100;
            ColShow.Name = "ColShow";
            ColShow.ToolTipText = "Show";
            // imgRemove
            imgRemove.HeaderText = "Remove";
            imgRemove.Image = Properties.Resources._123;
            imgRemove.Name = "imgRemove";
            imgRemove.Width = 53;
            // btnCancel
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(662, 298);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 101;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // btnOK
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(568, 298);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 100;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // dataGridViewTextBoxColumn1
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewTextBoxColumn1.HeaderText = "ID";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.Width = 120;
            // dataGridViewTextBoxColumn2
            dataGridViewTextBoxColumn2.FillWeight = 70F;
            dataGridViewTextBoxColumn2.HeaderText = "Time Begin";
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.Width = 85;
            // dataGridViewTextBoxColumn3
            dataGridViewTextBoxColumn3.FillWeight = 70F;
            dataGridViewTextBoxColumn3.HeaderText = "Time End";
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.Width = 77;
            // gridViewCheckBoxColumn1
            gridViewCheckBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            gridViewCheckBoxColumn1.FlatStyle = FlatStyle.Flat;
            gridViewCheckBoxColumn1.HeaderText = "Show";
            gridViewCheckBoxColumn1.MinimumWidth = 100;
            gridViewCheckBoxColumn1.Name = "gridViewCheckBoxColumn1";
            gridViewCheckBoxColumn1.ToolTipText = "Show";
            // dataGridViewButtonColumn1
            dataGridViewButtonColumn1.HeaderText = "Remove";
            dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            dataGridViewButtonColumn1.Width = 53;
            // frmRoseFrame
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(746, 330);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(groupBox3);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmRoseFrame";
            Text = "List of Roses";
            groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvFrames).EndInit();
            ResumeLayout(false);
        }
    }
}
