/*
 * Edits one shellfish species' parameter set in a tabbed dialog. The constructor copies the
 * species object's values into the controls through SetControls. Its combo-box assignments fire
 * the SelectedIndexChanged handlers, which enable only the text boxes the chosen option uses. On
 * OK, GetControls parses every control back into the same object, and CheckQC tests three budgets
 * of excretion and mortality fractions, optionally rescaling them and reloading the controls. The
 * dialog closes only once CheckQC passes; the Modify button edits per-algae assimilation values
 * through the shared GenOpts settings and a separate option dialog.
 */
using System;
using System.Windows.Forms;


using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;



namespace EVRALIX.EE
{
       public partial class frmShellfish : frmBase
        {
            /// <summary>
            /// The species object being edited. Both GetControls and btnModify_Click write into it
            /// directly rather than into a copy, so the caller sees every change made here.
            /// </summary>
            EVRALIX.Data.InputDataModels.Shellfish.ShellfishClass m_shf = null;
            /// <summary>
            /// Used only by btnModify_Click, to get the algae count and the phytoplankton class
            /// names.
            /// </summary>
            EVRALIX.EFDC.Model m_model;
            /// <summary>
            /// Takes the model for its algae classes and the species whose parameters the dialog
            /// shows and edits.
            /// </summary>
            public frmShellfish(EVRALIX.EFDC.Model model, EVRALIX.Data.InputDataModels.Shellfish.ShellfishClass shf)
            {
                // Must run first: it creates the controls and wires the SelectedIndexChanged
                // handlers, so the later SelectedIndex assignments in SetControls reach those
                // handlers.
                InitializeComponent();   
                m_shf = shf;
                m_model = model;
                // Loads the values before the tooltips are attached; the two steps do not depend
                // on each other's results.
                SetControls();
                SetToolTips();
            }
         
            /// <summary>
            /// Copies every parameter of m_shf into its control as text or a check state. It is
            /// called at construction and again by CheckQC after rescaling, so the boxes always
            /// show the object's current numbers.
            /// </summary>
            public void SetControls()
            {
                // With no species object, the controls keep the empty or default state the
                // designer gave them.
                if (m_shf == null) return;
                // Numbers are written with float.ToString under the current culture, and
                // GetControls reads them back with float.TryParse under the same culture, so a
                // value survives the round trip unchanged.
                txtName.Text = m_shf.Name;
                txtLWFactor.Text = m_shf.length_weight_factor.ToString();
                txtLWExp.Text = m_shf.length_weight_exponent.ToString();
                txtMeatCal.Text = m_shf.dry_meat_caloric.ToString();
                txtRatioNC.Text = m_shf.stoichiometry.nitrogen_to_carbon_ratio.ToString();
                txtFracC.Text = m_shf.dry_meat_carbon.ToString();
                txtMaxFilt.Text = m_shf.filtration.max_filtration_rate.ToString();
                txtTemCoeff.Text = m_shf.filtration.temperature_effect.ToString();
                txtTemOpt.Text = m_shf.filtration.temperature_optimal.ToString();
                txtFiltSalt.Text = m_shf.filtration.halved_rate_salinity.ToString();
                txtFiltDOHX.Text = m_shf.filtration.one_half_rate_DO.ToString();
                txtFiltDOQX.Text = m_shf.filtration.one_fourth_rate_DO.ToString();
                txtRespCal.Text = m_shf.respiration.energy_consumption.ToString();
                txtRespTempRef.Text = m_shf.respiration.ref_temperature.ToString();
                txtRespTempCoeff.Text = m_shf.respiration.temperature_coeff.ToString();
                txtBasalRate.Text = m_shf.respiration.basal_metabolic_rate.ToString();
                txtAssimPOC.Text = m_shf.growth.assimilation_of_POC.ToString();
                txtAssimEff.Text = m_shf.growth.assimilation_efficiency.ToString();
                txtGrowthEff.Text = m_shf.growth.growth_efficiency.ToString();
                txtDeadDOC.Text = m_shf.mortality.dead_shellfish.DOC.ToString();
                txtDeadLPOC.Text = m_shf.mortality.dead_shellfish.LPOC.ToString();
                txtDeadRPOC.Text = m_shf.mortality.dead_shellfish.RPOC.ToString();
                txtDeadRate.Text = m_shf.mortality.specific_rate.ToString();
                txtDeadTempRef.Text = m_shf.mortality.ref_temperature.ToString();
                txtDeadTempCoeff.Text = m_shf.mortality.temperature_coeff.ToString();
                // Any nonzero flag shows as checked; GetControls writes it back only as 1 or 0.
                chkDeadTemp.Checked = m_shf.mortality.temperature_dependent_flag != 0;
                txtUrineNHX.Text = m_shf.excretion.fraction_of_nitrogen.NH4.ToString();
                txtUrineRON.Text = m_shf.excretion.fraction_of_nitrogen.RPON.ToString();
                txtUrineDON.Text = m_shf.excretion.fraction_of_nitrogen.DON.ToString();
                txtUrineDOP.Text = m_shf.excretion.fraction_of_phosphorus.DOP.ToString();
                txtUrineP4D.Text = m_shf.excretion.fraction_of_phosphorus.PO4.ToString();
                txtUrineLON.Text = m_shf.excretion.fraction_of_nitrogen.LPON.ToString();
                txtUrineLOP.Text = m_shf.excretion.fraction_of_phosphorus.LPOP.ToString();
                txtUrineROP.Text = m_shf.excretion.fraction_of_phosphorus.RPOP.ToString();
                txtFecesDOC.Text = m_shf.excretion.fraction_of_carbon.DOC.ToString();
                txtFecesSUU.Text = m_shf.excretion.fraction_of_silica.SU.ToString();
                txtFecesSA.Text = m_shf.excretion.fraction_of_silica.SA.ToString();
                txtFecesLPOC.Text = m_shf.excretion.fraction_of_carbon.LPOC.ToString();
                txtFecesRPOC.Text = m_shf.excretion.fraction_of_carbon.RPOC.ToString();
                // As with the mortality flag, any nonzero spawning flag shows as checked and is
                // saved back as 1.
                chkSpawn.Checked = m_shf.spawning.spawning_flag != 0;
                txtEggTemp2.Text = m_shf.eggs.max_temp_to_survive.ToString();
                txtEggWeight.Text = m_shf.eggs.dry_weight.ToString();
                txtEggTemp1.Text = m_shf.eggs.min_temp_to_survive.ToString();
                txtSpawnCRB.Text = m_shf.spawning.min_cumulative_reproductive_biomass.ToString();
                txtEggCal.Text = m_shf.eggs.caloric_content.ToString();
                txtSpawnTemp.Text = m_shf.spawning.min_temperature.ToString();
                txtSpawnWeight.Text = m_shf.spawning.min_dry_weight.ToString();
                txtEggSalt2.Text = m_shf.eggs.max_salt_to_survive.ToString();
                txtEggSalt1.Text = m_shf.eggs.min_salt_to_survive.ToString();
                txtLarvaeLifeSpan.Text = m_shf.larvae.life_span.ToString();
                txtLarvaeRecruited.Text = m_shf.larvae.fraction_recruited_per_spawn.ToString();
                txtLarvaeSurvival.Text = m_shf.larvae.fraction_to_spat_survival.ToString();
                txtLarvaeFrac.Text = m_shf.larvae.fraction_hatched.ToString();
         
              // The combo boxes are set after the text boxes because each change fires a handler
              // that toggles Enabled on those boxes. A stored option outside the item list throws
              // ArgumentOutOfRangeException, which is swallowed, so that combo keeps its prior
              // selection (none, on first load). For example, a stored filtration option of 7
              // against five items leaves cbxFiltModel unselected. A stored -1 is accepted and
              // simply clears the selection.
              try {cbxFiltModel.SelectedIndex = m_shf.filtration.max_filtration_opt; }catch{};
              try {cbxFiltDO.SelectedIndex = m_shf.filtration.dissolved_oxygen_opt; } catch { };
              try {cbxFiltTSS.SelectedIndex = m_shf.filtration.sediment_opt; } catch { };
              try {cbxFiltSalt.SelectedIndex = m_shf.filtration.salinity_opt; } catch { };
              try {cbxFiltTemp.SelectedIndex = m_shf.filtration.temperature_opt; } catch { };

              // cbxRespModel is set before the two effect combos, but its handler only changes
              // Enabled, so the later assignments still take effect on disabled combos.
              try { cbxRespModel.SelectedIndex = m_shf.respiration.respiration_opt; } catch { };
              try { cbxResTemp.SelectedIndex = m_shf.respiration.temperature_opt; } catch { };
              try { cbxResSalt.SelectedIndex = m_shf.respiration.salinity_opt; } catch { };
            }

            /// <summary>
            /// Reads every control back into m_shf, the reverse of SetControls. No value is
            /// validated here; range and sum checks are left to CheckQC.
            /// </summary>
            public void GetControls()
            {
                // Without a species object nothing is read and nothing changes.
                if (m_shf == null) return;
                // Scratch target for members written through a separate assignment rather than as
                // a direct out argument.
                float f;
                m_shf.Name = txtName.Text;
                // float.TryParse sets its out argument to 0 when the text does not parse, so empty
                // or malformed text overwrites the stored value with 0 instead of keeping the old
                // one. This holds for every TryParse line below, including those routed through f.
                float.TryParse(txtLWFactor.Text, out m_shf.length_weight_factor) ;
                float.TryParse(txtLWExp.Text, out m_shf.length_weight_exponent);
                float.TryParse(txtMeatCal.Text, out m_shf.dry_meat_caloric);
                float.TryParse(txtRatioNC.Text, out f); m_shf.stoichiometry.nitrogen_to_carbon_ratio = f;
                float.TryParse(txtFracC.Text, out m_shf.dry_meat_carbon );            
                // An unselected combo yields -1, which is stored as the option as it stands.
                m_shf.filtration.max_filtration_opt = cbxFiltModel.SelectedIndex;
                m_shf.filtration.dissolved_oxygen_opt = cbxFiltDO.SelectedIndex;
                m_shf.filtration.sediment_opt = cbxFiltTSS.SelectedIndex;
                m_shf.filtration.salinity_opt = cbxFiltSalt.SelectedIndex;
                m_shf.filtration.temperature_opt = cbxFiltTemp.SelectedIndex;                
                // Disabled boxes are still read, so values for options not in use are saved along
                // with the rest.
                float.TryParse(txtMaxFilt.Text, out m_shf.filtration.max_filtration_rate);
                float.TryParse(txtTemCoeff.Text, out m_shf.filtration.temperature_effect);
                float.TryParse(txtTemOpt.Text, out m_shf.filtration.temperature_optimal);
                float.TryParse(txtFiltSalt.Text, out m_shf.filtration.halved_rate_salinity);
                float.TryParse(txtFiltDOHX.Text, out m_shf.filtration.one_half_rate_DO);
                float.TryParse(txtFiltDOQX.Text, out m_shf.filtration.one_fourth_rate_DO);
                float.TryParse(txtRespCal.Text, out m_shf.respiration.energy_consumption);
                float.TryParse(txtRespTempRef.Text, out m_shf.respiration.ref_temperature);
                float.TryParse(txtRespTempCoeff.Text, out m_shf.respiration.temperature_coeff);
                float.TryParse(txtBasalRate.Text, out m_shf.respiration.basal_metabolic_rate);
                m_shf.respiration.respiration_opt = cbxRespModel.SelectedIndex;
                m_shf.respiration.temperature_opt = cbxResTemp.SelectedIndex;
                m_shf.respiration.salinity_opt = cbxResSalt.SelectedIndex;
                float.TryParse(txtAssimPOC.Text, out m_shf.growth.assimilation_of_POC);
                float.TryParse(txtAssimEff.Text, out m_shf.growth.assimilation_efficiency);
                float.TryParse(txtGrowthEff.Text, out m_shf.growth.growth_efficiency);
                float.TryParse(txtDeadDOC.Text, out f); m_shf.mortality.dead_shellfish.DOC = f;
                float.TryParse(txtDeadLPOC.Text, out f); m_shf.mortality.dead_shellfish.LPOC = f;
                float.TryParse(txtDeadRPOC.Text, out f); m_shf.mortality.dead_shellfish.RPOC = f;
                float.TryParse(txtDeadRate.Text, out m_shf.mortality.specific_rate);
                float.TryParse(txtDeadTempRef.Text, out m_shf.mortality.ref_temperature);
                float.TryParse(txtDeadTempCoeff.Text, out m_shf.mortality.temperature_coeff);
                // The check state becomes a 1/0 flag, the form SetControls reads back with a
                // nonzero test.
                m_shf.mortality.temperature_dependent_flag = chkDeadTemp.Checked ? 1 :0;
                float.TryParse(txtUrineNHX.Text, out f); m_shf.excretion.fraction_of_nitrogen.NH4 = f;
                float.TryParse(txtUrineRON.Text, out f); m_shf.excretion.fraction_of_nitrogen.RPON = f;
                float.TryParse(txtUrineDON.Text, out f); m_shf.excretion.fraction_of_nitrogen.DON = f;
                float.TryParse(txtUrineP4D.Text, out f); m_shf.excretion.fraction_of_phosphorus.PO4 = f;
                float.TryParse(txtUrineDOP.Text, out f); m_shf.excretion.fraction_of_phosphorus.DOP = f;
                float.TryParse(txtUrineLON.Text, out f); m_shf.excretion.fraction_of_nitrogen.LPON = f;
                float.TryParse(txtUrineLOP.Text, out f); m_shf.excretion.fraction_of_phosphorus.LPOP = f;
                float.TryParse(txtUrineROP.Text, out f); m_shf.excretion.fraction_of_phosphorus.RPOP = f;
                float.TryParse(txtFecesDOC.Text, out f); m_shf.excretion.fraction_of_carbon.DOC = f;
                float.TryParse(txtFecesLPOC.Text, out f); m_shf.excretion.fraction_of_carbon.LPOC = f;
                float.TryParse(txtFecesRPOC.Text, out f); m_shf.excretion.fraction_of_carbon.RPOC = f;
                float.TryParse(txtFecesSUU.Text, out f); m_shf.excretion.fraction_of_silica.SU = f;
                float.TryParse(txtFecesSA.Text, out f); m_shf.excretion.fraction_of_silica.SA = f;
                m_shf.spawning.spawning_flag = chkSpawn.Checked ? 1 :0;
                float.TryParse(txtEggTemp2.Text, out m_shf.eggs.max_temp_to_survive);
                float.TryParse(txtEggWeight.Text, out m_shf.eggs.dry_weight);
                float.TryParse(txtEggTemp1.Text, out m_shf.eggs.min_temp_to_survive);
                float.TryParse(txtSpawnCRB.Text, out m_shf.spawning.min_cumulative_reproductive_biomass);
                float.TryParse(txtEggCal.Text, out m_shf.eggs.caloric_content);
                float.TryParse(txtSpawnTemp.Text, out m_shf.spawning.min_temperature);               
                float.TryParse(txtSpawnWeight.Text, out m_shf.spawning.min_dry_weight);
                float.TryParse(txtEggSalt2.Text, out m_shf.eggs.max_salt_to_survive);
                float.TryParse(txtEggSalt1.Text, out m_shf.eggs.min_salt_to_survive);
                float.TryParse(txtLarvaeLifeSpan.Text, out m_shf.larvae.life_span);
                float.TryParse(txtLarvaeRecruited.Text, out m_shf.larvae.fraction_recruited_per_spawn);
                float.TryParse(txtLarvaeSurvival.Text, out m_shf.larvae.fraction_to_spat_survival);
                float.TryParse(txtLarvaeFrac.Text, out m_shf.larvae.fraction_hatched);
            }
            /// <summary>
            /// Checks three fraction budgets on m_shf after GetControls has filled it, and returns
            /// whether all were within limits. It gathers every failure into one message and offers
            /// to rescale the offending groups so each sums to exactly 1.
            /// </summary>
            private bool CheckQC()
            {
                bool isValid = true;
                string msg = "";
                // A sum may exceed 1 by up to 0.000001 to allow for float rounding. For example,
                // 0.3 + 0.3 + 0.4 stored as floats can add to slightly over 1 and still pass.
                double tol = 1.000001;
                // Carbon and silica excretion fractions are checked as one shared budget, not
                // separately.
                if (m_shf.excretion.fraction_of_carbon.Sum() + m_shf.excretion.fraction_of_silica.Sum() > tol)
                {
                    isValid = false;
                    msg += "The total fractions of carbon and silica in shellfish excretion must not exceed 1.";
                }
                // Phosphorus and nitrogen excretion fractions likewise form one combined budget.
                if (m_shf.excretion.fraction_of_phosphorus.Sum() + m_shf.excretion.fraction_of_nitrogen.Sum() > tol)
                {
                    isValid = false;
                    // Later messages are joined with CRLF only when an earlier message exists, so
                    // the text never starts with a blank line.
                    msg += (string.IsNullOrEmpty(msg) ? "" : "\r\n") + "The total fractions of phosphorus and nitrogen in shellfish excretion must not exceed 1.";
                }
                if (m_shf.mortality.dead_shellfish.Sum() > tol)
                {
                    isValid = false;
                    msg += (string.IsNullOrEmpty(msg) ? "" : "\r\n") + "The total fractions of carbon in dead shellfish must not exceed 1.";
                }
                // The question is only asked when a check failed; if the user answers No, nothing
                // is changed.
                if (!isValid && DialogService.Show(msg + "\nDo you want to fix it by re-scaling to 1?", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                {
                    // Rescaling tests sum > 1 without the tolerance, so when another group failed,
                    // a group only slightly over 1 is also scaled. Example: RPOC 0.5, LPOC 0.4,
                    // DOC 0.2, SA 0.1, SU 0 add to 1.2. The factor is 1/1.2 ≈ 0.8333, giving
                    // 0.4167, 0.3333, 0.1667, 0.0833 and 0, which sum to 1 while keeping their
                    // ratios.
                    float sum = m_shf.excretion.fraction_of_carbon.Sum() + m_shf.excretion.fraction_of_silica.Sum();
                    if (sum > 1)
                    {
                        sum = 1 / sum;
                        m_shf.excretion.fraction_of_carbon.RPOC *= sum;
                        m_shf.excretion.fraction_of_carbon.LPOC *= sum;
                        m_shf.excretion.fraction_of_carbon.DOC *= sum;
                        m_shf.excretion.fraction_of_silica.SA *= sum;
                        m_shf.excretion.fraction_of_silica.SU *= sum;
                    }
                    // The same scaling is applied across all four phosphorus and all four nitrogen
                    // fractions together, matching how the second check sums them.
                    sum = m_shf.excretion.fraction_of_phosphorus.Sum() + m_shf.excretion.fraction_of_nitrogen.Sum();
                    if (sum > 1)
                    {
                        sum = 1 / sum;
                        m_shf.excretion.fraction_of_phosphorus.RPOP *= sum;
                        m_shf.excretion.fraction_of_phosphorus.LPOP *= sum;
                        m_shf.excretion.fraction_of_phosphorus.DOP *= sum;
                        m_shf.excretion.fraction_of_phosphorus.PO4 *= sum;
                        m_shf.excretion.fraction_of_nitrogen.RPON *= sum;
                        m_shf.excretion.fraction_of_nitrogen.LPON *= sum;
                        m_shf.excretion.fraction_of_nitrogen.DON *= sum;
                        m_shf.excretion.fraction_of_nitrogen.NH4 *= sum;
                    }
                    // Dead-shellfish carbon fractions are scaled on their own, matching the third
                    // check.
                    sum = m_shf.mortality.dead_shellfish.Sum();
                    if (sum > 1)
                    {
                        sum = 1 / sum;
                        m_shf.mortality.dead_shellfish.RPOC *= sum;
                        m_shf.mortality.dead_shellfish.LPOC *= sum;
                        m_shf.mortality.dead_shellfish.DOC *= sum;
                    }
                    // Refreshes the text boxes so the user sees the rescaled numbers before
                    // pressing OK again.
                    SetControls();
                }
                // Stays false even after rescaling, so the dialog remains open. A second OK
                // re-reads the now-valid boxes and passes.
                return isValid;
            }
            /// <summary>
            /// The designer gives btnOK DialogResult.OK, which would close the modal form. Setting
            /// DialogResult to None here keeps it open whenever CheckQC fails.
            /// </summary>
            private void btnOK_Click(object sender, EventArgs e)
            {
                // GetControls must run before CheckQC, because CheckQC tests the object's values
                // and not the text boxes.
                GetControls();
                this.DialogResult = CheckQC() ? DialogResult.OK : DialogResult.None;
            }

            /// <summary>
            /// Only the first filtration model uses the constant maximum rate typed in txtMaxFilt;
            /// any other choice, or no selection, disables the box.
            /// </summary>
            private void cbxFiltModel_SelectedIndexChanged(object sender, EventArgs e)
            {
                txtMaxFilt.Enabled = (cbxFiltModel.SelectedIndex == 0);
            }

            /// <summary>
            /// Coefficient and optimal temperature apply only to the third temperature option
            /// (index 2). The other options, or no selection, disable both boxes.
            /// </summary>
            private void cbxFiltTemp_SelectedIndexChanged(object sender, EventArgs e)
            {
                txtTemCoeff.Enabled = (cbxFiltTemp.SelectedIndex == 2);
                txtTemOpt.Enabled = (cbxFiltTemp.SelectedIndex == 2);
            }

            /// <summary>
            /// The halving salinity applies only to the fourth salinity option (index 3).
            /// </summary>
            private void cbxFiltSalt_SelectedIndexChanged(object sender, EventArgs e)
            {
                txtFiltSalt.Enabled = (cbxFiltSalt.SelectedIndex == 3);
            }

            /// <summary>
            /// Both DO thresholds apply only to the second DO option (index 1); "No DO effect"
            /// disables them.
            /// </summary>
            private void cbxFiltDO_SelectedIndexChanged(object sender, EventArgs e)
            {
                txtFiltDOHX.Enabled = (cbxFiltDO.SelectedIndex == 1);
                txtFiltDOQX.Enabled = (cbxFiltDO.SelectedIndex == 1);
            }

            /// <summary>
            /// The models are split by index. Index 0 uses the temperature and salinity effect
            /// combos, while any later model uses the basal rate and temperature coefficient boxes
            /// instead. With no selection (-1), all four controls are disabled.
            /// </summary>
            private void cbxRespModel_SelectedIndexChanged(object sender, EventArgs e)
            {
                txtBasalRate.Enabled = (cbxRespModel.SelectedIndex > 0);
                txtRespTempCoeff.Enabled = (cbxRespModel.SelectedIndex > 0);
                cbxResTemp.Enabled = (cbxRespModel.SelectedIndex == 0);
                cbxResSalt.Enabled = (cbxRespModel.SelectedIndex == 0);
            }

            /// <summary>
            /// Attaches longer descriptions through a new ToolTip created at run time, separate
            /// from the designer's toolTip1, whose shorter texts stay attached as well.
            /// </summary>
            private void SetToolTips()
            {
                System.Windows.Forms.ToolTip toolTip = new ToolTip();
                toolTip.SetToolTip(this.txtName, "Name of Shellfish Species");
                toolTip.SetToolTip(this.txtFracC, "Fraction of Carbon in Dry Meat Weight");
                toolTip.SetToolTip(this.txtRatioNC, "Ratio of Nitrogen over Carbon of Shellfish");
                toolTip.SetToolTip(this.txtMeatCal, "Caloric Content of Dry Shellfish Meat");
                toolTip.SetToolTip(this.txtLWFactor, "The Factor of the Relationship between Shell Length and Dry Weight");
                toolTip.SetToolTip(this.txtLWExp, "The Power of the Relationship between Shell Length and Dry Weight");
                toolTip.SetToolTip(this.cbxFiltModel, "Option for the Maximum Filtration Rate");
                toolTip.SetToolTip(this.txtMaxFilt, "Constant of the Maximum Filtration Rate");
                toolTip.SetToolTip(this.cbxFiltTemp, "Option for the Temperature Effect on Shellfish Filtration");
                toolTip.SetToolTip(this.cbxFiltSalt, "Option for the Salinity Effect on Shellfish Filtration");
                toolTip.SetToolTip(this.cbxFiltTSS, "Option for the Total Suspended Sediments Effect on Shellfish Filtration");
                toolTip.SetToolTip(this.cbxFiltDO, "Option for the Dissolved Oxygen Effect on Shellfish Filtration");
                toolTip.SetToolTip(this.txtTemCoeff, "The coefficient of temperature effect on filtration");
                toolTip.SetToolTip(this.txtTemOpt, "The temperature for optimal filtration");
                toolTip.SetToolTip(this.txtFiltSalt, "The salinity at which filtration rate is halved");
                toolTip.SetToolTip(this.txtFiltDOHX, "The dissolved oxygen concentration at which value of function is one-half");
                toolTip.SetToolTip(this.txtFiltDOQX, "The dissolved oxygen concentration at which value of function is one-fourth");
                toolTip.SetToolTip(this.cbxRespModel, "Option for shellfish respiration");
                toolTip.SetToolTip(this.cbxResTemp, "Option for the Temperature Effect on Shellfish Respiration");
                toolTip.SetToolTip(this.cbxResSalt, "Option for the Salinity Effect on Shellfish Respiration");
                toolTip.SetToolTip(this.txtBasalRate, "The Basal Metabolic Rate (1/day)");
                toolTip.SetToolTip(this.txtRespTempRef, "Reference Temperature for Shellfish Respiration");
                toolTip.SetToolTip(this.txtRespTempCoeff, "Temperature Coefficient for Shellfish Respiration");
                toolTip.SetToolTip(this.txtRespCal, "Energy Comsumption due to Shellfish Respiration");
                toolTip.SetToolTip(this.txtGrowthEff, "Shellfish Growth Efficiency");
                toolTip.SetToolTip(this.txtAssimEff, "Shellfish Assimilation Efficiency");
                toolTip.SetToolTip(this.txtAssimPOC, "Shellfish Assimilation of POC");
                toolTip.SetToolTip(this.chkDeadTemp, "Does Temperature Effect on Shellfish Death?");
                toolTip.SetToolTip(this.txtDeadTempRef, "Reference Temperature for Shellfish Mortality");
                toolTip.SetToolTip(this.txtDeadTempCoeff, "Temperature Coefficient for Shellfish Mortality");
                toolTip.SetToolTip(this.txtDeadRate, "Specific Mortality Rate");
                toolTip.SetToolTip(this.txtDeadRPOC, "Fraction of RPOC from Dead Shellfish");
                toolTip.SetToolTip(this.txtDeadLPOC, "Fraction of LPOC from Dead Shellfish");
                toolTip.SetToolTip(this.txtDeadDOC, "Fraction of DOC from Dead Shellfish");
                toolTip.SetToolTip(this.txtUrineROP, "Fraction of ROP in Urine");
                toolTip.SetToolTip(this.txtUrineLOP, "Fraction of LOP in Urine");
                toolTip.SetToolTip(this.txtUrineDOP, "Fraction of DOP in Urine");
                toolTip.SetToolTip(this.txtUrineRON, "Fraction of RON in Urine");
                toolTip.SetToolTip(this.txtUrineLON, "Fraction of LON in Urine");
                toolTip.SetToolTip(this.txtUrineDON, "Fraction of DON in Urine");
                toolTip.SetToolTip(this.txtUrineNHX, "Fraction of NHX in Urine");
                toolTip.SetToolTip(this.txtFecesRPOC, "Fraction of RPOC in Feces");
                toolTip.SetToolTip(this.txtFecesLPOC, "Fraction of LPOC in Feces");
                toolTip.SetToolTip(this.txtFecesDOC, "Fraction of DOC in Feces");
                toolTip.SetToolTip(this.txtFecesSUU, "Fraction of SUU in Feces");
                toolTip.SetToolTip(this.txtFecesSA, "Fraction of SA in Feces");
                toolTip.SetToolTip(this.chkSpawn, "Include Shellfish Spawning");
                toolTip.SetToolTip(this.txtSpawnWeight, "Min.Dry Weight for Spawning");
                toolTip.SetToolTip(this.txtSpawnTemp, "Min. Temperature for Spawning");
                toolTip.SetToolTip(this.txtSpawnCRB, "Fraction of Cumulative Reproductive Biomass for Spawing");
                toolTip.SetToolTip(this.txtEggWeight, "Egg Dry Weight");
                toolTip.SetToolTip(this.txtEggCal, "Caloric Content in Egg");
                toolTip.SetToolTip(this.txtEggTemp1, "Min. Temprature for Spawned Eggs to Survive");
                toolTip.SetToolTip(this.txtEggTemp2, "Max. Temprature for Spawned Eggs to Survive");
                toolTip.SetToolTip(this.txtEggSalt1, "Min. Salinity for Spawned Eggs to Survive");
                toolTip.SetToolTip(this.txtEggSalt2, "Max. Salinity for Spawned Eggs to Survive");
                toolTip.SetToolTip(this.txtLarvaeFrac, "Fraction of Egg Hatched to Larvae");
                toolTip.SetToolTip(this.txtLarvaeSurvival, "Fraction of Larvae to Spat Survival");
                toolTip.SetToolTip(this.txtLarvaeRecruited, "Fraction of Larvae Recruited per Spawn");
                toolTip.SetToolTip(this.txtLarvaeLifeSpan, "Larvae Life Span");
               
            }

            /// <summary>
            /// Edits one assimilation value per algae class through the shared static GenOpts
            /// settings and a frmOptionView dialog. GenOpts is filled before the dialog opens and
            /// read back after it closes.
            /// </summary>
            private void btnModify_Click(object sender, EventArgs e)
            {
                EVRALIX.EE_General.GenOpts.Caption = "Assimilation Efficiency for algae:";
                // One entry per algae class in the model. This requires both the model's
                // phytoplankton class list and m_shf's assimilation_of_algaes array to hold at
                // least NALGAE entries, or the loops below throw IndexOutOfRangeException.
                EVRALIX.EE_General.GenOpts.nOpts = m_model.NALGAE;
                // Fresh arrays are allocated on every click, so values from a previous use of
                // GenOpts never leak into this one.
                EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
                EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
                EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

            
                for (int i = 0; i < EVRALIX.EE_General.GenOpts.nOpts; i++)
                {
                    // Each prompt carries the class name, so the order of entries follows the
                    // model's class order.
                    EVRALIX.EE_General.GenOpts.Prompt[i] = string.Format("Shellfish Assimilation of {0}: ", m_model.WQModule.SubModules.Phyto.Classes[i].Name);                                 
                    // Current values are passed as text defaults; they go back into the array only
                    // if the dialog returns OK.
                    EVRALIX.EE_General.GenOpts.Def[i] = m_shf.growth.assimilation_of_algaes[i].ToString();
                }
                float a;
                EVRALIX.frmOptionView opts = new EVRALIX.frmOptionView(null, false);
                // Centers the option dialog over this form before showing it modally.
                EVRALIX.Common.Utilities.SetControlCenter(this, opts);
                // On Cancel the algae assimilation values are left untouched.
                if (opts.ShowDialog(this) == DialogResult.OK)
                {                   
                    for (int i = 0; i < EVRALIX.EE_General.GenOpts.nOpts; i++)
                    {                    
                        // Edited entries are read from GenOpts.Def. Text that fails to parse
                        // becomes 0, and the result is written straight into m_shf at once rather
                        // than waiting for this form's OK.
                        float.TryParse(EVRALIX.EE_General.GenOpts.Def[i], out a);
                        m_shf.growth.assimilation_of_algaes[i] = a;
                    }                
                }
            }
           
          
     

         

 
    }

}
