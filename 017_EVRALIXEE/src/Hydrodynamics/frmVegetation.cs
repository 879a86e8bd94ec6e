/*
 * Edits a model's vegetation settings in a fixed dialog. On load, the vegetation option, the
 * laminar-flow flag, the class count and the time-varying field source are copied from the model
 * into the controls. OK writes them back, calls ActivateQuantities and then the refresh handler.
 * Three buttons open child dialogs: one for per-cell vegetation types, one for vegetation classes
 * and one for the vegetation data field. The cell types and the data field are written to the
 * model as soon as their child dialog returns OK, whether this dialog later ends with OK or
 * Cancel.
 */
using System.ComponentModel;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Fields;

namespace EVRALIX.EE.Hydrodynamics
{
    public class frmVegetation : frmBase
    {
        /// <inheritdoc />
        public frmVegetation(EVRALIX.EFDC.Model model, EventHandler OnRefreshEventHandler)
        {
            m_model = model;

            InitializeComponent();

            // The Edit button is active only when the field source is not "Not Used" (index 0),
            // the same rule cbxFldVeg_SelectedIndexChanged applies later.
            btnFldVeg.Enabled = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation > 0;
            lc = m_model.Grid.LC;
            // VegType has one entry per grid cell, and btnOverlay_Click fills it before each
            // interpolation.
            VegType = new int[m_model.Grid.LC];

            // Keeps the class list object current at construction, so btnEditClasses_Click can put
            // it back when the class dialog is cancelled.
            bakVGClasses = m_model.HydroModule.ControlData.Vegetation.Classes;

            OnRefreshData = OnRefreshEventHandler;

            Icons.ApplyDialogIcon(this);
        }

        protected EVRALIX.EFDC.Model m_model;
        private int lc;
        private int[] VegType;
        private List<VegetationClass> bakVGClasses;
        private EventHandler OnRefreshData;

        private void frmVegetation_Load(object sender, EventArgs e)
        {
            // The stored value is used directly as an index into the three entries: 0 Not Used, 1
            // ASCII, 2 Binary. Setting it fires cbxFldVeg_SelectedIndexChanged, which updates the
            // Edit button again.
            cbxFldVeg.SelectedIndex = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation;

            // Option is used as an index into cbxISVEG's three entries, so it must lie in 0 to 2.
            cbxISVEG.SelectedIndex = m_model.HydroModule.ControlData.Vegetation.Option;
            chkISVEGL.Checked = m_model.HydroModule.ControlData.Vegetation.LaminarFlow == 1;
            txtVegetationTotal.Text = m_model.HydroModule.ControlData.Vegetation.Classes.Count.ToString();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox11 = new GroupBox();
            btnFldVeg = new Button();
            cbxFldVeg = new ComboBox();
            label28 = new Label();
            btnOverlay = new Button();
            btnEditClasses = new Button();
            chkISVEGL = new CheckBox();
            txtVegetationTotal = new TextBox();
            label20 = new Label();
            cbxISVEG = new ComboBox();
            label21 = new Label();
            btnCancel = new Button();
            btnOK = new Button();
            groupBox11.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox11
            // 
            groupBox11.Controls.Add(btnFldVeg);
            groupBox11.Controls.Add(cbxFldVeg);
            groupBox11.Controls.Add(label28);
            groupBox11.Location = new Point(13, 114);
            groupBox11.Margin = new Padding(2);
            groupBox11.Name = "groupBox11";
            groupBox11.Padding = new Padding(2);
            groupBox11.Size = new Size(510, 66);
            groupBox11.TabIndex = 6;
            groupBox11.TabStop = false;
            groupBox11.Text = "Time and Space Varying Forcings";
            // 
            // btnFldVeg
            // 
            btnFldVeg.Enabled = false;
            btnFldVeg.Location = new Point(416, 26);
            btnFldVeg.Margin = new Padding(4, 3, 4, 3);
            btnFldVeg.Name = "btnFldVeg";
            btnFldVeg.Size = new Size(88, 27);
            btnFldVeg.TabIndex = 10;
            btnFldVeg.Tag = "3";
            btnFldVeg.Text = "Edit";
            btnFldVeg.UseVisualStyleBackColor = true;
            btnFldVeg.Click += btnFldVeg_Click;
            // 
            // cbxFldVeg
            // 
            cbxFldVeg.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxFldVeg.FormattingEnabled = true;
            cbxFldVeg.Items.AddRange(new object[] { "Not Used", "From ASCII File", "From Binary File" });
            cbxFldVeg.Location = new Point(128, 28);
            cbxFldVeg.Margin = new Padding(2);
            cbxFldVeg.Name = "cbxFldVeg";
            cbxFldVeg.Size = new Size(268, 23);
            cbxFldVeg.TabIndex = 9;
            cbxFldVeg.SelectedIndexChanged += cbxFldVeg_SelectedIndexChanged;
            // 
            // label28
            // 
            label28.Location = new Point(12, 28);
            label28.Margin = new Padding(4, 0, 4, 0);
            label28.Name = "label28";
            label28.Size = new Size(111, 23);
            label28.TabIndex = 8;
            label28.Text = "Vegetation:";
            label28.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnOverlay
            // 
            btnOverlay.Location = new Point(416, 55);
            btnOverlay.Margin = new Padding(4, 3, 4, 3);
            btnOverlay.Name = "btnOverlay";
            btnOverlay.Size = new Size(106, 27);
            btnOverlay.TabIndex = 6;
            btnOverlay.Text = "Apply Overlay";
            btnOverlay.UseVisualStyleBackColor = true;
            btnOverlay.Click += btnOverlay_Click;
            // 
            // btnEditClasses
            // 
            btnEditClasses.Location = new Point(322, 55);
            btnEditClasses.Margin = new Padding(4, 3, 4, 3);
            btnEditClasses.Name = "btnEditClasses";
            btnEditClasses.Size = new Size(88, 27);
            btnEditClasses.TabIndex = 5;
            btnEditClasses.Text = "Modify";
            btnEditClasses.UseVisualStyleBackColor = true;
            btnEditClasses.Click += btnEditClasses_Click;
            // 
            // chkISVEGL
            // 
            chkISVEGL.Location = new Point(189, 87);
            chkISVEGL.Margin = new Padding(4, 3, 4, 3);
            chkISVEGL.Name = "chkISVEGL";
            chkISVEGL.RightToLeft = RightToLeft.Yes;
            chkISVEGL.Size = new Size(334, 23);
            chkISVEGL.TabIndex = 7;
            chkISVEGL.Text = "Include Laminar Flow";
            chkISVEGL.UseVisualStyleBackColor = true;
            // 
            // txtVegetationTotal
            // 
            txtVegetationTotal.Enabled = false;
            txtVegetationTotal.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtVegetationTotal.Location = new Point(141, 57);
            txtVegetationTotal.Margin = new Padding(4, 3, 4, 3);
            txtVegetationTotal.Name = "txtVegetationTotal";
            txtVegetationTotal.ReadOnly = true;
            txtVegetationTotal.Size = new Size(96, 23);
            txtVegetationTotal.TabIndex = 4;
            txtVegetationTotal.TextAlign = HorizontalAlignment.Center;
            // 
            // label20
            // 
            label20.Location = new Point(7, 57);
            label20.Margin = new Padding(4, 0, 4, 0);
            label20.Name = "label20";
            label20.Size = new Size(128, 23);
            label20.TabIndex = 3;
            label20.Text = "Number of Classes:";
            label20.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxISVEG
            // 
            cbxISVEG.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxISVEG.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            cbxISVEG.FormattingEnabled = true;
            cbxISVEG.Items.AddRange(new object[] { "Do not use vegetation", "Use vegetation with implicit momentum adjustment", "Use vegetation with explicit momentum sink" });
            cbxISVEG.Location = new Point(141, 25);
            cbxISVEG.Margin = new Padding(4, 3, 4, 3);
            cbxISVEG.Name = "cbxISVEG";
            cbxISVEG.Size = new Size(381, 23);
            cbxISVEG.TabIndex = 2;
            cbxISVEG.SelectedIndexChanged += cbxISVEG_SelectedIndexChanged;
            // 
            // label21
            // 
            label21.Location = new Point(-18, 24);
            label21.Margin = new Padding(4, 0, 4, 0);
            label21.Name = "label21";
            label21.Size = new Size(153, 23);
            label21.TabIndex = 1;
            label21.Text = "Options:";
            label21.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(435, 189);
            btnCancel.Margin = new Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(88, 27);
            btnCancel.TabIndex = 12;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(340, 189);
            btnOK.Margin = new Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(88, 27);
            btnOK.TabIndex = 11;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // frmVegetation
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(536, 230);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(btnOverlay);
            Controls.Add(btnEditClasses);
            Controls.Add(chkISVEGL);
            Controls.Add(txtVegetationTotal);
            Controls.Add(label20);
            Controls.Add(cbxISVEG);
            Controls.Add(label21);
            Controls.Add(groupBox11);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            Margin = new Padding(5, 6, 5, 6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmVegetation";
            Tag = "243532236";
            Text = "Vegetation";
            HelpButtonClicked += frmVegetation_HelpButtonClicked;
            Load += frmVegetation_Load;
            HelpRequested += frmVegetation_HelpRequested;
            groupBox11.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }


        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.Button btnFldVeg;
        private System.Windows.Forms.ComboBox cbxFldVeg;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button btnOverlay;
        private System.Windows.Forms.Button btnEditClasses;
        private System.Windows.Forms.CheckBox chkISVEGL;
        private System.Windows.Forms.TextBox txtVegetationTotal;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox cbxISVEG;
        private System.Windows.Forms.Label label21;
        private Button btnCancel;
        private Button btnOK;

        #endregion

        private void btnOverlay_Click(object sender, EventArgs e)
        {
            // The interpolation dialog starts from each cell's current Veg value.
            for (int i = 0; i < m_model.Grid.LC; i++)
            {
                VegType[i] = m_model.Grid.Cells[i].Veg;
            }

            var fV = new frmInterpGW_VEG(m_model.Grid, VegType, m_model, -1, false, null)
            {
                Text = $"{EVRALIX.EFDC.Constants.InterpolationFormTitle}: Vegetation"
            };


            EVRALIX.Common.Utilities.SetControlCenter(this, fV);

            // On Cancel the grid cells keep their old values, and VegType keeps only the copy made
            // above.
            if (fV.ShowDialog(this) == DialogResult.OK)
            {
                // The result array replaces the buffer and is copied into every cell, so it must
                // hold at least LC entries.
                VegType = fV.Results;
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                    m_model.Grid.Cells[i].Veg = VegType[i];
                }
            }
        }

        private void btnEditClasses_Click(object sender, EventArgs e)
        {
            var fV = new frmInput_VEGClass(m_model);
            EVRALIX.Common.Utilities.SetControlCenter(this, fV);
            if (fV.ShowDialog(this) == DialogResult.OK)
            {
                // The count is refreshed only after OK, because that is the only case where the
                // class list may have changed.
                txtVegetationTotal.Text = m_model.HydroModule.ControlData.Vegetation.Classes.Count.ToString();
            }
            else
            {
                // Puts back the list object saved in the constructor.
                m_model.HydroModule.ControlData.Vegetation.Classes = bakVGClasses;
            }
        }

        private void cbxISVEG_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cbxISVEG.SelectedIndex)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Each control value is stored in the same index order used in frmVegetation_Load, so
            // reopening the dialog shows the same choices.
            m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation = cbxFldVeg.SelectedIndex;

            m_model.HydroModule.ControlData.Vegetation.LaminarFlow = chkISVEGL.Checked ? 1 : 0;
            m_model.HydroModule.ControlData.Vegetation.Option = cbxISVEG.SelectedIndex;

            // Runs after all settings are written, so it works from the new values, and before the
            // refresh handler is called.
            m_model.Parameters.ActivateQuantities();
            if (OnRefreshData != null)
            {
                // The handler receives the OK button as sender and null event arguments.
                OnRefreshData(sender, null);
            }
        }



        private void btnFldVeg_Click(object sender, EventArgs e)
        {
            var dataType = FieldDataType.Vegetation;
            // Reuses the model's existing field. If there is none, a new one is built from the
            // file flag stored in the model, not from the current combo selection.
            var field = m_model.Vegetation ??
                new EfdcField(m_model, dataType, m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation, "");
            field.Type = dataType;

            var fV = new frmDataField(this, m_model, field, dataType);
            EVRALIX.Common.Utilities.SetControlCenter(this, fV);
            if (fV.ShowDialog(this) == DialogResult.OK)
            {
                // The field is attached to the model only on OK. Setting the combo to its FileFlag
                // also updates the Edit button through the change handler.
                m_model.Vegetation = field;
                cbxFldVeg.SelectedIndex = field.FileFlag;
            }
        }

        private void cbxFldVeg_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnFldVeg.Enabled = cbxFldVeg.SelectedIndex > 0;
        }

        private void frmVegetation_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmVegetation_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CommonLib.ShowHelp(this);
            // Marking the event handled stops it from being passed on to parent controls after
            // help is shown.
            hlpevent.Handled = true;
        }
    }
}
