/*
 * Edits the vegetation classes of a Model in a dialog, working on a deep clone of the hydro
 * module's VegClasses held in VGClasses. That list is shown as a seven-row grid with one column
 * per class. GetGrid reads the cells back and, as a side effect, sets the module's VegWater to the
 * first class with no density or diameter. Load reads VEGE and the EE vegetation settings through
 * the model, then restores the model's list so only the clone changes, while Export and OK assign
 * the form's list to the module. ChangeVGCClasses resizes the list on Enter, or on OK when the
 * typed count differs.
 */
using EVRALIX.EFDC;
using EVRALIX.EFDC.Constants;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
namespace EVRALIX.EE
{
    public class frmInput_VEGClass : frmBase
    {
        /// <summary>
        /// Set only by the Model constructor; the parameterless constructor leaves it null.
        /// </summary>
        private Model m_model;

        public List<Vegetation> VGClasses = new List<Vegetation>();
        public frmInput_VEGClass()
        {
            InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }
        public frmInput_VEGClass(Model model)
            : this()
        {
            //Initialize Properties
            m_model = model;
            // Cloning means grid edits change only this copy until Export or OK assigns it.
            this.VGClasses = DeepCopyByExpressionTrees.DeepClone(m_model.HydroModule.VegClasses);
            this.txtnClasses.Text = VGClasses.Count.ToString();
            this.SetGrid();
        }

        private void btnBrowseFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog od = new OpenFileDialog();

                od.Title = "Import VEGE.INP";
                od.Filter = "EFDC+ Input (*.inp)|*.inp";

                od.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (od.ShowDialog(this) == DialogResult.OK)
                {
                    // The model's list is set aside and an empty one is installed, so both reads
                    // fill a fresh list. The finally block puts the original back even when a read
                    // throws, leaving the model as it was.
                    var modelClasses = m_model.HydroModule.VegClasses;
                    try
                    {
                    m_model.HydroModule.VegClasses = new List<Vegetation>();
                    // Only the folder of the chosen file is used; the name is fixed as vege.inp.
                    m_model.HydroModule.Read_VEGE(m_model, Path.GetDirectoryName(od.FileName), "vege.inp");

                    EE_Config eE_Config = new EE_Config(m_model);
                    // The EE settings come from EFDC.EE in the model's WorkPath, not from the
                    // folder just chosen.
                    IniFile iniini = new IniFile(Path.Combine(m_model.WorkPath, @"EFDC.EE"));
                    eE_Config.Read_EE_Vegetation(iniini, "Vegetation", false);

                    this.VGClasses = DeepCopyByExpressionTrees.DeepClone(m_model.HydroModule.VegClasses);
                    }
                    finally
                    {
                        m_model.HydroModule.VegClasses = modelClasses;
                    }
                    this.txtnClasses.Text = VGClasses.Count.ToString();

                    this.SetGrid();
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(od.FileName));

                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        void SetGrid()
        {
            // Column 0 holds row labels and column j+1 holds class j, and row indices 0 to 6 here
            // must match the ones GetGrid reads.
            DataTable dt = new DataTable("dgvVEG");

            dt.Columns.Add("Parameters");

            //Add Columns
            DataRow dr;
            for (int j = 0; j < this.VGClasses.Count; j++)
            {
                dt.Columns.Add(string.Format("Class{0}", j + 1));
            }

            //Add Rows
            dr = null;
            
            dr = dt.NewRow();
            dr[0] = "ID";
            for (int j = 0; j < this.VGClasses.Count; j++)
                dr[j + 1] = string.Format("{0}", VGClasses[j].Name);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "Description";
            for (int j = 0; j < this.VGClasses.Count; j++)
                dr[j + 1] = string.Format("{0}", VGClasses[j].Desc);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            // Current-culture formatting here pairs with the default float.TryParse in GetGrid.
            dr[0] = "Plant Density (#/m^2)";
            for (int j = 0; j < this.VGClasses.Count; j++)
                dr[j + 1] = string.Format("{0}", VGClasses[j].Density);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "Stem Diameter (m)";
            for (int j = 0; j < this.VGClasses.Count; j++)
                dr[j + 1] = string.Format("{0}", VGClasses[j].Diameter);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "Stem Height (m)";
            for (int j = 0; j < this.VGClasses.Count; j++)
                dr[j + 1] = string.Format("{0}", VGClasses[j].Height);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "Alpha (depth factor)";
            for (int j = 0; j < this.VGClasses.Count; j++)
                dr[j + 1] = string.Format("{0}", VGClasses[j].Alpha);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "Drag Coefficient";
            for (int j = 0; j < this.VGClasses.Count; j++)
                dr[j + 1] = string.Format("{0}", VGClasses[j].SCVeg);
            dt.Rows.Add(dr);

            // Binding errors are shown in a message instead of propagating to the caller.
            try
            {
                this.dgvVeg.AutoGenerateColumns = true;
                // With headers hidden, the Class1.. names are not shown, and the labels in column
                // 0 identify the rows.
                this.dgvVeg.ColumnHeadersVisible = false;
                this.dgvVeg.DataSource = dt;
                this.dgvVeg.Columns[0].ReadOnly = true; //make the first column read only
                this.dgvVeg.Columns[0].Width = 130;

                this.dgvVeg.RowHeadersVisible = false;
                // Hiding the new-row line keeps exactly the seven rows that GetGrid indexes.
                this.dgvVeg.AllowUserToAddRows = false;
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message.ToString());
            }
        }

 
        /// <summary>
        /// Runs for each column the grid adds, including those generated from the DataTable, giving
        /// every column the same weight so Fill mode shares width evenly.
        /// </summary>
        private void dataGridViewName_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            e.Column.FillWeight = 1;
        }
        private void txtnClasses_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ChangeVGCClasses();
            }
        }
        /// <summary>
        /// Reads the grid into VGClasses, resizes it to the count typed in the box and rebuilds the
        /// grid. Text that does not parse counts as 0 and removes every class.
        /// </summary>
        void ChangeVGCClasses()
        {
            int gwsp = 0;
            int.TryParse(this.txtnClasses.Text, out gwsp);
            if (this.VGClasses == null)
            {
                this.VGClasses = new List<Vegetation>();
            }
            // The model's open-water class is set only by OK or Export.
            var vegWater = m_model.HydroModule.VegWater;
            // Reading the grid before resizing keeps cell edits, since SetGrid below rebuilds
            // everything from VGClasses.
            this.GetGrid();
            m_model.HydroModule.VegWater = vegWater;
            if (gwsp >= 0 && gwsp > this.VGClasses.Count)
            {
                // Growing from 2 classes to 4 gives vlc 2, so Vegetation(3) and Vegetation(4) are
                // appended.
                var vlc = gwsp - this.VGClasses.Count;
                var oldnSources = Math.Max(0, this.VGClasses.Count);

                for (int i = 0; i < vlc; i++)
                {
                    VGClasses.Add(new Vegetation(oldnSources + i + 1));
                }
            }
            else if (gwsp >= 0 && gwsp < this.VGClasses.Count)
            {
                // Shrinking from 4 to 1 gives rsl 3, and RemoveRange(1, 3) keeps the first class;
                // at 0, rsl equals the count and all go. A negative count changes nothing.
                var rsl = this.VGClasses.Count - gwsp >= this.VGClasses.Count ? this.VGClasses.Count : this.VGClasses.Count - gwsp;
                this.VGClasses.RemoveRange(gwsp, rsl);
            }
            this.SetGrid();
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                var sd = new SaveFileDialog();
                sd.Title = "Export VEGE.INP";
                sd.Filter = "VEGE File (vege.inp)|vege.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                sd.FilterIndex = 1;
                sd.FileName = "vege.inp";

                sd.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (sd.ShowDialog(this) == DialogResult.OK)
                {  
                        // The grid is read first so the file matches what is shown and VegWater is
                        // recomputed.
                        this.GetGrid();
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sd.FileName));
                        // The module now holds this list itself, so the export changes the model
                        // even if the dialog is later cancelled.
                        m_model.HydroModule.VegClasses = this.VGClasses;
                        m_model.HydroModule.Write_VEGE(m_model, sd.FileName);
                   
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int temp = 0;
            // A count typed but not confirmed with Enter is applied first. The grid is read before
            // the resize rebuilds it, so edits typed in the grid before the count changed are kept.
            if (int.TryParse(this.txtnClasses.Text, out temp) && temp != this.VGClasses.Count) //then change the grid
            {
                this.ChangeVGCClasses();
            }
            // Read again after a possible resize so VegWater and all values reflect the final
            // grid.
            this.GetGrid();
            // Assigns the reference, so the module and the form share one list after OK.
            m_model.HydroModule.VegClasses = this.VGClasses; 
        }
        private void GetGrid()
        {
            // VegWater is a 1-based class index with 0 meaning none; resetting it here keeps a
            // value from an earlier call from surviving.
            m_model.HydroModule.VegWater = 0;
            for (int i = 0; i < this.VGClasses.Count; i++)
            {
                // Class i's values come from column i+1, row by row in SetGrid's order.
                this.VGClasses[i].Name = dgvVeg.Rows[0].Cells[i + 1].Value.ToString();
                this.VGClasses[i].Desc = dgvVeg.Rows[1].Cells[i + 1].Value.ToString();
                float.TryParse(dgvVeg.Rows[2].Cells[i + 1].Value?.ToString()??"0", out this.VGClasses[i].Density);
                float.TryParse(dgvVeg.Rows[3].Cells[i + 1].Value?.ToString()??"0", out this.VGClasses[i].Diameter);
                float.TryParse(dgvVeg.Rows[4].Cells[i + 1].Value?.ToString()??"0", out this.VGClasses[i].Height);
                float.TryParse(dgvVeg.Rows[5].Cells[i + 1].Value?.ToString()??"0", out this.VGClasses[i].Alpha);
                float.TryParse(dgvVeg.Rows[6].Cells[i + 1].Value?.ToString()??"0", out this.VGClasses[i].SCVeg);
                // A cell that fails to parse reads as 0 and so also counts here. With positive
                // diameters and densities 5, 0, 0, VegWater becomes 2, and later matches are
                // ignored.
                if (VGClasses[i].Density <= 0||VGClasses[i].Diameter<=0)
                {
                    if (m_model.HydroModule.VegWater == 0)
                    {
                        m_model.HydroModule.VegWater = i + 1;
                    }
                }
            }
        }
        private void dgvVeg_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvVeg);
        }

        #region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
            ((System.ComponentModel.ISupportInitialize)(this.dgvVeg)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(423, 288);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(320, 288);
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
            this.label57.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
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
            // dgvVeg
            // 
            this.dgvVeg.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvVeg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvVeg.Location = new System.Drawing.Point(12, 65);
            this.dgvVeg.Name = "dgvVeg";
            this.dgvVeg.Size = new System.Drawing.Size(486, 217);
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
            this.ClientSize = new System.Drawing.Size(517, 322);
            this.Controls.Add(this.dgvVeg);
            this.Controls.Add(this.txtnClasses);
            this.Controls.Add(this.label57);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnBrowseFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmInput_VEGClass";
            this.Text = "Vegetation Class Options";
            ((System.ComponentModel.ISupportInitialize)(this.dgvVeg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Never assigned in this form, so Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtnClasses;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Button btnBrowseFile;
        private System.Windows.Forms.DataGridView dgvVeg;
        private System.Windows.Forms.Button btnSave;
    }
}
