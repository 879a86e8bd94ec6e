using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Data.Components;
using EVRALIX.EFDC.Fields;

namespace EVRALIX.EE
{
    public partial class frmGroundwater : frmBase
    {
        #region Protected Delclarations

        /// <summary>
        /// Parent Control
        /// </summary>
        protected System.Windows.Forms.Form m_parent;

        /// <summary>
        /// the EFDC model
        /// </summary>
        private EVRALIX.EFDC.Model m_model;

        /// <summary>
        /// array of groundwater series values per cell
        /// </summary>
        private int[] m_values;

        /// <summary>
        /// single precision array of groundwater factor values per cell
        /// </summary>
        private float[] m_factor;

        /// <summary>
        /// selected groundwater option
        /// </summary>
        private int m_ISGWIT;

        private System.EventHandler OnRefreshData;

        /// <summary>
        /// These are the values captured by BackUpData and written back by RestoreData when the
        /// user cancels.
        /// </summary>
        private int BakISGWIT;
        private int[] BakGWSeries;
        private float[] BakGWFactor;
        private int BakISGWIE;
        private float BakDAGWZ;
        private float BakRNPOR;
        private float BalRIFTRM;
        private int BakISPERC;
        private System.Collections.Generic.List<GWSeepage> BakGWClasses;
        #endregion

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        public frmGroundwater()
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);                                                   // ICON--
        }

        /// <summary>
        /// constructor with arguments
        /// </summary>
        /// <param name="parent">Parent Form</param>
        /// <param name="OnRefreshEventHandler">Event handler (OnRefreshData)</param>
        /// <param name="model">EFDC Model Object</param>
        public frmGroundwater(System.Windows.Forms.Form parent, System.EventHandler OnRefreshEventHandler, EVRALIX.EFDC.Model model) : this()
        {
            m_parent = parent;

            // SetControls must run before the lines below, because they read m_model. A null model
            // returns early and leaves m_model unset.
            SetControls(model);

            OnRefreshData = OnRefreshEventHandler;

            var tvf = m_model.JsonInputData.boundary_conditions;
            // The index matches the file flag: 0 "Not Used", 1 ASCII file, 2 binary file. A change
            // of index also enables or disables the Edit button through
            // cbxFldSeepage_SelectedIndexChanged.
            cbxFldSeepage.SelectedIndex = tvf.TwoDBoundaries.TimeVaryingFields.Groundwater;
        }
        #endregion

        #region Control Events
        /// <summary>
        /// Sets the controls from the model
        /// </summary>
        /// <param name="model">EFDC Model Class</param>
        /// <remarks>Sets the seepage button availability</remarks>
        public void SetControls(EVRALIX.EFDC.Model model)
        {
            if (model == null)
                return;

            m_model = model;

            EVRALIX.Data.InputDataModels.BoundaryConditions.TwoDBoundaries twoDBoundaries = m_model.JsonInputData.boundary_conditions.TwoDBoundaries;

            int LC = m_model.Grid.LC;

            cbxOptions.SelectedIndex = twoDBoundaries.Groundwater.Option;
            m_ISGWIT = twoDBoundaries.Groundwater.Option;

            // Option indices follow cbxOptions: 0 Disable, 1 Soil Wetting/Drying, 2 Groundwater
            // Interaction, 3 Zoned Constant Seepage. Seepage classes apply only to 3, overlays to
            // 2 and 3, and constants to 1 and 3.
            btnSeepage.Enabled = twoDBoundaries.Groundwater.Option == 3;
            btnOverlay.Enabled = twoDBoundaries.Groundwater.Option >= 2;
            btnPolygon.Enabled = twoDBoundaries.Groundwater.Option >= 2;
            btnConst.Enabled = twoDBoundaries.Groundwater.Option == 3 || twoDBoundaries.Groundwater.Option == 1;


            // The per-cell arrays are working copies, so the module is untouched until OK. If the
            // stored length differs from the grid cell count LC, a fresh array of LC elements is
            // used instead. In that array every cell's series and factor is 0.
            m_values = (int[])m_model.GroundwaterModule.GWSeries.DeepClone();
            if (m_values.Length != LC)
                m_values = new int[LC];

            m_factor = (float[])m_model.GroundwaterModule.GWFactor.DeepClone();
            if (m_factor.Length != LC)
                m_factor = new float[LC];

            // The backup is taken each time the controls are set. Cancel therefore restores the
            // state as of the last SetControls call.
            BackUpData();
        }

        /// <summary>
        /// OK Button Click event handler
        /// </summary>
        /// <param name="sender">Object that Generates the Event</param>
        /// <param name="e">System Event Arguments</param>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            EVRALIX.Data.InputDataModels.BoundaryConditions.TwoDBoundaries twoDBoundaries = m_model.JsonInputData.boundary_conditions.TwoDBoundaries;

            twoDBoundaries.Groundwater.Option = cbxOptions.SelectedIndex;
            twoDBoundaries.TimeVaryingFields.Groundwater = cbxFldSeepage.SelectedIndex;

            if (twoDBoundaries.Groundwater.Option > 1)
            {
                // The arrays are handed to the module by reference, and only for options 2 and 3.
                // With options 0 or 1 the module keeps its existing series and factors.
                m_model.GroundwaterModule.GWSeries = m_values;
                m_model.GroundwaterModule.GWFactor = m_factor;
            }

            // This runs after the option has been written, so it works from the newly chosen
            // option.
            m_model.Parameters.ActivateQuantities();

            // The refresh callback gets null event arguments, so it must not rely on them.
            if (OnRefreshData != null)
                OnRefreshData(sender, null);           
        }

        /// <summary>
        /// Overlay Button Click event handler
        /// </summary>
        /// <param name="sender">Object that Generates the Event</param>
        /// <param name="e">System Event Arguments</param>
        private void btnOverlay_Click(object sender, System.EventArgs e)
        {
            EVRALIX.Data.InputDataModels.BoundaryConditions.TwoDBoundaries twoDBoundaries = m_model.JsonInputData.boundary_conditions.TwoDBoundaries;

            int bakOption = twoDBoundaries.Groundwater.Option;
            m_ISGWIT = cbxOptions.SelectedIndex;
            twoDBoundaries.Groundwater.Option = cbxOptions.SelectedIndex;

            frmInterpGW_VEG frm = new frmInterpGW_VEG(m_model.Grid, m_values, m_model, -1, true, m_factor);
            frm.Text = $"{Constants.InterpolationFormTitle}: {"Groundwater "}";
            Utilities.SetControlCenter(this, frm);

            // Results are kept only when the dialog returns OK and the chosen option is 2 or 3.
            // They are cloned so this form's arrays do not share storage with the dialog's.
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK && m_ISGWIT > 1)
            {
                m_values = (int[])frm.Results.DeepClone();
                m_factor = (float[])frm.Factor.DeepClone();
            }

            // The model option is set to the combo selection only while the interpolation dialog
            // is open. It is put back here, so the stored option changes only through OK (or is
            // reset by Cancel).
            twoDBoundaries.Groundwater.Option = bakOption;

        }

        /// <summary>
        /// cbxOptions_SelectedIndexChanged event handler
        /// </summary>
        /// <param name="sender">Object that Generates the Event</param>
        /// <param name="e">System Event Arguments</param>
        private void cbxOptions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            m_ISGWIT = cbxOptions.SelectedIndex;
            // These rules must stay the same as those in SetControls. Otherwise the button states
            // depend on whether the index was changed by code or by the user.
            btnSeepage.Enabled = m_ISGWIT ==3;
            btnOverlay.Enabled = m_ISGWIT > 1;
            btnPolygon.Enabled = m_ISGWIT > 1;
            btnConst.Enabled = m_ISGWIT == 3 || m_ISGWIT == 1;
        }

        /// <summary>
        /// Const ICs button click event handler
        /// </summary>
        /// <param name="sender">Object that Generates the Event</param>
        /// <param name="e">System Event Arguments</param>
        /// <remarks> Modifies the variables ISGWIE, DAGWZ, RNPOR, and RIFTRM</remarks>
        private void btnConst_Click(object sender, System.EventArgs e)
        {
            // Option 3 has a single prompt and option 1 has four. The button is enabled only for
            // these two options, so no other case reaches this code.
            GenOpts.nOpts = 1;

            if (m_ISGWIT == 1)
            {
                GenOpts.Caption = "Specify Groundwater Interaction";
                GenOpts.nOpts = 4; 
            }
            else if ( m_ISGWIT == 3)
            {
                GenOpts.Caption = "Specify Groundwater Options";                          
            }            

            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            if (m_ISGWIT == 1)
            {                
                GenOpts.Prompt[0] = "GroundWater Elevation (ISGWIE):";                
                GenOpts.Def[0] = m_model.GroundwaterModule.ISGWIE.ToString();

                GenOpts.Prompt[1] = "Depth Active Groundwater (m):";
                GenOpts.Prompt[2] = "Effective Porosity:";
                GenOpts.Prompt[3] = "Maximum Infilt Rate (m/s):";                

                GenOpts.Def[1] = m_model.GroundwaterModule.DAGWZ.ToString();
                GenOpts.Def[2] = m_model.GroundwaterModule.RNPOR.ToString();
                GenOpts.Def[3] = m_model.GroundwaterModule.RIFTRM.ToString();                
            }
            else if ( m_ISGWIT == 3)
            {               
                GenOpts.Prompt[0] = "Use Percolate or Eliminate Excess Water in Dry Cells:";
                GenOpts.Def[0] = m_model.HydroModule.ControlData.WettingDrying.Percolation.ToString();
            }

            frmOptionView frm = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, frm);

            // On OK the edited strings are read back from GenOpts.Def and written straight into
            // the model. Only RestoreData undoes them if the user later cancels.
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                if (m_ISGWIT == 1)
                {
                    m_model.GroundwaterModule.ISGWIE = Parse.ParseInt(GenOpts.Def[0], m_model.GroundwaterModule.ISGWIE, "");              
                    m_model.GroundwaterModule.DAGWZ = Parse.ParseFltSafe(GenOpts.Def[1], m_model.GroundwaterModule.DAGWZ, "");
                    m_model.GroundwaterModule.RNPOR = Parse.ParseFltSafe(GenOpts.Def[2], m_model.GroundwaterModule.RNPOR, "");               
                    m_model.GroundwaterModule.RIFTRM = Parse.ParseFltSafe(GenOpts.Def[3], m_model.GroundwaterModule.RIFTRM, "");
                    // Porosity is never stored as exactly zero. A zero entered here is replaced
                    // with 1E-12 after parsing, so later code always sees a positive value.
                    if (m_model.GroundwaterModule.RNPOR == 0.0f) { m_model.GroundwaterModule.RNPOR = 1E-12f; }
                }
                else if (m_ISGWIT == 3)
                {
                    m_model.HydroModule.ControlData.WettingDrying.Percolation = Parse.ParseInt(GenOpts.Def[0], m_model.HydroModule.ControlData.WettingDrying.Percolation, "");
                }
            }            
        }

        /// <summary>
        /// btnSeepage Button Click event handler
        /// </summary>
        /// <param name="sender">Object that Generates the Event</param>
        /// <param name="e">System Event Arguments</param>
        /// <remarks> opens the GWClasses form and stores the edited seepage classes </remarks>
        private void btnSeepage_Click(object sender, System.EventArgs e)
        {
            frmInput_GWClass frm = new frmInput_GWClass(m_model);
            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_model.GroundwaterModule.Classes = frm.GWClasses;
            }
        }

        /// <summary>
        /// Backup the groundwater module variables
        /// </summary>
        /// <remarks>Called when the controls are set, for restoring on Cancel</remarks>
        private void BackUpData()
        {
            EVRALIX.EFDC.GroundwaterModule grwModule = m_model.GroundwaterModule;
            EVRALIX.Data.InputDataModels.BoundaryConditions.TwoDBoundaries twoDBoundaries = m_model.JsonInputData.boundary_conditions.TwoDBoundaries;

            BakISGWIT = twoDBoundaries.Groundwater.Option;
            BakGWSeries = (int[])grwModule.GWSeries.DeepClone();
            BakGWFactor = (float[])grwModule.GWFactor.DeepClone();
            BakISGWIE = grwModule.ISGWIE;
            BakDAGWZ = grwModule.DAGWZ;
            BakRNPOR = grwModule.RNPOR;
            BalRIFTRM = grwModule.RIFTRM;
            BakGWClasses = grwModule.Classes?.DeepClone();

            BakISPERC = m_model.HydroModule.ControlData.WettingDrying.Percolation;
        }

        /// <summary>
        /// Restore the groundwater module variables
        /// </summary>
        /// <remarks>Presumes to call on Cancel button clicked</remarks>
        private void RestoreData()
        {
            EVRALIX.EFDC.GroundwaterModule grwModule = m_model.GroundwaterModule;

            m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option = BakISGWIT;
            grwModule.GWSeries = BakGWSeries;
            grwModule.GWFactor = BakGWFactor;
            grwModule.ISGWIE = BakISGWIE;
            grwModule.DAGWZ = BakDAGWZ;
            grwModule.RNPOR = BakRNPOR;
            grwModule.RIFTRM = BalRIFTRM;
            grwModule.Classes = BakGWClasses;

            m_model.HydroModule.ControlData.WettingDrying.Percolation = BakISPERC;      
        }

        /// <summary>
        /// Cancel button event handler
        /// </summary>
        /// <param name="sender">Object that Generates the Event</param>
        /// <param name="e">System Event Arguments</param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Edits made by the sub-dialogs are applied directly to the model. Restoring from the
            // backup taken in SetControls is what makes Cancel discard the values that were backed
            // up.
            RestoreData();            
        }

        /// <summary>
        /// Closing by the title-bar button cancels too, so the sub-dialogs' edits are undone.
        /// </summary>
        private void frmGroundwater_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                RestoreData();
        }

        /// <summary>
        /// Handle the help Button Event
        /// </summary>
        /// <param name="sender">Object that Generates the Event</param>
        /// <param name="e">system event handler argumetns</param>
        private void frmGroundwater_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);                                           
        }

        /// <summary>
        /// handle the Help requested event
        /// </summary>
        /// <param name="sender">Object that Generates the Event</param>
        /// <param name="hlpevent">help event arguments</param>
        private void frmGroundwater_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CommonLib.ShowHelp(this);

            // Set this property to true to indicate that you handled this event.
            hlpevent.Handled = true;
        }
        #endregion

        private void btnFldSeepage_Click(object sender, System.EventArgs e)
        {

            FieldDataType field_type = FieldDataType.Groundwater;

            var tvf = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;

            // An existing seepage field is reused. Otherwise a new one is built from the current
            // time-varying groundwater flag, and it is attached to the model only on OK.
            var Fld = m_model.Seepage ?? new EfdcField(m_model, field_type, tvf.Groundwater, "");

            Fld.Type = field_type;
            // The field takes the combo's choice, which reaches the JSON input only on OK.
            Fld.FileFlag = cbxFldSeepage.SelectedIndex;

            var frm = new frmDataField(this, m_model, Fld, field_type);

            Utilities.SetControlCenter(this, frm);   // Set Center

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_model.Seepage = Fld;

                // The combo is set to the field's file flag so that it and the Edit button match
                // what the field dialog chose.
                cbxFldSeepage.SelectedIndex = Fld.FileFlag;
            }
        }

        private void cbxFldSeepage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Editing is possible only when a file source is selected, not for index 0 "Not Used".
            btnFldSeepage.Enabled = cbxFldSeepage.SelectedIndex > 0;
        }
    }
}
