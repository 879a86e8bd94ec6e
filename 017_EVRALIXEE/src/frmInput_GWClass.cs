/*
 * Runs a dialog that edits groundwater seepage classes in a grid with one column per class and
 * rows for ID, description and seepage velocity. Edits go to GWClasses, a list built by DeepClone
 * from the model's Classes, and not to the model's list itself. SetGrid rebuilds the table from
 * GWClasses, and GetGrid copies the cells back into it. Loading, resizing and saving all pass
 * through these two methods. OK pulls the grid into GWClasses before the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Modules.IO;
using System.Data;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Graphics;

namespace EVRALIX.EE
{
    public class frmInput_GWClass : frmBase
    {
        EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// The working list behind the grid. It is replaced by a new list on construction and on
        /// load, so a reference taken earlier no longer points at the shown classes.
        /// </summary>
        public List<GWSeepage> GWClasses = new List<GWSeepage>();
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private TextBox txtnClasses;
        private Label label57;
        private Button btnBrowseFile;
        private Button btnSave;
        private DataGridView dgvGWSeaPage;

        /// <summary>
        /// m_model stays null with this constructor, and the load and save handlers use it.
        /// </summary>
        public frmInput_GWClass()
            : base()
        {
            InitializeComponent();

            Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        public frmInput_GWClass(EVRALIX.EFDC.Model model)
            : this()
        {
            m_model = model;

            // Cloned so that grid edits change only GWClasses while the module's Classes stay as
            // they were.
            GWClasses = Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone<List<GWSeepage>>(m_model.GroundwaterModule.Classes);

            txtnClasses.Text = GWClasses.Count.ToString();

            SetGrid();
        }

        private void btnBrowseFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Import GWSEEP.INP";
                dlg.Filter = "EFDC+ Input (*.inp)|*.inp";
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Only a file whose FileName equals "gwseep.inp" exactly is read, and Read
                    // gets just the folder of the chosen file, not its name.
                    foreach (IModuleFile file in m_model.GroundwaterModule.Files)
                    {
                        if (file.FileName == "gwseep.inp")
                        {
                            file.Read(Path.GetDirectoryName(dlg.FileName));
                        }
                    }

                    m_model.GroundwaterModule.ReadClass_EE();

                    // Copies the freshly read classes again, which discards any grid edits made
                    // before loading.
                    GWClasses = Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone<List<GWSeepage>>(m_model.GroundwaterModule.Classes);

                    txtnClasses.Text = GWClasses.Count.ToString();

                    SetGrid();

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds the grid transposed: with 2 classes the columns are Parameters, Class1 and
        /// Class2, and there are always three rows. Every column is a string column, so the values
        /// only become numbers again in GetGrid.
        /// </summary>
        private void SetGrid()
        {
            DataTable aTable1 = new DataTable("dgvGW");
            aTable1.Columns.Add("Parameters");

            for (int j = 0; j < GWClasses.Count; j++)
            {
                aTable1.Columns.Add(string.Format("Class{0}", j + 1));
            }
            System.Data.DataRow aRow;

            aRow = null;
            aRow = aTable1.NewRow();
            {
                aRow[0] = "ID";
                for (int j = 0; j < GWClasses.Count; j++)
                {
                    aRow[j + 1] = string.Format("{0}", GWClasses[j].Name);
                }
            }
            aTable1.Rows.Add(aRow);

            aRow = aTable1.NewRow();
            {
                aRow[0] = "Description";
                for (int j = 0; j < GWClasses.Count; j++)
                {
                    aRow[j + 1] = string.Format("{0}", GWClasses[j].Desc);
                }
            }
            aTable1.Rows.Add(aRow);

            aRow = aTable1.NewRow();
            {
                aRow[0] = "Seepage Vel (m/s) In(+) Out(-)";
                for (int j = 0; j < GWClasses.Count; j++)
                {
                    aRow[j + 1] = string.Format("{0}", GWClasses[j].Seepage);
                }
            }
            aTable1.Rows.Add(aRow);

            dgvGWSeaPage.DataSource = aTable1;
            dgvGWSeaPage.ColumnHeadersVisible = true;
            // Column 0 holds the row labels, and GetGrid locates rows by position, so labels stay
            // fixed and no rows can be added.
            dgvGWSeaPage.Columns[0].ReadOnly = true;
            dgvGWSeaPage.RowHeadersVisible = false;
            dgvGWSeaPage.AllowUserToAddRows = false;
        }

        /// <summary>
        /// Applies the count on Enter. Text that fails to parse becomes 0, which removes every
        /// class. A negative count changes nothing, but the grid is still rebuilt from GWClasses,
        /// so cell edits not yet pulled by GetGrid are replaced.
        /// </summary>
        private void txtnClasses_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int iGWClasses = 0;
                int.TryParse(txtnClasses.Text, out iGWClasses);
                if (GWClasses == null)
                {
                    GWClasses = new List<GWSeepage>();
                }

                if (iGWClasses >= 0 && iGWClasses > GWClasses.Count)
                {
                    int count = iGWClasses - GWClasses.Count;
                    int start = GWClasses.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // New classes get 1-based numbers that continue the list: going from 3 to
                        // 5 adds classes numbered 4 and 5.
                        GWClasses.Add(new GWSeepage(start + i + 1));
                    }
                }
                else if (iGWClasses >= 0 && iGWClasses < GWClasses.Count)
                {
                    // Both branches give Count - iGWClasses, for example 3 down to 1 removes 2
                    // items starting at index 1, and 3 down to 0 removes all 3.
                    int itemToRemove = (GWClasses.Count - iGWClasses) >= GWClasses.Count ? GWClasses.Count : GWClasses.Count - iGWClasses;
                    GWClasses.RemoveRange(iGWClasses, itemToRemove);
                }
                SetGrid();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = "Export GWSEEP.INP";
                dlg.Filter = "GWSEEP Files (*.inp)|gwseep.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                dlg.FilterIndex = 1;
                dlg.FileName = "gwseep.inp";
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));

                    // The file is written from the grid's classes; the model keeps its own until OK.
                    GetGrid();
                    // The module's list is swapped for GWClasses only around Write, then put back.
                    List<GWSeepage> modelClasses = this.m_model.GroundwaterModule.Classes;
                    this.m_model.GroundwaterModule.Classes = GWClasses;
                    foreach (IModuleFile file in this.m_model.GroundwaterModule.Files)
                    {
                        if (file.FileName == "gwseep.inp")
                        {
                            file.Write(Path.GetDirectoryName(dlg.FileName));
                        }
                    }
                    this.m_model.GroundwaterModule.Classes = modelClasses;
                }
            }
            catch (Exception ex)
            {
                Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads by position: row 0 into Name, row 1 into Desc and row 2 into Seepage, with grid
        /// column i+1 holding class i. It assumes the grid still has one column per class in
        /// GWClasses.
        /// </summary>
        private void GetGrid()
        {
            for (int i = 0; i < GWClasses.Count; i++)
            {
                GWClasses[i].Name = dgvGWSeaPage.Rows[0].Cells[i + 1].Value.ToString();
                GWClasses[i].Desc = dgvGWSeaPage.Rows[1].Cells[i + 1].Value.ToString();
                // An empty cell becomes "0", and text that does not parse leaves Seepage at 0
                // because TryParse writes to the field directly.
                float.TryParse(dgvGWSeaPage.Rows[2].Cells[i + 1].Value?.ToString()??"0", out GWClasses[i].Seepage);
            }
        }

        /// <summary>
        /// Only pulls the grid into GWClasses. The button's DialogResult then closes the form with
        /// OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetGrid();
        }

        private void dgvGWSeaPage_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes grid key presses to the shared data-grid handler.
            Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvGWSeaPage);
        }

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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtnClasses = new System.Windows.Forms.TextBox();
            this.label57 = new System.Windows.Forms.Label();
            this.btnBrowseFile = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.dgvGWSeaPage = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGWSeaPage)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(423, 223);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(320, 223);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 29;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtnClasses
            // 
            this.txtnClasses.Location = new System.Drawing.Point(179, 39);
            this.txtnClasses.Name = "txtnClasses";
            this.txtnClasses.Size = new System.Drawing.Size(37, 20);
            this.txtnClasses.TabIndex = 4;
            this.txtnClasses.Text = "1";
            this.txtnClasses.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtnClasses_KeyDown);
            // 
            // label57
            // 
            this.label57.Location = new System.Drawing.Point(12, 39);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(161, 20);
            this.label57.TabIndex = 3;
            this.label57.Text = "Number of Classes:";
            this.label57.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnBrowseFile
            // 
            this.btnBrowseFile.Location = new System.Drawing.Point(14, 12);
            this.btnBrowseFile.Name = "btnBrowseFile";
            this.btnBrowseFile.Size = new System.Drawing.Size(153, 23);
            this.btnBrowseFile.TabIndex = 1;
            this.btnBrowseFile.Text = "Load Existing GWSEEP.INP";
            this.btnBrowseFile.UseVisualStyleBackColor = true;
            this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(179, 12);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(154, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Special Save GWSEEP.INP";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // dgvGWSeaPage
            // 
            this.dgvGWSeaPage.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvGWSeaPage.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvGWSeaPage.Location = new System.Drawing.Point(14, 65);
            this.dgvGWSeaPage.Name = "dgvGWSeaPage";
            this.dgvGWSeaPage.Size = new System.Drawing.Size(484, 150);
            this.dgvGWSeaPage.TabIndex = 5;
            this.dgvGWSeaPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvGWSeaPage_KeyDown);
            // 
            // frmInput_GWClass
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 254);
            this.Controls.Add(this.dgvGWSeaPage);
            this.Controls.Add(this.txtnClasses);
            this.Controls.Add(this.label57);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnBrowseFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmInput_GWClass";
            this.Text = "Groundwater Seepage Class Options";
            ((System.ComponentModel.ISupportInitialize)(this.dgvGWSeaPage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
