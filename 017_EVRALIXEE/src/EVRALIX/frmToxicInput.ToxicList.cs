using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels.ChemFate;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX
{
    /// <summary>
    /// Show window that is used to control the toxic input data.
    /// It contains four tabs:
    /// 1). General Control
    /// 2). kinetic transformation
    ///     bulk decay rate, volatilization and phase partition
    /// 3). Boundary condition
    ///     point source
    ///     Dry and wet boundary
    /// 4). Initial condition
    ///     water column and bed
    /// </summary>
    public partial class frmToxicInput : frmBase
    {
        private void dgvToxic_0_MouseMove(object sender, MouseEventArgs e)
        {

        }

        private void dgvToxic_0_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void tbxnToxics_Leave(object sender, EventArgs e)
        {
            ChangeNTOX();
        }

        private void chkUseTemp_CheckedChanged(object sender, EventArgs e)
        {
            cbxTemp.Enabled = chkUseTemp.Checked;
            // The temperature value is editable only when temperature is used and the first source
            // option is selected.
            txtTemp.Enabled = chkUseTemp.Checked && cbxTemp.SelectedIndex == 0;
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.Focused)
            {

                switch (tabControl1.SelectedIndex)
                {
                    case 0:
                        {
                            break;
                        }
                    case 1:
                        {
                            break;
                        }
                    case 2:
                        {
                            break;
                        }
                    case 3:
                        {
                            break;
                        }
                }
            }
        }

        private void cbxDryDep_SelectedIndexChanged(object sender, EventArgs e)
        {
            int sel = cbxDryDep.SelectedIndex;
            // Index 0 turns deposition off, so the edit button is disabled and the average shows
            // "NA". Index 1 is a constant value, so the single-value box is disabled, and any
            // index above 0 allows editing the series.
            if (sel == 1)    //Const
            {
                tbxDry.Enabled = false;
            }
            else
            {
                tbxDry.Enabled = true;
            }
            if (sel > 0)
            {
                btnDry.Enabled = true;
                if (m_model.TXDRY != null && m_model.TXDRY.Count > 0)
                {
                    // Only the first series in TXDRY is averaged, taking the column of the current
                    // contaminant.
                    txtDryAvg.Text = m_model.TXDRY[0].AVGFunction(iTox).ToString(valFormat);
                }
            }
            else
            {
                btnDry.Enabled = false;
                txtDryAvg.Text = "NA";
            }
        }

        //endprivate void cbxDryDep_SelectedIndexChanged(object sender, EventArgs e)

        //wet
        private void cbxWetDep_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            int sel = cbxWetDep.SelectedIndex;
            if (sel == 1)    //Const
            {
                tbxWet.Enabled = false;
            }
            else
            {
                tbxWet.Enabled = true;
            }
            if (sel > 0)
            {
                btnWet.Enabled = true;
                if (m_model.TXWET != null && m_model.TXWET.Count > 0)
                {
                    // As for dry deposition, the shown average comes from the first TXWET series
                    // at the current contaminant's column.
                    txtWetAvg.Text = m_model.TXWET[0].AVGFunction(iTox).ToString(valFormat);
                }
            }
            else
            {
                btnWet.Enabled = false;
                txtWetAvg.Text = "NA";
            }
        }
        //end private void cbxWetDep_SelectedIndexChanged(object sender, EventArgs e)

        void ApplyChangeNTOX()
        {
            // A failed parse leaves ntox at 0. Text that is not a number is therefore read as a
            // request for zero contaminants and goes through the confirmation below.
            int ntox = 0;
            int.TryParse(tbxnToxics.Text, out ntox);

            // Check to see if we are making a change in the number of contaminants
            if (ntox != m_model.NTOX)
            {
                // The count is changed only after the user confirms, and Cancel leaves both the
                // model and the arrays untouched. ResizeArrays runs after NTOX is set, because it
                // sizes the arrays from the new value.
                var result = DialogService.Show("You have made a change in the number of contaminants. Attempting to reassign Contaminant boundary conditions and settings!  Continue?",
                    "", MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel) return;

                // We will automatically apply the changes for NTOX to current data
                // This is an attempt to try and reduce confusion to the user over 
                // needing to change out the NTOX and the apply it. 

                // Apply new Toxics
                m_NTOX = ntox;
                m_ToxMod.ClassCount = m_NTOX;
                m_ToxMod.ResizeArrays();
            }
        }

        private void chkConstantBed_CheckedChanged(object sender, EventArgs e)
        {
            if (m_Loading)
                return;

            if (chkConstantBed.Checked)
            {
                // In constant bed mode, ICFLAG follows the water-column checkbox: 0 when it is
                // constant, 1 when it is assigned spatially.
                if (m_toxClass != null)
                    m_toxClass.InitialConditionsBed.Icflag = 0;  // the water column's flag is its own (chkConstantWC)

                tbxBedIC.Enabled = true;
                rbnUnitVolume.Enabled = true;
                rbnToxSed.Enabled = true;
                rbnUnitArea.Enabled = true;
                btnAssignBedIC.Enabled = false;
            }
            else
            {
                tbxBedIC.Enabled = false;
                rbnUnitVolume.Enabled = false;
                rbnToxSed.Enabled = false;
                rbnUnitArea.Enabled = false;
                btnAssignBedIC.Enabled = true;
            }
        }

        //change toxics number
        private void btnToxAdd_Click(object sender, EventArgs e)
        {
            ChangeNTOX(1);
        }

        private void btnToxCopy_Click(object sender, EventArgs e)
        {
            ChangeNTOX(2);
        }

        private void btnToxDelete_Click(object sender, EventArgs e)
        {
            ChangeNTOX(3);
        }

        /// <summary>
        /// Adds, copies or deletes a contaminant class: method 1 appends a new class, 2 appends a
        /// deep copy of the selected one, 3 removes the selected one; any other value returns with
        /// nothing changed. Every per-contaminant array is indexed by contaminant first, so each
        /// branch must grow or shrink all of them together with _mEntities, or later indexing by
        /// iTox goes out of range.
        /// </summary>
        void ChangeNTOX(int method)
        {
            // iTox is refreshed from the combo box first, because both the copy source and the
            // deleted entry are chosen by it. If nothing is selected it becomes -1, and the copy
            // branch would then index _mEntities[-1].
            iTox = cbxToxic.SelectedIndex;
            int selClassIndex = iTox;
            switch (method)
            {
                case 1:  //add to the end
                    {
                        m_NTOX++;

                        // The count is capped at 100. The increment is undone before returning, so
                        // a refused add leaves m_NTOX and every array at the old size.
                        if (m_NTOX > 100)
                        {
                            DialogService.Show("The number of Chemical Fate and Transport is too big!",
                               "Number of Chemical Fate and Transport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            m_NTOX--;
                            return;
                        }

                        // Resize3D is called with the new count, so the arrays gain one trailing
                        // contaminant slot. Existing slots keep their indices and only the new
                        // last index needs filling.
                        ArrayResize.Resize3D(ref FPOCW, m_NTOX, m_LC, m_KC);
                        ArrayResize.Resize3D(ref FPOCB, m_NTOX, m_LC, m_KC);
                        ArrayResize.Resize3D(ref ToxWC, m_NTOX, m_LC, m_KC);
                        ArrayResize.Resize3D(ref SLayTox, m_NTOX, m_LC, m_model.KB);
                        ArrayResize.Resize3D(ref m_ToxMod.TOXPARW, m_NTOX, m_LC, m_KC);
                        ArrayResize.Resize3D(ref m_ToxMod.TOXPARB, m_NTOX, m_LC, m_model.KB);

                        //part coef
                        ArrayResize.Resize3D(ref m_ToxMod.TOXPARW, m_NTOX, m_LC, m_KC);
                        ArrayResize.Resize3D(ref m_ToxMod.TOXPARB, m_NTOX, m_LC, m_model.KB);

                        // The new class takes m_NTOX as its number, which after the increment is
                        // the one-based position of the new last entry. Example: with 3
                        // contaminants it becomes class 4 at index 3.
                        _mEntities.Add(new ChemFateClass(m_NTOX));
                        _mEntities[m_NTOX - 1].ResizeArrays(m_model.NSED, m_model.NSND);
                        // Its water and bed IC are sized as ToxWC and SLayTox, so that OK stores them.
                        _mEntities[m_NTOX - 1].InitialConditionsWater.Data.Resize(m_LC, m_KC);
                        if (m_model.KB > 0) _mEntities[m_NTOX - 1].InitialConditionsBed.Data.Resize(m_LC, m_model.KB);
                        selClassIndex = m_NTOX - 1;
                        break;
                    }
                case 2:  //copy from the last one
                    {
                        m_NTOX++;

                        if (m_NTOX > 100)
                        {
                            DialogService.Show("The number of Chemical Fate and Transport is too big!",
                               "Number of Chemical Fate and Transport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            m_NTOX--;
                            return;
                        }

                        ArrayResize.Resize3D(ref FPOCW, m_NTOX, m_LC, m_KC);
                        ArrayResize.Resize3D(ref FPOCB, m_NTOX, m_LC, m_KC);
                        ArrayResize.Resize3D(ref ToxWC, m_NTOX, m_LC, m_KC);
                        ArrayResize.Resize3D(ref SLayTox, m_NTOX, m_LC, m_model.KB);
                        ArrayResize.Resize3D(ref m_ToxMod.TOXPARW, m_NTOX, m_LC, m_KC);
                        ArrayResize.Resize3D(ref m_ToxMod.TOXPARB, m_NTOX, m_LC, m_model.KB);

                        _mEntities.Add(new ChemFateClass(m_NTOX));
                        // The placeholder added on the line above is replaced by a deep copy of
                        // the selected class. Fields must be copied deeply so that editing the
                        // copy leaves the source untouched: the class's Clone copies its records,
                        // lists and IC (DeepClone also copied the grid cells its IC data holds,
                        // and through them the whole model with its pens, whose finalizers then
                        // crashed the program). What the source shows on screen (its IC choice among it)
                        // is stored first, as a class change stores it, so the copy takes it too.
                        GetToxic();
                        var copy = (ChemFateClass)_mEntities[iTox].Clone();
                        copy.ID = m_NTOX.ToString();  // the repository refuses a second entry with the source's ID
                        _mEntities[m_NTOX - 1] = copy;

                        // ID, NTOXN and Name are reset after the clone, because the clone carries
                        // the source's identity. Example: copying "Benzene" when NTOX becomes 4
                        // gives ID 4 and the name "Benzene Copy".
                        _mEntities[m_NTOX - 1].ID = m_NTOX.ToString();
                        _mEntities[m_NTOX - 1].NTOXN = m_NTOX;
                        _mEntities[m_NTOX - 1].Name = _mEntities[iTox].Name + " Copy";
                        _mEntities[m_NTOX - 1].ResizeArrays(m_model.NSED, m_model.NSND);
                        // Water-column partition coefficients and initial concentrations are
                        // copied layer by layer, from 0 to m_KC-1. Bed arrays follow in a separate
                        // loop because they are sized by KB.
                        for (int j = 0; j < m_LC; j++)
                            for (int k = 0; k < m_KC; k++)
                            {
                                m_ToxMod.TOXPARW[m_NTOX - 1][j][k] = m_ToxMod.TOXPARW[iTox][j][k];
                                ToxWC[m_NTOX - 1][j][k] = ToxWC[iTox][j][k];
                            }

                        for (int j = 0; j < m_LC; j++)
                            for (int k = 0; k < m_model.KB; k++)
                            {
                                m_ToxMod.TOXPARB[m_NTOX - 1][j][k] = m_ToxMod.TOXPARB[iTox][j][k];
                                SLayTox[m_NTOX - 1][j][k] = SLayTox[iTox][j][k];
                            }
                        selClassIndex = m_NTOX - 1;
                        break;
                    }
                case 3:  //delete the selected one
                    {
                        // Delete refuses only when the count is already zero. Deleting the last
                        // remaining contaminant is still allowed and leaves NTOX at 0.
                        if (m_NTOX <= 0)
                        {
                            DialogService.Show("The number of Chemical Fate and Transport is zero!",
                            "Number of Chemical Fate and Transport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        m_NTOX--;
                        // Each array is rebuilt without the row at iTox, and later rows shift down
                        // by one. Example: deleting index 1 of [A,B,C] gives [A,C]. The class list
                        // below is shifted the same way, so the two stay aligned.
                        FPOCW = FPOCW.Where((source, index) => index != iTox).ToArray();
                        FPOCB = FPOCB.Where((source, index) => index != iTox).ToArray();
                        ToxWC = ToxWC.Where((source, index) => index != iTox).ToArray();
                        SLayTox = SLayTox.Where((source, index) => index != iTox).ToArray();
                        m_ToxMod.TOXPARW = m_ToxMod.TOXPARW.Where((source, index) => index != iTox).ToArray();
                        m_ToxMod.TOXPARB = m_ToxMod.TOXPARB.Where((source, index) => index != iTox).ToArray();

                        // left out: the current Parameters enum has no JSTOX member
                        // var varPrmTox = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.JSTOX);
                        if (iTox < _mEntities.Count)
                            _mEntities.RemoveAt(iTox);
                        // Selection returns to the first contaminant after a delete, since the old
                        // index may no longer exist; with none left nothing is selected.
                        selClassIndex = m_NTOX > 0 ? 0 : -1;
                        break;
                    }
                default:
                    return;
            }

            // The JSTOX and TOXVDEP parameters are kept in step with the new count. A null lookup
            // is skipped, so a model without these parameters still works.
            // left out: the current Parameters enum has no JSTOX or TOXVDEP member
            // Parameter varParam = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.JSTOX);
            // if (varParam != null)
            // {
                // varParam.Classes = m_NTOX;
            // }

            // varParam = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.TOXVDEP);
            // if (varParam != null)
            // {
                // varParam.Classes = m_NTOX;
            // }

            //will need for setting of class id, name
            List<ChemFateClass> classList = new List<ChemFateClass>();
            // Classes are renumbered 1..NTOX in list order, so IDs stay contiguous after a delete.
            // The branch for i >= Count only builds a default "Contaminant n" class when the list
            // is shorter than m_NTOX.
            for (int i = 0; i < m_NTOX; i++)
            {
                _mEntities[i].ID = (i + 1).ToString();
                _mEntities[i].NTOXN = i + 1;
                if (i >= _mEntities.Count)
                {
                    ChemFateClass tox = new ChemFateClass(i + 1);
                    tox.ResizeArrays(m_NSED, m_NSND);
                    tox.ID = (i + 1).ToString();
                    tox.Name = "Contaminant " + (i + 1).ToString();
                    classList.Add(tox);
                }
                else
                {
                    classList.Add(_mEntities[i]);
                }
            }
            _mEntities = new EntityRepository<ChemFateClass>(classList);
            // DataSource is cleared before it is set again. Assigning the same list instance would
            // not refresh the displayed names or count.
            cbxToxic.DataSource = null;
            cbxToxic.DataSource = _mEntities.ClassList;
            cbxToxic.SelectedIndex = selClassIndex;
            tbxnToxics.Text = m_NTOX.ToString();
            // After deleting the only contaminant the list is empty, selClassIndex is -1 and no
            // class is current.
            m_toxClass = selClassIndex >= 0 ? _mEntities[selClassIndex] : null;
        }

        private void tbxnToxics_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ChangeNTOX();
        }

        private void radioButton16_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cbxToxic_SelectedIndexChanged_1(object sender, EventArgs e)
        {

        }

        private void chkActivate_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }
    }
}
