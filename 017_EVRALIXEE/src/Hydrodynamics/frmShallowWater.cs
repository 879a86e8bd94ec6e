/*
 * Edits the wetting and drying settings in a model's hydrodynamic control data. The constructor
 * reads the stored option into isDry and enables the depth fields and reset check box to match it.
 * Load then selects the combo entry from isDry and fills the text boxes from the stored values.
 * Changing the combo rewrites isDry and the enabled states, and OK parses the text boxes back into
 * the model before deriving Option, ResetFaces and HOFF. isDry is the state that the constructor,
 * the combo handler and OK all share.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Extensions;

namespace EVRALIX.EE.Hydrodynamics
{
    public partial class frmShallowWater : frmBase
    {
        #region Variables

        protected Model m_model;

        /// <summary>
        /// Holds the wet/dry option code: 0 for off, or 11 or 99 for the two wetting modes the
        /// combo can choose.
        /// </summary>
        private int _isDry;
        public int isDry
        {
            get => _isDry;
            set => _isDry = value;
        }

        private bool _isTwoTime;
        public bool isTwoTime
        {
            get => _isTwoTime;
            set => _isTwoTime = value;
        }

        #endregion

        #region Constructors

        public frmShallowWater(Model model)
        {
            m_model = model;
            // True only when the solution method option is 1.
            isTwoTime = model.HydroModule.ControlData.SolutionMethod.Option == 1;

            // Any negative stored option is read as its magnitude. OK writes back the non-negative
            // value, but a GVC model whose option is left at that magnitude keeps its stored sign.
            isDry = Math.Abs(m_model.HydroModule.ControlData.WettingDrying.Option);

            InitializeComponent();

            // Starts disabled and is enabled only when wetting/drying is on; its checked state
            // shows whether ResetFaces is non-zero.
            this.chkResetFlag.Enabled = false;
            if (m_model.HydroModule.ControlData.WettingDrying.ResetFaces != 0)
                this.chkResetFlag.Checked = true;

            if (isDry == 0)
            {
                this.txtHDRY.Enabled = false;
                this.txtNDRYSTP.Enabled = false;
                this.txtHDRYMove.Enabled = false;
            }
            else
            {
                this.txtHDRY.Enabled = true;
                this.txtNDRYSTP.Enabled = true;
                this.txtHDRYMove.Enabled = true;
                this.chkResetFlag.Enabled = true;
            }

            Icons.ApplyDialogIcon(this);
        }

        #endregion

        #region Events


        private void btnOK_Click(object sender, EventArgs e)
        {
            m_model.HydroModule.ControlData.WettingDrying.DryDepth = this.txtHDRY.Text.ParseTo(0.0f);
            m_model.HydroModule.ControlData.WettingDrying.WetDepth = this.txtHWET.Text.ParseTo(0.0f);
            m_model.HydroModule.ControlData.WettingDrying.MoveDepth = this.txtHDRYMove.Text.ParseTo(0.0f);
            m_model.HydroModule.ControlData.WettingDrying.QdWasteCount = this.txtNDRYSTP.Text.ParseTo(0);

            // ResetFaces is rewritten only while wetting/drying is on; when isDry is 0, the stored
            // flag is left as it was.
            if (isDry > 0)
            {
                this.m_model.HydroModule.ControlData.WettingDrying.ResetFaces = 0;
                if (this.chkResetFlag.Checked == true)
                    this.m_model.HydroModule.ControlData.WettingDrying.ResetFaces = 1;
            }

            // Example: a GVC model storing -11 with isDry 11 keeps -11. A non-GVC model, or a GVC
            // model where isDry no longer matches that magnitude, gets isDry itself, such as 99.
            m_model.HydroModule.ControlData.WettingDrying.Option = m_model.IsEFDC_GVC && isDry == Math.Abs(m_model.HydroModule.ControlData.WettingDrying.Option)
                ? m_model.HydroModule.ControlData.WettingDrying.Option : isDry;

            // Reads the Option written just above, so HOFF becomes the dry depth while
            // wetting/drying is on and 0 otherwise.
            m_model.HOFF = m_model.HydroModule.ControlData.WettingDrying.Option != 0 ?
                m_model.HydroModule.ControlData.WettingDrying.DryDepth : 0.0f;
        }

        private void frmShallowWater_Load(object sender, EventArgs e)
        {
            // Runs before the text boxes are filled. Setting SelectedIndex raises
            // SelectedIndexChanged, so isDry and the enabled states are rewritten here. A stored
            // magnitude other than 11 or 99 selects index 0 and becomes 0.
            LoadOptions();

            this.txtHDRY.Text = m_model.HydroModule.ControlData.WettingDrying.DryDepth.ToString();
            this.txtHWET.Text = m_model.HydroModule.ControlData.WettingDrying.WetDepth.ToString();
            this.txtNDRYSTP.Text = m_model.HydroModule.ControlData.WettingDrying.QdWasteCount.ToString();
            this.txtHDRYMove.Text = m_model.HydroModule.ControlData.WettingDrying.MoveDepth.ToString();
        }

        #endregion

        #region Functions

        void LoadOptions()
        {
            // Maps option codes to combo entries: 11 selects entry 1 and 99 selects entry 2; every
            // other code selects entry 0.
            switch (isDry)
            {
                case 11:
                    this.cbxWetDryOptions.SelectedIndex = 1;
                    break;
                case 99:
                    this.cbxWetDryOptions.SelectedIndex = 2;
                    break;
                default:
                    this.cbxWetDryOptions.SelectedIndex = 0;
                    break;
            }

            tooltip1.SetToolTip(this.cbxWetDryOptions, "Wet/Dry options for EFDC+ always use cell masking");
            tooltip1.SetToolTip(this.txtNDRYSTP, "If > 0 and BELV > surrounding cells, then number of iterations before cell is set to dry");
        }

        private void cbxWetDryOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Disabled first, so that only the two wetting choices turn it back on.
            this.chkResetFlag.Enabled = false;
            switch (this.cbxWetDryOptions.SelectedIndex)
            {
                case 0:
                    isDry = 0;
                    this.txtHDRY.Enabled = false;
                    this.txtNDRYSTP.Enabled = false;
                    this.txtHDRYMove.Enabled = false;
                    break;
                case 1:
                    isDry = 11;
                    this.txtHDRY.Enabled = true;
                    this.txtNDRYSTP.Enabled = true;
                    this.txtHDRYMove.Enabled = true;
                    this.chkResetFlag.Enabled = true;
                    break;
                case 2:
                    isDry = 99;
                    this.txtHDRY.Enabled = true;
                    this.txtNDRYSTP.Enabled = true;
                    this.txtHDRYMove.Enabled = true;
                    this.chkResetFlag.Enabled = true;
                    break;
                default:
                    isDry = 0;
                    this.txtHDRY.Enabled = false;
                    this.txtNDRYSTP.Enabled = false;
                    this.txtHDRYMove.Enabled = false;
                    break;
            }
        }

        void frmShallowWater_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmShallowWater_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marks the request as handled, so it is not passed on after the help is shown.
            hlpevent.Handled = true;
        }

        private void txtNDRYSTP_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets only digits and control keys such as backspace through, so a minus sign or
            // decimal point cannot be typed into the step count.
            if (!char.IsControl(e.KeyChar)
                && !char.IsDigit(e.KeyChar)
                )
            {
                e.Handled = true;
            }
        }

        #endregion
    }
}
