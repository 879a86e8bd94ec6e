/*
 * Moves one zooplankton group's parameters between the form's text boxes and the model object
 * m_grp, and decides when the dialog may close. SetControls pushes m_grp into the controls and
 * fills the read-only fraction totals, and GetControls reads the controls back into m_grp.
 * btnOK_Click runs the fraction validators first and only then calls GetControls. It then stores
 * m_grp in TmpEntities, assigns that list to m_zoo.Classes and copies the working water-quality
 * settings tmp_wq into m_wq. btnModify_Click edits the per-algae utilization list through the
 * shared GenOpts fields and an option dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common.Extensions;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Data.InputDataModels.Zooplankton;

namespace EVRALIX.EE
{
    public partial class frmZooplanktonGroup : frmBase
    {
        /// <summary>
        /// Fills every control from m_grp. When no group is selected, only the bio-zones button is
        /// touched, and the early return leaves all other controls showing whatever they held
        /// before.
        /// </summary>
        void SetControls()
        {
            btnBioZones.Enabled = m_grp != null;
            if (m_grp == null) return;

            // The list gets one zero per algae class from m_wq.Model.NALGAE when it is empty,
            // because btnModify_Click reads and writes it by index 0..NALGAE-1. For example,
            // NALGAE = 3 gives [0, 0, 0]. A list that already has entries is left as it is.
            if (m_grp.grazing.utilization_of_algae.Count == 0)
            {
                m_grp.grazing.utilization_of_algae = new List<float>();
                for (int i = 0; i < m_wq.Model.NALGAE; i++)
                    m_grp.grazing.utilization_of_algae.Add(0.0f);
            }

            // With only one class, both flag buttons are disabled but still show the stored flags.
            // A flag value of 1 means checked and any other value means unchecked, which matches
            // the 1/0 that GetControls writes back.
            rdbPredatorFlag.Enabled = m_zoo.Classes.Count > 1;
            rdbPreyFlag.Enabled = m_zoo.Classes.Count > 1;
            rdbPredatorFlag.Checked = m_grp.predator_flag == 1;
            rdbPreyFlag.Checked = m_grp.prey_flag == 1;

            // Numbers are shown with the default float ToString of the current culture, the same
            // culture float.TryParse uses when GetControls reads them back, so a value that is
            // displayed and left unedited parses back to the stored number.
            txtName.Text = m_grp.Name;
            txtANCZ.Text = m_grp.stoichiometry.nitrogen_to_carbon_ratio.ToString();
            txtAPCZ.Text = m_grp.stoichiometry.phosphorus_to_carbon_ratio.ToString();
            txtASCZ.Text = m_grp.stoichiometry.silica_to_carbon_ratio.ToString();
            txtLPOC.Text = m_grp.grazing.utilization_of_LPOC.ToString();
            txtSettlingVelocity.Text = m_grp.settling_velocity.ToString();
            txtURZ.Text = m_grp.grazing.utilization_of_RPOC.ToString();
            txtDOC.Text = m_grp.grazing.utilization_of_DOC.ToString();
            txtCTZ.Text = m_grp.grazing.prey_threshold.ToString();
            txtKHCZ.Text = m_grp.grazing.halved_grazing_prey_density.ToString();
            txtRMAXZ.Text = m_grp.grazing.maximum_ingestion_rate.ToString();
            txtZooplanktonIngestionEfficiency.Text = m_grp.grazing.ingestion_efficiency.ToString();
            txtTMZG1.Text = m_grp.grazing.optimal_temperature.lower_temperature.ToString();
            txtTMZG2.Text = m_grp.grazing.optimal_temperature.upper_temperature.ToString();
            txtKTGZ1.Text = m_grp.grazing.optimal_temperature.lower_coefficient.ToString();
            txtKTGZ2.Text = m_grp.grazing.optimal_temperature.upper_coefficient.ToString();
            txtpredatorZPL.Text = m_grp.grazing.utilization_of_ZOOPL.ToString();
            txtTRZB.Text = m_grp.metabolism.reference_temperature.ToString();
            txtKTBZ.Text = m_grp.metabolism.effect_of_temperature.ToString();
            txtBMRZ.Text = m_grp.metabolism.reference_rate.ToString();
            txtFNDBZ.Text = m_grp.metabolism.fraction_of_nitrogen.DON.ToString();
            txtFNIBZ.Text = m_grp.metabolism.fraction_of_nitrogen.NH4.ToString();
            txtFPDBZ.Text = m_grp.metabolism.fraction_of_phosphorus.DOP.ToString();
            txtFPIBZ.Text = m_grp.metabolism.fraction_of_phosphorus.PO4.ToString();
            txtTRZP.Text = m_grp.predation.reference_temperature.ToString();
            txtKTPZ.Text = m_grp.predation.effect_of_temperature.ToString();
            txtPRRZ.Text = m_grp.predation.reference_rate.ToString();
            txtFCLPZ.Text = m_grp.predation.fraction_of_carbon.LPOC.ToString();
            txtFCRPZ.Text = m_grp.predation.fraction_of_carbon.RPOC.ToString();
            txtFCDPZ.Text = m_grp.predation.fraction_of_carbon.DOC.ToString();
            txtFNLPZ.Text = m_grp.predation.fraction_of_nitrogen.LPON.ToString();
            txtFNRPZ.Text = m_grp.predation.fraction_of_nitrogen.RPON.ToString();
            txtFNDPZ.Text = m_grp.predation.fraction_of_nitrogen.DON.ToString();
            txtFNIPZ.Text = m_grp.predation.fraction_of_nitrogen.NH4.ToString();
            txtFPLPZ.Text = m_grp.predation.fraction_of_phosphorus.LPOP.ToString();
            txtFPRPZ.Text = m_grp.predation.fraction_of_phosphorus.RPOP.ToString();
            txtFPDPZ.Text = m_grp.predation.fraction_of_phosphorus.DOP.ToString();
            txtFPIPZ.Text = m_grp.predation.fraction_of_phosphorus.PO4.ToString();
            txtFSPPZ.Text = m_grp.predation.fraction_of_silica.SU.ToString();
            txtFSAPZ.Text = m_grp.predation.fraction_of_silica.SA.ToString();
            txtDOCRIT.Text = m_grp.death.critical_DO.ToString();
            txtDZEROZ.Text = m_grp.death.zero_DO_rate.ToString();
            txtFCLDZ.Text = m_grp.death.fraction_of_carbon.LPOC.ToString();
            txtFCRDZ.Text = m_grp.death.fraction_of_carbon.RPOC.ToString();
            txtFCDDZ.Text = m_grp.death.fraction_of_carbon.DOC.ToString();
            txtFNLDZ.Text = m_grp.death.fraction_of_nitrogen.LPON.ToString();
            txtFNRDZ.Text = m_grp.death.fraction_of_nitrogen.RPON.ToString();
            txtFNDDZ.Text = m_grp.death.fraction_of_nitrogen.DON.ToString();
            txtFNIDZ.Text = m_grp.death.fraction_of_nitrogen.NH4.ToString();
            txtFPLDZ.Text = m_grp.death.fraction_of_phosphorus.LPOP.ToString();
            txtFPRDZ.Text = m_grp.death.fraction_of_phosphorus.RPOP.ToString();
            txtFPDDZ.Text = m_grp.death.fraction_of_phosphorus.DOP.ToString();
            txtFPIDZ.Text = m_grp.death.fraction_of_phosphorus.PO4.ToString();
            txtFSPDZ.Text = m_grp.death.fraction_of_silica.SU.ToString();
            txtFSADZ.Text = m_grp.death.fraction_of_silica.SA.ToString();
            // These totals are for display only and are summed from the model values, not from the
            // text boxes. For example, metabolism DON 0.4 and NH4 0.6 show as 1. GetControls
            // recomputes them after each group of fractions is parsed.
            txtTotalMN.Text = string.Format("{0}", (m_grp.metabolism.fraction_of_nitrogen.DON + m_grp.metabolism.fraction_of_nitrogen.NH4));
            txtTotalMP.Text = string.Format("{0}", (m_grp.metabolism.fraction_of_phosphorus.DOP + m_grp.metabolism.fraction_of_phosphorus.PO4));
            txtPTotalCarbon.Text = string.Format("{0}", (m_grp.predation.fraction_of_carbon.LPOC + m_grp.predation.fraction_of_carbon.RPOC + m_grp.predation.fraction_of_carbon.DOC));
            txtPTotalNitrogen.Text = string.Format("{0}", (m_grp.predation.fraction_of_nitrogen.LPON + m_grp.predation.fraction_of_nitrogen.RPON + m_grp.predation.fraction_of_nitrogen.DON + m_grp.predation.fraction_of_nitrogen.NH4));
            txtPTotalNitrogen.Text = string.Format("{0}", (m_grp.predation.fraction_of_phosphorus.LPOP + m_grp.predation.fraction_of_phosphorus.RPOP + m_grp.predation.fraction_of_phosphorus.DOP + m_grp.predation.fraction_of_phosphorus.PO4));
            txtPTotalSilica.Text = string.Format("{0}", (m_grp.predation.fraction_of_silica.SA + m_grp.predation.fraction_of_silica.SU));
            txtCarbonFraction.Text = string.Format("{0}", (m_grp.death.fraction_of_carbon.LPOC + m_grp.death.fraction_of_carbon.RPOC + m_grp.death.fraction_of_carbon.DOC));
            txtNitrogenCarbon.Text = string.Format("{0}", (m_grp.death.fraction_of_nitrogen.LPON + m_grp.death.fraction_of_nitrogen.RPON + m_grp.death.fraction_of_nitrogen.DON + m_grp.death.fraction_of_nitrogen.NH4));
            txtPhosphorusFraction.Text = string.Format("{0}", (m_grp.death.fraction_of_phosphorus.LPOP + m_grp.death.fraction_of_phosphorus.RPOP + m_grp.death.fraction_of_phosphorus.DOP + m_grp.death.fraction_of_phosphorus.PO4));
            txtSilicaFraction.Text = string.Format("{0}", (m_grp.death.fraction_of_silica.SA + m_grp.death.fraction_of_silica.SU));
            // The zone count comes from tmp_wq, the working copy that btnOK_Click copies into m_wq
            // only on OK.
            txtKineticNumZones.Text = tmp_wq.NWQZ.ToString();

            // isLoading is raised only around the checkbox assignment, so any code that reads this
            // flag while the box's change notification runs sees the change as coming from loading
            // rather than from the user.
            isLoading = true;

            chkDaughterProduct.Checked = m_grp.DaughterProducts.Enabled;

            isLoading = false;

            collectionView.Refresh();
            SetDaughterProductControls();

            // Uses the m_nalgae field, not the m_wq.Model.NALGAE count that btnModify_Click loops
            // over. With zero algae classes, the option dialog would have no rows to edit.
            btnModify.Enabled = m_nalgae > 0;
        }

        /// <summary>
        /// Copies the controls back into m_grp and refreshes the read-only totals from the updated
        /// model. It does nothing when no group is selected. btnOK_Click calls it only after the
        /// death-fraction checks pass.
        /// </summary>
        public void GetControls()
        {
            if (m_grp == null) return;

            m_grp.Name = txtName.Text;
            // The typed name is replaced by its sanitized form, using '_' as the replacement
            // character passed to the helper.
            m_grp.Name = EVRALIX.Common.SystemHelpers.FileHelpers.SanitizeFileName(m_grp.Name, '_');

            // Each float.TryParse field keeps its previous model value when its text does not
            // parse, so blank or malformed input leaves the stored number unchanged. The same
            // result variable is reused as the out target for every such field.
            if (float.TryParse(txtANCZ.Text, out float result))
                m_grp.stoichiometry.nitrogen_to_carbon_ratio = result;
            if (float.TryParse(txtAPCZ.Text, out result))
                m_grp.stoichiometry.phosphorus_to_carbon_ratio = result;
            if (float.TryParse(txtASCZ.Text, out result))
                m_grp.stoichiometry.silica_to_carbon_ratio = result;

            if (float.TryParse(txtSettlingVelocity.Text, out result))
                m_grp.settling_velocity = result;

            // These eight grazing values go through the ParseTo extension with 0.0f as its
            // argument, instead of the TryParse-and-keep pattern used for the other fields in this
            // method.
            m_grp.grazing.utilization_of_LPOC = txtLPOC.Text.ParseTo<float>(0.0f);
            m_grp.grazing.utilization_of_RPOC = txtURZ.Text.ParseTo<float>(0.0f);
            m_grp.grazing.utilization_of_ZOOPL = txtpredatorZPL.Text.ParseTo<float>(0.0f);
            m_grp.grazing.utilization_of_DOC = txtDOC.Text.ParseTo<float>(0.0f);
            m_grp.grazing.prey_threshold = txtCTZ.Text.ParseTo<float>(0.0f);
            m_grp.grazing.halved_grazing_prey_density = txtKHCZ.Text.ParseTo<float>(0.0f);
            m_grp.grazing.maximum_ingestion_rate = txtRMAXZ.Text.ParseTo<float>(0.0f);
            m_grp.grazing.ingestion_efficiency = txtZooplanktonIngestionEfficiency.Text.ParseTo<float>(0.0f);

            if (float.TryParse(txtTMZG1.Text, out result))
                m_grp.grazing.optimal_temperature.lower_temperature = result;
            if (float.TryParse(txtTMZG2.Text, out result))
                m_grp.grazing.optimal_temperature.upper_temperature = result;
            if (float.TryParse(txtKTGZ1.Text, out result))
                m_grp.grazing.optimal_temperature.lower_coefficient = result;
            if (float.TryParse(txtKTGZ2.Text, out result))
                m_grp.grazing.optimal_temperature.upper_coefficient = result;

            if (float.TryParse(txtTRZB.Text, out result))
                m_grp.metabolism.reference_temperature = result;
            if (float.TryParse(txtKTBZ.Text, out result))
                m_grp.metabolism.effect_of_temperature = result;
            if (float.TryParse(txtBMRZ.Text, out result))
                m_grp.metabolism.reference_rate = result;
            if (float.TryParse(txtFNDBZ.Text, out result))
                m_grp.metabolism.fraction_of_nitrogen.DON = result;
            if (float.TryParse(txtFNIBZ.Text, out result))
                m_grp.metabolism.fraction_of_nitrogen.NH4 = result;
            // Each total is recomputed right after its fractions are stored and is built from the
            // model, so a box that failed to parse adds its old value. For example, if DON "abc"
            // has stored 0.3 and NH4 is 0.7, the total shows 1.
            txtTotalMN.Text = string.Format("{0}", (m_grp.metabolism.fraction_of_nitrogen.DON + m_grp.metabolism.fraction_of_nitrogen.NH4));
            if (float.TryParse(txtFPDBZ.Text, out result))
                m_grp.metabolism.fraction_of_phosphorus.DOP = result;
            if (float.TryParse(txtFPIBZ.Text, out result))
                m_grp.metabolism.fraction_of_phosphorus.PO4 = result;
            txtTotalMP.Text = string.Format("{0}", (m_grp.metabolism.fraction_of_phosphorus.DOP + m_grp.metabolism.fraction_of_phosphorus.PO4));

            if (float.TryParse(txtTRZP.Text, out result))
                m_grp.predation.reference_temperature = result;
            if (float.TryParse(txtKTPZ.Text, out result))
                m_grp.predation.effect_of_temperature = result;
            if (float.TryParse(txtPRRZ.Text, out result))
                m_grp.predation.reference_rate = result;
            if (float.TryParse(txtFCLPZ.Text, out result))
                m_grp.predation.fraction_of_carbon.LPOC = result;
            if (float.TryParse(txtFCRPZ.Text, out result))
                m_grp.predation.fraction_of_carbon.RPOC = result;
            if (float.TryParse(txtFCDPZ.Text, out result))
                m_grp.predation.fraction_of_carbon.DOC = result;
            txtPTotalCarbon.Text = string.Format("{0}", (m_grp.predation.fraction_of_carbon.LPOC + m_grp.predation.fraction_of_carbon.RPOC + m_grp.predation.fraction_of_carbon.DOC));
            if (float.TryParse(txtFNLPZ.Text, out result))
                m_grp.predation.fraction_of_nitrogen.LPON = result;
            if (float.TryParse(txtFNRPZ.Text, out result))
                m_grp.predation.fraction_of_nitrogen.RPON = result;
            if (float.TryParse(txtFNDPZ.Text, out result))
                m_grp.predation.fraction_of_nitrogen.DON = result;
            if (float.TryParse(txtFNIPZ.Text, out result))
                m_grp.predation.fraction_of_nitrogen.NH4 = result;
            txtPTotalNitrogen.Text = string.Format("{0}", (m_grp.predation.fraction_of_nitrogen.LPON + m_grp.predation.fraction_of_nitrogen.RPON +
                m_grp.predation.fraction_of_nitrogen.DON + m_grp.predation.fraction_of_nitrogen.NH4));
            if (float.TryParse(txtFPLPZ.Text, out result))
                m_grp.predation.fraction_of_phosphorus.LPOP = result;
            if (float.TryParse(txtFPRPZ.Text, out result))
                m_grp.predation.fraction_of_phosphorus.RPOP = result;
            if (float.TryParse(txtFPDPZ.Text, out result))
                m_grp.predation.fraction_of_phosphorus.DOP = result;
            if (float.TryParse(txtFPIPZ.Text, out result))
                m_grp.predation.fraction_of_phosphorus.PO4 = result;
            txtPTotalNitrogen.Text = string.Format("{0}", (m_grp.predation.fraction_of_phosphorus.LPOP + m_grp.predation.fraction_of_phosphorus.RPOP +
                m_grp.predation.fraction_of_phosphorus.DOP + m_grp.predation.fraction_of_phosphorus.PO4));

            if (float.TryParse(txtFSPPZ.Text, out result))
                m_grp.predation.fraction_of_silica.SU = result;
            if (float.TryParse(txtFSAPZ.Text, out result))
                m_grp.predation.fraction_of_silica.SA = result;

            txtPTotalSilica.Text = string.Format("{0}", (m_grp.predation.fraction_of_silica.SA + m_grp.predation.fraction_of_silica.SU));

            // These death fractions were already checked as text by the validators in btnOK_Click.
            // Parsing them again here only updates the model and the total boxes.
            if (float.TryParse(txtDOCRIT.Text, out result))
                m_grp.death.critical_DO = result;
            if (float.TryParse(txtDZEROZ.Text, out result))
                m_grp.death.zero_DO_rate = result;
            if (float.TryParse(txtFCLDZ.Text, out result))
                m_grp.death.fraction_of_carbon.LPOC = result;
            if (float.TryParse(txtFCRDZ.Text, out result))
                m_grp.death.fraction_of_carbon.RPOC = result;
            if (float.TryParse(txtFCDDZ.Text, out result))
                m_grp.death.fraction_of_carbon.DOC = result;
            txtCarbonFraction.Text = string.Format("{0}", (m_grp.death.fraction_of_carbon.LPOC + m_grp.death.fraction_of_carbon.RPOC + m_grp.death.fraction_of_carbon.DOC));
            if (float.TryParse(txtFNLDZ.Text, out result))
                m_grp.death.fraction_of_nitrogen.LPON = result;
            if (float.TryParse(txtFNRDZ.Text, out result))
                m_grp.death.fraction_of_nitrogen.RPON = result;
            if (float.TryParse(txtFNDDZ.Text, out result))
                m_grp.death.fraction_of_nitrogen.DON = result;
            if (float.TryParse(txtFNIDZ.Text, out result))
                m_grp.death.fraction_of_nitrogen.NH4 = result;
            txtNitrogenCarbon.Text = string.Format("{0}", (m_grp.death.fraction_of_nitrogen.LPON + m_grp.death.fraction_of_nitrogen.RPON +
                m_grp.death.fraction_of_nitrogen.DON + m_grp.death.fraction_of_nitrogen.NH4));
            if (float.TryParse(txtFPLDZ.Text, out result))
                m_grp.death.fraction_of_phosphorus.LPOP = result;
            if (float.TryParse(txtFPRDZ.Text, out result))
                m_grp.death.fraction_of_phosphorus.RPOP = result;
            if (float.TryParse(txtFPDDZ.Text, out result))
                m_grp.death.fraction_of_phosphorus.DOP = result;
            if (float.TryParse(txtFPIDZ.Text, out result))
                m_grp.death.fraction_of_phosphorus.PO4 = result;
            txtPhosphorusFraction.Text = string.Format("{0}", (m_grp.death.fraction_of_phosphorus.LPOP + m_grp.death.fraction_of_phosphorus.RPOP +
                m_grp.death.fraction_of_phosphorus.DOP + m_grp.death.fraction_of_phosphorus.PO4));

            if (float.TryParse(txtFSPDZ.Text, out result))
                m_grp.death.fraction_of_silica.SU = result;
            if (float.TryParse(txtFSADZ.Text, out result))
                m_grp.death.fraction_of_silica.SA = result;

            txtSilicaFraction.Text = string.Format("{0}", (m_grp.death.fraction_of_silica.SA + m_grp.death.fraction_of_silica.SU));

            // Flags are stored as the integers 1 and 0, the encoding SetControls tests with == 1.
            m_grp.predator_flag = rdbPredatorFlag.Checked ? 1 : 0;
            m_grp.prey_flag     = rdbPreyFlag.Checked ? 1 : 0;

            // The enabled state is always stored. UpdateDP with the name typed in
            // txtDaughterProductName runs only while the box is checked.
            m_grp.DaughterProducts.Enabled = chkDaughterProduct.Checked;
            if (chkDaughterProduct.Checked)
            {
                UpdateDP(txtDaughterProductName.Text);
            }
        }

        /// <summary>
        /// The validators are chained with else-if, so only the first failing total gets the error,
        /// and the return happens before GetControls runs. The model, m_zoo and m_wq stay untouched
        /// and the dialog stays open. Tab index 4 is the one labelled "death" in
        /// tabControlZooplanton_SelectedIndexChanged, the tab that holds these fraction boxes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!ValidateCarbonFraction())
            {
                errorProviderZpl.SetError(txtCarbonFraction, Constants.TotalFractionIsInValid);
                tabControlZooplanton.SelectedTab = tabControlZooplanton.TabPages[4];                
                return;
            }
            else if (!ValidateNitrogenFraction())
            {
                errorProviderZpl.SetError(txtNitrogenCarbon, Constants.TotalFractionIsInValid);
                tabControlZooplanton.SelectedTab = tabControlZooplanton.TabPages[4];
                return;
            }
            else if (!ValidatePhosphorusFraction())
            {
                errorProviderZpl.SetError(txtPhosphorusFraction, Constants.TotalFractionIsInValid);
                tabControlZooplanton.SelectedTab = tabControlZooplanton.TabPages[4];
                return;
            }
            else if (!ValidateSilicaFraction())
            {
                errorProviderZpl.SetError(txtSilicaFraction, Constants.TotalFractionIsInValid);
                tabControlZooplanton.SelectedTab = tabControlZooplanton.TabPages[4];
                return;
            }
            // nudZooIndex is 1-based. A value of 2 replaces TmpEntities[1], so m_grp lands back in
            // the slot it was edited from. A null list or an out-of-range index skips the store,
            // but m_zoo.Classes is still assigned below.
            GetControls();
            if (TmpEntities != null && nudZooIndex.Value > 0 && nudZooIndex.Value <= TmpEntities.Count)
                TmpEntities[(int)nudZooIndex.Value - 1] = m_grp;
            // The whole working list replaces m_zoo.Classes, so changes held in TmpEntities for
            // other groups are committed at the same time as this one.
            m_zoo.Classes = TmpEntities;

            //Update daughter products
            UpdateDP(ActiveGroupName);

            //Water quality inputs
            m_wq.GetDataFrom(tmp_wq);
            // Runs after GetDataFrom, so it works on m_wq as it stands once tmp_wq's settings have
            // been copied in.
            m_wq.ResizeNWQVArrays();

            // Setting DialogResult on a form shown with ShowDialog closes it and returns OK to the
            // caller. The validation failures above never reach this line.
            DialogResult = DialogResult.OK;
        }

        private void SetToolTips()
        {

            // A new ToolTip component is created on each call, and only the name box gets a tip.
            ToolTip toolTip1 = new ToolTip();
            toolTip1.SetToolTip(txtName, "Name of Zooplankton Group");
        }

        /// <summary>
        /// Lets the user edit utilization_of_algae through frmOptionView, which exchanges its data
        /// through the shared GenOpts fields rather than through constructor arguments. All GenOpts
        /// arrays are rebuilt here, so nothing left by an earlier use of the dialog survives.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Utilization of algae by Zooplankton:";
            GenOpts.nOpts = m_wq.Model.NALGAE;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];
            // Prompts come from the phyto class names and defaults from the current list, both
            // indexed 0..NALGAE-1. For example, NALGAE = 2 builds two prompt rows. This relies on
            // the list holding at least NALGAE entries, which SetControls ensures when it starts
            // out empty.
            for (int i = 0; i < GenOpts.nOpts; i++)
            {
                GenOpts.Prompt[i] = string.Format("Utilization of {0} by Zooplankton: ",
                    m_wq.Model.WQModule.SubModules.Phyto.Classes[i].Name);
                GenOpts.Def[i] = m_grp.grazing.utilization_of_algae[i].ToString();
            }

            //Show GenOpts Form
            frmOptionView frm1 = new frmOptionView(null, false);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm1);
            // Values are read back only on OK, and cancelling leaves the list as it was.
            // float.TryParse sets its out value to 0 on failure, so an entry that does not parse
            // is stored as 0 rather than keeping the old value.
            if (frm1.ShowDialog(this) == DialogResult.OK)
            {
                for (int i = 0; i < GenOpts.nOpts; i++)
                {
                    float.TryParse(GenOpts.Def[i], out float result);
                    m_grp.grazing.utilization_of_algae[i] = result;
                }
            }
        }

        private void tabControlZooplanton_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabControlZooplanton.SelectedIndex)
            {
                case 0://general settings
                    break;
                case 1://grazing
                    break;
                case 2://metabolism
                    break;
                case 3://predation
                    break;
                case 4://death
                    break;
                case 5://diagnostics
                    break;
            }
        }

        /// <summary>
        /// Checks the three death carbon fraction boxes as text, before GetControls has stored
        /// them. A blank box counts as 0 with no error. A box that does not parse gets an error
        /// mark, switches to the death tab and takes focus. Checking still goes on, and that box
        /// also counts as 0, because TryParse sets its out value to 0 on failure. If several boxes
        /// fail, the last one checked keeps the focus.
        /// </summary>
        private bool ValidateCarbonFraction()
        {
            float f1 = 0.0f; 
            float f2 = 0.0f; 
            float f3 = 0.0f;

            // Each else branch clears the box's error with an empty string, so a mark from an
            // earlier failed OK disappears once the text parses or is blanked.
            if (txtFCRDZ.Text.Trim() != "" && !float.TryParse(txtFCRDZ.Text, out f1))
            {
                errorProviderZpl.SetError(txtFCRDZ, "Value is invalid.");
                tabControlZooplanton.SelectedTab = tabControlZooplanton.TabPages[4];
                txtFCRDZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFCRDZ, "");

            if (txtFCLDZ.Text.Trim() != "" && !float.TryParse(txtFCLDZ.Text, out f2))
            {
                errorProviderZpl.SetError(txtFCLDZ, "Value is invalid.");
                tabControlZooplanton.SelectedTab = tabControlZooplanton.TabPages[4];
                txtFCLDZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFCLDZ, "");

            if (txtFCDDZ.Text.Trim() != "" && !float.TryParse(txtFCDDZ.Text, out f3))
            {
                errorProviderZpl.SetError(txtFCDDZ, "Value is invalid.");
                tabControlZooplanton.SelectedTab = tabControlZooplanton.TabPages[4];
                txtFCDDZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFCDDZ, "");

            // The total box is refreshed with the sum, including the zeros used for blank or bad
            // boxes. Fractions of 0.5, 0.3 and a blank show 0.8.
            txtCarbonFraction.Text = string.Format("{0}", (f1 + f2 + f3));

            // Returns true only when the sum is within the 1e-06 tolerance given to IsClose around
            // 1. Fractions of 0.5, 0.5 and a blank sum to exactly 1 and pass. A sum of 0.8 fails,
            // and btnOK_Click then marks txtCarbonFraction with Constants.TotalFractionIsInValid.
            return EVRALIX.Common.Numerics.MathHelpers.IsClose(1d, (double)(f1 + f2 + f3), 1e-06);
        }
    }
}
