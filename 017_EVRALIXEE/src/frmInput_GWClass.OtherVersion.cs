/*
 * Edits the groundwater seepage classes of a Model in a dialog. The Model constructor deep-clones
 * the module's class list into GWClasses, and SetGrid shows that list as a three-row grid with one
 * column per class. Typing a count and pressing Enter grows or shrinks the list and rebuilds the
 * grid, and GetGrid copies the cells back into the list objects. Load reads GWSEEP into the model
 * and clones it again, while Save swaps the form's list into the module only for the write.
 * SetGrid's row order and GetGrid's row indices must stay in step.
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
    public class frmInput_GWClass : frmBase
    {
        /// <summary>
        /// Set only by the Model constructor; the parameterless constructor leaves it null, so
        /// loading and saving need the other constructor.
        /// </summary>
        private Model m_model;

        /// <summary>
        /// Working list, kept apart from the module's own list by the deep clone; public, so code
        /// outside the form can read it.
        /// </summary>
        public List<GWSeepage> GWClasses = new List<GWSeepage>();
        public frmInput_GWClass()
        {
            InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }
        public frmInput_GWClass(Model model)
            : this()
        {
            //Initialize Properties
            m_model = model;
            this.GWClasses = DeepCopyByExpressionTrees.DeepClone(m_model.GroundwaterModule.Classes);
            this.txtnClasses.Text = GWClasses.Count.ToString();
            this.SetGrid();
        }

        private void btnBrowseFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog od = new OpenFileDialog();

                od.Title = "Import GWSEEP.INP";
                od.Filter = "EFDC+ Input (*.inp)|*.inp";

                od.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (od.ShowDialog(this) == DialogResult.OK)
                {
                    // Only the folder of the chosen file is used and the name is fixed as
                    // gwseep.inp; the data lands in the model's module, and ReadClass_EE runs
                    // before the list is cloned.
                    m_model.GroundwaterModule.Read_GWSEEP(Path.GetDirectoryName(od.FileName), "gwseep.inp");
                    m_model.GroundwaterModule.ReadClass_EE();
                    GWClasses = DeepCopyByExpressionTrees.DeepClone(m_model.GroundwaterModule.Classes);
                    this.txtnClasses.Text = GWClasses.Count.ToString();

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
            // A fresh table is built on each call: column 0 holds row labels and column j+1 holds
            // class j, so three classes give Parameters, Class1, Class2, Class3. With no classes,
            // only the label column remains.
            DataTable dt = new DataTable("dgvGW");

            dt.Columns.Add("Parameters");

            //Add Columns
            DataRow dr;
            for (int j = 0; j < this.GWClasses.Count; j++)
            {
                dt.Columns.Add(string.Format("Class{0}", j + 1));
            }

            //Add Rows
            dr = null;
            
            dr = dt.NewRow();
            dr[0] = "ID";
            for (int j = 0; j < this.GWClasses.Count; j++)
                dr[j + 1] = string.Format("{0}", GWClasses[j].Name);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "Description";
            for (int j = 0; j < this.GWClasses.Count; j++)
                dr[j + 1] = string.Format("{0}", GWClasses[j].Desc);
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            // GetGrid reads these rows by index 0, 1, 2, so adding or reordering rows here must be
            // matched there. Values use current-culture formatting, which the default
            // float.TryParse in GetGrid also uses.
            dr[0] = "Seepage Vel (m/s) In(+) Out(-)";
            for (int j = 0; j < this.GWClasses.Count; j++)
                dr[j + 1] = string.Format("{0}", GWClasses[j].Seepage);
            dt.Rows.Add(dr);

            this.dgvGWSeaPage.DataSource = dt;
            this.dgvGWSeaPage.ColumnHeadersVisible = true;
            this.dgvGWSeaPage.Columns[0].ReadOnly = true; //make the first column read only
            this.dgvGWSeaPage.RowHeadersVisible = false;
            // Hiding the new-row line keeps exactly the three rows that GetGrid indexes.
            this.dgvGWSeaPage.AllowUserToAddRows = false;
        }
        private void txtnClasses_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int gwsp = 0;
                // Text that does not parse leaves gwsp at 0, which removes every class below.
                int.TryParse(this.txtnClasses.Text, out gwsp);
                if (this.GWClasses == null)
                {
                    this.GWClasses = new List<GWSeepage>();
                }
                if (gwsp >= 0 && gwsp > this.GWClasses.Count)
                {
                    // Growing from 3 classes to 5 gives vlc 2, so GWSeepage(4) and GWSeepage(5)
                    // are appended.
                    var vlc = gwsp - this.GWClasses.Count;
                    var oldnSources = Math.Max(0, this.GWClasses.Count);

                    for (int i = 0; i < vlc; i++)
                    {
                        GWClasses.Add(new GWSeepage(oldnSources + i + 1));
                    }
                }
                else if (gwsp >= 0 && gwsp < this.GWClasses.Count)
                {
                    // Shrinking from 3 to 1 gives rsl 2, and RemoveRange(1, 2) keeps the first
                    // class; from 3 to 0, rsl is 3 and all go. A negative count matches neither
                    // branch and only rebuilds the grid.
                    var rsl = this.GWClasses.Count - gwsp >= this.GWClasses.Count ? this.GWClasses.Count : this.GWClasses.Count - gwsp;
                    this.GWClasses.RemoveRange(gwsp, rsl);
                }
                this.SetGrid();
            }
        }

       
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                var sd = new SaveFileDialog();
                sd.Title = "Export GWSEEP.INP";
                sd.Filter = "GWSEEP Files (*.inp)|gwseep.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                sd.FilterIndex = 1;
                sd.FileName = "gwseep.inp";
      

                sd.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (sd.ShowDialog(this) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sd.FileName));

                    // Writes the grid's classes; the model keeps its own until OK.
                    this.GetGrid();
                    // Write_GWSEEP takes its classes from the module, so the form's list is
                    // swapped in and the module's own reference is put back afterward.
                    var modelClasses = m_model.GroundwaterModule.Classes;
                    m_model.GroundwaterModule.Classes = this.GWClasses;
                    m_model.GroundwaterModule.Write_GWSEEP(m_model, sd.FileName);
                    m_model.GroundwaterModule.Classes = modelClasses;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void GetGrid()
        {
            // Column i+1 maps to class i, and values are written into the GWSeepage objects
            // already in the list. A seepage cell that is empty or does not parse becomes 0.
            for (int i = 0; i < this.GWClasses.Count; i++)
            {
                this.GWClasses[i].Name = dgvGWSeaPage.Rows[0].Cells[i + 1].Value.ToString();
                this.GWClasses[i].Desc = dgvGWSeaPage.Rows[1].Cells[i + 1].Value.ToString();
                float.TryParse(dgvGWSeaPage.Rows[2].Cells[i + 1].Value?.ToString()??"0", out this.GWClasses[i].Seepage);

            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
           // OK copies the grid into GWClasses; the button's DialogResult then closes the dialog.
           this.GetGrid();
        }

        private void dgvGWSeaPage_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvGWSeaPage);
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
            this.label57.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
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
            this.dgvGWSeaPage.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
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
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmInput_GWClass";
            this.Text = "Groundwater Seepage Class Options";
            ((System.ComponentModel.ISupportInitialize)(this.dgvGWSeaPage)).EndInit();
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
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.DataGridView dgvGWSeaPage;
    }
}
