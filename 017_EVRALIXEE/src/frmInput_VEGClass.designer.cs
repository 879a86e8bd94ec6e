using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.Data.Components;

namespace EVRALIX.EE
{
    public class frmInput_VEGClass : frmBase
    {
        private EVRALIX.EFDC.Model m_model;
        private IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private TextBox txtnClasses;
        private Label label57;
        private Button btnBrowseFile;
        private DataGridView dgvVeg;
        private Button btnSave;
        private Button btnAddClass;
        private Button btnRemoveClass;

        public List<VegetationClass> VGClasses = new List<VegetationClass>();

        public frmInput_VEGClass()
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        public frmInput_VEGClass(EVRALIX.EFDC.Model model) : this()
        {
            this.m_model = model;
            this.VGClasses = CopyVegClasses(m_model.HydroModule.ControlData.Vegetation.Classes);
            txtnClasses.Text = VGClasses.Count.ToString();
            SetGrid();
        }

        private void btnBrowseFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Import VEGE.INP";
                dlg.Filter = "EFDC+ Input (*.inp)|*.inp";
                dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder();

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.m_model.HydroModule.ControlData.Vegetation.Classes = new List<VegetationClass>();

                    string folderName = System.IO.Path.GetDirectoryName(dlg.FileName);

                    IModuleFile f = m_model.HydroModule.Files.FirstOrDefault(f => f.FileName == "vege.inp");
                    f?.Read(folderName);

                    var ee_config = new EVRALIX.EFDC.EE_Config(m_model);
                    var ee_settings = new EVRALIX.Common.SystemHelpers.IniFile(System.IO.Path.Combine(folderName, "EFDC.EE"));
                    ee_config.Read_EE_Vegetation(ee_settings, "Vegetation", true);

                    VGClasses = CopyVegClasses(m_model.HydroModule.ControlData.Vegetation.Classes);
                    txtnClasses.Text = VGClasses.Count.ToString();
                    SetGrid();

                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        private static List<VegetationClass> CopyVegClasses(List<VegetationClass> source)
        {
            return source.Select(v => v with { Stem = v.Stem with { } }).ToList();
        }

        private void SetGrid()
        {
            DataTable dtVEG = new DataTable("dgvVEG");
            dtVEG.Columns.Add("ID", typeof(string));
            dtVEG.Columns.Add("Description", typeof(string));
            dtVEG.Columns.Add("Plant Density (#/m^2)", typeof(float));
            dtVEG.Columns.Add("Stem Diameter (m)", typeof(float));
            dtVEG.Columns.Add("Stem Height (m)", typeof(float));
            dtVEG.Columns.Add("Alpha (depth factor)", typeof(float));
            dtVEG.Columns.Add("Drag Coefficient", typeof(float));

            for (int i = 0; i < this.VGClasses.Count; i++)
            {
                DataRow row = dtVEG.NewRow();
                row[0] = this.VGClasses[i].Label;
                row[1] = this.VGClasses[i].Desc;
                row[2] = this.VGClasses[i].Stem.Density;
                row[3] = this.VGClasses[i].Stem.Diameter;
                row[4] = this.VGClasses[i].Stem.Height;
                row[5] = this.VGClasses[i].FormFactor;
                row[6] = this.VGClasses[i].DragCoeff;
                dtVEG.Rows.Add(row);
            }

            try
            {
                this.dgvVeg.AutoGenerateColumns = true;
                this.dgvVeg.ColumnHeadersVisible = true;
                this.dgvVeg.DataSource = dtVEG;
                this.dgvVeg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                this.dgvVeg.Columns[0].Width = 90;
                this.dgvVeg.Columns[1].Width = 300;
                for (int j = 2; j < this.dgvVeg.Columns.Count; j++)
                    this.dgvVeg.Columns[j].Width = 120;

                this.dgvVeg.ScrollBars = ScrollBars.Vertical;
                this.dgvVeg.RowHeadersVisible = false;
                this.dgvVeg.AllowUserToAddRows = false;
                int SumOfColumnsWidths = this.dgvVeg.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width);
                this.dgvVeg.Width = SumOfColumnsWidths + 2 + System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
                ClientSize = new System.Drawing.Size(dgvVeg.Left + dgvVeg.Width + 12, ClientSize.Height);
                btnCancel.Location = new Point(ClientSize.Width - 12 - btnCancel.Width, btnCancel.Top);
                btnOK.Location = new Point(btnCancel.Left - 8 - btnOK.Width, btnOK.Top);
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message.ToString());
            }
        }

        private void dataGridViewName_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            e.Column.FillWeight = 1.0f;
        }

        private void txtnClasses_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                ChangeVGCClasses();
            }
        }

        private void ChangeVGCClasses()
        {
            int iQ = 0;
            int.TryParse(txtnClasses.Text, out iQ);

            if (VGClasses == null)
                VGClasses = new List<VegetationClass>();

            SyncFromGrid();

            int n;
            if (iQ >= 0 && iQ > this.VGClasses.Count)
            {
                n = iQ - this.VGClasses.Count;
                int startId = this.VGClasses.Count;
                for (int i = 0; i < n; i++)
                {
                    this.VGClasses.Add(new VegetationClass(startId + i + 1));
                }
            }
            else if (iQ >= 0 && iQ < this.VGClasses.Count)
            {
                n = (this.VGClasses.Count - iQ) >= this.VGClasses.Count ? this.VGClasses.Count : this.VGClasses.Count - iQ;
                this.VGClasses.RemoveRange(iQ, n);
            }

            SetGrid();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = "Export VEGE.INP";
                dlg.Filter = "VEGE File (vege.inp)|vege.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                dlg.FilterIndex = 1;
                dlg.FileName = "vege.inp";
                dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder();

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    GetGrid();

                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlg.FileName));

                    m_model.HydroModule.ControlData.Vegetation.Classes = VGClasses;

                    IModuleFile f = m_model.HydroModule.Files.FirstOrDefault(f => f.FileName == "vege.inp");
                    f?.Write(System.IO.Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int iQ = -1;
            if (int.TryParse(txtnClasses.Text, out iQ) && iQ != this.VGClasses.Count)
            {
                ChangeVGCClasses();
            }

            GetGrid();

            this.m_model.HydroModule.ControlData.Vegetation.Classes = VGClasses;
        }

        private void GetGrid()
        {
            m_model.HydroModule.ControlData.Vegetation.OpenWaterClass = 0;

            for (int i = 0; i < this.VGClasses.Count; i++)
            {
                this.VGClasses[i].Label = dgvVeg.Rows[i].Cells[0].Value?.ToString() ?? "";
                this.VGClasses[i].Desc = dgvVeg.Rows[i].Cells[1].Value?.ToString() ?? "";
                float.TryParse(dgvVeg.Rows[i].Cells[2].Value?.ToString() ?? "0", out float dens);
                this.VGClasses[i].Stem.Density = dens;
                float.TryParse(dgvVeg.Rows[i].Cells[3].Value?.ToString() ?? "0", out float diam);
                this.VGClasses[i].Stem.Diameter = diam;
                float.TryParse(dgvVeg.Rows[i].Cells[4].Value?.ToString() ?? "0", out float height);
                this.VGClasses[i].Stem.Height = height;
                float.TryParse(dgvVeg.Rows[i].Cells[5].Value?.ToString() ?? "0", out float ff);
                this.VGClasses[i].FormFactor = ff;
                float.TryParse(dgvVeg.Rows[i].Cells[6].Value?.ToString() ?? "0", out float cd);
                this.VGClasses[i].DragCoeff = cd;

                if (VGClasses[i].Stem.Density <= 0 || VGClasses[i].Stem.Diameter <= 0)
                {
                    if(m_model.HydroModule.ControlData.Vegetation.OpenWaterClass == 0)
                        m_model.HydroModule.ControlData.Vegetation.OpenWaterClass = i + 1;
                }
            }
        }

        private void SyncFromGrid()
        {
            dgvVeg.EndEdit();

            for (int i = 0; i < VGClasses.Count && i < dgvVeg.Rows.Count; i++)
            {
                VGClasses[i].Label = dgvVeg.Rows[i].Cells[0].Value?.ToString() ?? "";
                VGClasses[i].Desc = dgvVeg.Rows[i].Cells[1].Value?.ToString() ?? "";
                float.TryParse(dgvVeg.Rows[i].Cells[2].Value?.ToString() ?? "0", out float dens);
                VGClasses[i].Stem.Density = dens;
                float.TryParse(dgvVeg.Rows[i].Cells[3].Value?.ToString() ?? "0", out float diam);
                VGClasses[i].Stem.Diameter = diam;
                float.TryParse(dgvVeg.Rows[i].Cells[4].Value?.ToString() ?? "0", out float height);
                VGClasses[i].Stem.Height = height;
                float.TryParse(dgvVeg.Rows[i].Cells[5].Value?.ToString() ?? "0", out float ff);
                VGClasses[i].FormFactor = ff;
                float.TryParse(dgvVeg.Rows[i].Cells[6].Value?.ToString() ?? "0", out float cd);
                VGClasses[i].DragCoeff = cd;
            }
        }

        private void AddClass()
        {
            SyncFromGrid();

            VGClasses.Add(new VegetationClass(VGClasses.Count + 1));
            txtnClasses.Text = VGClasses.Count.ToString();
            SetGrid();
        }

        private void RemoveClass()
        {
            if (VGClasses.Count == 0) return;

            SyncFromGrid();

            int idx = dgvVeg.CurrentRow?.Index ?? (VGClasses.Count - 1);
            if (idx < 0 || idx >= VGClasses.Count) idx = VGClasses.Count - 1;

            VGClasses.RemoveAt(idx);

            txtnClasses.Text = VGClasses.Count.ToString();
            SetGrid();
        }

        private void btnAddClass_Click(object sender, EventArgs e)
        {
            AddClass();
        }

        private void btnRemoveClass_Click(object sender, EventArgs e)
        {
            RemoveClass();
        }

        private void dgvVeg_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert)
            {
                AddClass();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete && !dgvVeg.IsCurrentCellInEditMode)
            {
                RemoveClass();
                e.Handled = true;
            }
            else
            {
                EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvVeg);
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtnClasses = new System.Windows.Forms.TextBox();
            this.label57 = new System.Windows.Forms.Label();
            this.btnBrowseFile = new System.Windows.Forms.Button();
            this.dgvVeg = new System.Windows.Forms.DataGridView();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnAddClass = new System.Windows.Forms.Button();
            this.btnRemoveClass = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVeg)).BeginInit();
            this.SuspendLayout();
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(929, 288);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // btnOK
            //
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(846, 288);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // txtnClasses
            //
            this.txtnClasses.Location = new System.Drawing.Point(173, 39);
            this.txtnClasses.Name = "txtnClasses";
            this.txtnClasses.Size = new System.Drawing.Size(37, 20);
            this.txtnClasses.TabIndex = 4;
            this.txtnClasses.Text = "1";
            this.txtnClasses.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtnClasses_KeyDown);
            //
            // label57
            //
            this.label57.Location = new System.Drawing.Point(12, 38);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(155, 20);
            this.label57.TabIndex = 3;
            this.label57.Text = "Number of Classes:";
            this.label57.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // btnBrowseFile
            //
            this.btnBrowseFile.Location = new System.Drawing.Point(12, 12);
            this.btnBrowseFile.Name = "btnBrowseFile";
            this.btnBrowseFile.Size = new System.Drawing.Size(153, 23);
            this.btnBrowseFile.TabIndex = 1;
            this.btnBrowseFile.Text = "Load Existing VEGE.INP";
            this.btnBrowseFile.UseVisualStyleBackColor = true;
            this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
            //
            // btnAddClass
            //
            this.btnAddClass.Location = new System.Drawing.Point(218, 36);
            this.btnAddClass.Name = "btnAddClass";
            this.btnAddClass.Size = new System.Drawing.Size(90, 23);
            this.btnAddClass.TabIndex = 8;
            this.btnAddClass.Text = "Add Class";
            this.btnAddClass.UseVisualStyleBackColor = true;
            this.btnAddClass.Click += new System.EventHandler(this.btnAddClass_Click);
            //
            // btnRemoveClass
            //
            this.btnRemoveClass.Location = new System.Drawing.Point(316, 36);
            this.btnRemoveClass.Name = "btnRemoveClass";
            this.btnRemoveClass.Size = new System.Drawing.Size(105, 23);
            this.btnRemoveClass.TabIndex = 9;
            this.btnRemoveClass.Text = "Remove Class";
            this.btnRemoveClass.UseVisualStyleBackColor = true;
            this.btnRemoveClass.Click += new System.EventHandler(this.btnRemoveClass_Click);
            //
            // dgvVeg
            //
            this.dgvVeg.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.None;
            this.dgvVeg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvVeg.Location = new System.Drawing.Point(12, 65);
            this.dgvVeg.Name = "dgvVeg";
            this.dgvVeg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvVeg.Size = new System.Drawing.Size(992, 217);
            this.dgvVeg.TabIndex = 5;
            this.dgvVeg.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridViewName_ColumnAdded);
            this.dgvVeg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvVeg_KeyDown);
            //
            // btnSave
            //
            this.btnSave.Location = new System.Drawing.Point(173, 12);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(154, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Export VEGE.INP";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            //
            // frmInput_VEGClass
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1016, 322);
            this.Controls.Add(this.dgvVeg);
            this.Controls.Add(this.txtnClasses);
            this.Controls.Add(this.label57);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnBrowseFile);
            this.Controls.Add(this.btnAddClass);
            this.Controls.Add(this.btnRemoveClass);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmInput_VEGClass";
            this.Text = "Vegetation Class Options";
            ((System.ComponentModel.ISupportInitialize)(this.dgvVeg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
