/*
 * Runs the algae group dialog's value logic. It checks fraction boxes whose totals must reach 1.0
 * as the user types, switches the shown class from the combo or the numeric index, grows or
 * shrinks the class list from a count box, and changes a class's biota type. Shared state links
 * the handlers. While isLoading is set, handlers triggered by code return early. m_grp is the
 * class on screen and TmpEntities is the working class list. tmp_wq's data reaches m_wq only on
 * OK. OK runs in a fixed order: ratio check, GetControls, nitrogen fixation check, write-back,
 * copy of tmp_wq, then GetValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.EE
{
    public partial class frmAlgalGroup : frmBase
    {
        /// <summary>
        /// Sums the four phosphorus metabolism fractions, shows the sum in txtBMTotalP and returns
        /// whether it is close to 1.0. While isLoading is set it returns true at once, so the
        /// TextChanged handlers clear the total's error instead of setting it while controls are
        /// being filled.
        /// </summary>
        bool ValidateMetabolismP()
        {
            if (isLoading) return true;
            // A blank box is skipped and adds zero, so 0.5, 0.5 and two blanks sum to 1.0 and
            // pass.
            float frr = 0, rrr = 0, drr = 0, irr = 0;
            // A failed TryParse leaves the value at zero, so a bad entry gets its own error and
            // also lowers the total. When several boxes are bad, the last one checked keeps the
            // focus.
            if (txtFPLR.Text.Trim() != "" && !float.TryParse(txtFPLR.Text, out frr)) { this.errorProvider.SetError(this.txtFPLR, "Value is invalid."); ; txtFPLR.Focus(); } else { this.errorProvider.SetError(this.txtFPLR, ""); }
            if (txtFPRR.Text.Trim() != "" && !float.TryParse(txtFPRR.Text, out rrr)) { this.errorProvider.SetError(this.txtFPRR, "Value is invalid."); ; txtFPRR.Focus(); } else { this.errorProvider.SetError(this.txtFPRR, ""); }
            if (txtFPDR.Text.Trim() != "" && !float.TryParse(txtFPDR.Text, out drr)) { this.errorProvider.SetError(this.txtFPDR, "Value is invalid."); ; txtFPDR.Focus(); } else { this.errorProvider.SetError(this.txtFPDR, ""); }
            if (txtFPIR.Text.Trim() != "" && !float.TryParse(txtFPIR.Text, out irr)) { this.errorProvider.SetError(this.txtFPIR, "Value is invalid."); ; txtFPIR.Focus(); } else { this.errorProvider.SetError(this.txtFPIR, ""); }
            txtBMTotalP.Text = $"{frr + rrr + drr + irr}";
            // IsClose is used instead of == so that float rounding in a sum of entries such as
            // 0.1, 0.2, 0.3 and 0.4 does not fail a set that adds up to 1.
            return MathHelpers.IsClose(1.0, frr + rrr + drr + irr);
        }
        /// <summary>
        /// Same rules as ValidateMetabolismP, applied to the four nitrogen metabolism boxes, with
        /// the sum written to txtBMTotalN.
        /// </summary>
        bool ValidateMetabolismN()
        {
            if (isLoading) return true;
            float frr = 0, rrr = 0, drr = 0, irr = 0;
            if (txtFNRR.Text.Trim() != "" && !float.TryParse(txtFNRR.Text, out frr)) { this.errorProvider.SetError(this.txtFNRR, "Value is invalid."); ; txtFNRR.Focus(); } else { this.errorProvider.SetError(this.txtFNRR, ""); }
            if (txtFNLR.Text.Trim() != "" && !float.TryParse(txtFNLR.Text, out rrr)) { this.errorProvider.SetError(this.txtFNLR, "Value is invalid."); ; txtFNLR.Focus(); } else { this.errorProvider.SetError(this.txtFNLR, ""); }
            if (txtFNDR.Text.Trim() != "" && !float.TryParse(txtFNDR.Text, out drr)) { this.errorProvider.SetError(this.txtFNDR, "Value is invalid."); ; txtFNDR.Focus(); } else { this.errorProvider.SetError(this.txtFNDR, ""); }
            if (txtFNIR.Text.Trim() != "" && !float.TryParse(txtFNIR.Text, out irr)) { this.errorProvider.SetError(this.txtFNIR, "Value is invalid."); ; txtFNIR.Focus(); } else { this.errorProvider.SetError(this.txtFNIR, ""); }
            txtBMTotalN.Text = $"{frr + rrr + drr + irr}";
            return MathHelpers.IsClose(1.0, frr + rrr + drr + irr);
        }

        /// <summary>
        /// Commits the dialog. Each failing check sets DialogResult to None, which keeps the form
        /// open, and returns before anything is written back.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only runs when a group is shown; a ratio that reads as zero blocks saving and puts
            // the cursor in the ratio box.
            if (m_grp != null && Parse.ParseFltSafe(txtCChlaR.Text, 0) == 0)
            {
                DialogService.Show($"Carbon to Chlorophyll Ratio of {m_grp.Name} group should not be zero!",
                    "Invalid value");
                txtCChlaR.Focus();
                this.DialogResult = DialogResult.None;
                return;
            }

            // The nitrogen fixation check comes after GetControls but before the write-back steps
            // below, so a failure returns without touching m_phyto.Classes or m_wq.
            GetControls();
            if (!CheckNitrogenFixation())
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            // nudAlgaeIndex is 1-based, so a value of 2 stores m_grp in slot 1. A value of 0 or
            // one past the end skips the store.
            if (TmpEntities != null && nudAlgaeIndex.Value > 0 && nudAlgaeIndex.Value <= TmpEntities.Count)
            {
                TmpEntities[(int)nudAlgaeIndex.Value - 1] = m_grp;
            }

            // Assigned before GetValues, which reads m_phyto.Classes for the silica flags and for
            // the algae count used to resize the zooplankton lists.
            m_phyto.Classes = TmpEntities;
            UpdateDP(ActiveGroupName);

            // GetValues runs after this copy because it reads m_wq's NWQV, NSMZ, NWQZ and psCells.
            m_wq.GetDataFrom(tmp_wq);
            GetValues();

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Returns false at the first class with a nitrogen fixation problem, after showing the
        /// message. It returns true when every class passes or when there is nothing to check.
        /// </summary>
        private bool CheckNitrogenFixation()
        {
            // validate all classes
            var validator = new PhytoplanktonClassValidator();
            // Without a working list, only the shown group is checked.
            IEnumerable<PhytoplanktonClass> classes = TmpEntities ?? (IEnumerable<PhytoplanktonClass>)new[] { m_grp };
            foreach (var g in classes)
            {
                if (g == null) continue;
                // The half saturation error only counts when fixation is used. For example,
                // relative growth 0 with a bad half saturation passes, while relative growth 0.5
                // with the same value fails.
                var fixes = g.growth.nitrogen_fixation_relative_growth > 0;
                // ignore the half saturation error if fixation is not used
                var err = validator.Validate(g).Errors.FirstOrDefault(
                    f =>
                        f.PropertyName.EndsWith("nitrogen_fixation_relative_growth") ||
                        (fixes && f.PropertyName.EndsWith("nitrogen_half_saturation")));

                if (err == null) continue;

                DialogService.Show($"{g.Name}: {err.ErrorMessage}", "Invalid value");

                // Focus moves only when the failing class is the shown group m_grp. For any other
                // class only the message appears.
                if (g == m_grp)
                {
                    (err.PropertyName.EndsWith("nitrogen_half_saturation") ? txtNHalfSat : txtNFixRelGrowth).Focus();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Pushes the committed algae, zooplankton and water quality data into the model's
        /// WQModule. It then adds point-source entries for new boundary cells.
        /// </summary>
        private void GetValues()
        {
            // The model comes from tmp_wq, while sizes and point sources are read from m_wq.
            Model m = tmp_wq.Model;
            if (m_phyto != null && m_phyto.Classes != null)
            {
                m_phyto.ResizeIcArrays();

                // \NOTE: reseting IWQSI to zero
                if (tmp_wq.Classes[13].IsActive) // silica is simulated
                {
                    // Reset first, so one class with silica_active_flag 1 among flags 0, 1, 0
                    // gives IWQSI 1 and none gives 0. When silica is not simulated, IWQSI keeps
                    // its previous value.
                    m.WQModule.IWQSI = 0;
                    foreach (var x in m_phyto.Classes)
                    {
                        if (x.silica_active_flag == 1)
                        {
                            m.WQModule.IWQSI = 1;
                        }
                    }
                }
            }

            m_zoo?.ResizeIcArrays();
            // Each zooplankton group grazes every algae group, so its utilization list follows the algae count.
            if (m_phyto?.Classes != null) m_zoo?.Resize(ResizeKind.NumberOfAlgae, m_phyto.Classes.Count);

            // whenever add or remove cwq we need to resize variables and send to WQC. i.e. call GetValues
            m_wq.SubModules.SD.ResizeISMTSArrays(m_wq.SubModules.SD.ISMTS, m_wq.NTSSMV);

            m_wq.Resize(ResizeKind.SmallScale, m_wq.NWQV, m_wq.NSMZ, m_wq.NWQZ);

            // new WQC 
            m.WQModule.GetDataFrom(m_wq);

            // Set after GetDataFrom so it counts the CWQSR list the module now holds.
            m.WQModule.ControlData.NumberOfTimeSeries = m.WQModule.CWQSR.Count;
            // One WQ_PointSource per cell of every point-source group that psCells does not list
            // yet. Its ConWQ is sized to NWQV so it has one slot per water-quality variable.
            foreach (var ps_group in m.BoundaryConditionRepository.BcGroupPointSource)
            {
                foreach (var boundaryCell in ps_group.Cells)
                {
                    // Cells are matched by column to IPS and by row to JPS, so a later OK adds no
                    // duplicate for a cell already listed.
                    if (m_wq.psCells.Exists(p => p.IPS == boundaryCell.Options.column_idx && p.JPS == boundaryCell.Options.row_idx)) continue;
                    var psCell = new WQ_PointSource
                    {
                        IPS = boundaryCell.Options.column_idx,
                        JPS = boundaryCell.Options.row_idx,
                        ICSER8 = boundaryCell.Group.Options.SeriesIndices[SeriesKey.Eutrophication]
                    };
                    var nwqv = m_wq.NWQV;
                    ArrayResize.Resize1D(ref psCell.ConWQ, nwqv);
                    m_wq.psCells.Add(psCell);
                }
            }
        }

        /// <summary>
        /// Every fraction box handler here follows one pattern. It reruns its group's validator. If
        /// the total fails, it marks the total box and returns focus to the edited box. Otherwise
        /// it clears the total box's error.
        /// </summary>
        private void txtFCLP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationC())
            {
                this.errorProvider.SetError(this.txtPTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalCarbon, "");
        }

        private void txtFCDP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationC())
            {
                this.errorProvider.SetError(this.txtPTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalCarbon, "");
        }

        /// <summary>
        /// The four phosphorus predation boxes all report to txtPTotalPhosphorus, so fixing any one
        /// of them clears the shared error.
        /// </summary>
        private void txtFPRP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationP())
            {
                this.errorProvider.SetError(this.txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalPhosphorus, "");
        }

        private void txtFPLP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationP())
            {
                this.errorProvider.SetError(this.txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalPhosphorus, "");
        }

        private void txtFPDP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationP())
            {
                this.errorProvider.SetError(this.txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalPhosphorus, "");
        }

        private void txtFPIP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationP())
            {
                this.errorProvider.SetError(this.txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                txtFPIP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalPhosphorus, "");
        }

        /// <summary>
        /// The two silica predation boxes share txtPTotalSilica as their error target.
        /// </summary>
        private void txtFSPP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationS())
            {
                this.errorProvider.SetError(this.txtPTotalSilica, "Value is invalid! Total fraction not equal to 1.0");
                txtFSPP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalSilica, "");
        }

        private void txtFSAP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationS())
            {
                this.errorProvider.SetError(this.txtPTotalSilica, "Value is invalid! Total fraction not equal to 1.0");
                txtFSAP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalSilica, "");
        }

        /// <summary>
        /// Paired with ValidateMetabolismN, which returns true while isLoading is set, so filling
        /// the controls clears the nitrogen total's error.
        /// </summary>
        private void txtFNRR_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMetabolismN())
            {
                this.errorProvider.SetError(this.txtBMTotalN, "Value is invalid! Total fraction not equal to 1.0");
                // This Focus call runs after any per-box Focus inside ValidateMetabolismN, so the
                // box just edited ends up focused.
                txtFNRR.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtBMTotalN, "");
        }

        /// <summary>
        /// The four nitrogen predation boxes share txtPTotalNitrogen as their error target.
        /// </summary>
        private void txtFNRP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationN())
            {
                this.errorProvider.SetError(this.txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalNitrogen, "");
        }

        private void txtFNLP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationN())
            {
                this.errorProvider.SetError(this.txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalNitrogen, "");
        }

        private void txtFNDP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationN())
            {
                this.errorProvider.SetError(this.txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalNitrogen, "");
        }

        private void txtFNIP_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePredationN())
            {
                this.errorProvider.SetError(this.txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                txtFNIP.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtPTotalNitrogen, "");
        }

        private void txtFNLR_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMetabolismN())
            {
                this.errorProvider.SetError(this.txtBMTotalN, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLR.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtBMTotalN, "");
        }

        private void txtFNDR_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMetabolismN())
            {
                this.errorProvider.SetError(this.txtBMTotalN, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDR.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtBMTotalN, "");
        }

        private void txtFNIR_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMetabolismN())
            {
                this.errorProvider.SetError(this.txtBMTotalN, "Value is invalid! Total fraction not equal to 1.0");
                txtFNIR.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtBMTotalN, "");
        }

        /// <summary>
        /// Editing any of the four phosphorus metabolism boxes rewrites txtBMTotalP through
        /// ValidateMetabolismP before its error is updated.
        /// </summary>
        private void txtFPRR_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMetabolismP())
            {
                this.errorProvider.SetError(this.txtBMTotalP, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRR.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtBMTotalP, "");
        }

        private void txtFPLR_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMetabolismP())
            {
                this.errorProvider.SetError(this.txtBMTotalP, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLR.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtBMTotalP, "");
        }

        private void txtFPDR_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMetabolismP())
            {
                this.errorProvider.SetError(this.txtBMTotalP, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDR.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtBMTotalP, "");
        }

        private void txtFPIR_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMetabolismP())
            {
                this.errorProvider.SetError(this.txtBMTotalP, "Value is invalid! Total fraction not equal to 1.0");
                txtFPIR.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtBMTotalP, "");
        }

        /// <summary>
        /// The two silica metabolism boxes share txtBMTotalSilica as their error target.
        /// </summary>
        private void txtFSPR_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMetabolismS())
            {
                this.errorProvider.SetError(this.txtBMTotalSilica, "Value is invalid! Total fraction not equal to 1.0");
                txtFSPR.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtBMTotalSilica, "");
        }

        private void txtFSAR_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMetabolismS())
            {
                this.errorProvider.SetError(this.txtBMTotalSilica, "Value is invalid! Total fraction not equal to 1.0");
                txtFSAR.Focus();
                return;
            }
            this.errorProvider.SetError(this.txtBMTotalSilica, "");
        }

        /// <summary>
        /// Resizes the working class list to the count typed in txtAlgaeCount, then rebinds the
        /// class combo and the index control to the new size.
        /// </summary>
        private void txtAlgaeCount_Leave(object sender, EventArgs e)
        {
            int cnt = 0;
            // A non-number or a negative count changes nothing; zero is accepted and empties the
            // list.
            if (!int.TryParse(txtAlgaeCount.Text, out cnt) || cnt < 0) return;

            TmpEntities = TmpEntities ?? new EntityRepository<PhytoplanktonClass>();

            int classCount = TmpEntities.Count;
            // Each removal drops the last class and its column in every zooplankton grazing list,
            // keeping the list indexes aligned. For example, going from 3 to 2 removes class index
            // 2, grazing index 2, then tmp_wq entry 21, because classCount is 2 by then and 2 + 19
            // = 21.
            while (classCount > cnt)
            {
                TmpEntities.RemoveAt(classCount - 1);
                if (m_zoo != null && m_zoo.Classes != null)
                {
                    foreach (var group in m_zoo.Classes)
                    {
                        group.grazing.utilization_of_algae.RemoveAt(classCount - 1);
                    }
                }
                classCount--;
                tmp_wq.RemoveAt(classCount + WaterQualityModule.FIXEDPARAMS);
            }

            // Going from 2 to 4 adds "Algae 3" and "Algae 4", each built with tmp_wq.NWQZ. No
            // grazing columns are added here; the NumberOfAlgae resize in GetValues does that on
            // OK.
            while (classCount < cnt)
            {
                classCount++;
                TmpEntities.Add(new PhytoplanktonClass(classCount, tmp_wq.NWQZ) { Name = $"Algae {classCount}" });
            }

            var tmp_activeitem = cbxAlgae.SelectedIndex;
            // isLoading is set so cbxAlgae_SelectedIndexChanged returns early while the combo is
            // rebound.
            isLoading = true;
            cbxAlgae.DataSource = null;
            cbxAlgae.DataSource = TmpEntities.ClassList;
            isLoading = false;

            // Runs after isLoading is cleared, so restoring the old selection goes through the
            // selection handler. An old index at or past the new end is not restored.
            if (TmpEntities.Count > 0 && tmp_activeitem < TmpEntities.Count)
            {
                cbxAlgae.SelectedIndex = tmp_activeitem;
            }
            // With cnt 0 the control is disabled. A Value change made here fires
            // nudAlgaeIndex_ValueChanged, which selects that class in the combo.
            nudAlgaeIndex.Maximum = cnt;
            nudAlgaeIndex.Enabled = cnt > 0;
            if (nudAlgaeIndex.Value > cnt) nudAlgaeIndex.Value = cnt;
            if (nudAlgaeIndex.Value == 0 && cnt > 0) nudAlgaeIndex.Value = 1;

            if (m_phyto == null)
            {
                // there is no new module created yet. So create a new module (used for sending to IWQ module later)
                m_phyto = new PhytoplanktonModule(m_wq.Model);
            }
        }

        /// <summary>
        /// Converts the 1-based index to a combo position; a value of 3 selects index 2 only when
        /// at least three classes exist.
        /// </summary>
        private void nudAlgaeIndex_ValueChanged(object sender, EventArgs e)
        {
            if (isLoading) return;
            int n = (int)nudAlgaeIndex.Value - 1;
            if (TmpEntities.Count > 0 && MathHelpers.IsBetween(n, 0, TmpEntities.Count - 1))
                cbxAlgae.SelectedIndex = n;
        }

        /// <summary>
        /// Switches the shown class. It reads the current controls into the old group first, then
        /// loads the newly selected class into the controls.
        /// </summary>
        private void cbxAlgae_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isLoading) return;
            // A zero ratio in the shown group stops the switch before its values are read.
            if (m_grp != null && Parse.ParseFlt(txtCChlaR.Text) == 0)
            {
                DialogService.Show($"Carbon to Chlorophyll Ratio of {m_grp.Name} group should not be zero!",
                    "Invalid value");
                txtCChlaR.Focus();
                return;
            }

            // Called while m_grp still refers to the previously shown group, because m_grp is
            // reassigned only below.
            GetControls();
            previousGroupName = string.Empty;

            var n = cbxAlgae.SelectedIndex;
            if (n < 0) return;

            if (TmpEntities.Count > 0 && MathHelpers.IsBetween(n, 0, TmpEntities.Count - 1))
            {
                // isLoading is set so the index change and the control refresh do not fire
                // nudAlgaeIndex_ValueChanged or the fraction validators in turn.
                isLoading = true;
                nudAlgaeIndex.Value = n + 1;
                m_grp = TmpEntities[n];
                SetControls(m_grp);
                SetToolTips();
                isLoading = false;
            }
        }


        /// <summary>
        /// Changes the shown group's biota type after asking whether to also load that type's
        /// default parameters.
        /// </summary>
        private void cbxBiotaType_SelectedIndexChanged(object s, EventArgs e)
        {
            if (isLoading || m_grp == null) return;

            var group_index = SelectedBiotaType();

            // A result of 0, or the type the group already has, changes nothing. If reverting the
            // selection on Cancel fires this handler again, the same check makes it return.
            if (group_index == 0 || group_index == m_grp.group_index) return;

            GetControls();

            // If no matching type is found, only group_index changes and mobility_flag keeps its
            // value.
            var type = m_biotaTypes.FirstOrDefault(g => g.group_index == group_index);

            var algaeType = cbxBiotaType.Text;
            var rtn = DialogService.Show(
                        $"Set the type of '{m_grp.Name}' to '{algaeType}'?\r\n\r\n"
                      + $"Yes\t- Change the type and load the default parameters of '{algaeType}'\r\n"
                      + "No\t- Change the type only and keep the current parameters",
                        EE_Config.ApplicationName(),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question);

            if (rtn == DialogResult.Cancel)
            {
                // Revert the GUI to use the current group type.
                SetBiotaTypeSelection(m_grp.group_index);
            }
            else
            {
                m_grp.group_index = group_index;
                if (type != null)
                {
                    m_grp.mobility_flag = type.mobility_flag;
                }

                // Yes loads the type's defaults. No keeps the parameters and only refreshes the
                // controls, under isLoading so the validators stay quiet.
                if (rtn == DialogResult.Yes)
                {
                    LoadDefaultValues();
                }
                else
                {
                    isLoading = true;
                    SetControls(m_grp);
                    isLoading = false;
                }
            }
        }
    }
}
