namespace EVRALIX.EE;

public partial class frmShipUpdateResult
{
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblSummary;
    private System.Windows.Forms.Panel pnlFilter;
    private System.Windows.Forms.Label lblShow;
    private System.Windows.Forms.RadioButton rbAll;
    private System.Windows.Forms.RadioButton rbComplete;
    private System.Windows.Forms.RadioButton rbNeedData;
    private System.Windows.Forms.DataGridView dgvShips;
    private System.Windows.Forms.Panel pnlButtons;
    private System.Windows.Forms.Button btnCheckNeeded;
    private System.Windows.Forms.Button btnUncheckAll;
    private System.Windows.Forms.Button btnSearchOnline;
    private System.Windows.Forms.Button btnSelectInList;
    private System.Windows.Forms.Button btnClose;
    private System.Windows.Forms.ToolTip toolTip1;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        lblSummary = new System.Windows.Forms.Label();
        pnlFilter = new System.Windows.Forms.Panel();
        lblShow = new System.Windows.Forms.Label();
        rbAll = new System.Windows.Forms.RadioButton();
        rbComplete = new System.Windows.Forms.RadioButton();
        rbNeedData = new System.Windows.Forms.RadioButton();
        dgvShips = new System.Windows.Forms.DataGridView();
        pnlButtons = new System.Windows.Forms.Panel();
        btnCheckNeeded = new System.Windows.Forms.Button();
        btnUncheckAll = new System.Windows.Forms.Button();
        btnSearchOnline = new System.Windows.Forms.Button();
        btnSelectInList = new System.Windows.Forms.Button();
        btnClose = new System.Windows.Forms.Button();
        toolTip1 = new System.Windows.Forms.ToolTip(components);
        pnlFilter.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize) dgvShips).BeginInit();
        pnlButtons.SuspendLayout();
        SuspendLayout();
        // 
        // lblSummary
        // 
        lblSummary.Dock = System.Windows.Forms.DockStyle.Top;
        lblSummary.Location = new System.Drawing.Point(8, 8);
        lblSummary.Name = "lblSummary";
        lblSummary.Size = new System.Drawing.Size(868, 40);
        lblSummary.TabIndex = 0;
        lblSummary.Text = "Summary";
        // 
        // pnlFilter
        // 
        pnlFilter.Controls.Add(lblShow);
        pnlFilter.Controls.Add(rbAll);
        pnlFilter.Controls.Add(rbComplete);
        pnlFilter.Controls.Add(rbNeedData);
        pnlFilter.Dock = System.Windows.Forms.DockStyle.Top;
        pnlFilter.Location = new System.Drawing.Point(8, 48);
        pnlFilter.Name = "pnlFilter";
        pnlFilter.Size = new System.Drawing.Size(868, 30);
        pnlFilter.TabIndex = 1;
        // 
        // lblShow
        // 
        lblShow.AutoSize = true;
        lblShow.Location = new System.Drawing.Point(0, 7);
        lblShow.Name = "lblShow";
        lblShow.Size = new System.Drawing.Size(39, 15);
        lblShow.TabIndex = 0;
        lblShow.Text = "Show:";
        // 
        // rbAll
        // 
        rbAll.AutoSize = true;
        rbAll.Checked = true;
        rbAll.Location = new System.Drawing.Point(50, 5);
        rbAll.Name = "rbAll";
        rbAll.Size = new System.Drawing.Size(39, 19);
        rbAll.TabIndex = 1;
        rbAll.TabStop = true;
        rbAll.Text = "All";
        rbAll.UseVisualStyleBackColor = true;
        rbAll.CheckedChanged += rbFilter_CheckedChanged;
        // 
        // rbComplete
        // 
        rbComplete.AutoSize = true;
        rbComplete.Location = new System.Drawing.Point(105, 5);
        rbComplete.Name = "rbComplete";
        rbComplete.Size = new System.Drawing.Size(76, 19);
        rbComplete.TabIndex = 2;
        rbComplete.Text = "Complete";
        rbComplete.UseVisualStyleBackColor = true;
        rbComplete.CheckedChanged += rbFilter_CheckedChanged;
        // 
        // rbNeedData
        // 
        rbNeedData.AutoSize = true;
        rbNeedData.Location = new System.Drawing.Point(190, 5);
        rbNeedData.Name = "rbNeedData";
        rbNeedData.Size = new System.Drawing.Size(80, 19);
        rbNeedData.TabIndex = 3;
        rbNeedData.Text = "Need data";
        rbNeedData.UseVisualStyleBackColor = true;
        rbNeedData.CheckedChanged += rbFilter_CheckedChanged;
        // 
        // dgvShips
        // 
        dgvShips.AllowUserToAddRows = false;
        dgvShips.AllowUserToDeleteRows = false;
        dgvShips.AllowUserToResizeRows = false;
        dgvShips.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgvShips.Dock = System.Windows.Forms.DockStyle.Fill;
        dgvShips.Location = new System.Drawing.Point(8, 78);
        dgvShips.Name = "dgvShips";
        dgvShips.RowHeadersVisible = false;
        dgvShips.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        dgvShips.Size = new System.Drawing.Size(868, 382);
        dgvShips.TabIndex = 2;
        dgvShips.CellValueChanged += dgvShips_CellValueChanged;
        dgvShips.CurrentCellDirtyStateChanged += dgvShips_CurrentCellDirtyStateChanged;
        // 
        // pnlButtons
        // 
        pnlButtons.Controls.Add(btnCheckNeeded);
        pnlButtons.Controls.Add(btnUncheckAll);
        pnlButtons.Controls.Add(btnSearchOnline);
        pnlButtons.Controls.Add(btnSelectInList);
        pnlButtons.Controls.Add(btnClose);
        pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
        pnlButtons.Location = new System.Drawing.Point(8, 460);
        pnlButtons.Name = "pnlButtons";
        pnlButtons.Size = new System.Drawing.Size(868, 43);
        pnlButtons.TabIndex = 3;
        // 
        // btnCheckNeeded
        // 
        btnCheckNeeded.Location = new System.Drawing.Point(0, 8);
        btnCheckNeeded.Name = "btnCheckNeeded";
        btnCheckNeeded.Size = new System.Drawing.Size(180, 27);
        btnCheckNeeded.TabIndex = 0;
        btnCheckNeeded.Text = "Check Ships Needing Data";
        toolTip1.SetToolTip(btnCheckNeeded, "Check every ship that still lacks a key particular");
        btnCheckNeeded.UseVisualStyleBackColor = true;
        btnCheckNeeded.Click += btnCheckNeeded_Click;
        // 
        // btnUncheckAll
        // 
        btnUncheckAll.Location = new System.Drawing.Point(186, 8);
        btnUncheckAll.Name = "btnUncheckAll";
        btnUncheckAll.Size = new System.Drawing.Size(90, 27);
        btnUncheckAll.TabIndex = 1;
        btnUncheckAll.Text = "Uncheck All";
        btnUncheckAll.UseVisualStyleBackColor = true;
        btnUncheckAll.Click += btnUncheckAll_Click;
        // 
        // btnSearchOnline
        // 
        btnSearchOnline.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btnSearchOnline.Location = new System.Drawing.Point(482, 8);
        btnSearchOnline.Name = "btnSearchOnline";
        btnSearchOnline.Size = new System.Drawing.Size(180, 27);
        btnSearchOnline.TabIndex = 2;
        btnSearchOnline.Text = "Search Online";
        toolTip1.SetToolTip(btnSearchOnline, "Search VesselFinder, vesseltracker and tugboatinformation.com for the checked ships");
        btnSearchOnline.UseVisualStyleBackColor = true;
        btnSearchOnline.Click += btnSearchOnline_Click;
        // 
        // btnSelectInList
        // 
        btnSelectInList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btnSelectInList.Location = new System.Drawing.Point(668, 8);
        btnSelectInList.Name = "btnSelectInList";
        btnSelectInList.Size = new System.Drawing.Size(104, 27);
        btnSelectInList.TabIndex = 3;
        btnSelectInList.Text = "Select in List";
        toolTip1.SetToolTip(btnSelectInList, "Close and select the checked ships in the ship list");
        btnSelectInList.UseVisualStyleBackColor = true;
        btnSelectInList.Click += btnSelectInList_Click;
        // 
        // btnClose
        // 
        btnClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        btnClose.Location = new System.Drawing.Point(778, 8);
        btnClose.Name = "btnClose";
        btnClose.Size = new System.Drawing.Size(90, 27);
        btnClose.TabIndex = 4;
        btnClose.Text = "Close";
        btnClose.UseVisualStyleBackColor = true;
        // 
        // frmShipUpdateResult
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = btnClose;
        ClientSize = new System.Drawing.Size(884, 511);
        Controls.Add(dgvShips);
        Controls.Add(pnlFilter);
        Controls.Add(lblSummary);
        Controls.Add(pnlButtons);
        MinimizeBox = false;
        MinimumSize = new System.Drawing.Size(700, 350);
        Name = "frmShipUpdateResult";
        Padding = new System.Windows.Forms.Padding(8);
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Update Ship Data";
        pnlFilter.ResumeLayout(false);
        pnlFilter.PerformLayout();
        ((System.ComponentModel.ISupportInitialize) dgvShips).EndInit();
        pnlButtons.ResumeLayout(false);
        ResumeLayout(false);
    }
}
