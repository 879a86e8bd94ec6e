/*
 * A dialog for editing a Model's groundwater settings. The constructor passes the model to
 * SetControls, which loads the option combo and deep-clones the per-cell GWSeries and GWFactor
 * arrays into working copies. It then snapshots the model's current values into the Bak fields.
 * The overlay editor changes only the working copies, and OK writes them back. The constants,
 * seepage-class and seepage-field dialogs write straight into the model, so Cancel and any non-OK
 * close call RestoreData to put back the snapshot.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE_General;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Fields;


namespace EVRALIX.EE
{
	public partial class frmGroundwater : frmBase
	{
		protected Form m_parent;
		
		/// <summary>
		/// Assigned only by SetControls; every handler reads it, so it must be set before any
		/// button is used.
		/// </summary>
		Model m_model;
		/// <summary>
		/// Working copies of the per-cell series indices and factors, each sized to Grid.LC. The
		/// model receives them only on OK.
		/// </summary>
		int[] m_values;
		float[] m_factor;
		/// <summary>
		/// Tracks the option combo's selection: 0 Disable, 1 Soil Wetting/Drying, 2 Groundwater
		/// Interaction, 3 Zoned Constant Seepage.
		/// </summary>
		int m_ISGWIT;
		
		EventHandler OnRefreshData;

		/// <summary>
		/// Snapshot taken by BackUpData and written back by RestoreData; it covers only the fields
		/// listed here.
		/// </summary>
		int BakISGWIT;
		int[] BakGWSeries;
		float[] BakGWFactor;

		int BakISGWIE;
		float BakDAGWZ;
		float BakRNPOR;
		float BalRIFTRM;

		int BakISPERC;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnOverlay;
		private System.Windows.Forms.Button btnConst;
		private System.Windows.Forms.Button btnSeepage;
		private System.Windows.Forms.Button btnPolygon;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cbxOptions;
		private System.Windows.Forms.GroupBox groupBox11;
		private System.Windows.Forms.Button btnFldSeepage;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.ComboBox cbxFldSeepage;
		public frmGroundwater()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
		}

		public frmGroundwater(Form parent, EventHandler OnRefreshEventHandler, Model model) : this()
		{
			m_parent = parent;
			SetControls(model);

			OnRefreshData = OnRefreshEventHandler;

            // Relies on SetControls having assigned m_model. Setting the index also fires
            // cbxFldSeepage_SelectedIndexChanged, which enables Edit for any flag above 0.
            cbxFldSeepage.SelectedIndex = m_model.SeepageFlag;
        }

		#region Public Methods

		public void SetControls(Model model)
		{
			if (model == null) { return; }
			
			m_model = model;
			int nLC = m_model.Grid.LC, nKC = m_model.Grid.KC;
            // Setting SelectedIndex fires cbxOptions_SelectedIndexChanged, which applies the same
            // enabling rules as the lines below.
            cbxOptions.SelectedIndex = m_model.ISGWIT; m_ISGWIT = m_model.ISGWIT;

            btnSeepage.Enabled = m_model.ISGWIT == 3;
            btnOverlay.Enabled = m_model.ISGWIT >= 2;
            btnPolygon.Enabled = m_model.ISGWIT >= 2;
            btnConst.Enabled = (m_model.ISGWIT == 3 || m_model.ISGWIT == 1);

			m_values = (int[])m_model.GroundwaterModule.GWSeries.DeepClone();
			// A stored array of the wrong length is replaced by zeros. For example, with LC = 100
			// and a stored length of 0, m_values becomes new int[100].
			if (m_values.Length != (nLC)) { m_values = new int[nLC]; }
			m_factor = (float[])m_model.GroundwaterModule.GWFactor.DeepClone();
			if (m_factor.Length != (nLC)) { m_factor = new float[nLC]; }

			// Runs after m_model is assigned and takes its values from the model, not from the
			// working copies.
			BackUpData();
		}
        /// <summary>
        /// The designer gives this button DialogResult.OK, so the form closes without FormClosing
        /// restoring the backup.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {

            m_model.ISGWIT = cbxOptions.SelectedIndex;

            // For options 0 and 1 the model's arrays are left as they were. Otherwise the working
            // arrays are handed over by reference.
            if (m_model.ISGWIT > 1)
            {
                m_model.GroundwaterModule.GWSeries = m_values;
                m_model.GroundwaterModule.GWFactor = m_factor;
            }

            m_model.Parameters.ActivateQuantities();
            // The callback receives null EventArgs.
            if (OnRefreshData != null) { OnRefreshData(sender, null); }
        }
		
		private void btnOverlay_Click(object sender, System.EventArgs e)
		{
            // The interpolation form is built from the model, so the model's option is set to the
            // combo selection while it is open and put back afterwards. Results are kept only
            // when the selected option is above 1.
            int prevISGWIT = m_model.ISGWIT;
            m_model.ISGWIT = cbxOptions.SelectedIndex;
            frmInterpGW_VEG ifrm = new frmInterpGW_VEG(m_model.Grid, m_values, m_model, -1, true, m_factor);
            ifrm.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "Groundwater ");

            Utilities.SetControlCenter(this, ifrm);
            if (ifrm.ShowDialog(this) == (DialogResult.OK))
            {
                if (m_ISGWIT > 1)
                {
                    // The results are cloned so the working arrays do not share storage with the
                    // interpolation form.
                    m_values = (int[])ifrm.Results.DeepClone();
                    m_factor = (float[])ifrm.Factor.DeepClone();
                }
            }
            m_model.ISGWIT = prevISGWIT;
        }
        private void cbxOptions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            m_ISGWIT = cbxOptions.SelectedIndex;

            btnSeepage.Enabled = m_ISGWIT == 3;
            // For an int, > 1 is the same test as the >= 2 used in SetControls.
            btnOverlay.Enabled = m_ISGWIT > 1;
            btnPolygon.Enabled = m_ISGWIT > 1;
            btnConst.Enabled = (m_ISGWIT == 3 || m_ISGWIT == 1);

        }
		/// <summary>
		/// Communicates with frmOptionView only through the static GenOpts fields. nOpts is set
		/// first (4 for option 1, 1 for option 3), the three arrays are sized from it, Def is
		/// filled with current values as text, and the dialog edits Def in place.
		/// </summary>
		private void btnConst_Click(object sender, System.EventArgs e)
		{
            GenOpts.nOpts = 1;
            if (m_ISGWIT == 1)
            {
                GenOpts.Caption = "Specify Groundwater Interaction";
                GenOpts.nOpts = 4;
            }
            else if (m_ISGWIT == 3)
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
            else if (m_ISGWIT == 3)
            {
                GenOpts.Prompt[0] = "Use Percolate or Eliminate Excess Water in Dry Cells:";
                GenOpts.Def[0] = m_model.ISPERC.ToString();
            }
            frmOptionView a = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, a);
            if (a.ShowDialog(this) == (DialogResult.OK))
            {
                if (m_ISGWIT == 1)
                {
                    // Each parse falls back to the model's current value, so text that fails to
                    // parse leaves that setting unchanged.
                    m_model.GroundwaterModule.ISGWIE = Utilities.ParseInt(GenOpts.Def[0], m_model.GroundwaterModule.ISGWIE);
                    m_model.GroundwaterModule.DAGWZ = Utilities.ParseFltSafe(GenOpts.Def[1], m_model.GroundwaterModule.DAGWZ);
                    m_model.GroundwaterModule.RNPOR = Utilities.ParseFltSafe(GenOpts.Def[2], m_model.GroundwaterModule.RNPOR);
                    m_model.GroundwaterModule.RIFTRM = Utilities.ParseFltSafe(GenOpts.Def[3], m_model.GroundwaterModule.RIFTRM);
                    // A porosity of exactly 0 is stored as 1e-12 instead. These writes reach the
                    // model immediately, which is why Cancel restores the snapshot.
                    if (m_model.GroundwaterModule.RNPOR == 0) { m_model.GroundwaterModule.RNPOR = 1e-12F; return; }
                }
                else if (m_ISGWIT == 3)
                {
                    m_model.ISPERC = Utilities.ParseInt(GenOpts.Def[0], m_model.ISPERC);
                }
            }
		}
        private void btnSeepage_Click(object sender, EventArgs e)
        {
            frmInput_GWClass ifrm = new frmInput_GWClass(m_model);
            Utilities.SetControlCenter(this, ifrm);
            if (ifrm.ShowDialog(this) == (DialogResult.OK))
            {
                // Classes is not among the backed-up fields, so a later Cancel does not undo this
                // assignment.
                m_model.GroundwaterModule.Classes = ifrm.GWClasses;
            }
        }
        
        private void BackUpData()
		{
            var gwModule = m_model.GroundwaterModule;
			BakISGWIT = m_model.ISGWIT;
			// The arrays are deep-cloned so that later changes to the model's arrays leave the
			// snapshot unchanged.
			BakGWSeries = (int[])gwModule.GWSeries.DeepClone();
            BakGWFactor = (float[])gwModule.GWFactor.DeepClone();

			BakISGWIE = gwModule.ISGWIE;
			BakDAGWZ = gwModule.DAGWZ;
            BakRNPOR = gwModule.RNPOR;
            BalRIFTRM = gwModule.RIFTRM;

			BakISPERC = m_model.ISPERC;
		}

		private void RestoreData()
		{
            var gwModule = m_model.GroundwaterModule;
			m_model.ISGWIT = BakISGWIT;
			gwModule.GWSeries = BakGWSeries;
			gwModule.GWFactor = BakGWFactor;
			gwModule.ISGWIE = BakISGWIE;
			gwModule.DAGWZ = BakDAGWZ;
			gwModule.RNPOR = BakRNPOR;
			gwModule.RIFTRM = BalRIFTRM;
			m_model.ISPERC = BakISPERC;
		}

		#endregion

		/// <summary>
		/// Cancel carries DialogResult.Cancel, so FormClosing calls RestoreData a second time.
		/// Repeating it gives the same result.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			RestoreData();
		}

		private void frmGroundwater_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing by the title-bar button cancels too, so the constants dialog's edits are undone.
			if (DialogResult != DialogResult.OK)
				RestoreData();
		}

		private void frmGroundwater_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			CommonLib.ShowHelp(this);
		}

		private void frmGroundwater_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Control ctrl = (Control)sender;
			CommonLib.ShowHelp(this);
			// Marking the event handled keeps the help request from passing on to parent controls.
			hlpevent.Handled = true;
		}
        private void btnFldSeepage_Click(object sender, EventArgs e)
        {
            FieldDataType type = FieldDataType.GROUND_WATER_SEEPAGE;
            // Uses the model's existing seepage field, or builds one from SeepageFlag when none
            // exists. The type is set explicitly in either case.
            EfdcField field = m_model.Seepage ?? new EfdcField(m_model, type, m_model.SeepageFlag);

            field.Type = type;
            frmDataField ifrm = new frmDataField(this, m_model, field, type);
            Utilities.SetControlCenter(this, ifrm);
            if (ifrm.ShowDialog(this) == (DialogResult.OK))
            {
                m_model.Seepage = field;
                // Syncing the combo to the field's file flag also updates the Edit button through
                // the combo's change handler.
                cbxFldSeepage.SelectedIndex = field.FileFlag;
            }
        }

        private void cbxFldSeepage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is "Not Used", so Edit is enabled only for the ASCII or binary file choices.
            btnFldSeepage.Enabled = cbxFldSeepage.SelectedIndex > 0;
        }
    }
}
