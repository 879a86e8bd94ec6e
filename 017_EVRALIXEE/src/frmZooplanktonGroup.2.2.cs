using System;
using System.Windows.Forms;

using EVRALIX.EFDC;
using EVRALIX.EE_General;
using EVRALIX.Common;

namespace EVRALIX.EE
{
    /// <summary>
    /// Summary description for frmZooplanktonGroup.
    /// </summary>
    public partial class frmZooplanktonGroup : frmBase
    {
        /// <summary>
        /// Copies every field from the form into m_grp. A field that is blank or will not parse is
        /// stored as 0, because TryParse sets r4 to 0 when it fails. The running-total boxes are
        /// refreshed here as well, so they match what was stored.
        /// </summary>
        public void GetControls()
        {
            // Nothing is read while no group is loaded. The validators called before this method
            // still run in that case.
            if (m_grp == null)
                return;

            // The raw text is stored first and then replaced by its sanitized form, so the name
            // that is kept never contains characters that are invalid in file names.
            m_grp.Name = txtName.Text;
            // Sanitize the name so that it won't produce errors when saving to disk.
            m_grp.Name = Utilities.SanitizeFileName(m_grp.Name, '_');


            // r4 is reused for every field. Each TryParse overwrites it, including with 0 on
            // failure, so no value carries over from the field before.
            float r4;
            
            float.TryParse(txtANCZ.Text, out r4);
            m_grp.stoichiometry.nitrogen_to_carbon_ratio = r4;

            float.TryParse(txtAPCZ.Text, out r4);
            m_grp.stoichiometry.phosphorus_to_carbon_ratio = r4;

            float.TryParse(txtASCZ.Text, out r4);
            m_grp.stoichiometry.silica_to_carbon_ratio = r4;
                       
            float.TryParse(txtLPOC.Text, out r4);
            m_grp.grazing.utilization_of_LPOC = r4;

            float.TryParse(txtURZ.Text, out r4);
            m_grp.grazing.utilization_of_RPOC = r4;

            float.TryParse(txtpredatorZPL.Text, out r4);
            m_grp.grazing.utilization_of_ZOOPL = r4;

            float.TryParse(txtDOC.Text, out r4);
            m_grp.grazing.utilization_of_DOC = r4;

            float.TryParse(txtCTZ.Text, out r4);
            m_grp.grazing.carbon_threshold = r4;

            float.TryParse(txtKHCZ.Text, out r4);
            m_grp.grazing.halved_grazing_prey_density = r4;

            float.TryParse(txtRMAXZ.Text, out r4);
            m_grp.grazing.maximum_ration = r4;

            float.TryParse(txtTMZG1.Text, out r4);
            m_grp.grazing.optimal_grazing.lower_temperature = r4;

            float.TryParse(txtTMZG2.Text, out r4);
            m_grp.grazing.optimal_grazing.upper_temperature = r4;

            float.TryParse(txtKTGZ1.Text, out r4);
            m_grp.grazing.optimal_grazing.lower_coefficient = r4;

            float.TryParse(txtKTGZ2.Text, out r4);
            m_grp.grazing.optimal_grazing.upper_coefficient = r4;

            float.TryParse(txtTRZB.Text, out r4);
            m_grp.metabolism.reference_temperature = r4;

            float.TryParse(txtKTBZ.Text, out r4);
            m_grp.metabolism.effect_of_temperature = r4;

            float.TryParse(txtBMRZ.Text, out r4);
            m_grp.metabolism.reference_rate = r4;

            float.TryParse(txtFNDBZ.Text, out r4);
            m_grp.metabolism.fraction_of_nitrogen.DON = r4;

            float.TryParse(txtFNIBZ.Text, out r4);
            m_grp.metabolism.fraction_of_nitrogen.NH4 = r4;

            // The sum is shown but not checked. Nothing stops the two metabolism nitrogen
            // fractions from being saved with a total other than one.
            txtTotalMN.Text = string.Format( "{0}",
                                            (m_grp.metabolism.fraction_of_nitrogen.DON +
                                             m_grp.metabolism.fraction_of_nitrogen.NH4));
            
            float.TryParse(txtFPDBZ.Text, out r4);
            m_grp.metabolism.fraction_of_phosphorus.DOP = r4;

            float.TryParse(txtFPIBZ.Text, out r4);
            m_grp.metabolism.fraction_of_phosphorus.PO4 = r4;

            txtTotalMP.Text = string.Format("{0}",
                                           (m_grp.metabolism.fraction_of_phosphorus.DOP +
                                            m_grp.metabolism.fraction_of_phosphorus.PO4));
            

            float.TryParse(txtTRZP.Text, out r4);
            m_grp.predation.reference_temperature = r4;

            float.TryParse(txtKTPZ.Text, out r4);
            m_grp.predation.effect_of_temperature = r4;

            float.TryParse(txtPRRZ.Text, out r4);
            m_grp.predation.reference_rate = r4;

            float.TryParse(txtFCLPZ.Text, out r4);
            m_grp.predation.fraction_of_carbon.LPOC = r4;

            float.TryParse(txtFCRPZ.Text, out r4);
            m_grp.predation.fraction_of_carbon.RPOC = r4;

            float.TryParse(txtFCDPZ.Text, out r4);
            m_grp.predation.fraction_of_carbon.DOC = r4;

            // Predation carbon is summed for display only. btnOK_Click checks the death splits,
            // not the predation splits.
            txtPTotalCarbon.Text = string.Format("{0}",
                                                (m_grp.predation.fraction_of_carbon.LPOC + m_grp.predation.fraction_of_carbon.RPOC +
                                                 m_grp.predation.fraction_of_carbon.DOC));

            float.TryParse(txtFNLPZ.Text, out r4);
            m_grp.predation.fraction_of_nitrogen.LPON = r4;

            float.TryParse(txtFNRPZ.Text, out r4);
            m_grp.predation.fraction_of_nitrogen.RPON = r4;

            float.TryParse(txtFNDPZ.Text, out r4);
            m_grp.predation.fraction_of_nitrogen.DON = r4;

            float.TryParse(txtFNIPZ.Text, out r4);
            m_grp.predation.fraction_of_nitrogen.NH4 = r4;

            txtPTotalNitrogen.Text = string.Format("{0}",
                                                  (m_grp.predation.fraction_of_nitrogen.LPON + m_grp.predation.fraction_of_nitrogen.RPON +
                                                   m_grp.predation.fraction_of_nitrogen.DON + m_grp.predation.fraction_of_nitrogen.NH4));



            float.TryParse(txtFPLPZ.Text, out r4);
            m_grp.predation.fraction_of_phosphorus.LPOP = r4;

            float.TryParse(txtFPRPZ.Text, out r4);
            m_grp.predation.fraction_of_phosphorus.RPOP = r4;

            float.TryParse(txtFPDPZ.Text, out r4);
            m_grp.predation.fraction_of_phosphorus.DOP = r4;

            float.TryParse(txtFPIPZ.Text, out r4);
            m_grp.predation.fraction_of_phosphorus.PO4 = r4;

            txtPTotalNitrogen.Text = string.Format("{0}",
                                                  (m_grp.predation.fraction_of_phosphorus.LPOP + m_grp.predation.fraction_of_phosphorus.RPOP +
                                                   m_grp.predation.fraction_of_phosphorus.DOP + m_grp.predation.fraction_of_phosphorus.PO4));



            float.TryParse(txtFSPPZ.Text, out r4);
            m_grp.predation.fraction_of_silica.SU = r4;

            float.TryParse(txtFSAPZ.Text, out r4);
            m_grp.predation.fraction_of_silica.SA = r4;

            txtPTotalSilica.Text = string.Format("{0}",
                                                (m_grp.predation.fraction_of_silica.SA + m_grp.predation.fraction_of_silica.SU));


            float.TryParse(txtDOCRIT.Text, out r4);
            m_grp.death.critical_DO = r4;

            float.TryParse(txtDZEROZ.Text, out r4);
            m_grp.death.zero_DO_rate = r4;

            float.TryParse(txtFCLDZ.Text, out r4);
            m_grp.death.fraction_of_carbon.LPOC = r4;

            float.TryParse(txtFCRDZ.Text, out r4);
            m_grp.death.fraction_of_carbon.RPOC = r4;

            float.TryParse(txtFCDDZ.Text, out r4);
            m_grp.death.fraction_of_carbon.DOC = r4;

            txtCarbonFraction.Text = string.Format("{0}",
                                                   (m_grp.death.fraction_of_carbon.LPOC + m_grp.death.fraction_of_carbon.RPOC +
                                                    m_grp.death.fraction_of_carbon.DOC));

            float.TryParse(txtFNLDZ.Text, out r4);
            m_grp.death.fraction_of_nitrogen.LPON = r4;

            float.TryParse(txtFNRDZ.Text, out r4);
            m_grp.death.fraction_of_nitrogen.RPON = r4;

            float.TryParse(txtFNDDZ.Text, out r4);
            m_grp.death.fraction_of_nitrogen.DON = r4;

            float.TryParse(txtFNIDZ.Text, out r4);
            m_grp.death.fraction_of_nitrogen.NH4 = r4;

            txtNitrogenCarbon.Text = string.Format("{0}",
                                                   (m_grp.death.fraction_of_nitrogen.LPON + m_grp.death.fraction_of_nitrogen.RPON +
                                                    m_grp.death.fraction_of_nitrogen.DON + m_grp.death.fraction_of_nitrogen.NH4));




            float.TryParse(txtFPLDZ.Text, out r4);
            m_grp.death.fraction_of_phosphorus.LPOP = r4;

            float.TryParse(txtFPRDZ.Text, out r4);
            m_grp.death.fraction_of_phosphorus.RPOP = r4;

            float.TryParse(txtFPDDZ.Text, out r4);
            m_grp.death.fraction_of_phosphorus.DOP = r4;

            float.TryParse(txtFPIDZ.Text, out r4);
            m_grp.death.fraction_of_phosphorus.PO4 = r4;

            txtPhosphorusFraction.Text = string.Format("{0}",
                                                      (m_grp.death.fraction_of_phosphorus.LPOP + m_grp.death.fraction_of_phosphorus.RPOP +
                                                       m_grp.death.fraction_of_phosphorus.DOP + m_grp.death.fraction_of_phosphorus.PO4));


            float.TryParse(txtFSPDZ.Text, out r4);
            m_grp.death.fraction_of_silica.SU = r4;

            float.TryParse(txtFSADZ.Text, out r4);
            m_grp.death.fraction_of_silica.SA = r4;

            txtSilicaFraction.Text = string.Format("{0}",
                                                  (m_grp.death.fraction_of_silica.SA + m_grp.death.fraction_of_silica.SU));

            // The two radio buttons are kept mutually exclusive by their handlers, so exactly one
            // flag is normally 1 and the other 0.
            m_grp.predator_flag = rdbPredatorFlag.Checked ? 1 : 0;
            m_grp.prey_flag     = rdbPreyFlag.Checked ? 1 : 0;
        }

        /// <summary>
        /// Every death-fraction group must total one before anything is written. If any group
        /// fails, the dialog stays open, and m_grp and the model are left untouched.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!ValidateCarbonFraction()) return;
            if (!ValidateNitrogenFraction()) return;
            if (!ValidatePhosphorusFraction()) return;
            if (!ValidateSilicaFraction()) return;
            // Runs only after all four checks pass, so m_grp never holds death splits that fail
            // the sum rule.
            GetControls();

            // nudZooIndex is used as a 1-based position. Position n replaces element n - 1 of the
            // working list.
            if ((tmp_classes != null)  && ((int) nudZooIndex.Value > 0) && ((int) nudZooIndex.Value < tmp_classes.Count))
                tmp_classes[(int) nudZooIndex.Value - 1] = m_grp;

            // The working list and the working water-quality copy are pushed back to the model
            // only on OK. Cancel leaves m_zoo and m_wq as they were.
            m_zoo.Classes = tmp_classes;
            m_wq.GetDataFrom(tmp_wq);

            DialogResult = DialogResult.OK;
        }

        private void SetToolTips()
        {
            ToolTip tt = new ToolTip();

            tt.SetToolTip(txtName, "Name of Zooplankton Group");
        }

        /// <summary>
        /// Builds one prompt per algae group in the shared GenOpts holder and lets frmOptionView
        /// edit them. The count comes from NALGAE, so PhytoModule.Classes and utilization_of_algae
        /// must each have at least NALGAE entries, or indexing throws.
        /// </summary>
        private void btnModify_Click(object sender, System.EventArgs e)
        {
            frmOptionView option;

            GenOpts.Caption = "Utilization of algae by zooplankton:";
            GenOpts.nOpts = m_wq.Model.NALGAE;
            GenOpts.Prompt=new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            for (int i = 0; i < GenOpts.nOpts; i++)
            {
                GenOpts.Prompt[i] = "Utilization of " + m_wq.Model.PhytoModule.Classes[i].Name + " by zooplankton: ";
                // Current values are passed as text. The option dialog edits the strings in
                // GenOpts.Def, and they are read back below.
                GenOpts.Def[i] = m_grp.grazing.utilization_of_algae[i].ToString();
            }

            option = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, option);
            // The values are copied back only when the user confirms. Any entry that fails to
            // parse becomes 0.
            if (option.ShowDialog(this) == DialogResult.OK)
            {
                for (int i = 0; i < GenOpts.nOpts; i++)
                {
                    float r4;
                    float.TryParse(GenOpts.Def[i], out r4);
                    // This writes straight into m_grp, so the change is in place before
                    // btnOK_Click runs. Cancelling the main dialog does not keep it out of m_grp.
                    m_grp.grazing.utilization_of_algae[i] = r4;
                }
                return;
            }
        }

        /// <summary>
        /// Setting the other button raises its own CheckedChanged, which sets this one to the value
        /// it already has. The exchange therefore stops after one round.
        /// </summary>
        private void rdbPredatorFlag_CheckedChanged(object sender, System.EventArgs e)
        {
            rdbPreyFlag.Checked = !(rdbPredatorFlag.Checked);
        }

        private void rdbPreyFlag_CheckedChanged(object sender, System.EventArgs e)
        {
            rdbPredatorFlag.Checked = !(rdbPreyFlag.Checked);
        }

        private void tabControlZooplanton_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch(tabControlZooplanton.SelectedIndex)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }

        /// <summary>
        /// Reads the three death carbon fractions, marks any field that will not parse, and shows
        /// their total. A blank field counts as 0. A field that fails to parse also counts as 0,
        /// because TryParse overwrites the out value. For example, 0.3 + 0.3 + 0.4 passes, while
        /// 0.3 + 0.3 + 0.3 gives 0.9 and fails.
        /// </summary>
        private bool ValidateCarbonFraction()
        {
            float LPOC = 0;
            float RPOC = 0;
            float DOC  = 0;

            if ((txtFCRDZ.Text.Trim() != "") && (!Single.TryParse(txtFCRDZ.Text, out RPOC)))
            {
                errorProviderZpl.SetError(txtFCRDZ, "Value is invalid.");
                // When several fields are bad, focus ends on the last one checked.
                txtFCRDZ.Focus();
            }
            else
            {
                // An empty message removes the error icon for this field only.
                errorProviderZpl.SetError(txtFCRDZ, "");
            }

            if ((txtFCLDZ.Text.Trim() != "") && (!Single.TryParse(txtFCLDZ.Text, out LPOC)))
            {
                errorProviderZpl.SetError(txtFCLDZ, "Value is invalid.");
                txtFCLDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFCLDZ, "");
            }

            if ((txtFCDDZ.Text.Trim() != "") && (!Single.TryParse(txtFCDDZ.Text, out DOC)))
            {
                errorProviderZpl.SetError(txtFCDDZ, "Value is invalid.");
                txtFCDDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFCDDZ, "");
            }

            txtCarbonFraction.Text = string.Format("{0}", (LPOC + RPOC + DOC));

            // Float addition can land slightly off one, so an absolute tolerance of 1e-06 is used
            // instead of an exact comparison.
            return Utilities.IsClose(1, LPOC + RPOC + DOC, 1e-06);

        }

        /// <summary>
        /// This is the predation form of the carbon check. It writes the total to txtPTotalCarbon
        /// and follows the same rules for blanks, parse failures and tolerance.
        /// </summary>
        private bool ValidatePCarbonFraction()
        {
            float LPOC = 0;
            float RPOC = 0;
            float DOC = 0;

            if ((txtFCRPZ.Text.Trim() != "") && (!Single.TryParse(txtFCRPZ.Text, out RPOC)))
            {
                errorProviderZpl.SetError(txtFCRPZ, "Value is invalid.");
                txtFCRPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFCRPZ, "");
            }

            if ((txtFCLPZ.Text.Trim() != "") && (!Single.TryParse(txtFCLPZ.Text, out LPOC)))
            {
                errorProviderZpl.SetError(txtFCLPZ, "Value is invalid.");
                txtFCLPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFCLPZ, "");
            }

            if ((txtFCDPZ.Text.Trim() != "") && (!Single.TryParse(txtFCDPZ.Text, out DOC)))
            {
                errorProviderZpl.SetError(txtFCDPZ, "Value is invalid.");
                txtFCDPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFCDPZ, "");
            }

            txtPTotalCarbon.Text = string.Format("{0}", (LPOC + RPOC + DOC));

            return Utilities.IsClose(1, LPOC + RPOC + DOC, 1e-06);

        }
        
        /// <summary>
        /// Runs on every keystroke. While the total is off, focus is held on the edited box.
        /// Clear() removes all error icons, including the per-field ones just set, once the sum is
        /// right.
        /// </summary>
        private void txtFCRDZ_TextChanged(object sender, System.EventArgs e)
        {
             if (!ValidateCarbonFraction()) 
             {
                 // The total box is flagged after the per-field pass, so this message is added on
                 // top of any field errors.
                 errorProviderZpl.SetError(txtCarbonFraction, "Value is invalid! Total fraction not equal to 1.0");
                 txtFCRDZ.Focus();
             }
             else
                 errorProviderZpl.Clear();

        }

        private void txtFCLDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateCarbonFraction())
            {
                errorProviderZpl.SetError(txtCarbonFraction, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        private void txtFCDDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateCarbonFraction())
            {
                errorProviderZpl.SetError(txtCarbonFraction, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDDZ.Focus();
            }
            else
                errorProviderZpl.Clear();

        }

        /// <summary>
        /// Death nitrogen split over four forms. Blank or unparsable fields count as 0, and the
        /// total must be within 1e-06 of one. For example, 0.25 each passes.
        /// </summary>
        private bool ValidateNitrogenFraction()
        {
            float LPON = 0;
            float RPON = 0;
            float DON  = 0;
            float NH4  = 0;

            if ((txtFNRDZ.Text.Trim() != "") && (!Single.TryParse(txtFNRDZ.Text, out RPON)))
            {
                errorProviderZpl.SetError(txtFNRDZ, "Value is invalid.");
                txtFNRDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFNRDZ, "");
            }

            if ((txtFNLDZ.Text.Trim() != "") && (!Single.TryParse(txtFNLDZ.Text, out LPON)))
            {
                errorProviderZpl.SetError(txtFNLDZ, "Value is invalid.");
                txtFNLDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFNLDZ, "");
            }

            if ((txtFNDDZ.Text.Trim() != "") && (!Single.TryParse(txtFNDDZ.Text, out DON)))
            {
                errorProviderZpl.SetError(txtFNDDZ, "Value is invalid.");
                txtFNDDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFNDDZ, "");
            }

            if ((txtFNIDZ.Text.Trim() != "") && (!Single.TryParse(txtFNIDZ.Text, out NH4)))
            {
                errorProviderZpl.SetError(txtFNIDZ, "Value is invalid.");
                txtFNIDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFNIDZ, "");
            }

            txtNitrogenCarbon.Text = string.Format("{0}", (LPON + RPON + DON + NH4));

            return Utilities.IsClose(1, LPON + RPON + DON + NH4, 1e-06);
        }

        /// <summary>
        /// The predation nitrogen check shows its total in txtPTotalNitrogen. It follows the same
        /// rules as the death version.
        /// </summary>
        private bool ValidatePNitrogenFraction()
        {
            float LPON = 0;
            float RPON = 0;
            float DON  = 0;
            float NH4  = 0;

            if ((txtFNRPZ.Text.Trim() != "") && (!Single.TryParse(txtFNRPZ.Text, out RPON)))
            {
                errorProviderZpl.SetError(txtFNRPZ, "Value is invalid.");
                txtFNRPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFNRPZ, "");
            }

            if ((txtFNLPZ.Text.Trim() != "") && (!Single.TryParse(txtFNLPZ.Text, out LPON)))
            {
                errorProviderZpl.SetError(txtFNLPZ, "Value is invalid.");
                txtFNLPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFNLPZ, "");
            }

            if ((txtFNDPZ.Text.Trim() != "") && (!Single.TryParse(txtFNDPZ.Text, out DON)))
            {
                errorProviderZpl.SetError(txtFNDPZ, "Value is invalid.");
                txtFNDPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFNDPZ, "");
            }

            if ((txtFNIPZ.Text.Trim() != "") && (!Single.TryParse(txtFNIPZ.Text, out NH4)))
            {
                errorProviderZpl.SetError(txtFNIPZ, "Value is invalid.");
                txtFNIPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFNIPZ, "");
            }

            txtPTotalNitrogen.Text = string.Format("{0}", (LPON + RPON + DON + NH4));

            return Utilities.IsClose(1, LPON + RPON + DON + NH4, 1e-06);
        }

        /// <summary>
        /// As with the carbon handlers, a failing total keeps focus on this box, and a passing one
        /// clears every error on the form.
        /// </summary>
        private void txtFNRDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateNitrogenFraction())
            {
                errorProviderZpl.SetError(txtNitrogenCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRDZ.Focus();
            }
            else
                errorProviderZpl.Clear();

        }

        private void txtFNLDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateNitrogenFraction())
            {
                errorProviderZpl.SetError(txtNitrogenCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLDZ.Focus();
            }
            else
                errorProviderZpl.Clear();

        }

        private void txtFNDDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateNitrogenFraction())
            {
                errorProviderZpl.SetError(txtNitrogenCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDDZ.Focus();
            }
            else
                errorProviderZpl.Clear();

        }

        private void txtFNIDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateNitrogenFraction())
            {
                errorProviderZpl.SetError(txtNitrogenCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFNIDZ.Focus();
            }
            else
                errorProviderZpl.Clear();

        }

        /// <summary>
        /// Death phosphorus split over four forms. It follows the same blank-as-zero and tolerance
        /// rules as the nitrogen check.
        /// </summary>
        private bool ValidatePhosphorusFraction()
        {
            float LPOP = 0;
            float RPOP = 0;
            float DOP  = 0;
            float PO4  = 0;

            if ((txtFPRDZ.Text.Trim() != "") && (!Single.TryParse(txtFPRDZ.Text, out RPOP)))
            {
                errorProviderZpl.SetError(txtFPRDZ, "Value is invalid.");
                txtFPRDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFPRDZ, "");
            }

            if ((txtFPLDZ.Text.Trim() != "") && (!Single.TryParse(txtFPLDZ.Text, out LPOP)))
            {
                errorProviderZpl.SetError(txtFPLDZ, "Value is invalid.");
                txtFPLDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFPLDZ, "");
            }

            if ((txtFPDDZ.Text.Trim() != "") && (!Single.TryParse(txtFPDDZ.Text, out DOP)))
            {
                errorProviderZpl.SetError(txtFPDDZ, "Value is invalid.");
                txtFPDDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFPDDZ, "");
            }

            if ((txtFPIDZ.Text.Trim() != "") && (!Single.TryParse(txtFPIDZ.Text, out PO4)))
            {
                errorProviderZpl.SetError(txtFPIDZ, "Value is invalid.");
                txtFPIDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFPIDZ, "");
            }

            txtPhosphorusFraction.Text = string.Format("{0}", (LPOP + RPOP + DOP + PO4));

            return Utilities.IsClose(1, LPOP + RPOP + DOP + PO4, 1e-06);
        }

        /// <summary>
        /// A failing phosphorus total flags the total box and keeps focus here. A passing total
        /// clears all errors on the form.
        /// </summary>
        private void txtFPRDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidatePhosphorusFraction())
            {
                errorProviderZpl.SetError(txtPhosphorusFraction, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        private void txtFPLDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidatePhosphorusFraction())
            {
                errorProviderZpl.SetError(txtPhosphorusFraction, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLDZ.Focus();
            }
            else
                errorProviderZpl.Clear();

        }

        private void txtFPDDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidatePhosphorusFraction())
            {
                errorProviderZpl.SetError(txtPhosphorusFraction, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDDZ.Focus();
            }
            else
                errorProviderZpl.Clear();

        }

        private void txtFPIDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidatePhosphorusFraction())
            {
                errorProviderZpl.SetError(txtPhosphorusFraction, "Value is invalid! Total fraction not equal to 1.0");
                txtFPIDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// The death silica split has two parts. For example, SU 0.6 with SA 0.4 passes. A blank SA
        /// field with SU set to 1 also passes, because the blank counts as 0.
        /// </summary>
        private bool ValidateSilicaFraction()
        {
            float SU = 0;
            float SA = 0;

            if ((txtFSPDZ.Text.Trim() != "") && (!Single.TryParse(txtFSPDZ.Text, out SU)))
            {
                errorProviderZpl.SetError(txtFSPDZ, "Value is invalid.");
                txtFSPDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFSPDZ, "");
            }

            if ((txtFSADZ.Text.Trim() != "") && (!Single.TryParse(txtFSADZ.Text, out SA)))
            {
                errorProviderZpl.SetError(txtFSADZ, "Value is invalid.");
                txtFSADZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFSADZ, "");
            }

            txtSilicaFraction.Text = string.Format("{0}", (SA + SU));

            return Utilities.IsClose(1, SA + SU, 1e-06);

        }

        /// <summary>
        /// The predation silica check shows its total in txtPTotalSilica and uses the same two-part
        /// rule.
        /// </summary>
        private bool ValidatePSilicaFraction()
        {
            float SU = 0;
            float SA = 0;

            if ((txtFSPPZ.Text.Trim() != "") && (!Single.TryParse(txtFSPPZ.Text, out SU)))
            {
                errorProviderZpl.SetError(txtFSPPZ, "Value is invalid.");
                txtFSPPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFSPPZ, "");
            }

            if ((txtFSAPZ.Text.Trim() != "") && (!Single.TryParse(txtFSAPZ.Text, out SA)))
            {
                errorProviderZpl.SetError(txtFSAPZ, "Value is invalid.");
                txtFSAPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(txtFSAPZ, "");
            }

            txtPTotalSilica.Text = string.Format("{0}", (SA + SU));

            return Utilities.IsClose(1, SA + SU, 1e-06);

        }

        /// <summary>
        /// A failing silica total flags the total box and keeps focus on txtFSPDZ. A passing total
        /// clears all errors on the form.
        /// </summary>
        private void txtFSPDZ_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateSilicaFraction())
            {
                errorProviderZpl.SetError(txtSilicaFraction, "Value is invalid! Total fraction not equal to 1.0");
                txtFSPDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }
    }
}
