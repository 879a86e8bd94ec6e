/*
 * Edits, in a grid, the saved plots for one view type, each row giving a name, a data file path, a
 * time and a use flag. The constructor copies the caller's list into a BindingList that is bound
 * through a BindingSource. Every rebind raises DataBindingComplete, which clamps times to the
 * model run window, colours missing files and writes the Use cells. Right-clicking a row picks its
 * file, Enter in the count box grows or trims the list, and import and export move the list
 * through an INI-style file whose section and count keyword come from the plot type. On load the
 * Use column is sized and a header check box is laid over it to set all rows; OK copies the Use
 * flags into the items and publishes the result in SavedPlots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using FormRef = System.Windows.Forms.IWin32Window;

namespace EVRALIX.EE
{
    public class frmSavedPlots : EVRALIX.Common.frmBase
    {
        protected System.Windows.Forms.Form m_parent;
        /// <summary>
        /// Model whose run timing fills the read-only start and stop boxes and bounds each plot's
        /// time; it also supplies the analysis path for the file picker's starting folder.
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Holds the caller's list on entry; on OK it is replaced by a new list built from m_Plots,
        /// so callers read the edited result here after the dialog closes.
        /// </summary>
        public List<EVRALIX.EFDC.SavedPlot> SavedPlots;
        /// <summary>
        /// Data source of the grid. Count changes and import replace it with a new BindingList, so
        /// each replacement must be followed by BindingdgvData or the grid keeps showing the old
        /// list.
        /// </summary>
        public BindingList<EVRALIX.EFDC.SavedPlot> m_Plots = new BindingList<EVRALIX.EFDC.SavedPlot>();
        /// <summary>
        /// File-type filter for the right-click file picker; it stays empty unless the caller sets
        /// it before a row is right-clicked.
        /// </summary>
        public string EEFilter = "";
        public string Section = "";
        /// <summary>
        /// Chooses the INI section and count keyword through GetSections and is passed to the paste
        /// helper.
        /// </summary>
        SavedPlotType Type = SavedPlotType.View2DH;
        /// <summary>
        /// Laid over the Use column header by SetChkColumn; clicking it sets every row's Use cell
        /// to its state.
        /// </summary>
        protected CheckBox headerCheckBox = new CheckBox();
        /// <summary>
        /// Filled by GetSections in the constructor; export writes the row count under keyword and
        /// the rows under section.
        /// </summary>
        string section = "";
        string keyword = "";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnInsert;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripButton btnInfo;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.TextBox tbxEndDate;
        private System.Windows.Forms.TextBox tbxTimeStart;
        private System.Windows.Forms.TextBox tbxTimeStop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblnCalib;
        private System.Windows.Forms.TextBox txtCount;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColTime;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColUse;

        /// <summary>
        /// Builds only the controls and icons: with no model, list or Load handler, the grid stays
        /// unbound and no header check box is added.
        /// </summary>
        public frmSavedPlots() 
        {            
            InitializeComponent();
            BindIcons();
        }
        public frmSavedPlots(Form parent, Model model,SavedPlotType type, List<SavedPlot> Plots)
        {
            this.InitializeComponent();
            this.BindIcons();
            this.m_parent = parent;
            this.m_model = model;           
            this.SavedPlots = Plots;
            this.Type = type;
            // Fills section and keyword, which export depends on, and sets the window title from
            // the plot type.
            GetSections(Type, ref this.section, ref this.keyword);
            // BindingList wraps a copy of the caller's list, so rows added through the count box
            // reach the caller only through SavedPlots on OK.
            this.m_Plots = new BindingList<SavedPlot>(this.SavedPlots.ToList());
            // SetControls reads the model's run timing, so m_model has to be assigned before this
            // call.
            SetControls();            
            // Column sizing and the header check box wait for Load, because their placement uses
            // the grid's laid-out header rectangles.
            this.Load += new System.EventHandler(this.frmForm_Load);
        }
        private void BindIcons()
        {
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            EVRALIX.Common.Graphics.Icons.Bind(this,
                (btnCopy, "copy"),
                (btnPaste, "paste"),
                (btnImport, "import"),
                (btnExport, "export"),
                (btnInfo, "info"));
            // The add and delete buttons get the positive and destructive palettes; the other
            // buttons use the default.
            EVRALIX.Common.Graphics.Icons.Bind(this,
                (btnInsert, "add-row", EVRALIX.Common.Graphics.IconPalette.Positive),
                (btnDelete, "delete", EVRALIX.Common.Graphics.IconPalette.Destructive));
        }
        void SetControls()
        {
            this.checkBox1.Visible = false;
            // With AutoGenerateColumns off, the grid shows just the four designed columns, each
            // bound by its DataPropertyName.
            this.dgvData.AutoGenerateColumns = false;
            this.dgvData.TopLeftHeaderCell.Value = "No.";
            this.BindingdgvData(this.m_Plots);

            this.txtCount.Text = this.m_Plots.Count.ToString();
            // The start and stop boxes show the run window that DataBindingComplete clamps every
            // plot time into.
            this.tbxTimeStart.Text = this.m_model.JsonInputData.RunControl.Timing.StartTime.ToString();
            this.tbxTimeStop.Text = this.m_model.JsonInputData.RunControl.Timing.EndTime.ToString();
            this.tbxStartDate.Text = this.m_model.JsonInputData.RunControl.Timing.DateBegin.ToString(StringConstants.FormatDateTime);
            this.tbxEndDate.Text = this.m_model.JsonInputData.RunControl.Timing.DateEnd.ToString(StringConstants.FormatDateTime);
            SetToolbar();
        }
        private void SetToolbar()
        {
            try
            {
                this.toolStrip1.Margin = new System.Windows.Forms.Padding(2);
                this.CreateGraphics();
                // Icon size is 1.5 font heights less the strip's vertical margin: for FontHeight
                // 15 and 2-pixel margins, (int)22.5 is 22, minus 4 gives 18, and the strip height
                // below becomes 18 + 2 + 2 = 22.
                int iconSize = (int)(((float)this.FontHeight) * 1.5) - toolStrip1.Margin.Vertical;
                this.toolStrip1.ImageScalingSize = new System.Drawing.Size(iconSize, iconSize);
                Common.Graphics.Icons.Refresh(this);
                // AutoSize is turned off so the explicit Height takes effect, then turned back on.
                this.toolStrip1.AutoSize = false;
                this.toolStrip1.Height = iconSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                this.toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                // Sizing failures are only reported through Sentry; the dialog still opens with
                // its designed sizes.
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        private void BindingdgvData(BindingList<SavedPlot> m_Plots)
        {
            BindingSource bds = new BindingSource();
            bds.DataSource = m_Plots;

            // A fresh BindingSource plus clearing DataSource first forces a full rebind even when
            // the same list is passed, which raises DataBindingComplete and so reapplies time
            // clamping, file colouring and Use values.
            this.dgvData.DataSource = null; //set to null first
            this.dgvData.DataSource = bds;
            this.dgvData.RefreshEdit();
        }

        /// <summary>
        /// Copies each Use check box into IsUsed for rows present in both the grid and the list; an
        /// empty cell counts as false. The other columns are bound, so only the flag is read back
        /// here; the count box is then refreshed from the list.
        /// </summary>
        private void dvgData2Stations(ref BindingList<SavedPlot> plot)
        {
            //update the use flags from the grid to the saved plots
            for (int i = 0; i < this.dgvData.Rows.Count && i < plot.Count; i++)
            {
                DataGridViewRow dRow = this.dgvData.Rows[i];
                plot[i].IsUsed = dRow.Cells["ColUse"].Value != null ? (bool)dRow.Cells["ColUse"].Value : false;
            }

            txtCount.Text = plot.Count.ToString();
        }

        private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)    
        {
            if (e.RowIndex > 0 && e.ColumnIndex > 0)
            {
                if (this.dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                {
                    string cellValue = this.dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                }
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Right-click commits the pending edit and syncs the Use flags first, so the row
                // read below reflects what the user has entered.
                this.dgvData.CommitEdit(DataGridViewDataErrorContexts.Commit);
                dvgData2Stations(ref this.m_Plots);
                //get the saved plot info
                if (e.RowIndex < 0 || e.RowIndex >= this.m_Plots.Count)
                {
                    return;
                }
                SavedPlot plot = this.m_Plots[e.RowIndex];
                if (plot == null)
                {
                    plot = new SavedPlot();
                }
                try
                {
                    OpenFileDialog dlg = new OpenFileDialog();
                    dlg.Filter = this.EEFilter;
                    // When FileData names an existing directory the picker starts in its parent;
                    // otherwise, including an empty path, it starts in the working folder for the
                    // model's analysis path.
                    if (System.IO.Directory.Exists(plot.FileData))
                    {
                        dlg.InitialDirectory = Path.GetDirectoryName(plot.FileData);
                    }
                    else
                    {
                        dlg.InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);
                    }


                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        if (dlg.FileName != "")
                        {
                            plot.FileData = dlg.FileName;
                            // ResetItem signals the binding that this item changed, so the grid
                            // redraws the row with the new path.
                            m_Plots.ResetItem(e.RowIndex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors raised while picking the file are shown in a message box instead of
                    // propagating out of the mouse handler.
                    EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
                }

            }
        }


        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws each row's identifier in its row header through a shared helper;
            // TopLeftHeaderCell labels that header column "No.".
            EVRALIX.Common.Graphics.CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            // Copies the grid's selected cells to the clipboard through a shared helper.
            EVRALIX.Common.SystemHelpers.DataGrid.CopyToClipboard(this.dgvData);
        }

        /// <summary>
        /// Pasting writes into the grid cells through a helper that receives the plot type and a
        /// new list holding the current rows.
        /// </summary>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            //pase in new values
            EE_Calibration.PasteFromClipboard(this.dgvData,this.Type, this.m_Plots.ToList());
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            List<int> rowDel = new List<int>();
            int row = 0;
            foreach (DataGridViewCell cell in this.dgvData.SelectedCells)
            {
                if (!rowDel.Contains(cell.RowIndex))
                {
                    rowDel.Add(cell.RowIndex);
                }
                if (row < 0)
                {
                    row = cell.RowIndex;
                }
                else
                {
                    row = row > cell.RowIndex ? cell.RowIndex : row;
                }
            }
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Nothing selected means nothing to delete. Rows are removed through the grid helper,
            // and the count box then shows the grid's row count.
            if (this.dgvData.SelectedCells.Count == 0)
            {
                return;
            };
            EVRALIX.Common.SystemHelpers.DataGrid.DeleteEntireRows(this.dgvData);
            this.txtCount.Text = this.dgvData.RowCount.ToString();
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }
        private void txtCount_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter resizes the list to the typed count: non-numeric text shows an error, while a
            // count equal to the current size or below zero does nothing.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                int c;
                if (!int.TryParse(this.txtCount.Text, out c))
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show("Number of records is invalid", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                int ID = 0;
                int add=0;              
                List<EVRALIX.EFDC.SavedPlot> stations = new List<SavedPlot>();
                ID = EVRALIX.Common.Parse.ParseInt(this.txtCount.Text, ID, "");
                if (ID == this.m_Plots.Count || ID < 0)
                {
                    return;
                }
                // Growing appends rows named by their position: with 3 rows and a count of 5, rows
                // SavedPlot_4 and SavedPlot_5 are added in place.
                if (ID > this.m_Plots.Count)
                {
                    add = ID - this.m_Plots.Count;
                    int last = this.m_Plots.Count;
                    for (int i = 0; i < add; i++)
                    {
                        SavedPlot plot = new SavedPlot();
                        plot.ID = i+1;
                        plot.Name = "SavedPlot_" + (last + i + 1).ToString();
                        this.m_Plots.Add(plot);
                    }
                }
                else
                {
                    // Shrinking keeps the first ID rows: with 5 rows and a count of 2, add is 3
                    // and RemoveRange(2, 3) drops rows 3 to 5; a count of 0 makes add equal the
                    // full count and empties the list. The result is a new BindingList, so the
                    // grid must be rebound.
                    add = (this.m_Plots.Count - ID) >= this.m_Plots.Count ? this.m_Plots.Count : (this.m_Plots.Count - ID);
                    List<SavedPlot> SavedPlots = this.m_Plots.ToList();
                    SavedPlots.RemoveRange(ID, add);
                    this.m_Plots = new BindingList<SavedPlot>(SavedPlots);
                }
                //refresh the data grid
                this.BindingdgvData(this.m_Plots);
            }
        }
        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Grid keystrokes are handled by a shared helper; the count box is then refreshed from
            // m_Plots.
            EVRALIX.Common.SystemHelpers.DataGrid.dgvDataCalibration_KeyDown(sender, e, this.dgvData);
            this.txtCount.Text = this.m_Plots.Count.ToString();
        }

        private void frmSavedPlots_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Both the title-bar help button and F1 open the same help for this form.
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }
        private void frmSavedPlots_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control eSender = (Control)sender;
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marking the request handled keeps it from also being passed on to parent controls.
            hlpevent.Handled = true;
        }

        private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // The change handler is detached while cells are written below, so those writes do not
            // re-enter it, and it is reattached at the end.
            this.dgvData.CellValueChanged -= new DataGridViewCellEventHandler(this.dgvData_CellValueChanged);

            for (int i = 0; i < this.dgvData.Rows.Count && i < this.m_Plots.Count; i++)
            {
                DataGridViewRow dRow = this.dgvData.Rows[i];

                DataGridViewCell cell = dRow.Cells["ColFile"];
                if (cell.Value != null)
                {
                    // Upper-casing lets "none" in any case mark a row with no file. A non-empty
                    // path that is not NONE and does not exist gets a pale red background; every
                    // other value gets white.
                    string filepath = cell.Value.ToString().ToUpper();
                    if (!String.IsNullOrEmpty(filepath) && filepath != "NONE" && !File.Exists(filepath))
                    {
                        cell.Style.BackColor = System.Drawing.Color.FromArgb(255, 224, 224);
                    }
                    else
                    {
                        cell.Style.BackColor = System.Drawing.Color.White;
                    }
                }
                //-- time
                if (this.m_Plots[i].Time < m_model.JsonInputData.RunControl.Timing.StartTime)
                {
                    this.m_Plots[i].Time = m_model.JsonInputData.RunControl.Timing.StartTime;
                }
                if (this.m_Plots[i].Time > m_model.JsonInputData.RunControl.Timing.EndTime)
                {
                    this.m_Plots[i].Time = m_model.JsonInputData.RunControl.Timing.EndTime;
                }
                // The Time and Use cells are set directly from the clamped items after binding.
                dRow.Cells["ColTime"].Value= this.m_Plots[i].Time;
                dRow.Cells["ColUse"].Value = this.m_Plots[i].IsUsed;
               
            }
            this.dgvData.CellValueChanged += new DataGridViewCellEventHandler(this.dgvData_CellValueChanged);


        }

        /// <summary>
        /// Rechecks the file path whenever any cell in a data row changes, with the same colouring
        /// rule as DataBindingComplete; the header row (-1) is skipped.
        /// </summary>
        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                DataGridViewCell cell = this.dgvData.Rows[e.RowIndex].Cells["ColFile"];
                if (cell.Value != null)
                {
                    string filepath = cell.Value.ToString().ToUpper();
                    if (!String.IsNullOrEmpty(filepath) && filepath != "NONE" && !File.Exists(filepath))
                    {
                        cell.Style.BackColor = System.Drawing.Color.FromArgb(255, 224, 224);
                    }
                    else
                    {
                        cell.Style.BackColor = System.Drawing.Color.White;
                    }
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without copying the grid back into SavedPlots; the button's DialogResult
            // makes the dialog return Cancel.
            this.Close();
        }
        private void GetControls()
        {
            //Update saved plots from dataGridView to m_Plots
            dvgData2Stations(ref  this.m_Plots);
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Use flags are synced before the list is copied out; btnOK's DialogResult returns OK
            // to the caller.
            GetControls();
            this.SavedPlots = this.m_Plots.ToList();
            this.Close();
        }

        private void btnPaste_Click_1(object sender, EventArgs e)
        {

        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.Title = "Export Saved Plots Data";
                dlg.Filter = "EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                dlg.FilterIndex = 1;
                // Both file dialogs start in the working folder resolved from the parent of the
                // model folder.
                dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder(Path.Combine("..", EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder));
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        using (StreamWriter fs = new StreamWriter(dlg.FileName))
                        {
                            // File layout: a General section whose keyword entry holds the row
                            // count, then the rows written by the helper under the type's section.
                            // Import reads this same layout back.
                            fs.WriteLine("[{0}]", "General");
                            fs.WriteLine("{0}={1}", this.keyword, this.m_Plots.Count);
                            EVRALIX.EE.EE_Calibration.Write_SavedPlot(fs, this.m_Plots.ToList(), this.section);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Write errors are reported with the file name; the working folder is
                        // still moved to the chosen file's directory afterwards.
                        EVRALIX.Common.CommonLib.ShowReadWriteFileError(dlg.FileName, ex, true);
                    }
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        private void btnImport_Click_1(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                dlg.Title = "Import Saved Plots Data";
                dlg.Filter = "EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                dlg.FilterIndex = 1;
                dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder(Path.Combine("..", EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder));
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    string section = "";
                    string keyword = "";
                    // These locals shadow the fields, but GetSections fills them the same way from
                    // Type; the call also resets the window title.
                    GetSections(Type, ref section, ref keyword);
                    #region  ------Read Saved Plots File-------------------

                    // The file's rows replace the grid contents entirely; the new list is then
                    // rebound and its count shown.
                    using (IniFile ini = new IniFile(dlg.FileName))
                    {
                        //Get data from saved plot file
                        this.m_Plots = new BindingList<SavedPlot>(EVRALIX.EE.EE_Calibration.Read_EE_SavePlot(this.m_model, ini, "General", keyword, section));
                    }
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    this.BindingdgvData(this.m_Plots);
                    this.txtCount.Text = this.m_Plots.Count.ToString();
                    #endregion
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
           
        }
        /// <summary>
        /// Maps the plot type to its INI section, its count keyword and a title suffix; for a type
        /// not listed, the refs are left unchanged and the title ends right after "Saved Plots: ".
        /// </summary>
        void GetSections(EVRALIX.EFDC.SavedPlotType type,ref string Section,ref string keyword)
        {
            string frm = "";
            switch (type)
            {
                case SavedPlotType.View2DH:
                    Section = "SP_2DH";
                    keyword = "nSP_2DH";
                    frm = "2DH View";
                    break;
                case SavedPlotType.View2DV:
                    Section = "SP_2DV";
                    keyword = "nSP_2DV";
                    frm = "2DV View";
                    break;
                case SavedPlotType.View3D:
                    Section = "SP_3D";
                    keyword = "nSP_3D";
                    frm = "3D View";
                    break;
                case SavedPlotType.LongitudinalProfile:
                    Section = "SP_LP";
                    keyword = "nSP_LP";
                    frm = "Longitudinal Profile";
                    break;
                default:
                    break;
            }
            this.Text = "Saved Plots: " + frm;
        }
        public void AddControls()
        {
            try
            {
                this.CreateGraphics();
                // Repeats the toolbar icon sizing once the form loads, with the margin that
                // SetToolbar set in the constructor.
                int iconSize = (int)(((float)this.FontHeight) * 1.5) - toolStrip1.Margin.Vertical;
                this.toolStrip1.ImageScalingSize = new System.Drawing.Size(iconSize, iconSize);
                Common.Graphics.Icons.Refresh(this);
                this.toolStrip1.Height = iconSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                this.toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        private void frmForm_Load(object sender, EventArgs e)
        {
            // Toolbar sizing runs before the Use column is laid out and the header check box is
            // placed.
            this.AddControls();
            this.SetChkColumn();
        }



        /// <summary>
        /// Index of the Use column, found by SetChkColumn and shared with the header check box
        /// handlers; it stays 0 if the column is not found.
        /// </summary>
        int cUseIdx;
        private void SetChkColumn()
        {
            SizeF size;
            int checkBoxWidth;
            int cOffset = 4;


            DataGridViewColumn useColumn = this.dgvData.Columns["ColUse"];
            if (useColumn != null)
            {
                cUseIdx = this.dgvData.Columns.IndexOf(useColumn);
            }
            DataGridViewColumn displayCol = this.dgvData.Columns[cUseIdx];
            size = TextRenderer.MeasureText("Use", displayCol.HeaderCell.Style.Font ?? displayCol.HeaderCell.InheritedStyle.Font);
            // Check box size follows the header font: it is the measured height of "Use" when that
            // is over 16 pixels, else 18, so a 20-pixel height gives 20 and a 15-pixel one gives
            // 18.
            checkBoxWidth = size.Height > 16 ? (int)size.Height : 18;
            cOffset = checkBoxWidth / 2;

            // Any column whose header text is wider than the column is widened to the text width
            // plus half a check box.
            foreach (DataGridViewColumn col in this.dgvData.Columns)
            {
                size = TextRenderer.MeasureText(col.HeaderText, col.HeaderCell.Style.Font ?? col.HeaderCell.InheritedStyle.Font);
                cOffset = checkBoxWidth / 2;
                if (size.Width > col.Width)
                {
                    col.Width = (int)(size.Width + cOffset);
                }
            }
            // After the loop, size holds the last column's header, which is Use because the
            // columns are added ID, File, Time, Use. Use's width becomes text plus two check box
            // widths, for example 25 + 18 + 18 = 61.
            cOffset = checkBoxWidth;
            displayCol.Width = (int)(size.Width + checkBoxWidth + cOffset);
            displayCol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.headerCheckBox.Size = new System.Drawing.Size(checkBoxWidth, checkBoxWidth); ;
            this.headerCheckBox.BackColor = Color.Transparent;
            // The box sits 1.5 box widths in from the header's right edge and is centred
            // vertically: for X 300, width 61 and box 18, its left edge is 300 + 61 - 27 = 334.
            Rectangle rect = this.dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            this.headerCheckBox.Location = new System.Drawing.Point(rect.X + rect.Width - (this.headerCheckBox.Size.Width * 3 / 2),
                   rect.Y + rect.Height / 2 - (this.headerCheckBox.Size.Height / 2));

            // These handlers are added each time this method runs; it is called from the Load
            // handler.
            this.dgvData.ColumnWidthChanged += new DataGridViewColumnEventHandler(this.dgvFrames_ColumnWidthChanged);
            ToolTip headerTT = new ToolTip();
            headerTT.SetToolTip(this.headerCheckBox, "Use All");
            this.headerCheckBox.Click += new EventHandler(this.HeaderCheckBox_Clicked);
            this.dgvData.Controls.Add(this.headerCheckBox);
            this.dgvData.CellContentClick += new DataGridViewCellEventHandler(this.dgvFrames_CellContentClick);
        }

        private void HeaderCheckBox_Clicked(object sender, EventArgs e)
        {
            // EndEdit commits any cell being edited before every row's Use cell takes the header
            // box's checked state.
            this.dgvData.EndEdit();
            foreach (DataGridViewRow dataGridViewRow in (IEnumerable)this.dgvData.Rows)
            {
                ((DataGridViewCheckBoxCell)(object)dataGridViewRow.Cells[cUseIdx]).Value = headerCheckBox.Checked;

            }
        }
        /// <summary>
        /// Resizing any column moves the header box to the Use header's new right edge, then the
        /// grid is repainted.
        /// </summary>
        private void dgvFrames_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            Rectangle rect = this.dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            this.headerCheckBox.Location = new System.Drawing.Point(rect.X + rect.Width - (this.headerCheckBox.Size.Width * 3 / 2),
          rect.Y + rect.Height / 2 - (this.headerCheckBox.Size.Height / 2));
            this.dgvData.Invalidate();
        }
        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // After a click in a Use cell, the header box is checked only if every row's edited
            // value is a non-empty string that parses as true; the first row failing this clears
            // it and ends the scan.
            if (e.RowIndex >= 0 && e.ColumnIndex == cUseIdx)
            {
                var isChecked = true;
                foreach (DataGridViewRow dataGridViewRow in (IEnumerable)((DataGridView)this.dgvData).Rows)
                {
                    if (dataGridViewRow.Cells[cUseIdx].EditedFormattedValue is string
                          && !string.IsNullOrEmpty(dataGridViewRow.Cells[cUseIdx].EditedFormattedValue.ToString()))
                    {
                        bool b = false;
                        bool.TryParse(dataGridViewRow.Cells[cUseIdx].EditedFormattedValue.ToString(), out b);
                        if (b == true) continue;
                        isChecked = false;
                        break;
                    }
                    else
                    {
                        isChecked = false;
                        break;
                    }
                }

                headerCheckBox.Checked = isChecked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer components before the base form does its own cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a top panel with the count, run window, buttons and toolbar over a grid filling
        /// the rest. The grid has no new-row line and uses cell selection, and its columns bind by
        /// DataPropertyName to the plot properties.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle colIdStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle colFileStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tbxStartDate = new System.Windows.Forms.TextBox();
            this.tbxEndDate = new System.Windows.Forms.TextBox();
            this.tbxTimeStart = new System.Windows.Forms.TextBox();
            this.tbxTimeStop = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblnCalib = new System.Windows.Forms.Label();
            this.txtCount = new System.Windows.Forms.TextBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnInsert = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.btnInfo = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.tbxStartDate);
            this.panel2.Controls.Add(this.tbxEndDate);
            this.panel2.Controls.Add(this.tbxTimeStart);
            this.panel2.Controls.Add(this.tbxTimeStop);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.lblnCalib);
            this.panel2.Controls.Add(this.txtCount);
            this.panel2.Controls.Add(this.checkBox1);
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(4, 4);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1070, 99);
            this.panel2.TabIndex = 59;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(968, 10);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 29;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(968, 42);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tbxStartDate
            // 
            this.tbxStartDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxStartDate.Location = new System.Drawing.Point(474, 12);
            this.tbxStartDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxStartDate.Name = "tbxStartDate";
            this.tbxStartDate.ReadOnly = true;
            this.tbxStartDate.Size = new System.Drawing.Size(168, 23);
            this.tbxStartDate.TabIndex = 25;
            this.tbxStartDate.Text = "1";
            // 
            // tbxEndDate
            // 
            this.tbxEndDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxEndDate.Location = new System.Drawing.Point(474, 44);
            this.tbxEndDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxEndDate.Name = "tbxEndDate";
            this.tbxEndDate.ReadOnly = true;
            this.tbxEndDate.Size = new System.Drawing.Size(168, 23);
            this.tbxEndDate.TabIndex = 28;
            this.tbxEndDate.Text = "1";
            // 
            // tbxTimeStart
            // 
            this.tbxTimeStart.Location = new System.Drawing.Point(408, 12);
            this.tbxTimeStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStart.Name = "tbxTimeStart";
            this.tbxTimeStart.ReadOnly = true;
            this.tbxTimeStart.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStart.TabIndex = 24;
            this.tbxTimeStart.Text = "1";
            // 
            // tbxTimeStop
            // 
            this.tbxTimeStop.Location = new System.Drawing.Point(408, 44);
            this.tbxTimeStop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStop.Name = "tbxTimeStop";
            this.tbxTimeStop.ReadOnly = true;
            this.tbxTimeStop.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStop.TabIndex = 27;
            this.tbxTimeStop.Text = "1";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(276, 12);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 23);
            this.label1.TabIndex = 23;
            this.label1.Text = "Start (days):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(280, 44);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(126, 23);
            this.label3.TabIndex = 26;
            this.label3.Text = "Stop (days):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblnCalib
            // 
            this.lblnCalib.Location = new System.Drawing.Point(4, 12);
            this.lblnCalib.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblnCalib.Name = "lblnCalib";
            this.lblnCalib.Size = new System.Drawing.Size(203, 23);
            this.lblnCalib.TabIndex = 21;
            this.lblnCalib.Text = "Number of Saved Plots:";
            this.lblnCalib.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(210, 12);
            this.txtCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new System.Drawing.Size(59, 23);
            this.txtCount.TabIndex = 22;
            this.txtCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCount_KeyDown);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(672, 14);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(193, 19);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "Automatically Generate Reports";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator3,
            this.btnInsert,
            this.btnDelete,
            this.toolStripSeparator1,
            this.btnImport,
            this.btnExport,
            this.btnInfo});
            this.toolStrip1.Location = new System.Drawing.Point(0, 67);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(223, 27);
            this.toolStrip1.TabIndex = 20;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(24, 24);
            this.btnCopy.Text = "Copy selected data to memory";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(24, 24);
            this.btnPaste.Text = "Paste data from memory to selected  column";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(24, 24);
            this.btnInsert.Text = "Insert new rows";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(24, 24);
            this.btnDelete.Text = "Delete selected rows";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(24, 24);
            this.btnImport.Text = "Import data from file";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click_1);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(24, 24);
            this.btnExport.Text = "Export data to file";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(24, 24);
            this.btnInfo.Text = "Infomation";
            this.btnInfo.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dgvData);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(4, 103);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1070, 416);
            this.panel1.TabIndex = 60;
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColID,
            this.ColFile,
            this.ColTime,
            this.ColUse});
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvData.DefaultCellStyle = cellStyle;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(0, 0);
            this.dgvData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(1070, 416);
            this.dgvData.TabIndex = 60;
            this.dgvData.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvData_CellMouseDown);
            this.dgvData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellValueChanged);
            this.dgvData.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvData_DataBindingComplete);
            this.dgvData.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvData_RowPostPaint);
            this.dgvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyDown);
            // 
            // ColID
            // 
            this.ColID.DataPropertyName = "Name";
            colIdStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColID.DefaultCellStyle = colIdStyle;
            this.ColID.HeaderText = "Name";
            this.ColID.Name = "ColID";
            this.ColID.Width = 64;
            // 
            // ColFile
            // 
            this.ColFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColFile.DataPropertyName = "FileData";
            colFileStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColFile.DefaultCellStyle = colFileStyle;
            this.ColFile.FillWeight = 240F;
            this.ColFile.HeaderText = "Path File";
            this.ColFile.Name = "ColFile";
            // 
            // ColTime
            // 
            this.ColTime.DataPropertyName = "Time";
            this.ColTime.HeaderText = "Time";
            this.ColTime.Name = "ColTime";
            this.ColTime.Width = 59;
            // 
            // ColUse
            // 
            this.ColUse.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColUse.DataPropertyName = "IsUse";
            this.ColUse.FillWeight = 50F;
            this.ColUse.HeaderText = "Use";
            this.ColUse.Name = "ColUse";
            this.ColUse.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColUse.ToolTipText = "Use";
            this.ColUse.Width = 110;
            // 
            // frmSavedPlots
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1078, 523);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.Name = "frmSavedPlots";
            this.Text = "Saved Plots";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmSavedPlots_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmSavedPlots_HelpRequested);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
