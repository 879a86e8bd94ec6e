using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX
{
    public partial class frmToxicInput : frmBase
    {
        void GetBulkDecay()
        {
            if (chkUseBulk.Checked)
                m_toxClass.ITOXKIN[0] = 1;
            else
                m_toxClass.ITOXKIN[0] = 0;
            foreach (Control ctrl in grbBulk_Decay.Controls)
            {
                if (ctrl is TextBox && ctrl.Tag != null)
                {
                    int tag = 0;
                    // A tag that fails to parse gives 0, which then matches whichever enum member,
                    // if any, has the value 0.
                    int.TryParse(ctrl.Tag.ToString(), out tag); //tag is just string representation of integer assigned
                    switch (tag)
                    {
                        case (int)eTextBoxEnum.WAT_DEPTH:
                            // A box that doesn't hold a valid float sets the field to 0 rather
                            // than leaving its old value.
                            float.TryParse(ctrl.Text, out m_toxClass.BLK_KW);
                            break;
                        case (int)eTextBoxEnum.SAV_VAR:
                            float.TryParse(ctrl.Text, out m_toxClass.BLK_KB);
                            break;
                        case (int)eTextBoxEnum.SDT:
                            float.TryParse(ctrl.Text, out m_toxClass.BLK_MXD);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        void GetVolatilization()
        {
            // Volatilization counts as on for any selection past the first item. The full index is
            // kept separately in KL_Opt.
            m_toxClass.ITOXKIN[2] = cbxVolatile.SelectedIndex > 0 ? 1 : 0;
            m_toxClass.vol.KL_Opt = cbxVolatile.SelectedIndex;
            foreach (Control ctrl in grbVolatilization.Controls)
            {
                if (ctrl is TextBox && ctrl.Tag != null)
                {
                    int tag = 0;
                    int.TryParse(ctrl.Tag.ToString(), out tag); //tag is just string representation of integer assigned
                    switch (tag)
                    {
                        case (int)eTextBoxEnum.T_COEF:
                            float.TryParse(ctrl.Text, out m_toxClass.vol.TCOEFF);
                            break;
                        case (int)eTextBoxEnum.WSP:
                            float.TryParse(ctrl.Text, out m_toxClass.vol.MW);
                            break;
                        case (int)eTextBoxEnum.HC:
                            float.TryParse(ctrl.Text, out m_toxClass.vol.HE);
                            break;
                        case (int)eTextBoxEnum.K_MULT:
                            float.TryParse(ctrl.Text, out m_toxClass.vol.AirCon);
                            break;
                        case (int)eTextBoxEnum.VOL_MULT:
                            float.TryParse(ctrl.Text, out m_toxClass.vol.Mult);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        void GetBio()
        {
            if (chkUseBio.Checked)
                m_toxClass.ITOXKIN[1] = 1;
            else
                m_toxClass.ITOXKIN[1] = 0;
            foreach (Control ctrl in grbBiodegradation.Controls)
            {
                if (ctrl is TextBox && ctrl.Tag != null)
                {
                    int tag = 0;
                    int.TryParse(ctrl.Tag.ToString(), out tag); //tag is just string representation of integer assigned
                    switch (tag)
                    {
                        case (int)eTextBoxEnum.BIO_MXD:
                            float.TryParse(ctrl.Text, out m_toxClass.BIO_MXD);
                            break;
                        case (int)eTextBoxEnum.SAV_DOC:
                            float.TryParse(ctrl.Text, out m_toxClass.BIO_KB);
                            break;
                        case (int)eTextBoxEnum.HYD_RADIUS:
                            float.TryParse(ctrl.Text, out m_toxClass.BIO_KW);
                            break;
                        case (int)eTextBoxEnum.DOC_RADIUS:
                            float.TryParse(ctrl.Text, out m_toxClass.BIO_Q10B);
                            break;
                        case (int)eTextBoxEnum.DOC_ANG:
                            float.TryParse(ctrl.Text, out m_toxClass.BIO_Q10W);
                            break;
                        case (int)eTextBoxEnum.BIO_TB:
                            float.TryParse(ctrl.Text, out m_toxClass.BIO_TB);
                            break;
                        case (int)eTextBoxEnum.QS_MULT:
                            float.TryParse(ctrl.Text, out m_toxClass.BIO_TW);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        void SetBulkDecay()
        {
			// Only the exact value 1 ticks the box. Any other stored value reads as off.
			chkUseBulk.Checked = (m_toxClass.ITOXKIN[0] == 1);
            foreach (Control ctrl in grbBulk_Decay.Controls)
            {
                if (ctrl is TextBox && ctrl.Tag != null)
                {
                    int tag = 0;
                    int.TryParse(ctrl.Tag.ToString(), out tag); //tag is just string representation of integer assigned
                    switch (tag)
                    {
                        case (int)eTextBoxEnum.WAT_DEPTH:
                            ctrl.Text = m_toxClass.BLK_KW.ToString();
                            break;
                        case (int)eTextBoxEnum.SAV_VAR:
                            ctrl.Text = m_toxClass.BLK_KB.ToString();
                            break;
                        case (int)eTextBoxEnum.SDT:
                            ctrl.Text = m_toxClass.BLK_MXD.ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        void SetVolatilization()
        {
            // The selection is restored from the on/off flag in ITOXKIN[2], not from KL_Opt.
            cbxVolatile.SelectedIndex = m_toxClass.ITOXKIN[2];
            foreach (Control ctrl in grbVolatilization.Controls)
            {
                if (ctrl is TextBox && ctrl.Tag != null)
                {
                    int tag = 0;
                    int.TryParse(ctrl.Tag.ToString(), out tag); //tag is just string representation of integer assigned
                    switch (tag)
                    {
                        case (int)eTextBoxEnum.T_COEF:
                            ctrl.Text = m_toxClass.vol.TCOEFF.ToString();
                            break;
                        case (int)eTextBoxEnum.WSP:
                            ctrl.Text = m_toxClass.vol.MW.ToString();
                            break;
                        case (int)eTextBoxEnum.HC:
                            ctrl.Text = m_toxClass.vol.HE.ToString();
                            break;
                        case (int)eTextBoxEnum.K_MULT:
                            ctrl.Text = m_toxClass.vol.AirCon.ToString();
                            break;
                        case (int)eTextBoxEnum.VOL_MULT:
                            ctrl.Text = m_toxClass.vol.Mult.ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        void SetBiodegradation()
        {
			chkUseBio.Checked = (m_toxClass.ITOXKIN[1] == 1);
            foreach (Control ctrl in grbBiodegradation.Controls)
            {
                if (ctrl is TextBox && ctrl.Tag != null)
                {
                    int tag = 0;
                    int.TryParse(ctrl.Tag.ToString(), out tag); //tag is just string representation of integer assigned
                    switch (tag)
                    {
                        case (int)eTextBoxEnum.BIO_MXD:
                            ctrl.Text = m_toxClass.BIO_MXD.ToString();
                            break;
                        case (int)eTextBoxEnum.SAV_DOC:
                            ctrl.Text = m_toxClass.BIO_KB.ToString();
                            break;
                        case (int)eTextBoxEnum.HYD_RADIUS:
                            ctrl.Text = m_toxClass.BIO_KW.ToString();
                            break;
                        case (int)eTextBoxEnum.DOC_RADIUS:
                            ctrl.Text = m_toxClass.BIO_Q10B.ToString();
                            break;
                        case (int)eTextBoxEnum.DOC_ANG:
                            ctrl.Text = m_toxClass.BIO_Q10W.ToString();
                            break;
                        case (int)eTextBoxEnum.BIO_TB:
                            ctrl.Text = m_toxClass.BIO_TB.ToString();
                            break;
                        case (int)eTextBoxEnum.QS_MULT:
                            ctrl.Text = m_toxClass.BIO_TW.ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The sorption option (ISTOC) must be read before GetdgvToxics, because that method
        /// chooses the grid layout from it. Any field whose text fails to parse is stored as 0.
        /// </summary>
        void GetToxic()
        {
            if (null == m_toxClass) return;
            foreach (Control ctrl in grbSorption.Controls)
            {
                if (ctrl is RadioButton && ctrl.Tag != null && ((RadioButton)ctrl).Checked)
                {
                    // If the tag doesn't parse, the current ISTOC is passed as the fallback, so
                    // the previous option is kept.
                    m_toxClass.ISTOC = Utilities.ParseInt(ctrl.Tag.ToString(), m_toxClass.ISTOC, "");
                    break;
                }
            }
            GetICTab();  //gets IC conditions data/check from IC tab
            GetdgvToxics();  //gets the dgv toxic info and FPOC_WC, FPOC_SB
            Double.TryParse(tbxDIFTOXS.Text, out m_toxClass.DIFTOXS);
            Double.TryParse(tbxDIFTOX.Text, out m_toxClass.DIFTOX);
            Double.TryParse(tbxPDIFTOX.Text, out m_toxClass.PDIFTOX);
            Double.TryParse(tbxDPDIFTOX.Text, out m_toxClass.DPDIFTOX);
            float.TryParse(tbxMWATL.Text, out m_toxClass.WCLimit);

            GetBulkDecay();
            GetBio();
            GetVolatilization();

            ////Boundary Condition of Wet and Dry Deposition
            m_toxClass.ITXDRY = cbxDryDep.SelectedIndex;
            // The dry and wet deposition options are stored as raw combo box indexes, so the item
            // order in those combo boxes defines the stored codes.
            Double.TryParse(tbxDry.Text, out m_toxClass.TXDRY);
            m_toxClass.ITXWET = cbxWetDep.SelectedIndex;
            Double.TryParse(tbxWet.Text, out m_toxClass.TXWET);
        }

        void GetdgvToxics()
        {
            // For each sediment class, row 0 of dgvToxic_1 holds the water column fPOC and row 1
            // the bed fPOC. Cell i + 1 is used because column 0 holds the row labels. The row
            // count checks skip a row that the grid doesn't have.
            for (int i = 0; i < m_NSXD; i++)
            {
                if (dgvToxic_1.Rows.Count > 0)
                    Double.TryParse(dgvToxic_1.Rows[0].Cells[i + 1].Value.ToString(), out m_toxClass.FPOCWC[i]);
                if (dgvToxic_1.Rows.Count > 1)
                {
                    Double.TryParse(dgvToxic_1.Rows[1].Cells[i + 1].Value.ToString(), out m_toxClass.FPOCSB[i]);
                }
            }
            // All classes are given the same FPOCWC and FPOCSB arrays as class 0. Array assignment
            // shares the reference, so from here on an edit to one class's fPOC values is seen by
            // every class.
            foreach (ToxicClass tc in m_Classes)
            {
                tc.FPOCWC = m_Classes[0].FPOCWC;
                tc.FPOCSB = m_Classes[0].FPOCSB;
            }
            // Sorption options 0, 2 and 3 lay out dgvToxic_0 with one column per sediment class.
            // These branches must stay in step with the layout built in BindDgvToxic_0, or cells
            // will be read from the wrong column.
            if (m_toxClass.ISTOC == 0 || m_toxClass.ISTOC == 3 || m_toxClass.ISTOC == 2)
            {
                for (int i = 0; i < m_NSXD; i++)
                {
                    // A cell that fails to parse leaves 0 in the target element, because TryParse
                    // always assigns its out argument. Rows 0 to 3 are the water column
                    // coefficient, solids flag, solids exponent and bed coefficient, in the order
                    // BindDgvToxic_0 writes them.
                    float.TryParse(dgvToxic_0.Rows[0].Cells[i + 1].Value.ToString(), out m_toxClass.TOXPARW[i]);
                    int.TryParse(dgvToxic_0.Rows[1].Cells[i + 1].Value.ToString(), out m_toxClass.ITXPARW[i]);
                    float.TryParse(dgvToxic_0.Rows[2].Cells[i + 1].Value.ToString(), out m_toxClass.CONPARW[i]);
                    float.TryParse(dgvToxic_0.Rows[3].Cells[i + 1].Value.ToString(), out m_toxClass.TOXPARB[i]);
                    // The bed solids flag and exponent have no grid row, so they are always reset
                    // to 0.
                    m_toxClass.ITXPARB[i] = 0;
                    m_toxClass.CONPARB[i] = 0;
                }
                // Only option 2 adds the extra DOC column at index m_NSXD + 1. Reading it under
                // options 0 or 3 would index past the last column.
                if (m_toxClass.ISTOC == 2)
                {
                    float.TryParse(dgvToxic_0.Rows[0].Cells[m_NSXD + 1].Value.ToString(), out m_toxClass.TOXPARWC[0]);
                    float.TryParse(dgvToxic_0.Rows[3].Cells[m_NSXD + 1].Value.ToString(), out m_toxClass.TOXPARBC[0]);
                }
                // These checks run only after the per-class coefficients are stored, so they see
                // the values just entered.
                m_ToxMod.CheckVariableBedPartitioning(true, m_model.NSXD);
                m_ToxMod.CheckVariableWCPartitioning(true, m_model.NSXD);
            }
            else
            {
                // Under the remaining options the grid has exactly two data columns, DOC then POC.
                // They map to index 0 and 1 of the carbon-phase arrays.
                for (int i = 0; i < 2; i++)
                {
                    float.TryParse(dgvToxic_0.Rows[0].Cells[i + 1].Value.ToString(), out m_toxClass.TOXPARWC[i]);
                    int.TryParse(dgvToxic_0.Rows[1].Cells[i + 1].Value.ToString(), out m_toxClass.ITXPARWC[i]);
                    float.TryParse(dgvToxic_0.Rows[2].Cells[i + 1].Value.ToString(), out m_toxClass.CONPARWC[i]);
                    float.TryParse(dgvToxic_0.Rows[3].Cells[i + 1].Value.ToString(), out m_toxClass.TOXPARBC[i]);
                    m_toxClass.ITXPARBC[i] = 0;
                    m_toxClass.CONPARBC[i] = 0;
                }
            }
            // For options 2 and 3, slot 1 of the carbon-phase arrays (the POC slot) is filled from
            // the first sediment class's values. Under option 3 the DOC slot, index 0, is not
            // written here.
            if (m_toxClass.ISTOC >= 2)
            {
                m_toxClass.TOXPARWC[1] = m_toxClass.TOXPARW[0];
                m_toxClass.ITXPARWC[1] = m_toxClass.ITXPARW[0];
                m_toxClass.CONPARWC[1] = m_toxClass.CONPARW[0];
                m_toxClass.ITXPARBC[1] = m_toxClass.ITXPARB[0];
                m_toxClass.TOXPARBC[1] = m_toxClass.TOXPARB[0];
                m_toxClass.CONPARBC[1] = m_toxClass.CONPARB[0];
            }
            // This runs last so the radio buttons reflect the partitioning checks made just above.
            SetPartitionControls();
        }

        /// <summary>
        /// The radio buttons are updated only when contaminants are on and both the contaminant
        /// count and the sediment count are positive. Otherwise they are left as they were.
        /// </summary>
        void SetPartitionControls()
        {
            if (m_model.IsToxicsOn && m_ToxMod.NTOX > 0 && m_NSXD > 0) 
            {
                rdbConstParB.Checked = !m_ToxMod.IsVarParB;
                rdbVaryParB.Checked = m_ToxMod.IsVarParB;
                rdbConstParWC.Checked = !m_ToxMod.IsVarParW;
                rdbVaryParWC.Checked = m_ToxMod.IsVarParW;
            }
        }

        /// <summary>
        /// This copies the selected bed option and sorption option to every class. Each value comes
        /// from the Tag of the checked radio button in its group, and stays 0 if no button is
        /// checked.
        /// </summary>
        private void btnAll_Click(object sender, EventArgs e)
        {
            int nTox = 0, iBed = 0, iDen = 0;
            int.TryParse(tbxnToxics.Text, out nTox);
            foreach (Control ctrl in grbBedSpec.Controls)
            {
                if (ctrl is RadioButton && ((RadioButton)ctrl).Checked)
                {
                    iBed = Utilities.ParseInt(ctrl.Tag.ToString(), iBed, "");
                    break;
                }
            }
            foreach (Control ctrl in grbSorption.Controls)
            {
                if (ctrl is RadioButton && ((RadioButton)ctrl).Checked)
                {
                    iDen = Utilities.ParseInt(ctrl.Tag.ToString(), iDen, "");
                    break;
                }
            }
            // nTox is reused here as the loop index. The count parsed into it above is not used.
            for (nTox = 0; nTox < m_Classes.Count; nTox++)
            {
                m_Classes[nTox].ITXBDUT = iBed;
                m_Classes[nTox].ISTOC = iDen;
            }
        }

        void SetToolTips()
        {
            ToolTip toolTip1 = new ToolTip();
            toolTip1.SetToolTip(rdbKd, "2 Phase partitioning.");
            toolTip1.SetToolTip(rdbfPOC, "2 Phase partitioning. No DOC component. POC is based on fPOC per sediment class.");
            toolTip1.SetToolTip(rdbDOC_POC, "3 Phase partitioning. POC is based on input POC (not fPOC based).");
            toolTip1.SetToolTip(rdbDOCfPOC, "3 Phase partitioning. POC is based on fPOC  per sediment class.");
            toolTip1.SetToolTip(btnAll, "Set all of the contaminants to the same sorption and IC options as currently selected.");
            toolTip1.SetToolTip(tbxBedIC, "A spatially constant sediment bed concentration in ug/L");
            toolTip1.SetToolTip(tbxWCIC, "A spatially constant water column concentration in ug/L");

            // These two tooltips name the input files that supply spatially varying DOC.
            toolTip1.SetToolTip(rdbWCDOC_Partialy_Vary, "Use the DOCW.INP file to assign Constant Time - Spatially Varying DOC.");
            toolTip1.SetToolTip(rdbWCDOCB_PartialyVary, "Use the DOCB.INP file to assign Constant Time - Spatially Varying DOC");

            //A constant value or spatially varying values via IPOCB and POCB will be used for POCB.
            //WC POC Partition coefficient will be computed from organic carbon partition coefficients and fPOCW.
            toolTip1.SetToolTip(rdbPOCPVary, "Spatially Varying POC using POCW.INP");
            toolTip1.SetToolTip(rdbPOCPVaryfPOC, "Spatially Varying POC uinsg WC Seds & Constant fPOC by Class");
            toolTip1.SetToolTip(rdbPOCPwVaryfPOC, "Spatially Varying POC uinsg WC Seds & Spatially Varying fPOC from FPOCW.INP");
            toolTip1.SetToolTip(rdbPOCFunc, "You must modify EFDC+ subroutine SETFPOCB to set POC in the water column.");

            //A constant value or spatially varying values via IPOCW and POCW will be used for POCW. 
            //Bed POC Partition coefficient will be computed from organic carbon partition coefficients and fPOCW.
            toolTip1.SetToolTip(rdbPOCPVary, "Spatially Varying POC using POCB.INP");
            toolTip1.SetToolTip(rdbPOCPVaryfPOC, "Spatially Varying POC uinsg Bed Sediments & Constant fPOC by Class");
            toolTip1.SetToolTip(rdbPOCPwVaryfPOC, "Spatially Varying POC uinsg Bed Sediments & Spatially Varying fPOC from FPOCB.INP");
            toolTip1.SetToolTip(rdbPOCFunc, "Requires EFDC+ code modifications to subroutine SETFPOCB to set POC in the bed.");
            this.toolTip1.SetToolTip(cbxToxic, "Type the name then press Enter to update");
        }

        private void tbxnToxics_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The count must be an integer from 0 to 100. If it is unchanged, the method returns
        /// before the arrays and classes are rebuilt.
        /// </summary>
        void ChangeNTOX()
        {
            if (!errSed.NumericTextValid(tbxnToxics, "The number of Chemical Fate and Transport is invalid.", 
                null, -1, 0, 100)) return;
            int nTox = 0;
            int.TryParse(tbxnToxics.Text, out nTox);
            if (nTox == m_NTOX) return;
            m_NTOX = nTox;
            List<ToxicClass> tcs = new List<ToxicClass>();
            if (m_NTOX > 100)
            {
				DialogService.ShowMessage3C("The number of Chemical Fate and Transport is too big!", "Number of Chemical Fate and Transport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tbxnToxics.Focus();
            }
            //resize these 3D arrays to have m_NTOX in the first dimension
            ArrayResize.Resize3D(ref ToxWC, m_NTOX, m_LC, m_KC);
            ArrayResize.Resize3D(ref SLayTox, m_NTOX, m_LC, m_model.KB);

            // Both the NTOX and SNDT parameters take the contaminant count as their class count.
            EFDC.Parameter.Parameter param = m_model.GetParameter(Parameters.NTOX);
            if (null != param) param.Classes = m_NTOX;
            param = m_model.GetParameter(Parameters.SNDT);
            if (null != param) param.Classes = m_NTOX;
            // Existing classes are kept in order. Growing the count appends classes with ID i + 1,
            // named "Contaminant n". Shrinking it drops the classes at the end.
            for (int i = 0; i < m_NTOX; i++)
            {
                if (i >= m_Classes.Count)
                {
                    ToxicClass tc = new ToxicClass(i + 1);
                    tc.ResizeArrays(m_NSED, m_NSND);
                    tc.ID = i + 1;
                    tc.Name = string.Format("Contaminant {0}", i + 1);
                    tcs.Add(tc);
                }
                else
                {
                    tcs.Add(m_Classes[i]);
                }
            }
            m_Classes = tcs;
            int iSel = cbxToxic.SelectedIndex;  //store previous selection so we can revert back later
            // Setting DataSource to null first forces the combo box to rebind to the new list.
            cbxToxic.DataSource = null;
            cbxToxic.DataSource = m_Classes;
            // The old index is put back. After shrinking, it can point past the end of the list.
            cbxToxic.SelectedIndex = iSel;
            tbxnToxics.Text = m_NTOX.ToString();
        }

        /// <summary>
        /// ISTOC is updated from the checked radio button, and then the grid and control groups are
        /// rebuilt for it. The dgvToxic_1 fPOC grid is shown only for options above 1. Initial
        /// partitioning groups are enabled for every option except 1.
        /// </summary>
        void Set_SorptionModel()
        {
            if (null == m_toxClass) return;
            foreach (Control ctrl in grbSorption.Controls)
            {
                if (ctrl is RadioButton && ((RadioButton)ctrl).Checked)
                {
                    m_toxClass.ISTOC = Utilities.ParseInt(ctrl.Tag.ToString(), m_toxClass.ISTOC, "");
                    break;
                }
            }
            BindDgvToxic_0();
            if (m_toxClass.ISTOC > 1)
            {
                dgvToxic_1.Visible = true;
                BindDgvToxic_1();
                grbParICWC.Enabled = true;
                grbParICB.Enabled = true;
            }
            else if (m_toxClass.ISTOC == 0)
            {
                dgvToxic_1.Visible = false;
                grbParICWC.Enabled = true;
                grbParICB.Enabled = true;
            }
            else
            {
                dgvToxic_1.Visible = false;
                grbParICWC.Enabled = false;
                grbParICB.Enabled = false;
            }
            // The DOC groups apply only to options 1 and 2, which are the ones that carry a DOC
            // phase.
            foreach (Control ctrl in grbDOCwc.Controls)
            {
                if (m_toxClass.ISTOC == 1 || m_toxClass.ISTOC == 2)
                {
                    ctrl.Enabled = true;
                }
                else
                {
                    ctrl.Enabled = false;
                }
            }
            foreach (Control ctrl in grbDOCbed.Controls)
            {
                if (m_toxClass.ISTOC == 1 || m_toxClass.ISTOC == 2)
                {
                    ctrl.Enabled = true;
                }
                else
                {
                    ctrl.Enabled = false;
                }
            }
            // Input POC is used only by option 1. The other options derive POC from fPOC, so these
            // groups are disabled for them.
            foreach (Control ctrl in grbPOCwc.Controls)
            {
                if (m_toxClass.ISTOC == 1)
                {
                    ctrl.Enabled = true;
                }
                else
                {
                    ctrl.Enabled = false;
                }
            }

            foreach (Control ctrl in grbPOCbed.Controls)
            {
                if (m_toxClass.ISTOC == 1)
                {
                    ctrl.Enabled = true;
                }
                else
                {
                    ctrl.Enabled = false;
                }
            }
        }

        /// <summary>
        /// This builds the partitioning grid for the current ISTOC. It always has four rows, with
        /// column 0 holding the labels.
        /// </summary>
        void BindDgvToxic_0()
        {
            DataTable dt = new DataTable("dgvToxic_0");
            DataRow dr = null;
            if (m_toxClass.ISTOC == 0 || m_toxClass.ISTOC == 2 || m_toxClass.ISTOC == 3)
            {
                dt.Columns.Add("Parameter");
                for (int i = 0; i < m_NSXD; i++)
                {
                    // The first m_NSED columns are labelled Co and the rest NCo, numbered from 1
                    // within each group. For example, m_NSED = 2 and m_NSXD = 3 gives Co1, Co2 and
                    // NCo1.
                    if (i >= m_NSED)
                        dt.Columns.Add(string.Format("NCo{0}", i - m_NSED + 1));
                    else
                        dt.Columns.Add(string.Format("Co{0}", i + 1));
                }
                if (m_toxClass.ISTOC == 2)
                    dt.Columns.Add("DOC");
                for (int i = 0; i < 4; i++)
                {
                    dr = dt.NewRow();
                    dt.Rows.Add(dr);
                }
                dt.Rows[0][0] = "WC Partition Coeff (l/mg)";
                dt.Rows[1][0] = "WC Solids Based Flag (0 or 1)";
                dt.Rows[2][0] = "WC Solids Exponent (if Flag=1) ";
                dt.Rows[3][0] = "Bed Partition Coeff (l/mg)";

                for (int i = 0; i < m_NSXD; i++)
                {
                    // The length guard leaves cells empty when the class arrays are shorter than
                    // the current sediment count.
                    if (i < m_toxClass.TOXPARW.Length)
                    {
                        // Coefficients are shown as absolute values, so a negative stored value
                        // comes back as positive when GetdgvToxics reads the grid.
                        dt.Rows[0][i + 1] = String.Format(" {0:G6}", Math.Abs(m_toxClass.TOXPARW[i]), false);
                        dt.Rows[1][i + 1] = String.Format(" {0:G6}", m_toxClass.ITXPARW[i], false);
                        dt.Rows[2][i + 1] = String.Format(" {0:G6}", m_toxClass.CONPARW[i], false);
                        dt.Rows[3][i + 1] = String.Format(" {0:G6}", Math.Abs(m_toxClass.TOXPARB[i]), false);
                    }
                }
                if (m_toxClass.ISTOC == 2)
                {
                    int next = m_NSXD + 1;
                    dt.Rows[0][next] = String.Format(" {0:G6}", m_toxClass.TOXPARWC[0], false);
                    // The DOC column has no solids flag or exponent, so those cells show NA.
                    dt.Rows[1][next] = ("NA");
                    dt.Rows[2][next] = ("NA");
                    dt.Rows[3][next] = String.Format(" {0:G6}", m_toxClass.TOXPARBC[0], false);
                }
            }
            else
            {
                dt.Columns.Add("Parameter");
                for (int i = 0; i < 2; i++)
                {
                    if (i == 0)
                        dt.Columns.Add("DOC");
                    else
                        dt.Columns.Add("POC");
                }
                for (int i = 0; i < 4; i++)
                {
                    dr = dt.NewRow();
                    dt.Rows.Add(dr);
                }
                dt.Rows[0][0] = "WC Partition Coeff (l/mg)";
                dt.Rows[1][0] = "WC Solids Based Flag (0 or 1)";
                dt.Rows[2][0] = "WC Solids Exponent (if Flag=1) ";
                dt.Rows[3][0] = "Bed Partition Coeff (l/mg)";

                for (int i = 1; i < 3; i++)
                {
                    dt.Rows[0][i] = String.Format(" {0:G6}", m_toxClass.TOXPARWC[i - 1], false);
                    dt.Rows[1][i] = String.Format(" {0:G6}", m_toxClass.ITXPARWC[i - 1], false);
                    dt.Rows[2][i] = String.Format(" {0:G6}", m_toxClass.CONPARWC[i - 1], false);
                    dt.Rows[3][i] = String.Format(" {0:G6}", m_toxClass.TOXPARBC[i - 1], false);
                }
            }
            dgvToxic_0.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            dgvToxic_0.DataSource = dt;
            dgvToxic_0.Columns[0].ReadOnly = true;
            dgvToxic_0.RowHeadersDefaultCellStyle.BackColor = Control.DefaultBackColor;
            dgvToxic_0.RowHeadersVisible = false;
            // Sorting is disabled so that row positions stay fixed. GetdgvToxics reads the rows by
            // index.
            dgvToxic_0.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
            dgvToxic_0.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
        }
    }
}
