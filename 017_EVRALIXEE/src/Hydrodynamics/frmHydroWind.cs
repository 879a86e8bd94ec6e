/*
 * A Windows Forms dialog that edits a model's wind forcing: the wind series switch, the wind and
 * shelter field-file choices, the surface drag option, the tropical cyclone option and the
 * user-defined drag coefficients. The constructor copies the model's values into private fields.
 * The Load handler pushes those fields into the controls, and the combo handlers keep the fields
 * in step with what the user picks. btnOK_Click writes the fields back to the model. Several
 * buttons open sub-dialogs, and some of these write straight into the model when they return OK.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Graphics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Fields;

namespace EVRALIX.EE.Hydrodynamics
{
    public class frmHydroWind : frmBase
    {
        # region Member Variables
        /// <summary>
        /// The model being edited; it is read in the constructor and Load, and written in
        /// btnOK_Click and in the sub-dialog handlers.
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;

        /// <summary>
        /// These four fields hold pending values copied from the model in the constructor; the
        /// combo handlers update them and only btnOK_Click copies the flags and the drag option
        /// back, so Cancel leaves those model values unchanged.
        /// </summary>
        private int _windShelterFlag;
        private int _IWDRAG;
        private int _windSeriesCount;
        private int _windFieldFlag;

        /// <summary>
        /// Filled through the out parameter of the series editor in btnEditWindData_Click; each
        /// edit overwrites it, so it reflects only the latest edit.
        /// </summary>
        public bool isDataSeriesChanged = false;

        // Tri-state toggle for the Surface Wind Series file (wser.inp). See ForcingSeriesSwitch.
        private readonly ForcingSeriesSwitch m_windSwitch;
        # endregion

        # region Properties

        public int WindFieldFlag
        {
            get { return _windFieldFlag; }
            set { _windFieldFlag = value; }
        }

        public int WindShelterFlag
        {
            get { return _windShelterFlag; }
            set { _windShelterFlag = value; }
        }

        public int IWDRAG
        {
            get { return _IWDRAG; }
            set { _IWDRAG = value; }
        }

        public int WindSeriesCount
        {
            get { return _windSeriesCount; }
            set
            {
                // The null-conditional call matters because the constructor assigns
                // WindSeriesCount before m_windSwitch has been built.
                _windSeriesCount = value;
                // Refresh the series tri-state switch (N = value).
                m_windSwitch?.Refresh();
            }
        }

        private void frmWind_Load(object sender, EventArgs e)
        {
            lblDragOpt.Visible = !m_model.IsEFDC_GVC;
            cbxDragOpt.Visible = !m_model.IsEFDC_GVC;
            // Setting SelectedIndex raises the combo handlers, which write the same value back to
            // the flag and set the Edit button states; the two assignments below repeat that for
            // the initial state.
            cbxFldShelter.SelectedIndex = WindShelterFlag;
            cbxFldWind.SelectedIndex = WindFieldFlag;

            int drag = IWDRAG;
            // Clamps to the five drag options; if IWDRAG is 7, index 0 is selected,
            // cbxDragOpt_SelectedIndexChanged then sets IWDRAG to 0, and OK would save 0.
            cbxDragOpt.SelectedIndex = drag < 0 || drag > 4 ? 0 : drag;
            // The cyclone option is read from control data only when a cyclone module exists;
            // otherwise the combo shows index 0.
            int cd = m_model.Cyclone == null ? 0 : m_model.HydroModule.ControlData.WindDrag.TropicalCyclone.Option;
            cbxCyclone.SelectedIndex = cd < 0 || cd > 4 ? 0 : cd;
            btnFldWind.Enabled = (WindFieldFlag > 0);
            btnFldShelter.Enabled = (WindShelterFlag > 0);

            // Wind Drag relationships
            txtW1.Text = m_model.HydroModule.ControlData.WindDrag.WDRAG1.ToString("F3");
            // Speeds use F3, so 2.5 shows as 2.500; coefficients use a scientific pattern with
            // three decimals, so 0.0012 shows as 1.200e-3.
            txtW2.Text = m_model.HydroModule.ControlData.WindDrag.WDRAG2.ToString("F3");
            txtC1.Text = m_model.HydroModule.ControlData.WindDrag.CDRAG1.ToString("0.000e-0");
            txtC2.Text = m_model.HydroModule.ControlData.WindDrag.CDRAG2.ToString("0.000e-0");
        }

        private void cbxDragOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler also runs when Load or btnMore_Click set the index, so IWDRAG always
            // tracks the combo's selection.
            IWDRAG = cbxDragOpt.SelectedIndex;
            switch (cbxDragOpt.SelectedIndex)
            {
                case 0:
                    this.tooltip1.SetToolTip(this.cbxDragOpt, "Use orginal EFDC+ wind drag approach");
                    break;
                case 1:
                    this.tooltip1.SetToolTip(this.cbxDragOpt, "Use orginal EFDC+ wind drag approach with relative water U/V");
                    break;
                case 2:
                    this.tooltip1.SetToolTip(this.cbxDragOpt, "Use Hersbach 2011 (ECMWF) with relative water U/V");
                    break;
                case 3:
                    this.tooltip1.SetToolTip(this.cbxDragOpt, "Use Wind stresses computed by COARE 3.6");
                    break;
                case 4:
                    this.tooltip1.SetToolTip(this.cbxDragOpt, "User defined wind drag relationship");
                    break;
            }
            // The user-defined speed and coefficient boxes are editable only for option 4, and
            // btnOK_Click copies them to the model only in that case.
            groupBox1.Enabled = cbxDragOpt.SelectedIndex == 4;
        }
        # endregion

        # region Constructors
        public frmHydroWind(EVRALIX.EFDC.Model model)
        {
            m_model = model;
            InitializeComponent();
            // Set the icon for the dialog.
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            EVRALIX.Data.InputDataModels.BoundaryConditions.TimeVaryingFields tvm = model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            WindShelterFlag = tvm.WindShelter;
            IWDRAG = model.HydroModule.ControlData.WindDrag.Option;
            // This runs the setter while m_windSwitch is still null; the switch later reads the
            // count through the getter lambda, so it sees every later change to WindSeriesCount.
            WindSeriesCount = model.WindModule.NWSER;
            WindFieldFlag = tvm.Wind;

            // Series tri-state switch: OFF <-> 'Use <N> Sets' <-> 'Oscillatory'
            m_windSwitch = new ForcingSeriesSwitch(chkWindSeries, txtNWSER, tooltip1,
                "wind", "wser.inp",
                "No surface wind stress or wind-generated waves; evaporation and heat exchange use zero wind speed.",
                () => WindSeriesCount, model.WindModule.Enabled);
        }
    #endregion Constructors

        #region Form Events
        private void btnEditWindData_Click(object sender, EventArgs e)
        {
            // WSER is passed by ref so the editor can replace the series collection; the new count
            // is then assigned through the setter, which refreshes the switch before AfterEdit
            // re-syncs the checkbox.
            EVRALIX.EE.EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(this, m_model, ref m_model.WindModule.WSER, DataSeriesType.Wind, 0, out isDataSeriesChanged);
            WindSeriesCount = m_model.WindModule.WSER.Count;
            // Re-sync the checkbox to the new series count.
            m_windSwitch.AfterEdit();
        }

        /// <summary>
        /// Runs before the dialog closes with OK, because btnOK's DialogResult is set in
        /// InitializeComponent.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Persist the tri-state switch back to the wind module. See ForcingSeriesSwitch.
            m_model.WindModule.Enabled = m_windSwitch.Enabled;

            m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind = WindFieldFlag;

            m_model.HydroModule.ControlData.WindDrag.Option = IWDRAG;

            m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.WindShelter = WindShelterFlag;

            // A cyclone module is created only when a model other than "Not used" is chosen and
            // none exists; e.g. index 2 with no module creates one and stores option 2, while
            // index 0 with no module writes nothing.
            int cdrgi = cbxCyclone.SelectedIndex;
            if (cdrgi > 0 && m_model.Cyclone == null)
            {
                m_model.Cyclone = new CycloneModule(m_model);
            }

            if (m_model.Cyclone != null)
            {
                m_model.HydroModule.ControlData.WindDrag.TropicalCyclone.Option = cdrgi;
            }

            // If relationship is user defined then copy entries
            if (IWDRAG == 4)
            {
                m_model.HydroModule.ControlData.WindDrag.WDRAG1 = txtW1.Text.ParseTo(0.0);
                m_model.HydroModule.ControlData.WindDrag.WDRAG2 = txtW2.Text.ParseTo(0.0);

                m_model.HydroModule.ControlData.WindDrag.CDRAG1 = txtC1.Text.ParseTo(0.0);
                m_model.HydroModule.ControlData.WindDrag.CDRAG2 = txtC2.Text.ParseTo(0.0);
            }
        }

        private void btnFldWind_Click(object sender, EventArgs e)
        {
            FieldDataType type = FieldDataType.Wind;
            EfdcField field;
            EVRALIX.Data.InputDataModels.BoundaryConditions.TimeVaryingFields tvm = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;

            // An existing wind field is reused; otherwise a new one is built from the JSON input
            // data's wind flag.
            if (m_model.Wind == null)
            {
                field = new EfdcField(m_model, type, tvm.Wind, "");
            }
            else
            {
                field = m_model.Wind;
            }
            
            // Type and FileFlag are set on the field object before the dialog opens, so on an
            // existing m_model.Wind they keep these values even if the dialog is cancelled.
            field.Type = FieldDataType.Wind;
            field.FileFlag = WindFieldFlag;
            frmDataField frm = new frmDataField(this, m_model, field, type);
            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_model.Wind = field;
                // The flag is reloaded from the JSON input data rather than taken from the combo.
                WindFieldFlag = tvm.Wind;
            }
        }

        private void btnFldShelter_Click(object sender, EventArgs e)
        {
            FieldDataType type = FieldDataType.WindShelter;
            EfdcField field;
            EVRALIX.Data.InputDataModels.BoundaryConditions.TimeVaryingFields tvm = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;

            // Same pattern as btnFldWind_Click: reuse the model's shelter field or build a new
            // one, then store it only on OK.
            if (m_model.WindShelter == null)
            {
                field = new EfdcField(m_model, type, 2, "");
            }
            else
            {
                field = m_model.WindShelter;
            }
            
            field.Type = FieldDataType.WindShelter;
            field.FileFlag = WindShelterFlag;
            frmDataField frm = new frmDataField(this, m_model, field, type);
            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_model.WindShelter = field;
                WindShelterFlag = tvm.WindShelter;
            }
        }

        private void btnSheltering_Click(object sender, EventArgs e)
        {
            EVRALIX.EFDC.Grid grid = m_model.Grid;
            // The model's sheltering array is handed to the interpolation dialog and is replaced
            // by its Results only when that dialog returns OK.
            float[] vals = m_model.WindModule.Sheltering;

            frmInterp2D frm = new frmInterp2D(grid, vals);
            frm.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "Wind Sheltering");
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_model.WindModule.Sheltering = frm.Results;
            }
        }

        private void btnSeriesWeighting_Click(object sender, EventArgs e)
        {
            // The dialog's result is ignored; this form keeps no pending state for weighting.
            frmMapWeighting frm = new frmMapWeighting(m_model, 1);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel's DialogResult is Cancel; the pending flags are discarded because
            // btnOK_Click does not run.
            Close();
        }

        private void cbxFldWind_SelectedIndexChanged(object sender, EventArgs e)
        {
            WindFieldFlag = cbxFldWind.SelectedIndex;
            // The Edit button is enabled only for the file choices, index 1 or 2, and not for "Not
            // Used".
            btnFldWind.Enabled = (WindFieldFlag > 0);
        }

        private void cbxFldShelter_SelectedIndexChanged(object sender, EventArgs e)
        {
            WindShelterFlag = cbxFldShelter.SelectedIndex;
            btnFldShelter.Enabled = (WindShelterFlag > 0);
        }

        // Shows The Wind Drag Form, modifies user defined values
        private void btnMore_Click(object sender, EventArgs e)
        {
            frmWindDrag frm = new frmWindDrag();
            DialogResult dr = frm.ShowDialog();
            if (dr == DialogResult.OK)
            {
                double[] vals = frm.Values;
                // Values are applied only when exactly four come back, in the order lower speed,
                // upper speed, lower coefficient, upper coefficient; setting index 4 first fires
                // the drag handler, which sets IWDRAG to 4 and enables the group box.
                if (vals != null && vals.Length == 4)
                {
                    cbxDragOpt.SelectedIndex = 4;
                    txtW1.Text = vals[0].ToString("F3");
                    txtW2.Text = vals[1].ToString("F3");
                    txtC1.Text = vals[2].ToString("0.000e-0");
                    txtC2.Text = vals[3].ToString("0.000e-0");
                }
            }
        }
        #endregion

        private void cbxCyclone_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Editing is offered for any cyclone model except "Not used" at index 0.
            this.btnCyclone.Enabled = this.cbxCyclone.SelectedIndex > 0;
        }

        private void btnCyclone_Click(object sender, EventArgs e)
        {
            // The cyclone dialog receives the currently selected model index, which may not yet be
            // saved to the model.
            frmCyclone frmc = new frmCyclone(m_model, this.cbxCyclone.SelectedIndex);
            frmc.ShowDialog(this);
        }

        private void frmHydroWind_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmHydroWind_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control cochild = (Control)sender;
            // Marking the event handled stops it from reaching the parent controls after help has
            // been shown.
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.Button btnFldShelter;
        private System.Windows.Forms.ComboBox cbxFldShelter;
        private System.Windows.Forms.Button btnFldWind;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.ComboBox cbxFldWind;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private EVRALIX.EE.ToolTip tooltip1;
        private System.Windows.Forms.ComboBox cbxDragOpt;
        private System.Windows.Forms.Button btnSeriesWeighting;
        private System.Windows.Forms.Button btnSheltering;
        private System.Windows.Forms.Button btnEditWindData;
        private System.Windows.Forms.TextBox txtNWSER;
        private System.Windows.Forms.Label lblDragOpt;
        private System.Windows.Forms.CheckBox chkWindSeries;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCyclone;
        private System.Windows.Forms.ComboBox cbxCyclone;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtW1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtC2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtC1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtW2;
        private System.Windows.Forms.Button btnMore;

        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes tooltip1, which was created with that container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the combo items defines the integers stored as flags and options, so
        /// reordering them changes the values saved to the model.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.btnFldShelter = new System.Windows.Forms.Button();
            this.cbxFldShelter = new System.Windows.Forms.ComboBox();
            this.btnFldWind = new System.Windows.Forms.Button();
            this.label32 = new System.Windows.Forms.Label();
            this.cbxFldWind = new System.Windows.Forms.ComboBox();
            this.label33 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tooltip1 = new EVRALIX.EE.ToolTip(this.components);
            this.cbxDragOpt = new System.Windows.Forms.ComboBox();
            this.btnSeriesWeighting = new System.Windows.Forms.Button();
            this.btnSheltering = new System.Windows.Forms.Button();
            this.btnEditWindData = new System.Windows.Forms.Button();
            this.txtNWSER = new System.Windows.Forms.TextBox();
            this.lblDragOpt = new System.Windows.Forms.Label();
            this.chkWindSeries = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCyclone = new System.Windows.Forms.Button();
            this.cbxCyclone = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtW1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtC2 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtC1 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtW2 = new System.Windows.Forms.TextBox();
            this.btnMore = new System.Windows.Forms.Button();
            this.groupBox10.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.btnFldShelter);
            this.groupBox10.Controls.Add(this.cbxFldShelter);
            this.groupBox10.Controls.Add(this.btnFldWind);
            this.groupBox10.Controls.Add(this.label32);
            this.groupBox10.Controls.Add(this.cbxFldWind);
            this.groupBox10.Controls.Add(this.label33);
            this.groupBox10.Location = new System.Drawing.Point(12, 44);
            this.groupBox10.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox10.Size = new System.Drawing.Size(455, 98);
            this.groupBox10.TabIndex = 5;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Time and Space Varying Forcings";
            // 
            // btnFldShelter
            // 
            this.btnFldShelter.Enabled = false;
            this.btnFldShelter.Location = new System.Drawing.Point(354, 60);
            this.btnFldShelter.Margin = new System.Windows.Forms.Padding(4);
            this.btnFldShelter.Name = "btnFldShelter";
            this.btnFldShelter.Size = new System.Drawing.Size(88, 26);
            this.btnFldShelter.TabIndex = 6;
            this.btnFldShelter.Tag = "9";
            this.btnFldShelter.Text = "Edit";
            this.btnFldShelter.UseVisualStyleBackColor = true;
            this.btnFldShelter.Click += new System.EventHandler(this.btnFldShelter_Click);
            // 
            // cbxFldShelter
            // 
            this.cbxFldShelter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFldShelter.FormattingEnabled = true;
            this.cbxFldShelter.Items.AddRange(new object[] {
            "Not Used",
            "From ASCII File",
            "From Binary File"});
            this.cbxFldShelter.Location = new System.Drawing.Point(165, 61);
            this.cbxFldShelter.Margin = new System.Windows.Forms.Padding(0);
            this.cbxFldShelter.Name = "cbxFldShelter";
            this.cbxFldShelter.Size = new System.Drawing.Size(182, 23);
            this.cbxFldShelter.TabIndex = 5;
            this.cbxFldShelter.SelectedIndexChanged += new System.EventHandler(this.cbxFldShelter_SelectedIndexChanged);
            // 
            // btnFldWind
            // 
            this.btnFldWind.Enabled = false;
            this.btnFldWind.Location = new System.Drawing.Point(354, 29);
            this.btnFldWind.Margin = new System.Windows.Forms.Padding(4);
            this.btnFldWind.Name = "btnFldWind";
            this.btnFldWind.Size = new System.Drawing.Size(88, 26);
            this.btnFldWind.TabIndex = 3;
            this.btnFldWind.Tag = "5";
            this.btnFldWind.Text = "Edit";
            this.btnFldWind.UseVisualStyleBackColor = true;
            this.btnFldWind.Click += new System.EventHandler(this.btnFldWind_Click);
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(7, 61);
            this.label32.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(153, 23);
            this.label32.TabIndex = 4;
            this.label32.Text = "Wind Shelter:";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFldWind
            // 
            this.cbxFldWind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFldWind.FormattingEnabled = true;
            this.cbxFldWind.Items.AddRange(new object[] {
            "Not Used",
            "From ASCII File",
            "From Binary File"});
            this.cbxFldWind.Location = new System.Drawing.Point(165, 30);
            this.cbxFldWind.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbxFldWind.Name = "cbxFldWind";
            this.cbxFldWind.Size = new System.Drawing.Size(182, 23);
            this.cbxFldWind.TabIndex = 2;
            this.cbxFldWind.SelectedIndexChanged += new System.EventHandler(this.cbxFldWind_SelectedIndexChanged);
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(10, 30);
            this.label33.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(150, 23);
            this.label33.TabIndex = 1;
            this.label33.Text = "Wind Speed:";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(368, 366);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 26);
            this.btnCancel.TabIndex = 101;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(178, 366);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 26);
            this.btnOK.TabIndex = 100;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbxDragOpt
            // 
            this.cbxDragOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDragOpt.FormattingEnabled = true;
            this.cbxDragOpt.Items.AddRange(new object[] {
            "Original ",
            "Original Rel U/V",
            "Hersbach, 2011 (ECMWF)",
            "COARE 3.6",
            "User Defined"});
            this.cbxDragOpt.Location = new System.Drawing.Point(178, 188);
            this.cbxDragOpt.Margin = new System.Windows.Forms.Padding(4);
            this.cbxDragOpt.Name = "cbxDragOpt";
            this.cbxDragOpt.Size = new System.Drawing.Size(182, 23);
            this.cbxDragOpt.TabIndex = 108;
            this.cbxDragOpt.SelectedIndexChanged += new System.EventHandler(this.cbxDragOpt_SelectedIndexChanged);
            // 
            // btnSeriesWeighting
            // 
            this.btnSeriesWeighting.Location = new System.Drawing.Point(368, 12);
            this.btnSeriesWeighting.Margin = new System.Windows.Forms.Padding(4);
            this.btnSeriesWeighting.Name = "btnSeriesWeighting";
            this.btnSeriesWeighting.Size = new System.Drawing.Size(88, 26);
            this.btnSeriesWeighting.TabIndex = 106;
            this.btnSeriesWeighting.Text = "Weighting";
            this.btnSeriesWeighting.UseVisualStyleBackColor = true;
            this.btnSeriesWeighting.Click += new System.EventHandler(this.btnSeriesWeighting_Click);
            // 
            // btnSheltering
            // 
            this.btnSheltering.Location = new System.Drawing.Point(367, 310);
            this.btnSheltering.Margin = new System.Windows.Forms.Padding(4);
            this.btnSheltering.Name = "btnSheltering";
            this.btnSheltering.Size = new System.Drawing.Size(88, 26);
            this.btnSheltering.TabIndex = 102;
            this.btnSheltering.Text = "Sheltering";
            this.btnSheltering.UseVisualStyleBackColor = true;
            this.btnSheltering.Click += new System.EventHandler(this.btnSheltering_Click);
            // 
            // btnEditWindData
            // 
            this.btnEditWindData.Location = new System.Drawing.Point(273, 12);
            this.btnEditWindData.Margin = new System.Windows.Forms.Padding(4);
            this.btnEditWindData.Name = "btnEditWindData";
            this.btnEditWindData.Size = new System.Drawing.Size(88, 26);
            this.btnEditWindData.TabIndex = 105;
            this.btnEditWindData.Text = "Edit";
            this.btnEditWindData.UseVisualStyleBackColor = true;
            this.btnEditWindData.Click += new System.EventHandler(this.btnEditWindData_Click);
            // 
            // txtNWSER
            // 
            this.txtNWSER.BackColor = System.Drawing.SystemColors.Window;
            this.txtNWSER.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtNWSER.Location = new System.Drawing.Point(178, 14);
            this.txtNWSER.Margin = new System.Windows.Forms.Padding(4);
            this.txtNWSER.Name = "txtNWSER";
            this.txtNWSER.ReadOnly = true;
            this.txtNWSER.Size = new System.Drawing.Size(89, 23);
            this.txtNWSER.TabIndex = 104;
            this.txtNWSER.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblDragOpt
            // 
            this.lblDragOpt.Location = new System.Drawing.Point(10, 187);
            this.lblDragOpt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDragOpt.Name = "lblDragOpt";
            this.lblDragOpt.Size = new System.Drawing.Size(165, 23);
            this.lblDragOpt.TabIndex = 107;
            this.lblDragOpt.Text = "Surface Drag:";
            this.lblDragOpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkWindSeries
            // 
            this.chkWindSeries.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkWindSeries.Location = new System.Drawing.Point(10, 14);
            this.chkWindSeries.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.chkWindSeries.Name = "chkWindSeries";
            this.chkWindSeries.Size = new System.Drawing.Size(165, 23);
            this.chkWindSeries.TabIndex = 103;
            this.chkWindSeries.Text = "Use Wind Series:";
            this.chkWindSeries.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkWindSeries.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(11, 157);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(165, 23);
            this.label1.TabIndex = 107;
            this.label1.Text = "Tropical Cyclone:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCyclone
            // 
            this.btnCyclone.Location = new System.Drawing.Point(368, 156);
            this.btnCyclone.Margin = new System.Windows.Forms.Padding(4);
            this.btnCyclone.Name = "btnCyclone";
            this.btnCyclone.Size = new System.Drawing.Size(88, 26);
            this.btnCyclone.TabIndex = 106;
            this.btnCyclone.Text = "Edit";
            this.btnCyclone.UseVisualStyleBackColor = true;
            this.btnCyclone.Click += new System.EventHandler(this.btnCyclone_Click);
            // 
            // cbxCyclone
            // 
            this.cbxCyclone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCyclone.FormattingEnabled = true;
            this.cbxCyclone.Items.AddRange(new object[] {
            "Not used",
            "Holland (1980)",
            "Hubbert et al. (1991)",
            "McConochie et al. (2004)",
            "Willoughby et al. (2006)"});
            this.cbxCyclone.Location = new System.Drawing.Point(178, 158);
            this.cbxCyclone.Margin = new System.Windows.Forms.Padding(4);
            this.cbxCyclone.Name = "cbxCyclone";
            this.cbxCyclone.Size = new System.Drawing.Size(182, 23);
            this.cbxCyclone.TabIndex = 108;
            this.cbxCyclone.SelectedIndexChanged += new System.EventHandler(this.cbxCyclone_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtW1);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txtC2);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.txtC1);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.txtW2);
            this.groupBox1.Location = new System.Drawing.Point(10, 219);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(349, 133);
            this.groupBox1.TabIndex = 111;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "User Defined Wind Drag";
            // 
            // txtW1
            // 
            this.txtW1.Location = new System.Drawing.Point(255, 22);
            this.txtW1.Name = "txtW1";
            this.txtW1.Size = new System.Drawing.Size(88, 23);
            this.txtW1.TabIndex = 2;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(15, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(235, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "Lower Wind Speed (m/s):";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(9, 49);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(240, 23);
            this.label8.TabIndex = 0;
            this.label8.Text = "Upper Wind Speed (m/s):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtC2
            // 
            this.txtC2.Location = new System.Drawing.Point(255, 100);
            this.txtC2.Name = "txtC2";
            this.txtC2.Size = new System.Drawing.Size(88, 23);
            this.txtC2.TabIndex = 2;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(14, 101);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(236, 23);
            this.label10.TabIndex = 0;
            this.label10.Text = "Upper Wind Drag Coefficient:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtC1
            // 
            this.txtC1.Location = new System.Drawing.Point(255, 74);
            this.txtC1.Name = "txtC1";
            this.txtC1.Size = new System.Drawing.Size(88, 23);
            this.txtC1.TabIndex = 2;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(15, 75);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(236, 23);
            this.label9.TabIndex = 0;
            this.label9.Text = "Lower Wind Drag Coefficient:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtW2
            // 
            this.txtW2.Location = new System.Drawing.Point(255, 48);
            this.txtW2.Name = "txtW2";
            this.txtW2.Size = new System.Drawing.Size(88, 23);
            this.txtW2.TabIndex = 2;
            // 
            // btnMore
            // 
            this.btnMore.Location = new System.Drawing.Point(368, 186);
            this.btnMore.Margin = new System.Windows.Forms.Padding(4);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(88, 26);
            this.btnMore.TabIndex = 106;
            this.btnMore.Text = "More...";
            this.btnMore.UseVisualStyleBackColor = true;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // frmHydroWind
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(482, 404);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbxCyclone);
            this.Controls.Add(this.btnMore);
            this.Controls.Add(this.btnCyclone);
            this.Controls.Add(this.cbxDragOpt);
            this.Controls.Add(this.btnSeriesWeighting);
            this.Controls.Add(this.btnSheltering);
            this.Controls.Add(this.btnEditWindData);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtNWSER);
            this.Controls.Add(this.lblDragOpt);
            this.Controls.Add(this.chkWindSeries);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox10);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmHydroWind";
            this.Tag = "243630239";
            this.Text = "Wind Data";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmHydroWind_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frmWind_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmHydroWind_HelpRequested);
            this.groupBox10.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
