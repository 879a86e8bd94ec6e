/*
 * A dialog that lets the user choose a grid format and one or more files, reads each file into a
 * Common.Griding.RegularGrid, and collects the results in Grids, with each source path at the same
 * index in FileNames. The selected cmbGrid text drives everything: cmbGrid_SelectedIndexChanged
 * decides which controls show, btnBrowse1_Click picks the file filter, and AddGrid picks the
 * reader method. Files are read as soon as they are chosen by browsing or typed and left, not when
 * OK is pressed. Unless Multiple Grid Files is checked, each new pick starts fresh lists. The
 * DXDY/LXLY format reads two files, the second derived from the first's folder unless one was
 * chosen with the second browse button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace EVRALIX
{
    public class frm_GridImport : System.Windows.Forms.Form
    {
        /// <summary>
        /// The combo texts match the GridType string constants, and every switch in this form
        /// compares against these literal texts, so renaming one means changing each switch.
        /// Setting SelectedIndex to 0 after InitializeComponent has wired the handler raises
        /// cmbGrid_SelectedIndexChanged, so the controls start laid out for Grid+.
        /// </summary>
        public frm_GridImport()
        {
            InitializeComponent();
            cmbGrid.Items.Add("Grid+");
            cmbGrid.Items.Add("RGFGrid");
            cmbGrid.Items.Add("Grid95");
            cmbGrid.Items.Add("DXDY/LXLY");
            cmbGrid.Items.Add("ECOMSED");
            cmbGrid.Items.Add("SEAGRID");
            cmbGrid.Items.Add("CH3D");
            cmbGrid.Items.Add("Corners(4)");
            cmbGrid.SelectedIndex = 0;
        }

        #region " Windows Form Designer generated code "

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        // Gives access to the collection of imported grids
        public List<Common.Griding.RegularGrid> Grids => m_grids;

        // The file each grid of Grids was read from
        public List<string> FileNames => m_fileNames;
        private List<string> m_fileNames = new List<string>();

        /// <summary>
        /// Holds the grids read so far. Starting a new selection assigns a fresh list instead of
        /// clearing this one, so a list fetched earlier through Grids keeps its old contents.
        /// </summary>
        private List<Common.Griding.RegularGrid> m_grids = new List<Common.Griding.RegularGrid>();

        // LXLY path picked with the second browse button, empty when none was picked.
        private string m_lxlyFile = "";

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbGrid;
        private System.Windows.Forms.TextBox txtFile1;
        private System.Windows.Forms.TextBox txtFile2;
        private System.Windows.Forms.Button btnBrowse1;
        private System.Windows.Forms.Button btnBrowse2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblFile1;
        private System.Windows.Forms.Label lblFile2;
        private System.Windows.Forms.CheckBox chkMulti;
        private IContainer components;
        /// <summary>
        /// Its Checked value is passed as the auto-rotate flag to each reader that takes one. The
        /// DXDY, ECOMSED and SEAGRID readers don't receive it.
        /// </summary>
        private CheckBox chkAutoRotate;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cmbGrid = new System.Windows.Forms.ComboBox();
            this.txtFile1 = new System.Windows.Forms.TextBox();
            this.txtFile2 = new System.Windows.Forms.TextBox();
            this.btnBrowse1 = new System.Windows.Forms.Button();
            this.btnBrowse2 = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblFile1 = new System.Windows.Forms.Label();
            this.lblFile2 = new System.Windows.Forms.Label();
            this.chkMulti = new System.Windows.Forms.CheckBox();
            this.chkAutoRotate = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 12);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Grid Type:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbGrid
            // 
            this.cmbGrid.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGrid.FormattingEnabled = true;
            this.cmbGrid.Location = new System.Drawing.Point(104, 13);
            this.cmbGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbGrid.Name = "cmbGrid";
            this.cmbGrid.Size = new System.Drawing.Size(140, 23);
            this.cmbGrid.TabIndex = 1;
            this.cmbGrid.SelectedIndexChanged += new System.EventHandler(this.cmbGrid_SelectedIndexChanged);
            // 
            // txtFile1
            // 
            this.txtFile1.Location = new System.Drawing.Point(104, 44);
            this.txtFile1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFile1.Name = "txtFile1";
            this.txtFile1.Size = new System.Drawing.Size(367, 23);
            this.txtFile1.TabIndex = 4;
            this.txtFile1.Leave += new System.EventHandler(this.txtFile1_Leave);
            // 
            // txtFile2
            // 
            this.txtFile2.Location = new System.Drawing.Point(104, 72);
            this.txtFile2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFile2.Name = "txtFile2";
            this.txtFile2.Size = new System.Drawing.Size(367, 23);
            this.txtFile2.TabIndex = 7;
            // 
            // btnBrowse1
            // 
            this.btnBrowse1.Location = new System.Drawing.Point(478, 43);
            this.btnBrowse1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse1.Name = "btnBrowse1";
            this.btnBrowse1.Size = new System.Drawing.Size(79, 25);
            this.btnBrowse1.TabIndex = 5;
            this.btnBrowse1.Text = "Browse";
            this.btnBrowse1.UseVisualStyleBackColor = true;
            this.btnBrowse1.Click += new System.EventHandler(this.btnBrowse1_Click);
            // 
            // btnBrowse2
            // 
            this.btnBrowse2.Location = new System.Drawing.Point(478, 71);
            this.btnBrowse2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse2.Name = "btnBrowse2";
            this.btnBrowse2.Size = new System.Drawing.Size(79, 25);
            this.btnBrowse2.TabIndex = 8;
            this.btnBrowse2.Text = "Browse";
            this.btnBrowse2.UseVisualStyleBackColor = true;
            this.btnBrowse2.Click += new System.EventHandler(this.btnBrowse2_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(383, 136);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(103, 136);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(88, 27);
            this.btnOk.TabIndex = 9;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // lblFile1
            // 
            this.lblFile1.Location = new System.Drawing.Point(6, 44);
            this.lblFile1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFile1.Name = "lblFile1";
            this.lblFile1.Size = new System.Drawing.Size(91, 23);
            this.lblFile1.TabIndex = 3;
            this.lblFile1.Text = "Grid File:";
            this.lblFile1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFile2
            // 
            this.lblFile2.Location = new System.Drawing.Point(6, 72);
            this.lblFile2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFile2.Name = "lblFile2";
            this.lblFile2.Size = new System.Drawing.Size(91, 23);
            this.lblFile2.TabIndex = 6;
            this.lblFile2.Text = "File LXLY:";
            this.lblFile2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkMulti
            // 
            this.chkMulti.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkMulti.Location = new System.Drawing.Point(271, 14);
            this.chkMulti.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMulti.Name = "chkMulti";
            this.chkMulti.Size = new System.Drawing.Size(202, 20);
            this.chkMulti.TabIndex = 2;
            this.chkMulti.Text = "Multiple Grid Files";
            this.chkMulti.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkMulti.UseVisualStyleBackColor = true;
            // 
            // chkAutoRotate
            // 
            this.chkAutoRotate.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoRotate.Enabled = false;
            this.chkAutoRotate.Location = new System.Drawing.Point(273, 100);
            this.chkAutoRotate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoRotate.Name = "chkAutoRotate";
            this.chkAutoRotate.Size = new System.Drawing.Size(198, 20);
            this.chkAutoRotate.TabIndex = 2;
            this.chkAutoRotate.Text = "Auto Rotate Grid";
            this.chkAutoRotate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoRotate.UseVisualStyleBackColor = true;
            // 
            // frm_GridImport
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7.0F, 15.0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(572, 181);
            this.Controls.Add(this.chkAutoRotate);
            this.Controls.Add(this.chkMulti);
            this.Controls.Add(this.lblFile2);
            this.Controls.Add(this.lblFile1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBrowse2);
            this.Controls.Add(this.btnBrowse1);
            this.Controls.Add(this.txtFile2);
            this.Controls.Add(this.txtFile1);
            this.Controls.Add(this.cmbGrid);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_GridImport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "246613088";
            this.Text = "Import Grid";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frm_GridImport_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frm_GridImport_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Lets the user pick one file, or several when chkMulti is checked, and reads each one
        /// through AddGrid in the order the dialog returns them.
        /// </summary>
        private void btnBrowse1_Click(object sender, System.EventArgs e)
        {
            bool result = this.chkAutoRotate.Checked;
            try
            {
                System.Windows.Forms.OpenFileDialog browseDialog = new System.Windows.Forms.OpenFileDialog();
                browseDialog.Multiselect = this.chkMulti.Checked;
                browseDialog.InitialDirectory = Common.SystemHelpers.FolderSettings.GetWorkingFolder("");

                // An item with no matching case leaves Filter at its default.
                switch (cmbGrid.SelectedItem.ToString())
                {
                    case "Grid+":
                        browseDialog.Filter = "Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl|All Files (*.*)|*.*";
                        break;
                    case "RGFGrid":
                        browseDialog.Filter = "Delft3D RGF Grid (*.grd)|*.grd|All Files (*.*)|*.*";
                        break;
                    case "Grid95":
                        browseDialog.Filter = "Grid95 Node Files|*.grd;*.dat;*.txt|All Files (*.*)|*.*";
                        break;
                    case "DXDY/LXLY":
                        browseDialog.Filter = "DXDY Files|*.out;*.inp;*.txt|All Files (*.*)|*.*";
                        break;
                    case "ECOMSED":
                        browseDialog.Filter = "ECOMSED Grid Files|*.*|All Files (*.*)|*.*";
                        break;
                    case "SEAGRID":
                        browseDialog.Filter = "SEAGRID Generated Files (*.dat,*.txt,*.grd)|*.dat;*.txt;*.grd|All Files (*.*)|*.*";
                        break;
                    case "CH3D":
                        browseDialog.Filter = "CH3D Files|fort.*;*.grd;*.inp|All Files (*.*)|*.*";
                        break;
                    case "Corners(4)":
                        browseDialog.Filter = "Corners Files|*.*|All Files (*.*)|*.*";
                        break;
                }

                if (browseDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The names are joined with semicolons only for display. With a DXDY/LXLY
                    // pick, AddGrid then overwrites this box with the derived DXDY path.
                    txtFile1.Text = string.Join(";", browseDialog.FileNames);
                    // Without multi-select, each browse replaces the earlier grids. With it, new
                    // files are appended to those already read.
                    if (!chkMulti.Checked)
                    {
                        m_grids = new List<Common.Griding.RegularGrid>();
                        m_fileNames = new List<string>();
                    }

                    // Add one grid at a time or all the grids at one time
                    for (int i = 0; i < browseDialog.FileNames.Length; i++)
                    {
                        string fileName = browseDialog.FileNames[i];
                        AddGrid(fileName);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A reader that throws stops the loop. Grids read before the failing file stay in
                // the lists.
                Common.SystemHelpers.DialogService.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads one file with the reader for the selected format and appends the grid and its path
        /// at matching positions, so Grids[i] came from FileNames[i]. Reader exceptions pass to the
        /// caller, which shows them; in that case nothing is appended.
        /// </summary>
        private void AddGrid(string fileName)
        {
            // Add the grid to the collection
            Common.Griding.RegularGrid grid = new Common.Griding.RegularGrid();
            bool autoRotate = chkAutoRotate.Checked;
            switch (cmbGrid.SelectedItem.ToString())
            {
                case "Grid+":
                    grid.ReadFromFiles(fileName, autoRotate);
                    break;
                case "RGFGrid":
                    grid.ReadFromFiles(fileName, autoRotate);
                    break;
                case "Grid95":
                    grid.ImportFromGrid95(fileName, autoRotate);
                    break;
                case "DXDY/LXLY":
                    // Assume that both files are in the same folder
                    // Assume DX/DY is selected
                    string folderName = Path.GetDirectoryName(fileName);
                    // The chosen name is kept as it is, and its partner takes the same case
                    // (file systems may be case-sensitive). For example, picking "lxly.inp" in
                    // /run reads /run/dxdy.inp with /run/lxly.inp. Picking "DXDY.OUT" reads
                    // DXDY.OUT with LXLY.INP.
                    string file1 = Path.GetFileName(fileName);
                    bool lower = file1 == file1.ToLower();
                    string file2 = lower ? "lxly.inp" : "LXLY.INP";
                    // If the picked file is itself the LXLY file, the roles swap. For example,
                    // "LXLY.inp" is not all lower case, so file2 starts as "LXLY.INP"; it matches
                    // ignoring case, so file2 becomes "LXLY.inp" and file1 becomes "DXDY.INP".
                    if (string.Equals(file1, file2, StringComparison.OrdinalIgnoreCase))
                    {
                        file2 = file1;
                        file1 = lower ? "dxdy.inp" : "DXDY.INP";
                    }

                    // Writes the resolved pair back into the boxes, so they show the paths that
                    // were actually read.
                    txtFile1.Text = Path.Combine(folderName, file1);
                    // A file chosen with the second browse button overrides the derived partner
                    // until the format changes, which resets m_lxlyFile.
                    txtFile2.Text = string.IsNullOrEmpty(m_lxlyFile) ? Path.Combine(folderName, file2) : m_lxlyFile;
                    grid.ImportFromDXDY(txtFile1.Text, txtFile2.Text);
                    break;
                case "ECOMSED":
                    grid.ImportFromECOMSED(fileName, false);
                    break;
                case "SEAGRID":
                    grid.ImportFromECOMSED(fileName, true);
                    break;
                case "CH3D":
                    grid.ImportFromCH3D(fileName, autoRotate);
                    break;
                case "Corners(4)":
                    grid.ImportFromCorners4(fileName, autoRotate);
                    break;
            }

            if (grid is not null)
            {
                m_grids.Add(grid);
                m_fileNames.Add(fileName);
            }
        }

        /// <summary>
        /// Lets the user choose the LXLY file by hand. The choice is kept in m_lxlyFile so that
        /// AddGrid uses it instead of the name derived from the DXDY file's folder.
        /// </summary>
        private void btnBrowse2_Click(object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog browseDialog = new System.Windows.Forms.OpenFileDialog();
                browseDialog.InitialDirectory = Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                // Only DXDY/LXLY sets a filter here. The other formats hide this button in
                // cmbGrid_SelectedIndexChanged.
                switch (cmbGrid.SelectedItem.ToString())
                {
                    case "Grid+":
                    case "RGFGrid":
                    case "ECOMSED":
                    case "SEAGRID":
                    case "Grid95":
                    case "CH3D":
                    case "Corners(4)":
                        //NOOP
                        break;
                    case "DXDY/LXLY":
                        {
                            browseDialog.Filter = "LXLY Files|*.out;*.inp;*.txt|All Files (*.*)|*.*";
                            break;
                        }
                }

                if (browseDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    txtFile2.Text = browseDialog.FileName;
                    m_lxlyFile = browseDialog.FileName;
                }
            }
            catch (System.Exception ex)
            {
                Common.SystemHelpers.DialogService.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads one more grid from the paths currently in the text boxes, using the same format
        /// dispatch as AddGrid but taking txtFile1 and txtFile2 as they stand. It appends the
        /// result to m_grids only, with no FileNames entry, then sets DialogResult to OK, which
        /// closes a modal dialog.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            bool autoRotate = this.chkAutoRotate.Checked;

            // Add the grid to the collection
            Common.Griding.RegularGrid grid = new Common.Griding.RegularGrid();
            switch (cmbGrid.SelectedItem.ToString())
            {
                case "Grid+":
                    grid.ReadFromFiles(txtFile1.Text, autoRotate);
                    break;
                case "RGFGrid":
                    grid.ReadFromFiles(txtFile1.Text, autoRotate);
                    break;
                case "Grid95":
                    grid.ImportFromGrid95(txtFile1.Text, autoRotate);
                    break;
                case "DXDY/LXLY":
                    grid.ImportFromDXDY(txtFile1.Text, txtFile2.Text);
                    break;
                case "ECOMSED":
                    grid.ImportFromECOMSED(txtFile1.Text, false);
                    break;
                case "SEAGRID":
                    grid.ImportFromECOMSED(txtFile1.Text, true);
                    break;
                case "CH3D":
                    grid.ImportFromCH3D(txtFile1.Text, autoRotate);
                    break;
                case "Corners(4)":
                    grid.ImportFromCorners4(txtFile1.Text, autoRotate);
                    break;
            }
            if (grid is not null)
            {
                this.m_grids.Add(grid);
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Resets the file boxes and any hand-picked LXLY file, so paths chosen for one format
        /// never carry over to another. The visibility changes that follow don't touch
        /// chkMulti.Checked or the grids already read.
        /// </summary>
        private void cmbGrid_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            txtFile1.Text = "";
            txtFile2.Text = "";
            m_lxlyFile = "";
            switch (cmbGrid.SelectedItem.ToString())
            {
                case "Grid+":
                // Only these two formats offer the multiple-files option.
                case "RGFGrid":
                    {
                        lblFile1.Text = "Grid file";
                        lblFile2.Visible = false;
                        txtFile2.Visible = false;
                        btnBrowse2.Visible = false;
                        chkMulti.Visible = true;
                        break;
                    }

                case "ECOMSED":
                case "SEAGRID":
                case "Grid95":
                case "CH3D":
                case "Corners(4)":
                    {
                        lblFile1.Text = "Grid file";
                        lblFile2.Visible = false;
                        txtFile2.Visible = false;
                        btnBrowse2.Visible = false;
                        chkMulti.Visible = false;
                        break;
                    }

                // DXDY/LXLY is the only format that shows the second file row.
                case "DXDY/LXLY":
                    {
                        lblFile1.Text = "DXDY";
                        lblFile2.Visible = true;
                        txtFile2.Visible = true;
                        btnBrowse2.Visible = true;
                        chkMulti.Visible = false;
                        break;
                    }
            }
        }

        private void frm_GridImport_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            Common.CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Setting Handled stops the help request from passing on to the parent control.
        /// </summary>
        private void frm_GridImport_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            var frm = (Control)sender;
            Common.CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void txtFile1_Leave(object sender, EventArgs e)
        {
            // A typed path is read when focus leaves the box, once per edit. Read errors are
            // shown as a message.
            if (txtFile1.Modified && Common.CommonLib.IsValidPath(txtFile1.Text, true))
            {
                try
                {
                    // Modified is cleared before reading, so a path that fails to read is not
                    // retried each time focus leaves, only after the text is edited again.
                    txtFile1.Modified = false;
                    if (!chkMulti.Checked)
                    {
                        // As in btnBrowse1_Click, a single-file selection replaces any earlier
                        // grids.
                        m_grids = new List<Common.Griding.RegularGrid>();
                        m_fileNames = new List<string>();
                    }
                    AddGrid(txtFile1.Text);
                }
                catch (System.Exception ex)
                {
                    Common.SystemHelpers.DialogService.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }
    }

    #endregion
}
