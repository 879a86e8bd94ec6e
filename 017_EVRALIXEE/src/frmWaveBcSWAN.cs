/*
 * Lets the user edit the wave boundary conditions of a SwanModel on a working copy, so the model's
 * own list changes only when OK is pressed. The constructor copies every boundary into
 * m_boundaries and binds that list to the list box. m_grpId holds the index of the boundary shown
 * in the form, and every handler reads it. Switching entries first writes the form back into the
 * outgoing copy with GetGroup, then loads the incoming one with SetGroup. Each boundary's Kind (0,
 * 1 or 2) decides which panel is visible. The file grid mirrors three parallel arrays sized by
 * NumPnts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE
{
    /// <summary>
    /// Modal dialog; the OK and Cancel buttons close it through their DialogResult settings.
    /// </summary>
    public class frmWaveBcSWAN : frmBase
    {
        /// <summary>
        /// Passed to each copied SwanBoundary's constructor and used for the analysis folder in the
        /// file browser.
        /// </summary>
        Model m_model;
        /// <summary>
        /// Source of the boundaries when the form opens and receiver of the edited list on OK.
        /// </summary>
        SwanModel m_swan;
        /// <summary>
        /// Working copies, bound as the list box data source, so a list box index is also an index
        /// into this list.
        /// </summary>
        List<SwanBoundary> m_boundaries;
        private IContainer components;

        public frmWaveBcSWAN(Model model, SwanModel swan)
        {
            InitializeComponent(); //add controls

            //make these controls superimpose
            Point pt = grbConstant.Location;

            // Both time-varying boxes are moved onto the constant box's spot, so the panels
            // overlap and DisplayForm shows at most one of them.
            grbTimeVarying1.Location = pt;
            grbTimeVarying0.Location = pt;

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            m_model = model;
            m_swan = swan;
            // A null or empty boundary list is first handed to UpdateBC so that copying has
            // boundaries to read.
            if (m_swan.Boundaries == null || m_swan.Boundaries.Count < 1)
            {
                m_swan.UpdateBC();
            }
            // Copying must come before binding, because BindBoundaries reads m_boundaries.
            CopyBoundaries();
            BindBoundaries();
        }

        /// <summary>
        /// Rebuilds m_boundaries with one new SwanBoundary per model boundary. Scalars are assigned
        /// and the Distance, FileNames and Seq arrays are cloned, so grid edits and resizes never
        /// reach the model's arrays. Calling it again discards any unsaved edits.
        /// </summary>
        void CopyBoundaries()
        {
            if (m_boundaries == null)
                m_boundaries = new List<SwanBoundary>();
            else
                m_boundaries.Clear();

            foreach (SwanBoundary bc in m_swan.Boundaries)
            {
                SwanBoundary item = new SwanBoundary(m_model);
                item.Distance = bc.Distance == null ? null : (double[])bc.Distance.Clone();
                item.Name = bc.Name;
                item.Hs = bc.Hs;
                item.Tp = bc.Tp;
                item.Dm = bc.Dm;
                item.Dsp = bc.Dsp;
                item.FileNames = bc.FileNames == null ? null : (string[])bc.FileNames.Clone();
                item.M1 = bc.M1;
                item.M2 = bc.M2;
                item.N1 = bc.N1;
                item.N2 = bc.N2;
                item.Length = bc.Length;
                item.Seq = bc.Seq == null ? null : (float[])bc.Seq.Clone();
                item.NumPnts = bc.NumPnts;
                item.Side = bc.Side;
                item.Type = bc.Type;
                item.Kind = bc.Kind;
                item.X1 = bc.X1;
                item.X2 = bc.X2;
                item.Y1 = bc.Y1;
                item.Y2 = bc.Y2;
                m_boundaries.Add(item);
            }

        }

        void BindBoundaries()
        {
            // With no DisplayMember set, the list box shows each boundary's ToString text.
            lstBCs.DataSource = new BindingSource(m_boundaries, null);

            // Reset so the first selection does not write the form's blank contents into a
            // boundary.
            m_grpId = -1;
            if (m_boundaries.Count > 0)
            {
                lstBCs.SelectedIndex = 0;
                // Called directly because SelectedIndex may already be 0, and then no change event
                // would fill the form.
                lstBCs_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Index of the boundary currently shown, or -1 before any is shown; the radio handlers
        /// check it before touching m_boundaries.
        /// </summary>
        int m_grpId = -1;
        private void lstBCs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saves edits of the outgoing boundary first. Example: boundary 0 is shown, height is
            // changed to 1.5, and entry 2 is picked; GetGroup stores 1.5 in m_boundaries[0], then
            // m_grpId becomes 2 and boundary 2 is loaded.
            if (m_grpId > -1)
            {
                GetGroup(m_boundaries[m_grpId]);
            }
            m_grpId = lstBCs.SelectedIndex;

            SetGroup(m_boundaries[m_grpId]);
        }

        /// <summary>
        /// Fills every control from one boundary. The cell-index boxes and Length are read-only and
        /// GetGroup never reads them back.
        /// </summary>
        void SetGroup(SwanBoundary bc)
        {
            tbxBCName.Text = bc.Name;
            txtM1.Text = bc.M1.ToString();
            txtN1.Text = bc.N1.ToString();
            txtM2.Text = bc.M2.ToString();
            txtN2.Text = bc.N2.ToString();
            // Two decimals, so a length of 12.3456 shows as 12.35.
            txtLength.Text = bc.Length.ToString("F2");
            txtHeight.Text = bc.Hs.ToString();
            txtDir.Text = bc.Dm.ToString();
            txtPeriod.Text = bc.Tp.ToString();
            txtSpreading.Text = bc.Dsp.ToString();


            // Setting Checked raises the radio handlers, which at this point write back the same
            // Kind being shown. A Kind outside 0–2 leaves no button checked, and both panels are
            // then hidden.
            rdbNone.Checked = (bc.Kind == 0);
            rdbConst.Checked = (bc.Kind == 1);
            rdbVary.Checked = (bc.Kind == 2);

            DisplayForm(bc);

            // Set for every Kind, while DisplayForm sets it only for Kind 2.
            txtNLoc.Text = bc.NumPnts.ToString();
            BindGrid(bc);
        }

        /// <summary>
        /// Writes the editable controls back into a boundary. float.TryParse stores 0 when the text
        /// does not parse, so a height of "abc" becomes 0.
        /// </summary>
        void GetGroup(SwanBoundary bc)
        {
            bc.Name = tbxBCName.Text;
            float.TryParse(txtHeight.Text, out bc.Hs);
            float.TryParse(txtDir.Text, out bc.Dm);
            float.TryParse(txtPeriod.Text, out bc.Tp);
            float.TryParse(txtSpreading.Text, out bc.Dsp);

            // If no button is checked, Kind keeps its previous value.
            if (rdbNone.Checked)
                bc.Kind = 0;
            else if (rdbConst.Checked)
                bc.Kind = 1;
            else if (rdbVary.Checked)
                bc.Kind = 2;

            DisplayForm(bc);
            // The grid is read back even when its panel is hidden.
            GetGrid(bc);
        }

        /// <summary>
        /// Rebuilds the grid from the three parallel arrays. Each array must hold at least NumPnts
        /// entries. Distance 250.5 shows as 250.500.
        /// </summary>
        public void BindGrid(SwanBoundary bc)
        {
            dgvTime.Rows.Clear();

            for (int i = 0; i < bc.NumPnts; i++)
            {
                dgvTime.Rows.Add(new object[]
                                 {
                                     bc.FileNames[i], bc.Distance[i].ToString("F3"),
                                     bc.Seq[i].ToString("F3")
                                 });
            }
        }

        /// <summary>
        /// NumPnts becomes the row count. Rows can be neither added nor deleted by the user, so
        /// that count equals what BindGrid created. Each row goes back to the same array index, an
        /// empty file cell is stored as "", and an unparsable number is stored as 0.
        /// </summary>
        public void GetGrid(SwanBoundary bc)
        {
            bc.NumPnts = dgvTime.Rows.Count;
            for (int i = 0; i < bc.NumPnts; i++)
            {
                DataGridViewRow row = dgvTime.Rows[i];
                bc.FileNames[i] = row.Cells[0].Value != null ? row.Cells[0].Value.ToString() : "";
                double.TryParse(row.Cells[1].Value.ToString(), out bc.Distance[i]);
                float.TryParse(row.Cells[2].Value.ToString(), out bc.Seq[i]);
            }
        }

        /// <summary>
        /// Hides both panels, then shows the grid for Kind 2, the constant fields for Kind 1, and
        /// nothing for Kind 0.
        /// </summary>
        void DisplayForm(SwanBoundary bc)
        {
            grbTimeVarying1.Visible = false;
            grbConstant.Visible = false;

            if (bc.Kind == 2)
            {
                grbTimeVarying1.Visible = true;
                txtNLoc.Text = bc.NumPnts.ToString();
            }
            else if (bc.Kind == 1)
            {
                grbConstant.Visible = true;
            }
        }

        /// <summary>
        /// CheckedChanged fires both on the button losing its check and on the one gaining it. Only
        /// the gaining button writes Kind, but both refresh the panels. The index check covers
        /// events raised before a boundary is shown, such as the designer checking rdbNone.
        /// </summary>
        private void rdbNone_CheckedChanged(object sender, EventArgs e)
        {
            if (m_grpId >= 0 && m_grpId < m_boundaries.Count)
            {
                if (rdbNone.Checked)
                {
                    m_boundaries[m_grpId].Kind = 0;
                }
                DisplayForm(m_boundaries[m_grpId]);
            }
        }

        /// <summary>
        /// Same pattern as the "No Wave" handler, for Kind 1.
        /// </summary>
        private void rbnConst_CheckedChanged(object sender, EventArgs e)
        {
            if (m_grpId >= 0 && m_grpId < m_boundaries.Count)
            {
                if (rdbConst.Checked)
                {
                    m_boundaries[m_grpId].Kind = 1;
                }
                DisplayForm(m_boundaries[m_grpId]);
            }
        }

        /// <summary>
        /// Same pattern for Kind 2.
        /// </summary>
        private void rdbVary_CheckedChanged(object sender, EventArgs e)
        {
            if (m_grpId >= 0 && m_grpId < m_boundaries.Count)
            {
                if (rdbVary.Checked)
                {
                    m_boundaries[m_grpId].Kind = 2;
                }
                DisplayForm(m_boundaries[m_grpId]);
            }

        }

        /// <summary>
        /// The shown boundary must be saved first, or its last edits would be lost. The whole copy
        /// list then replaces the model's list. Cancel has no handler, so the model keeps its
        /// original boundaries.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_grpId > -1)
            {
                GetGroup(m_boundaries[m_grpId]);
            }

            m_swan.Boundaries = m_boundaries;

        }

        private void dgvTime_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > 0)
            {
                IsValidFile(e.RowIndex);
            }
        }

        /// <summary>
        /// Paints the file cell pink when its text is non-empty, is not "NONE" in any letter case,
        /// and names no existing file; otherwise it paints it white. A null value leaves the colour
        /// unchanged.
        /// </summary>
        void IsValidFile(int irow)
        {
            DataGridViewCell cell = dgvTime.Rows[irow].Cells["ColFile"];
            if (cell.Value != null)
            {
                string strFileName = cell.Value.ToString().ToUpper();
                if (!string.IsNullOrEmpty(strFileName) && strFileName != "NONE"
                    && !System.IO.File.Exists(strFileName))
                {
                    cell.Style.BackColor = Color.FromArgb(255, 224, 224);
                    return;
                }
                cell.Style.BackColor = Color.White;
            }

        }

        /// <summary>
        /// Last search text. It is set by clicking a cell or by Ctrl-H, and it prefills the replace
        /// dialog.
        /// </summary>
        private string sFind;
        private void dgvTime_KeyUp(object sender, KeyEventArgs e)
        {

            if (e.Control && e.KeyCode == Keys.U)
            {
                DialogResult dlgRes = DialogService.Show("Are you sure you want to undo/reset to the last update?",
                                                         EE_Config.ApplicationName(), MessageBoxButtons.YesNo,
                                                         MessageBoxIcon.Question);
                // Only the grid is reset. Kind and the constant fields keep their current edits.
                if (dlgRes.Equals(DialogResult.Yes))
                {
                    // The grid is put back to the points last stored in the shown boundary.
                    BindGrid(m_boundaries[m_grpId]);
                }

            }

            //ctrl-F to find
            if (e.Control && e.KeyCode == Keys.F)
            {
                frmDataSearch frm = new frmDataSearch();
                bool fnd = false;
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    double res = 0;
                    // The search is numeric: the text and each cell are parsed as doubles, so "2"
                    // matches a cell showing 2.000.
                    double.TryParse(frm.strFind, out res);

                    for (int i = 0; i < dgvTime.Rows.Count; i++)
                    {
                        DataGridViewRow row = dgvTime.Rows[i];
                        for (int j = 0; j < dgvTime.ColumnCount; j++)
                        {
                            if (row.Cells[j].Value != null)
                            {
                                double val = 0;
                                double.TryParse(row.Cells[j].Value.ToString(), out val);
                                // Only the first match in each row is highlighted, and the scan
                                // then moves on to the next row. Highlights from earlier searches
                                // are not cleared.
                                if (val == res)
                                {
                                    fnd = true;
                                    row.Cells[j].Style.BackColor = Color.Black;
                                    row.Cells[j].Style.ForeColor = Color.White;
                                    break;
                                }
                            }
                        }
                    }
                    if (!fnd)
                    {
                        DialogService.Show("String not found", EE_Config.ApplicationName());
                    }
                }
            }

            //ctrl-H to search for and replace
            if (e.Control && e.KeyCode == Keys.H)
            {
                frmDataSearch frm = new frmDataSearch();
                frm.strFind = sFind;
                string val = "";
                Utilities.SetControlCenter(this, frm);

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Matching ignores case. Because the cell text is lower-cased before
                    // replacing, the whole cell ends up lower case: "Wave.DAT" with "dat"→"txt"
                    // becomes "wave.txt".
                    sFind = frm.strFind.ToLower();
                    if (!string.IsNullOrEmpty(sFind))
                    {
                        for (int i = 0; i < dgvTime.Rows.Count; i++)
                        {
                            DataGridViewRow row = dgvTime.Rows[i];
                            for (int j = 0; j < dgvTime.ColumnCount; j++)
                            {
                                if (row.Cells[j].Value != null)
                                {
                                    val = row.Cells[j].Value.ToString().ToLower();
                                    if (val.Contains(sFind))
                                    {
                                        row.Cells[j].Value = val.Replace(sFind, frm.strReplace);
                                        // Without replace-all, only the first matching cell in
                                        // each row changes, but later rows are still processed.
                                        if (!frm.replaceAll)
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void dgvTime_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A click on any cell after the first row and first column records its text as the
            // search default.
            if (e.RowIndex > 0 && e.ColumnIndex > 0)
            {
                if (dgvTime.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                    sFind = dgvTime.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            }


            // A right-click in the file column opens a file picker that starts in the folder of
            // the stored path for that row, not the folder of the grid cell's text.
            if (e.RowIndex >= 0 && e.ColumnIndex == 0 && (e.Button == MouseButtons.Right))
            {
                try
                {
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Title = "Select File";
                    ofd.Filter = "Data Files (*.dat, *.out, *.txt, *.csv, *.wq)|*.dat;*.out;*.txt;*.csv;*.wq|All files|*.*";
                    string analysisPath = System.IO.Path.Combine(FolderSettings.ModelFolder,
                                                                 System.IO.Path.GetDirectoryName(
                                                                     m_model.AnalysisPath));
                    if (m_boundaries[m_grpId].FileNames[e.RowIndex] != "")
                    {
                        ofd.InitialDirectory = System.IO.Path.GetDirectoryName(m_boundaries[m_grpId].FileNames[e.RowIndex]);
                    }

                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        if (System.IO.File.Exists(ofd.FileName))
                        {
                            // The chosen path is written only if the file exists, then the cell is
                            // recoloured by IsValidFile.
                            dgvTime.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = ofd.FileName;
                        }
                        FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(ofd.FileName));
                    }
                }
                catch (System.Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                IsValidFile(e.RowIndex);
            }
        }

        private void tbxnLoc_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the typed location count. The three arrays are resized together so
            // they stay parallel, and NumPnts is updated to match.
            if (e.KeyCode == Keys.Enter)
            {
                int newnum = 0;
                int oldnum = 0;
                List<Station> tempList = new List<Station>();

                newnum = Utilities.ParseInt(txtNLoc.Text, newnum, "");
                if (newnum != m_boundaries[m_grpId].NumPnts)
                {
                        ArrayResize.Resize1D(ref m_boundaries[m_grpId].FileNames, newnum);
                        ArrayResize.Resize1D(ref m_boundaries[m_grpId].Seq, newnum);
                        ArrayResize.Resize1D(ref m_boundaries[m_grpId].Distance, newnum);
                        m_boundaries[m_grpId].NumPnts = newnum;
                    

                    // The grid is rebuilt from the arrays, so grid edits not yet saved by GetGrid
                    // are discarded.
                    BindGrid(m_boundaries[m_grpId]);
                }
            }
        }

        private void dgvTime_KeyDown(object sender, KeyEventArgs e)
        {
            // Other grid keys are handled by the shared DataGrid helper.
            DataGrid.dgvData_KeyDown(sender, e, dgvTime);
        }

        private void label16_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees designer components only on explicit disposal, then lets the base form release
            // its own resources.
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
            this.grpBCGroups = new System.Windows.Forms.GroupBox();
            this.lstBCs = new System.Windows.Forms.ListBox();
            this.grbBCInfo = new System.Windows.Forms.GroupBox();
            this.grbTimeVarying0 = new System.Windows.Forms.GroupBox();
            this.txtDistance = new System.Windows.Forms.TextBox();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtSeq = new System.Windows.Forms.TextBox();
            this.grbTimeVarying1 = new System.Windows.Forms.GroupBox();
            this.dgvTime = new System.Windows.Forms.DataGridView();
            this.ColFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDistance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSeq = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtNLoc = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.txtM1 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtLength = new System.Windows.Forms.TextBox();
            this.txtN2 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtN1 = new System.Windows.Forms.TextBox();
            this.txtM2 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.grbConstant = new System.Windows.Forms.GroupBox();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSpreading = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPeriod = new System.Windows.Forms.TextBox();
            this.txtDir = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.grbForcing = new System.Windows.Forms.GroupBox();
            this.rdbVary = new System.Windows.Forms.RadioButton();
            this.rdbConst = new System.Windows.Forms.RadioButton();
            this.rdbNone = new System.Windows.Forms.RadioButton();
            this.cbxSide = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbxBCName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grpBCGroups.SuspendLayout();
            this.grbBCInfo.SuspendLayout();
            this.grbTimeVarying0.SuspendLayout();
            this.grbTimeVarying1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTime)).BeginInit();
            this.groupBox6.SuspendLayout();
            this.grbConstant.SuspendLayout();
            this.grbForcing.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBCGroups
            // 
            this.grpBCGroups.Controls.Add(this.lstBCs);
            this.grpBCGroups.Location = new System.Drawing.Point(11, 14);
            this.grpBCGroups.Margin = new System.Windows.Forms.Padding(2);
            this.grpBCGroups.Name = "grpBCGroups";
            this.grpBCGroups.Padding = new System.Windows.Forms.Padding(2);
            this.grpBCGroups.Size = new System.Drawing.Size(235, 418);
            this.grpBCGroups.TabIndex = 0;
            this.grpBCGroups.TabStop = false;
            this.grpBCGroups.Text = "Existing Boundary Conditions";
            // 
            // lstBCs
            // 
            this.lstBCs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstBCs.FormattingEnabled = true;
            this.lstBCs.ItemHeight = 15;
            this.lstBCs.Location = new System.Drawing.Point(2, 18);
            this.lstBCs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lstBCs.Name = "lstBCs";
            this.lstBCs.Size = new System.Drawing.Size(231, 398);
            this.lstBCs.TabIndex = 0;
            this.lstBCs.SelectedIndexChanged += new System.EventHandler(this.lstBCs_SelectedIndexChanged);
            // 
            // grbBCInfo
            // 
            this.grbBCInfo.Controls.Add(this.grbTimeVarying0);
            this.grbBCInfo.Controls.Add(this.grbTimeVarying1);
            this.grbBCInfo.Controls.Add(this.groupBox6);
            this.grbBCInfo.Controls.Add(this.grbConstant);
            this.grbBCInfo.Controls.Add(this.grbForcing);
            this.grbBCInfo.Controls.Add(this.cbxSide);
            this.grbBCInfo.Controls.Add(this.label2);
            this.grbBCInfo.Controls.Add(this.tbxBCName);
            this.grbBCInfo.Controls.Add(this.label1);
            this.grbBCInfo.Location = new System.Drawing.Point(250, 14);
            this.grbBCInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbBCInfo.Name = "grbBCInfo";
            this.grbBCInfo.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbBCInfo.Size = new System.Drawing.Size(492, 418);
            this.grbBCInfo.TabIndex = 1;
            this.grbBCInfo.TabStop = false;
            this.grbBCInfo.Text = "Current Boundary Condition";
            // 
            // grbTimeVarying0
            // 
            this.grbTimeVarying0.Controls.Add(this.txtDistance);
            this.grbTimeVarying0.Controls.Add(this.txtFileName);
            this.grbTimeVarying0.Controls.Add(this.label10);
            this.grbTimeVarying0.Controls.Add(this.btnBrowse);
            this.grbTimeVarying0.Controls.Add(this.label15);
            this.grbTimeVarying0.Controls.Add(this.label16);
            this.grbTimeVarying0.Controls.Add(this.txtSeq);
            this.grbTimeVarying0.Location = new System.Drawing.Point(8, 304);
            this.grbTimeVarying0.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbTimeVarying0.Name = "grbTimeVarying0";
            this.grbTimeVarying0.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbTimeVarying0.Size = new System.Drawing.Size(460, 88);
            this.grbTimeVarying0.TabIndex = 7;
            this.grbTimeVarying0.TabStop = false;
            this.grbTimeVarying0.Text = "Time Varying";
            this.grbTimeVarying0.Visible = false;
            // 
            // txtDistance
            // 
            this.txtDistance.Location = new System.Drawing.Point(92, 49);
            this.txtDistance.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.Size = new System.Drawing.Size(62, 23);
            this.txtDistance.TabIndex = 4;
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(92, 17);
            this.txtFileName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(348, 23);
            this.txtFileName.TabIndex = 2;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(12, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(79, 23);
            this.label10.TabIndex = 3;
            this.label10.Text = "Length (m):";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(380, 47);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(61, 26);
            this.btnBrowse.TabIndex = 7;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(6, 16);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(86, 23);
            this.label15.TabIndex = 1;
            this.label15.Text = "File Name:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(173, 49);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(101, 23);
            this.label16.TabIndex = 5;
            this.label16.Text = "Sequence:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label16.Click += new System.EventHandler(this.label16_Click);
            // 
            // txtSeq
            // 
            this.txtSeq.Location = new System.Drawing.Point(275, 49);
            this.txtSeq.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSeq.Name = "txtSeq";
            this.txtSeq.Size = new System.Drawing.Size(62, 23);
            this.txtSeq.TabIndex = 6;
            // 
            // grbTimeVarying1
            // 
            this.grbTimeVarying1.Controls.Add(this.dgvTime);
            this.grbTimeVarying1.Controls.Add(this.txtNLoc);
            this.grbTimeVarying1.Controls.Add(this.label7);
            this.grbTimeVarying1.Location = new System.Drawing.Point(7, 400);
            this.grbTimeVarying1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbTimeVarying1.Name = "grbTimeVarying1";
            this.grbTimeVarying1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbTimeVarying1.Size = new System.Drawing.Size(460, 196);
            this.grbTimeVarying1.TabIndex = 8;
            this.grbTimeVarying1.TabStop = false;
            this.grbTimeVarying1.Text = "Time Varying";
            this.grbTimeVarying1.Visible = false;
            // 
            // dgvTime
            // 
            this.dgvTime.AllowUserToAddRows = false;
            this.dgvTime.AllowUserToDeleteRows = false;
            this.dgvTime.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTime.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColFile,
            this.colDistance,
            this.colSeq});
            this.dgvTime.Location = new System.Drawing.Point(7, 41);
            this.dgvTime.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvTime.Name = "dgvTime";
            this.dgvTime.RowHeadersWidth = 62;
            this.dgvTime.Size = new System.Drawing.Size(436, 139);
            this.dgvTime.TabIndex = 20;
            this.dgvTime.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvTime_CellMouseDown);
            this.dgvTime.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvTime_CellValueChanged);
            this.dgvTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvTime_KeyDown);
            this.dgvTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvTime_KeyUp);
            // 
            // ColFile
            // 
            this.ColFile.HeaderText = "File Name";
            this.ColFile.MinimumWidth = 8;
            this.ColFile.Name = "ColFile";
            this.ColFile.Width = 200;
            // 
            // colDistance
            // 
            this.colDistance.HeaderText = "Distance";
            this.colDistance.MinimumWidth = 8;
            this.colDistance.Name = "colDistance";
            this.colDistance.Width = 150;
            // 
            // colSeq
            // 
            this.colSeq.HeaderText = "Sequence";
            this.colSeq.MinimumWidth = 8;
            this.colSeq.Name = "colSeq";
            this.colSeq.Width = 150;
            // 
            // txtNLoc
            // 
            this.txtNLoc.Location = new System.Drawing.Point(383, 13);
            this.txtNLoc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtNLoc.Name = "txtNLoc";
            this.txtNLoc.Size = new System.Drawing.Size(62, 23);
            this.txtNLoc.TabIndex = 19;
            this.txtNLoc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxnLoc_KeyDown);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(210, 11);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(173, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "# Location:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.txtM1);
            this.groupBox6.Controls.Add(this.label11);
            this.groupBox6.Controls.Add(this.txtLength);
            this.groupBox6.Controls.Add(this.txtN2);
            this.groupBox6.Controls.Add(this.label8);
            this.groupBox6.Controls.Add(this.label12);
            this.groupBox6.Controls.Add(this.label13);
            this.groupBox6.Controls.Add(this.txtN1);
            this.groupBox6.Controls.Add(this.txtM2);
            this.groupBox6.Controls.Add(this.label14);
            this.groupBox6.Location = new System.Drawing.Point(8, 58);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox6.Size = new System.Drawing.Size(459, 82);
            this.groupBox6.TabIndex = 4;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Cell Indices";
            // 
            // txtM1
            // 
            this.txtM1.Location = new System.Drawing.Point(73, 22);
            this.txtM1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtM1.Name = "txtM1";
            this.txtM1.ReadOnly = true;
            this.txtM1.Size = new System.Drawing.Size(62, 23);
            this.txtM1.TabIndex = 2;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(3, 22);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(70, 23);
            this.label11.TabIndex = 1;
            this.label11.Text = "Begin I:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLength
            // 
            this.txtLength.Location = new System.Drawing.Point(384, 50);
            this.txtLength.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtLength.Name = "txtLength";
            this.txtLength.ReadOnly = true;
            this.txtLength.Size = new System.Drawing.Size(62, 23);
            this.txtLength.TabIndex = 10;
            // 
            // txtN2
            // 
            this.txtN2.Location = new System.Drawing.Point(217, 50);
            this.txtN2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtN2.Name = "txtN2";
            this.txtN2.ReadOnly = true;
            this.txtN2.Size = new System.Drawing.Size(62, 23);
            this.txtN2.TabIndex = 8;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(296, 50);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(86, 23);
            this.label8.TabIndex = 9;
            this.label8.Text = "Length(m):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(142, 22);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(72, 23);
            this.label12.TabIndex = 3;
            this.label12.Text = "Begin J:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(152, 50);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(63, 23);
            this.label13.TabIndex = 7;
            this.label13.Text = "End J:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtN1
            // 
            this.txtN1.Location = new System.Drawing.Point(217, 22);
            this.txtN1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtN1.Name = "txtN1";
            this.txtN1.ReadOnly = true;
            this.txtN1.Size = new System.Drawing.Size(62, 23);
            this.txtN1.TabIndex = 4;
            // 
            // txtM2
            // 
            this.txtM2.Location = new System.Drawing.Point(73, 50);
            this.txtM2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtM2.Name = "txtM2";
            this.txtM2.ReadOnly = true;
            this.txtM2.Size = new System.Drawing.Size(62, 23);
            this.txtM2.TabIndex = 6;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(12, 50);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(61, 23);
            this.label14.TabIndex = 5;
            this.label14.Text = "End I:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbConstant
            // 
            this.grbConstant.Controls.Add(this.txtHeight);
            this.grbConstant.Controls.Add(this.label3);
            this.grbConstant.Controls.Add(this.txtSpreading);
            this.grbConstant.Controls.Add(this.label4);
            this.grbConstant.Controls.Add(this.label6);
            this.grbConstant.Controls.Add(this.txtPeriod);
            this.grbConstant.Controls.Add(this.txtDir);
            this.grbConstant.Controls.Add(this.label5);
            this.grbConstant.Location = new System.Drawing.Point(8, 208);
            this.grbConstant.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbConstant.Name = "grbConstant";
            this.grbConstant.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbConstant.Size = new System.Drawing.Size(459, 88);
            this.grbConstant.TabIndex = 6;
            this.grbConstant.TabStop = false;
            this.grbConstant.Text = "Constant Forcing";
            this.grbConstant.Visible = false;
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(135, 22);
            this.txtHeight.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(62, 23);
            this.txtHeight.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(119, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Wave Height (m):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSpreading
            // 
            this.txtSpreading.Location = new System.Drawing.Point(383, 52);
            this.txtSpreading.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSpreading.Name = "txtSpreading";
            this.txtSpreading.Size = new System.Drawing.Size(62, 23);
            this.txtSpreading.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(14, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(118, 23);
            this.label4.TabIndex = 5;
            this.label4.Text = "Wave Period (s):";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(205, 52);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(176, 23);
            this.label6.TabIndex = 7;
            this.label6.Text = "Directional Spreading:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPeriod
            // 
            this.txtPeriod.Location = new System.Drawing.Point(135, 52);
            this.txtPeriod.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtPeriod.Name = "txtPeriod";
            this.txtPeriod.Size = new System.Drawing.Size(62, 23);
            this.txtPeriod.TabIndex = 6;
            // 
            // txtDir
            // 
            this.txtDir.Location = new System.Drawing.Point(383, 22);
            this.txtDir.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDir.Name = "txtDir";
            this.txtDir.Size = new System.Drawing.Size(62, 23);
            this.txtDir.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(205, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(176, 23);
            this.label5.TabIndex = 3;
            this.label5.Text = "Wave Direction (deg.):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbForcing
            // 
            this.grbForcing.Controls.Add(this.rdbVary);
            this.grbForcing.Controls.Add(this.rdbConst);
            this.grbForcing.Controls.Add(this.rdbNone);
            this.grbForcing.Location = new System.Drawing.Point(8, 148);
            this.grbForcing.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbForcing.Name = "grbForcing";
            this.grbForcing.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbForcing.Size = new System.Drawing.Size(459, 53);
            this.grbForcing.TabIndex = 5;
            this.grbForcing.TabStop = false;
            this.grbForcing.Text = "Forcing Type";
            // 
            // rdbVary
            // 
            this.rdbVary.AutoSize = true;
            this.rdbVary.Location = new System.Drawing.Point(342, 22);
            this.rdbVary.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbVary.Name = "rdbVary";
            this.rdbVary.Size = new System.Drawing.Size(93, 19);
            this.rdbVary.TabIndex = 3;
            this.rdbVary.Text = "Time Varying";
            this.rdbVary.UseVisualStyleBackColor = true;
            this.rdbVary.CheckedChanged += new System.EventHandler(this.rdbVary_CheckedChanged);
            // 
            // rdbConst
            // 
            this.rdbConst.AutoSize = true;
            this.rdbConst.Location = new System.Drawing.Point(184, 22);
            this.rdbConst.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbConst.Name = "rdbConst";
            this.rdbConst.Size = new System.Drawing.Size(73, 19);
            this.rdbConst.TabIndex = 2;
            this.rdbConst.Text = "Constant";
            this.rdbConst.UseVisualStyleBackColor = true;
            this.rdbConst.CheckedChanged += new System.EventHandler(this.rbnConst_CheckedChanged);
            // 
            // rdbNone
            // 
            this.rdbNone.AutoSize = true;
            this.rdbNone.Checked = true;
            this.rdbNone.Location = new System.Drawing.Point(35, 22);
            this.rdbNone.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbNone.Name = "rdbNone";
            this.rdbNone.Size = new System.Drawing.Size(73, 19);
            this.rdbNone.TabIndex = 1;
            this.rdbNone.TabStop = true;
            this.rdbNone.Text = "No Wave";
            this.rdbNone.UseVisualStyleBackColor = true;
            this.rdbNone.CheckedChanged += new System.EventHandler(this.rdbNone_CheckedChanged);
            // 
            // cbxSide
            // 
            this.cbxSide.FormattingEnabled = true;
            this.cbxSide.Items.AddRange(new object[] {
            "North",
            "NorthEast",
            "East",
            "SouthEast",
            "South",
            "SouthWest",
            "West",
            "NorthWest"});
            this.cbxSide.Location = new System.Drawing.Point(350, 26);
            this.cbxSide.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbxSide.Name = "cbxSide";
            this.cbxSide.Size = new System.Drawing.Size(102, 23);
            this.cbxSide.TabIndex = 3;
            this.cbxSide.Visible = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(254, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "Boundary Side:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Visible = false;
            // 
            // tbxBCName
            // 
            this.tbxBCName.Location = new System.Drawing.Point(126, 26);
            this.tbxBCName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tbxBCName.Name = "tbxBCName";
            this.tbxBCName.ReadOnly = true;
            this.tbxBCName.Size = new System.Drawing.Size(324, 23);
            this.tbxBCName.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Boundary Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(451, 441);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 26);
            this.btnOK.TabIndex = 21;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(614, 441);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 26);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "File Name";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 200;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Distance";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 150;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Sequence";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 150;
            // 
            // frmWaveBcSWAN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(745, 478);
            this.Controls.Add(this.grbBCInfo);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpBCGroups);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWaveBcSWAN";
            this.Text = "SWAN Boundary Conditions";
            this.grpBCGroups.ResumeLayout(false);
            this.grbBCInfo.ResumeLayout(false);
            this.grbBCInfo.PerformLayout();
            this.grbTimeVarying0.ResumeLayout(false);
            this.grbTimeVarying0.PerformLayout();
            this.grbTimeVarying1.ResumeLayout(false);
            this.grbTimeVarying1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTime)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.grbConstant.ResumeLayout(false);
            this.grbConstant.PerformLayout();
            this.grbForcing.ResumeLayout(false);
            this.grbForcing.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox grpBCGroups;
        private System.Windows.Forms.ListBox lstBCs;
        private System.Windows.Forms.GroupBox grbBCInfo;
        private System.Windows.Forms.GroupBox grbConstant;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSpreading;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtPeriod;
        private System.Windows.Forms.TextBox txtDir;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox grbForcing;
        private System.Windows.Forms.RadioButton rdbConst;
        private System.Windows.Forms.RadioButton rdbNone;
        private System.Windows.Forms.ComboBox cbxSide;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxBCName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton rdbVary;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TextBox txtM1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtN2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtN1;
        private System.Windows.Forms.TextBox txtM2;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox grbTimeVarying1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox grbTimeVarying0;
        private System.Windows.Forms.TextBox txtDistance;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtSeq;
        /// <summary>
        /// Shows the location count; Enter in this box resizes the current boundary's arrays.
        /// </summary>
        private System.Windows.Forms.TextBox txtNLoc;
        /// <summary>
        /// Three columns in the order file, distance, sequence; BindGrid and GetGrid read them by
        /// position.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvTime;
        private System.Windows.Forms.TextBox txtLength;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        /// <summary>
        /// IsValidFile looks this column up by the name "ColFile", so renaming it breaks that
        /// lookup.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDistance;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSeq;
    }
}
