/*
 * Edits the vertical turbulence settings of a model's hydrodynamic module in a modal dialog. Load
 * calls SetControls, which checks one module radio button based on KC, IGOTM and AVCON. Each radio
 * handler shows its own group and fills it from m_hyd; the GOTM path also runs the closure-preset
 * handler, which can replace m_hyd.GOTM. OK runs GetControls, which writes text boxes and combos
 * back into m_hyd and applies any per-cell roughness. Several parameter buttons fill the shared
 * GenOpts table, show an option view, and on OK parse the edited strings straight into m_hyd.GOTM,
 * separately from the main OK.
 */
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EE_General;

namespace EVRALIX.EE
{
    public partial class frmHydroVerticalTurb : frmBase
    {
        /// <summary>
        /// The model being edited; its grid supplies the layer count KC, the cell count LC and the
        /// cells that receive roughness values.
        /// </summary>
        private EVRALIX.EFDC.Model m_model;
        private int nHMDCells;
        /// <summary>
        /// Cached m_model.HydroModule; every read and write of turbulence settings in this form
        /// goes through this reference.
        /// </summary>
        private HydrodynamicModule m_hyd;
        /// <summary>
        /// Outcome of the last ValidateData call: set to true at its start and cleared when any
        /// checked value parses to zero.
        /// </summary>
        private bool m_dataValidated = false;
        /// <summary>
        /// Extra width added to grpOptions.Width when SetControls sizes the form.
        /// </summary>
        private int top = 50;
        /// <summary>
        /// Per-cell roughness returned by the advanced GOTM dialog. It stays null until that dialog
        /// closes with OK, and GetControls is the only place that copies it to the grid cells.
        /// </summary>
        private float[] Bot_Roughness;
        // Constructor

        public frmHydroVerticalTurb()
        {
            // Without a model, m_model and m_hyd stay null; Load then passes null to SetControls,
            // which returns at once, so the controls keep their designer defaults.
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the designer controls exist before the model
        /// and its hydrodynamic module are stored.
        /// </summary>
        public frmHydroVerticalTurb(EVRALIX.EFDC.Model model) : this()
        {
            m_model = model;
            m_hyd = m_model.HydroModule;
        }

        /// <summary>
        /// Only the argument is null-checked; the body reads m_model and m_hyd, so the form must
        /// have been built with the model constructor.
        /// </summary>
        public void SetControls(EVRALIX.EFDC.Model model)
        {
            if (model == null)
            {
                return;
            }

            // The GOTM panel starts hidden and only the rbnGeneral handler shows it; grpVertical
            // is aligned on the constant group's left edge.
            pnlGeneralOcean.Visible = false;
            grpVertical.Left = grpConstVertical.Left;
            // Turbulence options need more than one vertical layer; a KC of 1 forces the
            // depth-integrated choice.
            if (m_model.Grid.KC > 1)
            {
                // IGOTM takes precedence over AVCON, so a stored GOTM closure selects the GOTM
                // view even when AVCON is 0 or 1. When IGOTM is 0 or less and AVCON is neither 0
                // nor 1, no module radio button gets checked.
                if (m_hyd.IGOTM > 0)
                {
                    // Checking a radio button fires its CheckedChanged handler, which lays out and
                    // fills the matching group.
                    rbnGeneral.Checked = true;
                }
                else if (m_hyd.AVCON == 0.0d)
                {
                    rbnConstant.Checked = true;
                }
                else if (m_hyd.AVCON == 1.0d)
                {
                    rbnEFDC_Org.Checked = true;
                }
                // Runs after the radio handler, because the closure-preset handler may have
                // overwritten the TKE and length-scale combos. With customization on, this reloads
                // them from m_hyd.GOTM and repositions lblAVBO.
                chkCustomMod_CheckedChanged(null, null);
            }
            else
            {
                // Moves the KC note up to where the constant group would sit.
                lblNoteKC.Top = grpConstVertical.Top;
                rbnDisable.Checked = true;
                pnlGeneralOcean.Visible = false;
            }

            // With a single layer only Disable can be chosen; with several layers only the other
            // three can.
            lblNoteKC.Visible = m_model.Grid.KC <= 1;
            rbnDisable.Enabled = m_model.Grid.KC <= 1;
            rbnConstant.Enabled = m_model.Grid.KC > 1;
            rbnEFDC_Org.Enabled = m_model.Grid.KC > 1;
            rbnGeneral.Enabled = m_model.Grid.KC > 1;
            // Fires cbxCoefficient_SelectedIndexChanged, which shows the MapAVO average, or 0 when
            // no map exists.
            cbxCoefficient.SelectedIndex = 0;
            // Called directly so the max text boxes match the checkbox even when its checked state
            // never changes and its handler never fires.
            chkISAVBMN_CheckedChanged(null, null);
            
            // grpOptions is 707 wide, so the form becomes 757 wide. The designer's 1455-wide
            // client keeps pnlGeneralOcean at x 728, which lies outside this width until
            // rbnGeneral's handler moves it left.
            this.Width = grpOptions.Width + top;
        }

        /// <summary>
        /// Writes the dialog back into m_hyd; btnOK calls it before the form closes. Only the
        /// branch for the checked module runs, but CUSTOM, IGOTM and the roughness copy are handled
        /// whichever module is chosen.
        /// </summary>
        public void GetControls()
        {
            if (rbnConstant.Checked == true)
            {
                GetControlConstant();
            }

            if (rbnEFDC_Org.Checked == true)
            {
                // double.TryParse stores 0 when the text is not a number, so a bad entry becomes 0
                // instead of keeping the old value.
                double.TryParse(txtEFDCAVO.Text, out m_hyd.AVO);
                double.TryParse(txtEFDCABO.Text, out m_hyd.ABO);
                // The sign of AVO carries the spatial flag. For example, text 1.0 with Spatially
                // Vary checked is stored as -1.0, and rbnEFDC_Org_CheckedChanged turns it back
                // into 1.0 and a checked box.
                if (chkSpatial.Checked)
                {
                    m_hyd.AVO = -1.0*Math.Abs(m_hyd.AVO);
                }
                else
                {
                    m_hyd.AVO = Math.Abs(m_hyd.AVO);
                }
                // ISFAVB is the filter combo's index: 0 for no filter, 1 for the average of the
                // last two steps, 2 for the square root of their product.
                m_hyd.ISFAVB = cbxISFAVB.SelectedIndex;
                m_hyd.ISAVBMN = (this.chkISAVBMN.Checked == true ? 1 : 0);
                double.TryParse(txtABMX.Text, out m_hyd.ABMX);
                double.TryParse(txtAVMX.Text, out m_hyd.AVMX);
                // These warnings only inform the user. The values are still stored, and the form
                // still closes with OK.
                if (this.chkISAVBMN.Checked)
                {
                    m_hyd.ISAVBMN = 1;
                    if (m_hyd.ABMX < m_hyd.ABO)
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show("You have activated maximum Vertical Molecular Diffusuvities but the Max specified is < Background/Constant.  Please correct.", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    }

                    if (m_hyd.AVMX < m_hyd.AVO)
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show("You have activated maximum Vertical Viscosities but the Max specified is < Background/Constant.  Please correct.", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    }
                }
                else
                {
                    m_hyd.ISAVBMN = 0;
                }
            }

            // CUSTOM is saved whichever module is chosen, so the checkbox state persists even when
            // GOTM is not selected.
            m_hyd.CUSTOM = chkCustomMod.Checked == true ? 1 : 0;
            // Custom GOTM methods are copied only while customization is checked; otherwise the
            // preset GOTM object set by the closure handler stands.
            if (rbnGeneral.Checked == true)
            {
                GetControlGeneral();
            }

            if (rbnGeneral.Checked == true)
            {
                // Stored as the 1-based preset: Mellor-Yamada 1, k-epsilon 2, k-omega 3, Generic
                // 4. SetControls reads a nonzero IGOTM to reselect GOTM.
                m_hyd.IGOTM = cbxClosureModel.SelectedIndex + 1;
            }
            else
            {
                // IGOTM 0 marks a non-GOTM module; with Disable checked, AVCON keeps its previous
                // value.
                m_hyd.IGOTM = 0;
                if (rbnEFDC_Org.Checked == true)
                    m_hyd.AVCON = 1.0d;
                else if (rbnConstant.Checked == true)
                    m_hyd.AVCON = 0.0d;
            }

            // Bot_Roughness[i] goes to Grid.Cells[i], so the grid needs at least as many cells as
            // the array holds.
            if (Bot_Roughness != null)
            {
                for (int i = 0; i < Bot_Roughness.Length; i++)
                {
                    m_model.Grid.Cells[i].Rough = Bot_Roughness[i];
                }
            }
        }

        /// <summary>
        /// Hides every input group and the advanced button; Disable has no branch of its own in
        /// GetControls.
        /// </summary>
        private void rbnDisable_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnDisable.Checked)
            {
                grpConstVertical.Visible = false;
                grpVertical.Visible = false;
                pnlGeneralOcean.Visible = false;
                btnAdvancedOpts.Visible = false;
                lblAdvanced.Visible = false;
            }
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the constant text boxes from m_hyd before showing them. AVO and ABO appear as
        /// stored, without the Abs used by the EFDC original view.
        /// </summary>
        private void rbnConstant_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnConstant.Checked)
            {
                SetControlConstant();
                grpConstVertical.Visible = true;
                grpVertical.Visible = false;
                pnlGeneralOcean.Visible = false;
                btnAdvancedOpts.Visible = false;
                lblAdvanced.Visible = false;
                pnlGeneralOcean.Visible = false;
            }
        }

        /// <summary>
        /// Shows the EFDC original group in the constant group's place and fills it from m_hyd.
        /// </summary>
        private void rbnEFDC_Org_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnEFDC_Org.Checked)
            {
                grpConstVertical.Visible = false;
                // grpVertical moves up to the constant group's top (108), and the advanced button
                // and its label go 10 pixels below its bottom: 108 + 247 + 10 = 365.
                grpVertical.Top = grpConstVertical.Top;
                btnAdvancedOpts.Top = grpVertical.Top + grpVertical.Height + 10;
                lblAdvanced.Top = btnAdvancedOpts.Top;

                grpVertical.Visible = true;
                pnlGeneralOcean.Visible = true;
                btnAdvancedOpts.Visible = true;
                lblAdvanced.Visible = true;
                pnlGeneralOcean.Visible = false;
                // Only magnitudes are shown; the sign of AVO becomes chkSpatial's state. Setting
                // that box fires chkSpatial_CheckedChanged, which shows or hides the spatial
                // controls.
                txtEFDCAVO.Text = Math.Abs(m_hyd.AVO).ToString();
                txtEFDCABO.Text = Math.Abs(m_hyd.ABO).ToString();
                this.chkSpatial.Checked = m_hyd.AVO < 0;
                this.chkISAVBMN.Checked = m_hyd.ISAVBMN > 0;
                txtABMX.Text = m_hyd.ABMX.ToString();
                txtAVMX.Text = m_hyd.AVMX.ToString();
                // ISFAVB must be 0 to 2; a ComboBox throws ArgumentOutOfRangeException for an
                // index past its three items.
                this.cbxISFAVB.SelectedIndex = m_hyd.ISFAVB;
            }
        }

        /// <summary>
        /// Hides the other groups and loads the GOTM choices. It then moves pnlGeneralOcean from
        /// its designer column at x 728 to the constant group's left edge, so it lies inside the
        /// narrowed form.
        /// </summary>
        private void rbnGeneral_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnGeneral.Checked)
            {
                grpConstVertical.Visible = false;
                grpVertical.Visible = false;
                pnlGeneralOcean.Visible = false;
                btnAdvancedOpts.Visible = false;
                lblAdvanced.Visible = false;
                // SetControlGeneral selects the closure preset, which can replace m_hyd.GOTM
                // through cbxClosureModel_SelectedIndexChanged.
                SetControlGeneral();
                pnlGeneralOcean.Left = grpConstVertical.Left;
                pnlGeneralOcean.Visible = true;
            }
        }

        /// <summary>
        /// SetControls runs here, so the controls are filled only once the form loads, not in the
        /// constructor.
        /// </summary>
        private void frmHydroTurb_Load(object sender, EventArgs e)
        {
            SetControls(m_model);
        }

        // ConstVertical ---------------------------------------------------------------------------
        private void SetControlConstant()
        {
            // Both ToString here and TryParse in GetControlConstant use the current culture, so
            // the round trip keeps the same decimal format.
            txtAVO.Text = m_hyd.AVO.ToString();
            txtABO.Text = m_hyd.ABO.ToString();
        }

        private void GetControlConstant()
        {
            // A failed parse stores 0, as in the EFDC original branch.
            double.TryParse(txtAVO.Text, out m_hyd.AVO);
            double.TryParse(txtABO.Text, out m_hyd.ABO);
        }

        // General -------------------------------------------------------------
        private void SetControlGeneral()
        {
            // An IGOTM of 0 or less, meaning a non-GOTM module, is shown as the first preset,
            // Mellor-Yamada.
            int igotm = m_hyd.IGOTM;
            if (igotm < 1)
            {
                igotm = 1;
            }

            // Stored GOTM methods are 1-based and the combos 0-based, so each index is the value
            // minus 1. turb_method starts at 2 and is applied only when IsBetween accepts the
            // offset value for the two-entry range 0 to 1. Other out-of-range method values make
            // the ComboBox throw.
            if (m_hyd.CUSTOM == 1)
            {
                // Checking the box fires chkCustomMod_CheckedChanged, which sets these same combos
                // and shows the custom groups.
                chkCustomMod.Checked = true;
                cbxTKEEq.SelectedIndex = m_hyd.GOTM.tke_method - 1;
                cbxlen_scale_method.SelectedIndex = m_hyd.GOTM.len_scale_method - 1;
                if (EVRALIX.Common.Utilities.IsBetween(m_hyd.GOTM.turb_method - 2, 0, 1))
                {
                    cbxTurbClosure.SelectedIndex = m_hyd.GOTM.turb_method - 2;
                }

                cbxstab_method.SelectedIndex = m_hyd.GOTM.stab_method - 1;
            }

            // The preset is selected last. When the index changes, this fires
            // cbxClosureModel_SelectedIndexChanged, which overwrites the length-scale and TKE
            // combos with preset values; SetControls later restores them from m_hyd.GOTM.
            cbxClosureModel.SelectedIndex = igotm - 1;
        }

        private void GetControlGeneral()
        {
            // The inverse of SetControlGeneral: combo index + 1 for stability, TKE and length
            // scale, and + 2 for turbulence closure. For example, Second-Order (index 1) stores
            // turb_method 3.
            if (this.chkCustomMod.Checked)
            {
                m_hyd.GOTM.stab_method = cbxstab_method.SelectedIndex + 1;
                m_hyd.GOTM.tke_method = cbxTKEEq.SelectedIndex + 1;
                m_hyd.GOTM.turb_method = cbxTurbClosure.SelectedIndex + 2;
                m_hyd.GOTM.len_scale_method = cbxlen_scale_method.SelectedIndex + 1;
            }
        }


        private void btnAdvancedOpts_Click(object sender, EventArgs e)
        {
            // The advanced dialog receives the whole model. On OK, only the two background text
            // boxes are refreshed from m_hyd, as magnitudes, and chkSpatial is left as it was.
            frmHydroTurbAdvancedEFDCOrg k = new frmHydroTurbAdvancedEFDCOrg(this.m_model);
            Utilities.SetControlCenter(this, k);
            if (k.ShowDialog(this) == DialogResult.OK)
            {

                txtEFDCABO.Text = Math.Abs(m_hyd.ABO).ToString();
                txtEFDCAVO.Text = Math.Abs(m_hyd.AVO).ToString();
            }
        }

        /// <summary>
        /// Returns {mean, min, max} over the first Grid.LC entries, so data must hold at least LC
        /// values. Null or all-NaN input gives {0, 0, 0}. For example, {1, NaN, 2, 3} with LC 4
        /// gives a sum of 6 over 3 values, so {2, 1, 3}.
        /// </summary>
        public float[] GetAverage(float[] data)
        {
            float avg = 0;
            float sum = 0;
            float min = float.MaxValue;
            float max = float.MinValue;
            int cnt = 0;

            if (data != null)
            {
                for (int l = 0; l < m_model.Grid.LC; l++)
                {
                    // NaN entries are left out of the sum, the extremes and the count.
                    if (float.IsNaN(data[l]))
                    {
                        continue;
                    }
                    sum = sum + data[l];
                    if (min > data[l])
                        min = data[l];
                    if (max < data[l])
                        max = data[l];
                    cnt = cnt + 1;
                }
            }
            if (cnt > 0)
            {
                // When all values are equal, the minimum itself is returned, so a uniform map of
                // 0.1 reports exactly 0.1 rather than a float sum divided by the count.
                avg = min == max ? min : sum / cnt;
                return new float[] { avg, min, max };
            }

            // avg is still 0 here, so callers see 0 for a missing or all-NaN map.
            return new float[] { avg, 0, 0 };
        }

        private void btnGOTM_BC_Click(object sender, EventArgs e)
        {
            // The BC dialog gets the TKE and length-scale choices as 1-based method numbers. They
            // are read from the combos, not from m_hyd.GOTM, so unsaved combo changes take effect.
            frmVerticalTrubulence_GOTM_BCs k = new frmVerticalTrubulence_GOTM_BCs(m_model, cbxTKEEq.SelectedIndex + 1, cbxlen_scale_method.SelectedIndex + 1);
            Utilities.SetControlCenter(this, k);
            k.ShowDialog(this);
        }

        private void btnTurbParams_Click(object sender, EventArgs e)
        {
            // GenOpts is shared option state. Each builder here resets Caption, nOpts and the
            // three arrays before filling them, so every option view starts from its own table.
            int j = 0;
            int nparams = 13;

            GenOpts.Caption = String.Format("Turbulence Parameters");
            GenOpts.nOpts = nparams;
            GenOpts.Prompt = new String[GenOpts.nOpts];
            GenOpts.Def = new String[GenOpts.nOpts];
            GenOpts.DefToolTips = new String[GenOpts.nOpts];

            // Prompt, Def and the read-back after OK share one index order. Adding a row means
            // shifting all three, and also the fixed indices 1 and 9 to 12 in ValidateData.
            GenOpts.Prompt[0] = "Value of the stability function in the log-law (cm0_fix, dimensionless)";
            GenOpts.Prompt[1] = "Turbulent Prandtl-number (Prandtl0_fix, dimensionless)";
            GenOpts.Prompt[2] = "Constant of the wave-breaking model (cw, dimensionless)";
            GenOpts.Prompt[3] = "Compute von Karman constant from model parameters";
            GenOpts.Prompt[4] = "Von Karman constant (kappa, dimensionless)";
            GenOpts.Prompt[5] = "Compute c3 (E3 for Mellor-Yamada) from steady-state Richardson number";
            GenOpts.Prompt[6] = "Desired steady-state Richardson number (dimensionless)";
            GenOpts.Prompt[7] = "Apply Galperin et al. (1988) length scale limitation";
            GenOpts.Prompt[8] = "Coefficient for length scale limitation (dimensionless)";
            GenOpts.Prompt[9] = "Minimum turbulent kinetic energy (m²/s²)";
            GenOpts.Prompt[10] = "Minimum dissipation rate (m²/s³)";
            GenOpts.Prompt[11] = "Minimum buoyancy variance (m²/s⁴)";
            GenOpts.Prompt[12] = "Minimum buoyancy variance destruction rate";

            j = 0;
            GenOpts.Def[j] = m_hyd.GOTM.cm0_fix.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.Prandtl0_fix.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.cw.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.compute_kappa.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.kappa.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.compute_c3.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.Ri_st.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.length_lim.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.galp.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.k_min.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.eps_min.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.kb_min.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.epsb_min.ToString();

            // ValidateData is attached only to this view, so only these parameters get the zero
            // check.
            var k = new EVRALIX.frmOptionView(null, false);
            k.ValidateData += ValidateData;
            Utilities.SetControlCenter(this, k);

            // On OK, the edited strings in GenOpts.Def are parsed straight into m_hyd.GOTM, each
            // call given its current value as the second argument. These changes stay even if this
            // form is later cancelled.
            if (k.ShowDialog(this) == DialogResult.OK)
            {
                j = 0;
                m_hyd.GOTM.cm0_fix = Utilities.ParseDbl(GenOpts.Def[j], m_hyd.GOTM.cm0_fix);
                j++;
                m_hyd.GOTM.Prandtl0_fix = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.Prandtl0_fix);
                j++;
                m_hyd.GOTM.cw = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.cw);
                j++;
                m_hyd.GOTM.compute_kappa = Utilities.ParseBool(GenOpts.Def[j], m_hyd.GOTM.compute_kappa);
                j++;
                m_hyd.GOTM.kappa = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.kappa);
                j++;
                m_hyd.GOTM.compute_c3 = Utilities.ParseBool(GenOpts.Def[j], m_hyd.GOTM.compute_c3);
                j++;
                m_hyd.GOTM.Ri_st = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.Ri_st);
                j++;
                m_hyd.GOTM.length_lim = Utilities.ParseBool(GenOpts.Def[j], m_hyd.GOTM.length_lim);
                j++;
                m_hyd.GOTM.galp = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.galp);
                j++;
                m_hyd.GOTM.k_min = Utilities.ParseDbl(GenOpts.Def[j], m_hyd.GOTM.k_min);
                j++;
                m_hyd.GOTM.eps_min = Utilities.ParseDbl(GenOpts.Def[j], m_hyd.GOTM.eps_min);
                j++;
                m_hyd.GOTM.kb_min = Utilities.ParseDbl(GenOpts.Def[j], m_hyd.GOTM.kb_min);
                j++;
                m_hyd.GOTM.epsb_min = Utilities.ParseDbl(GenOpts.Def[j], m_hyd.GOTM.epsb_min);
            }
        }

        /// <summary>
        /// Rejects the table when the Prandtl number or any of the four minimums (rows 1 and 9 to
        /// 12) is zero. float.TryParse also gives 0 for unreadable text, so a non-number in one of
        /// these rows fails too.
        /// </summary>
        private void ValidateData(object sender, ValidateDataEventArgs e)
        {
            EVRALIX.Generic_Options Options = e.Options;
            var t = e.Table;
            var w = e.Provider;
            // Starts as valid and is cleared by the first zero found.
            m_dataValidated = true;

            float[] myVals = new float[5];

            float.TryParse(Options.Def[1], out myVals[0]);
            float.TryParse(Options.Def[9], out myVals[1]);
            float.TryParse(Options.Def[10], out myVals[2]);
            float.TryParse(Options.Def[11], out myVals[3]);
            float.TryParse(Options.Def[12], out myVals[4]);


            for (int i = 0; i < myVals.Length; i++)
            {
                if (myVals[i] == 0)
                {
                    m_dataValidated = false;
                    break;
                }
            }

            // On failure, cell 2 of each checked row turns pink when its value is zero and white
            // otherwise; table rows are indexed like GenOpts.Def.
            if (!m_dataValidated)
            {
                if (myVals[0] == 0)
                {
                    t.Rows[1].Cells[2].Style.BackColor = Color.LightPink;
                }
                else
                {
                    t.Rows[1].Cells[2].Style.BackColor = Color.White;
                }

                if (myVals[1] == 0)
                {
                    t.Rows[9].Cells[2].Style.BackColor = Color.LightPink;
                }
                else
                {
                    t.Rows[9].Cells[2].Style.BackColor = Color.White;
                }

                if (myVals[2] == 0)
                {
                    t.Rows[10].Cells[2].Style.BackColor = Color.LightPink;
                }
                else
                {
                    t.Rows[10].Cells[2].Style.BackColor = Color.White;
                }

                if (myVals[3] == 0)
                {
                    t.Rows[11].Cells[2].Style.BackColor = Color.LightPink;
                }
                else
                {
                    t.Rows[11].Cells[2].Style.BackColor = Color.White;
                }

                if (myVals[4] == 0)
                {
                    t.Rows[12].Cells[2].Style.BackColor = Color.LightPink;
                }
                else
                {
                    t.Rows[12].Cells[2].Style.BackColor = Color.White;
                }

                DialogService.Show($"Error: Bad value. The value should not be zero!", "Turbulence Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // e.Result carries the same value kept in m_dataValidated.
            e.Result = m_dataValidated;
        }

        /// <summary>
        /// Edits the seven k-epsilon constants in m_hyd.GOTM through GenOpts. btnModelOptions_Click
        /// opens it for length-scale method 8, the dynamic dissipation rate equation. No validation
        /// handler is attached, and on OK the values go straight into m_hyd.GOTM.
        /// </summary>
        private void K_EpsParam()
        {
            int j = 0;

            GenOpts.Caption = String.Format("k-epsilon Parameters");
            GenOpts.nOpts = 7;
            GenOpts.Prompt = new String[GenOpts.nOpts];
            GenOpts.Def = new String[GenOpts.nOpts];
            GenOpts.DefToolTips = new String[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Dissipation equation ce1";
            GenOpts.Prompt[1] = "Dissipation equation ce2";
            GenOpts.Prompt[2] = "Stable stratification ce3 minus";
            GenOpts.Prompt[3] = "Unstable stratification ce3 plus";
            GenOpts.Prompt[4] = "VSchmidt number for tke diffusivity";
            GenOpts.Prompt[5] = "Schmidt number for dissipation diffusivity";
            GenOpts.Prompt[6] = "Wave breaking parameterisation";

            j = 0;
            GenOpts.Def[j] = m_hyd.GOTM.dissipation_equation_ce1.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.dissipation_equation_ce2.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.stable_stratification_ce3minus.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.unstable_stratification_ce3plus.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.Schmidt_number_for_tke_diffusivity.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.Schmidt_number_for_dissipation_diffusivity.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.wave_breaking_parameterisation.ToString();

            EVRALIX.frmOptionView k = new EVRALIX.frmOptionView(null, false);
            Utilities.SetControlCenter(this, k);
            if (k.ShowDialog(this) == DialogResult.OK)
            {
                j = 0;
                m_hyd.GOTM.dissipation_equation_ce1 = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.dissipation_equation_ce1);
                j++;
                m_hyd.GOTM.dissipation_equation_ce2 = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.dissipation_equation_ce2);
                j++;
                m_hyd.GOTM.stable_stratification_ce3minus = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.stable_stratification_ce3minus);
                j++;
                m_hyd.GOTM.unstable_stratification_ce3plus = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.unstable_stratification_ce3plus);
                j++;
                m_hyd.GOTM.Schmidt_number_for_tke_diffusivity = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.Schmidt_number_for_tke_diffusivity);
                j++;
                m_hyd.GOTM.Schmidt_number_for_dissipation_diffusivity = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.Schmidt_number_for_dissipation_diffusivity);
                j++;
                m_hyd.GOTM.wave_breaking_parameterisation = Utilities.ParseBool(GenOpts.Def[j], m_hyd.GOTM.wave_breaking_parameterisation);

            }
        }

        private void AdvancedOpt()
        {
            int j = 0;

            GenOpts.Caption = String.Format("Advanced Options");
            GenOpts.nOpts = 4;
            GenOpts.Prompt = new String[GenOpts.nOpts];
            GenOpts.Def = new String[GenOpts.nOpts];
            GenOpts.DefToolTips = new String[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Bottom roughness and bottom friction velocity method";
            GenOpts.Prompt[1] = "Surface roughness method";
            GenOpts.Prompt[2] = "Buoyancy frequency squared method";
            GenOpts.Prompt[3] = "Shear frequency squared method";

            j = 0;
            GenOpts.Def[j] = m_hyd.IFRICTION.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.CHARNOCK.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.ICALNN.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.ICALSS.ToString();

            EVRALIX.frmOptionView k = new EVRALIX.frmOptionView(null, false);
            Utilities.SetControlCenter(this, k);
            if (k.ShowDialog(this) == DialogResult.OK)
            {
                j = 0;
                m_hyd.IFRICTION = Utilities.ParseInt(GenOpts.Def[j], m_hyd.IFRICTION);
                j++;
                m_hyd.CHARNOCK = Utilities.ParseInt(GenOpts.Def[j], m_hyd.CHARNOCK);
                j++;
                m_hyd.ICALNN = Utilities.ParseInt(GenOpts.Def[j], m_hyd.ICALNN);
                j++;
                m_hyd.ICALSS = Utilities.ParseInt(GenOpts.Def[j], m_hyd.ICALSS);
            }
        }

        /// <summary>
        /// Mellor-Yamada constants for length-scale method 9. Row 5, the GOTM length, is shown as a
        /// drop-down of four shapes: myInt1 names that row, and myInt2 preselects length - 1.
        /// </summary>
        private void my_param()
        {
            int j = 0;

            GenOpts.Caption = String.Format("“Mellor-Yamada Parameters");
            GenOpts.nOpts = 7;
            GenOpts.Prompt = new String[GenOpts.nOpts];
            GenOpts.Def = new String[GenOpts.nOpts];
            GenOpts.DefToolTips = new String[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Coefficient e1 in q^2 l equation";
            GenOpts.Prompt[1] = "Coefficient e2 in q^2 l equation";
            GenOpts.Prompt[2] = "Coefficient e3 in q ^ 2 l equation";
            GenOpts.Prompt[3] = "Turbulent diffusivities of q^2 (= 2k)";
            GenOpts.Prompt[4] = "Turbulent diffusivities of q^2 l";
            GenOpts.Prompt[5] = "Barotropic length scale in q^2 l equation";
            GenOpts.Prompt[6] = "Stabilize stability functions";

            j = 0;
            GenOpts.Def[j] = m_hyd.GOTM.e1.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.e2.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.e3.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.sq.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.sl.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.length.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.new_constr.ToString();

            List<string>        mytmp1;
            List<List<string>>  mytmp2;
            int[]               myInt1;
            int[]               myInt2;
            EVRALIX.frmOptionView   m_ofrm;

            mytmp1 = new List<string>() { "Parabolic shape", "Triangle shape", "For infinite depth", "Open channel flow" };
            mytmp2 = new List<List<string>>();
            mytmp2.Add(mytmp1);
            myInt1 = new int[] { 5 };
            myInt2 = new int[] { m_hyd.GOTM.length - 1 };
            m_ofrm = new EVRALIX.frmOptionView(GenOpts, mytmp2, myInt1, myInt2);
            EVRALIX.Common.Utilities.SetControlCenter(this, m_ofrm);
            if (m_ofrm.ShowDialog(this) == DialogResult.OK)
            {
                j = 0;
                m_hyd.GOTM.e1 = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.e1);
                j++;
                m_hyd.GOTM.e2 = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.e2);
                j++;
                m_hyd.GOTM.e3 = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.e3);
                j++;
                m_hyd.GOTM.sq = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.sq);
                j++;
                m_hyd.GOTM.sl = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.sl);
                j++;
                // The chosen text maps back to its list position + 1, so Triangle shape stores 2.
                // Text not in the list gives FindIndex -1 and stores 0.
                m_hyd.GOTM.length = mytmp1.FindIndex(a => a == GenOpts.Def[j]) + 1;
                j++;
                m_hyd.GOTM.new_constr = Utilities.ParseBool(GenOpts.Def[j], m_hyd.GOTM.new_constr);
            }
        }

        /// <summary>
        /// Internal wave-mixing settings, opened from btnSecondOrderModel_Click when First-Order
        /// closure is chosen. Row 0 is a drop-down, and iw_model is used as the list position
        /// directly, with no offset, unlike the Mellor-Yamada length.
        /// </summary>
        private void wave_param()
        {
            int j = 0;

            GenOpts.Caption = String.Format("Internal Wave-Mixing");
            GenOpts.nOpts = 7;
            GenOpts.Prompt = new String[GenOpts.nOpts];
            GenOpts.Def = new String[GenOpts.nOpts];
            GenOpts.DefToolTips = new String[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Method";
            GenOpts.Prompt[1] = "Coefficient for Mellor internal wave model";
            GenOpts.Prompt[2] = "Britical value of TKE (m^2/s^2)";
            GenOpts.Prompt[3] = "Britical Richardson number for shear instability";
            GenOpts.Prompt[4] = "Background diffusivity for shear instability (m^2/s)";
            GenOpts.Prompt[5] = "Background viscosity for internal wave breaking (m^2/s)";
            GenOpts.Prompt[6] = "Background diffusivity for internal wave breaking (m^2/s)";

            j = 0;
            GenOpts.Def[j] = m_hyd.GOTM.iw_model.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.alpha.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.klimiw.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.rich_cr.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.numshear.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.numiw.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.nuhiw.ToString();

            List<string>        mytmp1;
            List<List<string>>  mytmp2;
            int[]               myInt1;
            int[]               myInt2;
            EVRALIX.frmOptionView   m_ofrm;

            mytmp1 = new List<string>() { "Off", "Mellor (1989)", "Large et al. (1994)" };
            mytmp2 = new List<List<string>>();
            mytmp2.Add(mytmp1);
            myInt1 = new int[1];
            myInt2 = new int[] { m_hyd.GOTM.iw_model };
            m_ofrm = new EVRALIX.frmOptionView(GenOpts, mytmp2, myInt1, myInt2);
            EVRALIX.Common.Utilities.SetControlCenter(this, m_ofrm);
            if (m_ofrm.ShowDialog(this) == DialogResult.OK)
            {
                j = 0;
                // Off stores 0, Mellor (1989) stores 1, Large et al. (1994) stores 2; unknown text
                // stores -1.
                m_hyd.GOTM.iw_model = mytmp1.FindIndex(a => a == GenOpts.Def[j]);
                j++;
                m_hyd.GOTM.alpha = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.alpha);
                j++;
                m_hyd.GOTM.klimiw = Utilities.ParseDbl(GenOpts.Def[j], m_hyd.GOTM.klimiw);
                j++;
                m_hyd.GOTM.rich_cr = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.rich_cr);
                j++;
                m_hyd.GOTM.numshear = Utilities.ParseDbl(GenOpts.Def[j], m_hyd.GOTM.numshear);
                j++;
                m_hyd.GOTM.numiw = Utilities.ParseDbl(GenOpts.Def[j], m_hyd.GOTM.numiw);
                j++;
                m_hyd.GOTM.nuhiw = Utilities.ParseDbl(GenOpts.Def[j], m_hyd.GOTM.nuhiw);
            }
        }

        private void scnd_model()
        {
            int j = 0;

            GenOpts.Caption = String.Format("Second-Order Model Parameters");
            GenOpts.nOpts = 16;
            GenOpts.Prompt = new String[GenOpts.nOpts];
            GenOpts.Def = new String[GenOpts.nOpts];
            GenOpts.DefToolTips = new String[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Second-Order method";
            GenOpts.Prompt[1] = "Equation for buoyancy variance";
            GenOpts.Prompt[2] = "Equation for variance destruction method";
            GenOpts.Prompt[3] = "Coefficients of second-order model";
            GenOpts.Prompt[4] = "cc1";
            GenOpts.Prompt[5] = "cc2";
            GenOpts.Prompt[6] = "cc3";
            GenOpts.Prompt[7] = "cc4";
            GenOpts.Prompt[8] = "cc5";
            GenOpts.Prompt[9] = "cc6";
            GenOpts.Prompt[10] = "ct1";
            GenOpts.Prompt[11] = "ct2";
            GenOpts.Prompt[12] = "ct3";
            GenOpts.Prompt[13] = "ct4";
            GenOpts.Prompt[14] = "ct5";
            GenOpts.Prompt[15] = "ctt";

            j = 0;
            GenOpts.Def[j] = m_hyd.GOTM.scnd_method.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.kb_method.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.epsb_method.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.scnd_coeff.ToString();
            j++;
            for (int i = 0; i < 6; i++)
            {
                GenOpts.Def[j + i] = m_hyd.GOTM.cc[i].ToString();
                GenOpts.Def[j + i + 6] = m_hyd.GOTM.ct[i].ToString();
            }

            List<string> mytmp1, mytmp2, mytmp3, mytmp4;
            List<List<string>> mytmp7;
            int[] myInt1, myInt2;
            EVRALIX.frmOptionView m_ofrm;

            mytmp1 = new List<string> { "Quasi-equilibrium", "Weak- equilibrium" };
            mytmp2 = new List<string> { "Algebraic", "Prognostic" };
            mytmp3 = new List<string> { "Algebraic" };
            mytmp4 = new List<string> { "Gibson and Launder (1978)",
                "Mellor and Yamada (1982)", "Kantha and Clayson (1994)",
                "Luyten et al. (1996)", "Canuto et al. (2001) (version A)",
                "Canuto et al. (2001) (version B)", "Cheng et al. (2002)" };
            mytmp7 = new List<List<string>>();
            mytmp7.Add(mytmp1);
            mytmp7.Add(mytmp2);
            mytmp7.Add(mytmp3);
            mytmp7.Add(mytmp4);
            myInt1 = new int[] { 0, 1, 2, 3 };
            myInt2 = new int[] { m_hyd.GOTM.scnd_method - 1, m_hyd.GOTM.kb_method - 1,
                m_hyd.GOTM.epsb_method - 1, m_hyd.GOTM.scnd_coeff-1 };
            m_ofrm = new EVRALIX.frmOptionView(GenOpts, mytmp7, myInt1, myInt2);
            EVRALIX.Common.Utilities.SetControlCenter(this, m_ofrm);

            if (m_ofrm.ShowDialog(this) == DialogResult.OK)
            {
                j = 0;
                // These four values are stored as list position + 1, matching the -1 used
                // when preselecting.
                m_hyd.GOTM.scnd_method = mytmp1.FindIndex(a => a == GenOpts.Def[j]) + 1;
                j++;
                m_hyd.GOTM.kb_method = mytmp2.FindIndex(a => a == GenOpts.Def[j]) + 1;
                j++;
                m_hyd.GOTM.epsb_method = mytmp3.FindIndex(a => a == GenOpts.Def[j]) + 1;
                j++;
                m_hyd.GOTM.scnd_coeff = mytmp4.FindIndex(a => a == GenOpts.Def[j]) + 1;
                j++;

                for (int i = 0; i < 6; i++)
                {
                    m_hyd.GOTM.cc[i] = Utilities.ParseFlt(GenOpts.Def[j + i], m_hyd.GOTM.cc[i]);
                    m_hyd.GOTM.ct[i] = Utilities.ParseFlt(GenOpts.Def[j + i + 6], m_hyd.GOTM.ct[i]);
                }
            }
        }

        /// <summary>
        /// Generic length scale constants for length-scale method 10 (GLS), read and written in the
        /// same 13-row order.
        /// </summary>
        private void Generic()
        {
            int j = 0;

            GenOpts.Caption = String.Format("Generic Length Scale Parameters");
            GenOpts.nOpts = 13;
            GenOpts.Prompt = new String[GenOpts.nOpts];
            GenOpts.Def = new String[GenOpts.nOpts];
            GenOpts.DefToolTips = new String[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Compute the model parameters";
            GenOpts.Prompt[1] = "Exponent for k";
            GenOpts.Prompt[2] = "Exponent for l";
            GenOpts.Prompt[3] = "Exponent for cm0";
            GenOpts.Prompt[4] = "Empirical coefficient cpsi1 in psi equation";
            GenOpts.Prompt[5] = "Empirical coefficient cpsi2 in psi equation";
            GenOpts.Prompt[6] = "cpsi3 for stable stratification";
            GenOpts.Prompt[7] = "cpsi3 for unstable stratification";
            GenOpts.Prompt[8] = "Schmidt number for TKE diffusivity";
            GenOpts.Prompt[9] = "Schmidt number for psi diffusivity";
            GenOpts.Prompt[10] = "Temporal decay rate d in homogeneous turbulence";
            GenOpts.Prompt[11] = "Decay exponent alpha";
            GenOpts.Prompt[12] = "Slope L of the length scale in shear-free turbulence";



            j = 0;
            GenOpts.Def[j] = m_hyd.GOTM.compute_param.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.gen_m.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.gen_n.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.gen_p.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.cpsi1.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.cpsi2.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.cpsi3minus.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.cpsi3plus.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.sig_kpsi.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.sig_psi.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.gen_d.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.gen_alpha.ToString();
            j++;
            GenOpts.Def[j] = m_hyd.GOTM.gen_l.ToString();

            EVRALIX.frmOptionView k = new EVRALIX.frmOptionView(null, false);
            EVRALIX.Common.Utilities.SetControlCenter(this, k);
            if (k.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                j = 0;
                m_hyd.GOTM.compute_param = Utilities.ParseBool(GenOpts.Def[j], m_hyd.GOTM.compute_param);
                j++;
                m_hyd.GOTM.gen_m = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.gen_m);
                j++;
                m_hyd.GOTM.gen_n = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.gen_n);
                j++;
                m_hyd.GOTM.gen_p = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.gen_p);
                j++;
                m_hyd.GOTM.cpsi1 = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.cpsi1);
                j++;
                m_hyd.GOTM.cpsi2 = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.cpsi2);
                j++;
                m_hyd.GOTM.cpsi3minus = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.cpsi3minus);
                j++;
                m_hyd.GOTM.cpsi3plus = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.cpsi3plus);
                j++;
                m_hyd.GOTM.sig_kpsi = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.sig_kpsi);
                j++;
                m_hyd.GOTM.sig_psi = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.sig_psi);
                j++;
                m_hyd.GOTM.gen_d = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.gen_d);
                j++;
                m_hyd.GOTM.gen_alpha = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.gen_alpha);
                j++;
                m_hyd.GOTM.gen_l = Utilities.ParseFlt(GenOpts.Def[j], m_hyd.GOTM.gen_l);
            }
        }

        /// <summary>
        /// Combo indices 7 to 9 are the dynamic length-scale methods. myType is the 1-based method,
        /// so 8 opens the k-epsilon constants, 9 Mellor-Yamada and 10 the generic length scale.
        /// Lower indices have no parameter dialog, and the button is disabled for them.
        /// </summary>
        private void btnModelOptions_Click(object sender, EventArgs e)
        {
            int myType = 0;
            if (cbxlen_scale_method.SelectedIndex < 7)
                return;
            myType = cbxlen_scale_method.SelectedIndex + 1;
            if (myType == 8)
            {
                K_EpsParam();
            }
            else if (myType == 9)
            {
                my_param();
            }
            else if (myType == 10)
            {
                Generic();
            }

        }

        private void btnSecondOrderModel_Click(object sender, EventArgs e)
        {
            // Index 0 is First-Order. For it, the button is relabelled Internal Wave-Mixing and
            // edits wave mixing through GenOpts; Second-Order opens the dedicated second-order
            // form.
            if (cbxTurbClosure.SelectedIndex == 0)
            {
                wave_param();
                return;
            }

            frmVerticalTurbulence_GOTM_SecondOrder k = new frmVerticalTurbulence_GOTM_SecondOrder(this.m_model);
            Utilities.SetControlCenter(this, k);
            k.ShowDialog(this);
        }

        /// <summary>
        /// Applies the presets. Mellor-Yamada picks the q^2 l length scale (index 8) and q^2/2 TKE
        /// (index 2). k-epsilon picks the dissipation equation (7) with k-epsilon TKE (1). k-omega
        /// picks GLS (9) with k-epsilon TKE. Generic picks GLS and leaves TKE as it is.
        /// </summary>
        private void cbxClosureModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxClosureModel.SelectedIndex == 3 || cbxClosureModel.SelectedIndex == 2)
            {
                cbxlen_scale_method.SelectedIndex = 9;
                if (cbxClosureModel.SelectedIndex == 2)
                {
                    cbxTKEEq.SelectedIndex = 1;
                }
            }
            else if (cbxClosureModel.SelectedIndex == 1)
            {
                cbxlen_scale_method.SelectedIndex = 7;
                cbxTKEEq.SelectedIndex = 1;
            }
            else if (cbxClosureModel.SelectedIndex == 0)
            {
                cbxlen_scale_method.SelectedIndex = 8;
                cbxTKEEq.SelectedIndex = 2;
            }

            // m_hyd.GOTM is rebuilt with the preset's defaults unless customization is saved and
            // the choice matches the saved preset; Math.Max maps IGOTM 0 to index 0. For example,
            // CUSTOM 1 with IGOTM 2 keeps the custom object for k-epsilon but rebuilds it for
            // Generic. The rebuild is immediate, so returning to k-epsilon does not bring the
            // custom values back.
            if ((m_hyd.CUSTOM == 0) ||
                ((Math.Max(m_hyd.IGOTM, 1) - 1) != cbxClosureModel.SelectedIndex))
            {
                m_hyd.GOTM = new GOTM(cbxClosureModel.SelectedIndex + 1);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Runs before the form closes, because btnOK's DialogResult is OK.
            this.GetControls();
        }

        private void cbxTurbClosure_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any index other than 1 labels the button for internal wave mixing, matching
            // btnSecondOrderModel_Click. The stability method applies only to First-Order.
            btnSecondOrderModel.Text = cbxTurbClosure.SelectedIndex == 1 ? "Second-Order Model" : "Internal Wave-Mixing";
            cbxstab_method.Visible = cbxTurbClosure.SelectedIndex == 0;
            label76.Visible = cbxTurbClosure.SelectedIndex == 0;
        }

        private void cbxlen_scale_method_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Matches btnModelOptions_Click, which acts only on indices 7 to 9.
            btnModelParameters.Enabled = cbxlen_scale_method.SelectedIndex >= 7;
        }

        private void btnAdvGOTMOpts_Click(object sender, EventArgs e)
        {
            // The dialog gets the model and its hydrodynamic module. Only its Bot_Roughness result
            // is kept here, and GetControls applies it on OK.
            frmVerticalTurbulence_GOTM_Advanced k = new frmVerticalTurbulence_GOTM_Advanced(this.m_model,this.m_hyd);
            Utilities.SetControlCenter(this, k);
            if (k.ShowDialog(this) == DialogResult.OK)
            {
                this.Bot_Roughness = k.Bot_Roughness;
            }
        }

        private void chkCustomeMod_CheckedChanged(object sender, EventArgs e)
        {
            grpCustomPar.Visible = chkCustomMod.Checked;
            grpCustomTurb.Visible = chkCustomMod.Checked;
            if (this.chkCustomMod.Checked)
            {
                cbxTKEEq.SelectedIndex = m_hyd.GOTM.tke_method - 1;
                cbxlen_scale_method.SelectedIndex = m_hyd.GOTM.len_scale_method - 1;
                if (EVRALIX.Common.Utilities.IsBetween(m_hyd.GOTM.turb_method - 2, 0, 1))
                {
                    cbxTurbClosure.SelectedIndex = m_hyd.GOTM.turb_method- 2;
                }

                cbxstab_method.SelectedIndex = m_hyd.GOTM.stab_method - 1;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows help for the whole form; e.Cancel is left unset.
        /// </summary>
        private void frmHydroTurb_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmHydroTurb_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marks the request handled so it is not passed on to a parent control.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Shows the custom groups and loads them from m_hyd.GOTM, using the same offsets as
        /// SetControlGeneral. SetControls also calls it directly with null arguments.
        /// </summary>
        private void chkCustomMod_CheckedChanged(object sender, EventArgs e)
        {
            grpCustomPar.Visible = chkCustomMod.Checked;
            grpCustomTurb.Visible = chkCustomMod.Checked;
            if (this.chkCustomMod.Checked)
            {
                cbxTKEEq.SelectedIndex = m_hyd.GOTM.tke_method - 1;
                cbxlen_scale_method.SelectedIndex = m_hyd.GOTM.len_scale_method - 1;
                if (EVRALIX.Common.Utilities.IsBetween(m_hyd.GOTM.turb_method - 2, 0, 1))
                {
                    cbxTurbClosure.SelectedIndex = m_hyd.GOTM.turb_method - 2;
                }

                cbxstab_method.SelectedIndex = m_hyd.GOTM.stab_method - 1;

                // lblAVBO and its Edit button sit 10 pixels under the visible custom group (141 +
                // 156 + 10 = 307). When the group is hidden, they take its top (141).
                lblAVBO.Top = grpCustomTurb.Top + grpCustomTurb.Height + 10;
            }
            else
            {
                lblAVBO.Top = grpCustomTurb.Top;
            }
            btnAVBOEdit.Top = lblAVBO.Top;
        }

        /// <summary>
        /// Spatial mode replaces the single-value boxes with the coefficient selector and Assign
        /// button. The average box shows MapAVO whatever cbxCoefficient shows, and 0 when no map
        /// exists.
        /// </summary>
        private void chkSpatial_CheckedChanged(object sender, EventArgs e)
        {
            label29.Visible = this.chkSpatial.Checked;
            cbxCoefficient.Visible = this.chkSpatial.Checked;
            btnAssign.Visible = this.chkSpatial.Checked;
            txtEFDCAVO.Enabled = !this.chkSpatial.Checked;
            txtEFDCABO.Enabled = !this.chkSpatial.Checked;
            lblAverageValue.Visible = this.chkSpatial.Checked;
            txtAverageValue.Visible = this.chkSpatial.Checked;
            txtAverageValue.Text = GetAverage(m_hyd.MapAVO)[0].ToString();
        }

        /// <summary>
        /// Index 0 edits MapAVO and index 1 edits MapABO. A missing map is first created as LC
        /// zeros so the interpolation form has an array to start from. On OK, the form's Results
        /// replace the map directly in m_hyd, whether or not this form is later confirmed.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            if (cbxCoefficient.SelectedIndex == 0)
            {
                if (this.m_hyd.MapAVO == null)
                    this.m_hyd.MapAVO = new float[this.m_model.Grid.LC];
                // The interpolation form receives the existing map, so editing starts from its
                // current values.
                frmInterp2D k = new frmInterp2D(this.m_model.Grid, this.m_hyd.MapAVO);
                k.Text = String.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "AVO");
                Utilities.SetControlCenter(this, k);
                if (k.ShowDialog(this) == DialogResult.OK)
                {
                    // Results must be a float array; otherwise the cast throws
                    // InvalidCastException.
                    this.m_hyd.MapAVO =(float[]) k.Results;
                    txtAverageValue.Text = GetAverage(m_hyd.MapAVO)[0].ToString();
                }
            }
            else if (cbxCoefficient.SelectedIndex == 1)
            {
                if (this.m_hyd.MapABO == null)
                    this.m_hyd.MapABO = new float[this.m_model.Grid.LC];
                frmInterp2D k = new frmInterp2D(this.m_model.Grid, this.m_hyd.MapABO);
                k.Text = String.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "ABO");
                Utilities.SetControlCenter(this, k);
                if (k.ShowDialog(this) == DialogResult.OK)
                {
                    this.m_hyd.MapABO = (float[])k.Results;
                    txtAverageValue.Text = GetAverage(m_hyd.MapABO)[0].ToString();
                }
            }
        }

        /// <summary>
        /// The max viscosity and diffusivity boxes are editable only while the maximum option is
        /// on, but GetControls parses them either way.
        /// </summary>
        private void chkISAVBMN_CheckedChanged(object sender, EventArgs e)
        {
            txtAVMX.Enabled = chkISAVBMN.Checked;
            txtABMX.Enabled = chkISAVBMN.Checked;
        }

        /// <summary>
        /// Index 0 shows the MapAVO average; any other index, -1 included, shows the MapABO
        /// average.
        /// </summary>
        private void cbxCoefficient_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(cbxCoefficient.SelectedIndex == 0)
                txtAverageValue.Text = GetAverage(m_hyd.MapAVO)[0].ToString();
            else
                txtAverageValue.Text = GetAverage(m_hyd.MapABO)[0].ToString();

        }

        /// <summary>
        /// Opens the original Mellor-Yamada editor with the model and its module; the dialog result
        /// is not checked here.
        /// </summary>
        private void btnAVBOEdit_Click(object sender, EventArgs e)
        {
            frmVerticalTurbulence_OrigMY k = new frmVerticalTurbulence_OrigMY(this.m_model, this.m_hyd);
            k.Text = String.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "ABO");
            Utilities.SetControlCenter(this, k);
            k.ShowDialog(this);
        }
    }
}
