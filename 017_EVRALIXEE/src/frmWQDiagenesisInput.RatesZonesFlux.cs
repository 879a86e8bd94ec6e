/*
 * Backs the sediment diagenesis part of the water quality input form by moving values between the
 * SD object, WQ and the form's controls, and by opening dialogs for per-cell initial conditions,
 * decay rates, per-zone routing fractions and zone maps. Methods named Set... copy SD values into
 * text boxes, and methods named Get... parse them back with float.TryParse. The option dialogs
 * share GenOpts: each handler fills Prompt and Def, shows frmOptionView, and on OK reads the
 * edited Def strings back into SD. The flux-file path starts at the browse button and goes through
 * LoadFluxFile, which points WQ.WQC51[5] at the chosen file for the length of the read, and then
 * through RebindFluxTable, which resets the zone and time-block counters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmWQDiagenesisInput : Form
    {
        private void btnSpacialVaryingIC_Click(object sender, EventArgs e)
        {
            // Entry j of sTitles labels the SD.SD slice at zIDs[j], so the two lists must keep the
            // same length and order. Inserting a title without adding the matching id shifts every
            // label after it.
            var sTitles = new List<string>();
            // i is the only layer index used, both for the copy here and for the dialog. The
            // arrays are sized with one layer, so only layer 0 is edited.
            int i = 0;
            sTitles.Add("Concentration PON in G-Class 1 (g/m³):");
            sTitles.Add("Concentration PON in G-Class 2 (g/m³):");
            sTitles.Add("Concentration PON in G-Class 3 (g/m³):");
            sTitles.Add("Concentration POP in G-Class 1 (g/m³):");
            sTitles.Add("Concentration POP in G-Class 2 (g/m³):");
            sTitles.Add("Concentration POP in G-Class 3 (g/m³):");
            sTitles.Add("Concentration POC in G-Class 1 (g/m³):");
            sTitles.Add("Concentration POC in G-Class 2 (g/m³):");
            sTitles.Add("Concentration POC in G-Class 3 (g/m³):");
            sTitles.Add("Concentration NH₄-N in Layer 1 (g/m³):");
            sTitles.Add("Concentration NH₄-N in Layer 2 (g/m³):");
            sTitles.Add("Concentration NO₃-N in Layer 2 (g/m³):");
            sTitles.Add("Concentration PO₄-P in Layer 2 (g/m³):");
            sTitles.Add("Concentration Sulfide (H₂S) in Layer 2 (g/m³):");
            sTitles.Add("Concentration Particulate Biogenic Silica in Layer 2 (g/m³):");
            sTitles.Add("Concentration Dissolved Available Silica in Layer 2 (g/m³):");
            sTitles.Add("Initial Accumulated Benthic Stress (days):");
            sTitles.Add("Initial Sediment Temperature (°C):");
            var zIDs = new int[]
                      { 0, 1, 2, 3, 4, 5, 6, 7, 8, 18, 19, 21, 23, 25, 28, 27, 29, 30, };

            // LC is taken as the cell count for every slice. Each SD.SD[zIDs[j]] must therefore
            // have at least LC entries, or the copy loop goes out of range.
            var cells = m_model.Grid.LC;
            // Resize3D sizes the jagged array to [zIDs.Length][cells][1]. The new float[...][][]
            // only gives the outer dimension.
            var values = new float[zIDs.Length][][];
            ArrayResize.Resize3D(ref values, zIDs.Length, cells, 1);
            // The current values are copied in so the dialog opens with what is already stored
            // rather than with zeros.
            for (int j = 0; j < zIDs.Length; j++)
            {
                for (int k = 0; k < cells; k++)
                {
                    values[j][k][i] = SD.SD[zIDs[j]][k][i];
                }
            }

            // The trailing argument 2 and LyrCnt = 1 are passed as they stand, with one layer
            // matching the single-layer buffer built above.
            var frmii = new frmInterpClass<string>(m_model.Grid, values, sTitles, i, 2);
            frmii.LyrCnt = 1;

            Utilities.SetControlCenter(this, frmii);

            // SD.SD is written back only on OK. A cancelled dialog leaves every slice as it was,
            // because the dialog worked on the copy.
            if (frmii.ShowDialog(this) == DialogResult.OK)
            {
                // The loop uses the same zIDs mapping as the load, so result row j goes back to
                // the slice it came from.
                for (int j = 0; j < zIDs.Length; j++)
                {
                    for (int k = 0; k < cells; k++)
                    {
                        SD.SD[zIDs[j]][k][i] = frmii.Results[j][k][i];
                    }
                }
            }
        }

        /// <summary>
        /// Fills the rates text boxes from SD scalars with the default ToString, which uses the
        /// current culture. That matches the culture float.TryParse uses when
        /// GetControlDiagensisRatesControls reads them back.
        /// </summary>
        private void SetDiagensisRatesControls()
        {
            txtPMHSCO.Text = SD.KMDp.ToString();
            txtODABS.Text = SD.KST.ToString();
            txtIABS.Text = SD.CBSt.ToString();
            txtIST.Text = SD.GT.ToString();
            txtDCST.Text = SD.DifT.ToString();
            txtRVDSO.Text = SD.KH2Sd1.ToString();
            txtRVPSO.Text = SD.KH2Sp1.ToString();
            txtRVCH4.Text = SD.KCH4.ToString();
            txtCDOPO4.Text = SD.DOcPO4.ToString();
            txtPCPO4AC.Text = SD.P2PO4.ToString();

        }

        /// <summary>
        /// Reads each rates box into SD through out on the field. When parsing fails, TryParse
        /// still writes 0, so a blank or non-numeric box stores 0 rather than keeping the old
        /// value.
        /// </summary>
        private void GetControlDiagensisRatesControls()
        {
            float.TryParse(txtPMHSCO.Text, out this.SD.KMDp);
            float.TryParse(txtODABS.Text, out this.SD.KST);
            float.TryParse(txtIABS.Text, out this.SD.CBSt);
            float.TryParse(txtIST.Text, out this.SD.GT);
            float.TryParse(txtDCST.Text, out this.SD.DifT);
            float.TryParse(txtRVDSO.Text, out this.SD.KH2Sd1);
            float.TryParse(txtRVPSO.Text, out this.SD.KH2Sp1);
            float.TryParse(txtRVCH4.Text, out this.SD.KCH4);
            float.TryParse(txtCDOPO4.Text, out this.SD.DOcPO4);
            float.TryParse(txtPCPO4AC.Text, out this.SD.P2PO4);
            // Checkboxes are stored as 1 or 0 integer flags rather than as bools.
            SD.iHyst = cbxUseBenthicMH.Checked ? 1 : 0;
            SD.iZB = chkActivateDiag.Checked ? 1 : 0;
        }

        /// <summary>
        /// Shows the 18 decay settings in the shared option dialog. Def indices 0 to 8 hold the
        /// rates and 9 to 17 the matching temperature constants, in the same PON, POP, POC order.
        /// </summary>
        private void btnNDecayRate_Click(object sender, EventArgs e)
        {
            frmOptionView frm;

            // initialize the option class
            GenOpts.Caption = "Nutrient Decay Rates for each Gi Class";
            // nOpts must be set before the arrays are allocated, since it sizes Prompt, Def and
            // DefToolTips.
            GenOpts.nOpts = 18;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            //Add the options name and default value.
            GenOpts.Prompt[0] = "Decay Rate of PON at 20 degC in Layer 2 for G1 Class (1/day):";
            GenOpts.Prompt[1] = "Decay Rate of PON at 20 degC in Layer 2 for G2 Class (1/day):";
            GenOpts.Prompt[2] = "Decay Rate of PON at 20 degC in Layer 2 for G3 Class (1/day):";
            GenOpts.Prompt[3] = "Decay Rate of POP at 20 degC in Layer 2 for G1 Class (1/day):";
            GenOpts.Prompt[4] = "Decay Rate of POP at 20 degC in Layer 2 for G2 Class (1/day):";
            GenOpts.Prompt[5] = "Decay Rate of POP at 20 degC in Layer 2 for G3 Class (1/day):";
            GenOpts.Prompt[6] = "Decay Rate of POC at 20 degC in Layer 2 for G1 Class (1/day):";
            GenOpts.Prompt[7] = "Decay Rate of POC at 20 degC in Layer 2 for G2 Class (1/day):";
            GenOpts.Prompt[8] = "Decay Rate of POC at 20 degC in Layer 2 for G3 Class (1/day):";
            GenOpts.Prompt[9] = "Constant for Temperature Adjustment for KPON1 (dimensionless):";
            GenOpts.Prompt[10] = "Constant for Temperature Adjustment for KPON2 (dimensionless):";
            GenOpts.Prompt[11] = "Constant for Temperature Adjustment for KPON3 (dimensionless):";
            GenOpts.Prompt[12] = "Constant for Temperature Adjustment for KPOP1 (dimensionless):";
            GenOpts.Prompt[13] = "Constant for Temperature Adjustment for KPOP2 (dimensionless):";
            GenOpts.Prompt[14] = "Constant for Temperature Adjustment for KPOP3 (dimensionless):";
            GenOpts.Prompt[15] = "Constant for Temperature Adjustment for KPOC1 (dimensionless):";
            GenOpts.Prompt[16] = "Constant for Temperature Adjustment for KPOC2 (dimensionless):";
            GenOpts.Prompt[17] = "Constant for Temperature Adjustment for KPOC3 (dimensionless):";

            GenOpts.Def[0] = this.SD.KPON1.ToString();
            GenOpts.Def[1] = this.SD.KPON2.ToString();
            GenOpts.Def[2] = this.SD.KPON3.ToString();
            GenOpts.Def[3] = this.SD.KPOP1.ToString();
            GenOpts.Def[4] = this.SD.KPOP2.ToString();
            GenOpts.Def[5] = this.SD.KPOP3.ToString();
            GenOpts.Def[6] = this.SD.KPOC1.ToString();
            GenOpts.Def[7] = this.SD.KPOC2.ToString();
            GenOpts.Def[8] = this.SD.KPOC3.ToString();
            GenOpts.Def[9] = this.SD.ThKN1.ToString();
            GenOpts.Def[10] = this.SD.ThKN2.ToString();
            GenOpts.Def[11] = this.SD.ThKN3.ToString();
            GenOpts.Def[12] = this.SD.ThKP1.ToString();
            GenOpts.Def[13] = this.SD.ThKP2.ToString();
            GenOpts.Def[14] = this.SD.ThKP3.ToString();
            GenOpts.Def[15] = this.SD.ThKC1.ToString();
            GenOpts.Def[16] = this.SD.ThKC2.ToString();
            GenOpts.Def[17] = this.SD.ThKC3.ToString();

            // The dialog edits GenOpts.Def in place, which is why the results below are read from
            // GenOpts and not from the form.
            frm = new frmOptionView(null, false);

            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Each Def index is parsed into the field it was filled from. A value that cannot
                // be parsed becomes 0, and nothing here rejects negative rates.
                float.TryParse(GenOpts.Def[0], out this.SD.KPON1);
                float.TryParse(GenOpts.Def[1], out this.SD.KPON2);
                float.TryParse(GenOpts.Def[2], out this.SD.KPON3);
                float.TryParse(GenOpts.Def[3], out this.SD.KPOP1);
                float.TryParse(GenOpts.Def[4], out this.SD.KPOP2);
                float.TryParse(GenOpts.Def[5], out this.SD.KPOP3);
                float.TryParse(GenOpts.Def[6], out this.SD.KPOC1);
                float.TryParse(GenOpts.Def[7], out this.SD.KPOC2);
                float.TryParse(GenOpts.Def[8], out this.SD.KPOC3);
                float.TryParse(GenOpts.Def[9], out this.SD.ThKN1);
                float.TryParse(GenOpts.Def[10], out this.SD.ThKN2);
                float.TryParse(GenOpts.Def[11], out this.SD.ThKN3);
                float.TryParse(GenOpts.Def[12], out this.SD.ThKP1);
                float.TryParse(GenOpts.Def[13], out this.SD.ThKP2);
                float.TryParse(GenOpts.Def[14], out this.SD.ThKP3);
                float.TryParse(GenOpts.Def[15], out this.SD.ThKC1);
                float.TryParse(GenOpts.Def[16], out this.SD.ThKC2);
                float.TryParse(GenOpts.Def[17], out this.SD.ThKC3);
            }

        }

        /// <summary>
        /// Resets the zone picker to zone 1 and shows that zone's values. Each array is read only
        /// when it is non-null and long enough for index 0, so missing arrays leave their boxes
        /// unchanged.
        /// </summary>
        private void setDiagensisZonesControls()
        {
            nudDiagenesisZone.Value = 1;
            // Tag keeps the zone value that is on display, separate from Value.
            nudDiagenesisZone.Tag = nudDiagenesisZone.Value;
            // The picker is 1-based and the arrays are 0-based; zone 1 maps to index 0.
            int currentZone = (int)(nudDiagenesisZone.Value - 1);
            txtDiagensisZoneTotal.Text = WQ.NSMZ.ToString();
            if (SD.Hsed != null && currentZone < SD.Hsed.Length) { txtDST.Text = SD.Hsed[currentZone].ToString(); }
            if (SD.W2 != null && currentZone < SD.W2.Length) { txtSBR.Text = SD.W2[currentZone].ToString(); }
            if (SD.Dd != null && currentZone < SD.Dd.Length) { txtDCP.Text = SD.Dd[currentZone].ToString(); }
            if (SD.Dp != null && currentZone < SD.Dp.Length) { txtPMADC.Text = SD.Dp[currentZone].ToString(); }
            if (SD.KNH4 != null && currentZone < SD.KNH4.Length) { txtONV.Text = SD.KNH4[currentZone].ToString(); }
            if (SD.KNO31 != null && currentZone < SD.KNO31.Length) { txtDVL1.Text = SD.KNO31[currentZone].ToString(); }
            if (SD.KNO32 != null && currentZone < SD.KNO32.Length) { txtDVL2.Text = SD.KNO32[currentZone].ToString(); }
            if (SD.DP1PO4 != null && currentZone < SD.DP1PO4.Length) { txtPO4.Text = SD.DP1PO4[currentZone].ToString(); }
            if (SD.SODmult != null && currentZone < SD.SODmult.Length) { txtSODScalingFactor.Text = SD.SODmult[currentZone].ToString(); }
            // Maximum is set from WQ.NSMZ after the boxes are filled, so the picker's upper bound
            // follows the stored zone count.
            nudDiagenesisZone.Maximum = WQ.NSMZ;
        }

        /// <summary>
        /// Writes the zone boxes back only while the full diagenesis model option is checked. With
        /// any other choice, neither the zone values nor the zone total are read.
        /// </summary>
        private void GetDiagensisZonesControls()
        {
            if (rdbFullDiagModel.Checked)
            {
                int currentZone = (int)(nudDiagenesisZone.Value - 1);
                // The same null and length guards as in setDiagensisZonesControls apply. A value
                // for a zone beyond an array's length is dropped without a message.
                if (SD.Hsed != null && currentZone < SD.Hsed.Length) { float.TryParse(txtDST.Text, out SD.Hsed[currentZone]); }
                if (SD.W2 != null && currentZone < SD.W2.Length) { float.TryParse(txtSBR.Text, out SD.W2[currentZone]); }
                if (SD.Dd != null && currentZone < SD.Dd.Length) { float.TryParse(txtDCP.Text, out SD.Dd[currentZone]); }
                if (SD.Dp != null && currentZone < SD.Dp.Length) { float.TryParse(txtPMADC.Text, out SD.Dp[currentZone]); }
                if (SD.KNH4 != null && currentZone < SD.KNH4.Length) { float.TryParse(txtONV.Text, out SD.KNH4[currentZone]); }
                if (SD.KNO31 != null && currentZone < SD.KNO31.Length) { float.TryParse(txtDVL1.Text, out SD.KNO31[currentZone]); }
                if (SD.KNO32 != null && currentZone < SD.KNO32.Length) { float.TryParse(txtDVL2.Text, out SD.KNO32[currentZone]); }
                if (SD.DP1PO4 != null && currentZone < SD.DP1PO4.Length) { float.TryParse(txtPO4.Text, out SD.DP1PO4[currentZone]); }
                if (SD.SODmult != null && currentZone < SD.SODmult.Length) { float.TryParse(txtSODScalingFactor.Text, out SD.SODmult[currentZone]); }
                // The current zone's values are stored before the arrays are resized to the new
                // total, so they go into the existing arrays first.
                int total = 0;
                // If the total box does not parse as an integer, NSMZ and the array sizes stay
                // unchanged. A parsed value is passed on as it is, including 0.
                if (int.TryParse(txtDiagensisZoneTotal.Text, out total))
                {
                    WQ.NSMZ = total;
                    SD.ResizeNSMZArrays(total);
                }

            }
        }

        /// <summary>
        /// Edits the nine routing fractions of the zone shown in the picker. Indices 0–2, 3–5 and
        /// 6–8 are the PON, POP and POC splits across G-classes 1 to 3.
        /// </summary>
        private void txtSVNF_Click(object sender, EventArgs e)
        {
            int _zone = (int)(nudDiagenesisZone.Value - 1);

            #region Options dialog

            frmOptionView frm;

            // initialize the option class
            GenOpts.Caption = string.Format("Spatially Varying Kd's for RPOM for Zone: {0}"
                                            , nudDiagenesisZone.Value);
            GenOpts.nOpts = 9;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            //Add the options name and default value.
            GenOpts.Prompt[0] = "Fraction of Water Column Refractory PON Routed to G-Class 1:";
            GenOpts.Prompt[1] = "Fraction of Water Column Refractory PON Routed to G-Class 2:";
            GenOpts.Prompt[2] = "Fraction of Water Column Refractory PON Routed to G-Class 3:";
            GenOpts.Prompt[3] = "Fraction of Water Column Refractory POP Routed to G-Class 1:";
            GenOpts.Prompt[4] = "Fraction of Water Column Refractory POP Routed to G-Class 2:";
            GenOpts.Prompt[5] = "Fraction of Water Column Refractory POP Routed to G-Class 3:";
            GenOpts.Prompt[6] = "Fraction of Water Column Refractory POC Routed to G-Class 1:";
            GenOpts.Prompt[7] = "Fraction of Water Column Refractory POC Routed to G-Class 2:";
            GenOpts.Prompt[8] = "Fraction of Water Column Refractory POC Routed to G-Class 3:";

            // Only FNRP1 is tested for null before all nine arrays are indexed with _zone. _zone
            // comes from the picker, so it has to be below each array's length.
            if (SD.FNRP1 == null)
            {
                SD.ResizeNSMZArrays(WQ.NSMZ);
            }
            GenOpts.Def[0] = SD.FNRP1[_zone].ToString();
            GenOpts.Def[1] = SD.FNRP2[_zone].ToString();
            GenOpts.Def[2] = SD.FNRP3[_zone].ToString();
            GenOpts.Def[3] = SD.FPRP1[_zone].ToString();
            GenOpts.Def[4] = SD.FPRP2[_zone].ToString();
            GenOpts.Def[5] = SD.FPRP3[_zone].ToString();
            GenOpts.Def[6] = SD.FCRP1[_zone].ToString();
            GenOpts.Def[7] = SD.FCRP2[_zone].ToString();
            GenOpts.Def[8] = SD.FCRP3[_zone].ToString();
            // The form is passed as owner, and ValidateData is hooked so the dialog can flag bad
            // sums while rows are still being edited.
            frm = new frmOptionView(this, false);
            frm.ValidateData += new EventHandler<ValidateDataEventArgs>(ValidateData);

            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // A value that cannot be parsed is stored as 0 for that zone and fraction.
                float.TryParse(GenOpts.Def[0], out SD.FNRP1[_zone]);
                float.TryParse(GenOpts.Def[1], out SD.FNRP2[_zone]);
                float.TryParse(GenOpts.Def[2], out SD.FNRP3[_zone]);
                float.TryParse(GenOpts.Def[3], out SD.FPRP1[_zone]);
                float.TryParse(GenOpts.Def[4], out SD.FPRP2[_zone]);
                float.TryParse(GenOpts.Def[5], out SD.FPRP3[_zone]);
                float.TryParse(GenOpts.Def[6], out SD.FCRP1[_zone]);
                float.TryParse(GenOpts.Def[7], out SD.FCRP2[_zone]);
                float.TryParse(GenOpts.Def[8], out SD.FCRP3[_zone]);


                // Each triple must sum to 1 within ±0.0001. The tolerance absorbs float rounding:
                // 0.3 + 0.3 + 0.4 comes out near 1.0 and passes, while 0.5 + 0.5 + 0.1 = 1.1
                // fails.
                float sum = SD.FNRP1[_zone] + SD.FNRP2[_zone] + SD.FNRP3[_zone];
                if (sum < 0.9999 || sum > 1.0001)
                {
                    // This is only a notice. The out-of-range fractions have already been stored
                    // and stay stored.
                    DialogService.Show(Constants.PONFractionIsNotValid, EE_Config.ApplicationName(), MessageBoxButtons.OK);
                }

                sum = SD.FPRP1[_zone] + SD.FPRP2[_zone] + SD.FPRP3[_zone];
                if (sum < 0.9999 || sum > 1.0001)
                {
                    DialogService.Show(Constants.PONFractionIsNotValid, EE_Config.ApplicationName(), MessageBoxButtons.OK);
                }

                sum = SD.FCRP1[_zone] + SD.FCRP2[_zone] + SD.FCRP3[_zone];
                if (sum < 0.9999 || sum > 1.0001)
                {
                    DialogService.Show(Constants.PONFractionIsNotValid, EE_Config.ApplicationName(), MessageBoxButtons.OK);
                }
            }
            #endregion

        }

        /// <summary>
        /// Runs as the option dialog's validator. It sums each block of three Def values and puts
        /// an error text on all three grid rows of any block whose sum falls outside 0.9999 to
        /// 1.0001.
        /// </summary>
        private void ValidateData(object sender, ValidateDataEventArgs e)
        {
            Generic_Options opts = e.Options;
            DataGridView grid = e.Table;
            ErrorProvider provider = e.Provider;
            // m_dataValidated starts true on each call and is cleared by any failing block, so
            // e.Result is true only when all three sums pass.
            m_dataValidated = true;
            float val1 = 0f, val2 = 0f, val3 = 0f;
            float sum = 0f;
            // Text that cannot be parsed counts as 0. With entries "0.5", "abc" and "0.5" the sum
            // is 1.0, so the block passes.
            float.TryParse(opts.Def[0], out val1);
            float.TryParse(opts.Def[1], out val2);
            float.TryParse(opts.Def[2], out val3);

            sum = val1 + val2 + val3;
            if (sum < 0.9999 || sum > 1.0001)
            {
                // Grid rows 0 to 8 line up with Def indices 0 to 8, and column 1 is the column
                // that gets the error text.
                grid.Rows[0].Cells[1].ErrorText = Constants.PONFractionIsNotValid;
                grid.Rows[1].Cells[1].ErrorText = Constants.PONFractionIsNotValid;
                grid.Rows[2].Cells[1].ErrorText = Constants.PONFractionIsNotValid;
                m_dataValidated = false;
            }

            float.TryParse(opts.Def[3], out val1);
            float.TryParse(opts.Def[4], out val2);
            float.TryParse(opts.Def[5], out val3);

            sum = val1 + val2 + val3;
            if (sum < 0.9999 || sum > 1.0001)
            {
                grid.Rows[3].Cells[1].ErrorText = Constants.PONFractionIsNotValid;
                grid.Rows[4].Cells[1].ErrorText = Constants.PONFractionIsNotValid;
                grid.Rows[5].Cells[1].ErrorText = Constants.PONFractionIsNotValid;
                m_dataValidated = false;
            }

            float.TryParse(opts.Def[6], out val1);
            float.TryParse(opts.Def[7], out val2);
            float.TryParse(opts.Def[8], out val3);

            sum = val1 + val2 + val3;
            if (sum < 0.9999 || sum > 1.0001)
            {
                grid.Rows[6].Cells[1].ErrorText = Constants.PONFractionIsNotValid;
                grid.Rows[7].Cells[1].ErrorText = Constants.PONFractionIsNotValid;
                grid.Rows[8].Cells[1].ErrorText = Constants.PONFractionIsNotValid;
                m_dataValidated = false;
            }
            e.Result = m_dataValidated;
        }

        /// <summary>
        /// Opens the zone editor for the sediment zone type. On OK it copies the edited map from
        /// WQ.SubModules.SD into this form's SD.
        /// </summary>
        private void btnDiaSetZone_Click(object sender, EventArgs e)
        {
            var frm = new frmWQZone(m_model.Grid, WQ, WQZoneType.WQSedZn);
            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                SD.WQSedZn = WQ.SubModules.SD.WQSedZn;
            }
        }

        /// <summary>
        /// Lets one of three benthic maps be edited by 2D interpolation, chosen by the zone-type
        /// combo. Any index other than 0, 1 or 2 opens nothing.
        /// </summary>
        private void btnSetZone_Click(object sender, EventArgs e)
        {
            var cells = m_model.Grid.LC;
            // IBENMAP rows 0 and 1 are copied into float buffers because frmInterp2D works on
            // floats.
            var values = new float[2][];
            values[0] = new float[cells];
            values[1] = new float[cells];
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < cells; j++)
                {
                    values[i][j] = SD.IBENMAP[i][j];
                }
            }

            switch (cbxZoneType.SelectedIndex)
            {
                case 0:
                    {
                        var frmid = new frmInterp2D(m_model.Grid, values[0]);
                        frmid.Text = $"{Constants.InterpolationFormTitle}: Mud Zone";
                        Utilities.SetControlCenter(this, frmid);
                        if (frmid.ShowDialog(this) == DialogResult.OK)
                        {
                            for (int i = 0; i < cells; i++)
                            {
                                // The cast to int drops the fractional part of interpolated
                                // results: 2.7 becomes 2 and −0.4 becomes 0.
                                SD.IBENMAP[0][i] = (int)frmid.Results[i];
                            }
                        }
                        break;
                    }
                case 1:
                    {
                        var frmid = new frmInterp2D(m_model.Grid, values[1]);
                        frmid.Text = $"{Constants.InterpolationFormTitle}: Sand Zone";
                        Utilities.SetControlCenter(this, frmid);
                        if (frmid.ShowDialog(this) == DialogResult.OK)
                        {
                            for (int i = 0; i < cells; i++)
                            {
                                SD.IBENMAP[1][i] = (int)frmid.Results[i];
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        // The percent map is passed directly rather than through a copy like the
                        // other two cases.
                        var frmid = new frmInterp2D(m_model.Grid, SD.XBENMUD);
                        frmid.Text = $"{Constants.InterpolationFormTitle}: Percent Zone";
                        Utilities.SetControlCenter(this, frmid);
                        if (frmid.ShowDialog(this) == DialogResult.OK)
                        {
                            for (int i = 0; i < cells; i++)
                            {
                                // These values are also truncated, so an interpolated 45.8 is
                                // stored as 45.
                                SD.XBENMUD[i] = (int)frmid.Results[i];
                            }
                        }
                        break;
                    }
            }
        }

        // Loads the sediment-flux time table from another EFDC flux input file. The
        // zone / time-block table below is rebound to the loaded data so it can then be
        // edited and saved back to the project's wqbenflx.inp.
        private void cmdBrowseFluxFile_Click(object sender, EventArgs e)
        {
            try
            {
                // An unset WorkPath becomes an empty string. SamePath then reports a mismatch, and
                // the dialog falls back to the model folder.
                string projectFolder = m_model.WorkPath ?? string.Empty;
                string benFluxFileName = "wqbenflx.inp";

                using (var ofd = new OpenFileDialog())
                {
                    ofd.Title = "Select the sediment flux file";
                    // The first filter entry matches only the exact file name, so a project's own
                    // flux file is offered first.
                    ofd.Filter = $"Benthic Flux File ({benFluxFileName})|{benFluxFileName}|EFDC Input Files (*.inp)|*.inp|All Files (*.*)|*.*";
                    ofd.InitialDirectory = Directory.Exists(projectFolder) ? projectFolder : FolderSettings.ModelFolder;
                    ofd.CheckFileExists = true;

                    if (ofd.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }

                    string loadFolder = Path.GetDirectoryName(ofd.FileName) ?? string.Empty;
                    string loadFileName = Path.GetFileName(ofd.FileName);

                    string message = $"Load the benthic fluxes from{System.Environment.NewLine}{ofd.FileName}?{System.Environment.NewLine}{System.Environment.NewLine}This replaces the zone and time block table shown here.";
                    // The note that data will be saved to the project's file is added only when
                    // the chosen file is not the project's wqbenflx.inp. The name test ignores
                    // case.
                    if (!SamePath(loadFolder, projectFolder) || !loadFileName.Equals(benFluxFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        message += $"{System.Environment.NewLine}They are saved back to {benFluxFileName} in the project folder:{System.Environment.NewLine}{projectFolder}";
                    }

                    if (DialogService.Show(this, message, EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }

                    // Any exception from the read, including one after WQC51[5] has been restored,
                    // is caught below and shown as an error box.
                    LoadFluxFile(loadFolder, loadFileName);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Compares two folders after making them absolute and removing a trailing separator,
        /// ignoring case. For example, "C:\Proj\" and "c:\proj" match. Null, empty or invalid paths
        /// give false rather than an exception.
        /// </summary>
        private static bool SamePath(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path1) || string.IsNullOrEmpty(path2))
            {
                return false;
            }
            try
            {
                return string.Equals(Path.GetFullPath(path1).TrimEnd(Path.DirectorySeparatorChar),
                                     Path.GetFullPath(path2).TrimEnd(Path.DirectorySeparatorChar),
                                     StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        private void LoadFluxFile(string folder, string fileName)
        {
            // Read_WQ_BENFLX uses the file named in WQC51[5], so point that at the
            // loaded file for the duration of the read.
            string originalFileName = WQ.WQC51[5];
            // Read_WQ_BENFLX reports warnings through message by ref; an empty string means no
            // warnings.
            string message = string.Empty;
            try
            {
                WQ.WQC51[5] = fileName;
                SD.Read_WQ_BENFLX(WQ, folder, ref message);
            }
            finally
            {
                // The restore in finally runs even when the read throws, so the project's file
                // setting is never left pointing at the browsed file.
                WQ.WQC51[5] = originalFileName;
            }

            // The table is rebound only after a read that did not throw, so the controls reflect
            // whatever the read left in WQ and SD.
            RebindFluxTable();

            if (!string.IsNullOrEmpty(message))
            {
                // Warnings are shown after the rebind, once the loaded table is already on
                // display.
                DialogService.Show(this, message, EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // Binds the loaded flux table to the zone and time block controls.
        private void RebindFluxTable()
        {
            // m_binding is raised while the counters and controls are reset, and the finally
            // clears it even if a control setter throws.
            m_binding = true;
            try
            {
                // The zone and time-block cursors go back to the first entry before
                // SetFluxControls fills the boxes from them.
                currentZone = 0;
                currentBenTime = 0;
                SetFluxControls();

                // Minimum is 1 when there is at least one zone, and otherwise 0, so Minimum never
                // exceeds Maximum. With NSMZ = 0 the range is 0..0 and Value is 0.
                nudCurrentZone.Minimum = WQ.NSMZ > 0 ? 1 : 0;
                nudCurrentZone.Maximum = WQ.NSMZ;
                nudCurrentZone.Value = nudCurrentZone.Minimum;
                txtZoneTotal.Text = WQ.NSMZ.ToString();

                // The same rule applies to time blocks: five blocks give a range of 1..5 starting
                // at 1.
                nudCurrentBenTime.Minimum = SD.nBenTimes > 0 ? 1 : 0;
                nudCurrentBenTime.Maximum = SD.nBenTimes;
                nudCurrentBenTime.Value = nudCurrentBenTime.Minimum;
                txtBenTimeTotal.Text = SD.nBenTimes.ToString();

                // The loaded counts become the stored previous totals, so later total changes are
                // measured from the file just read.
                previousZoneTotal = WQ.NSMZ;
                previousBenTimeTotal = SD.nBenTimes;
            }
            finally
            {
                m_binding = false;
            }
        }

        /// <summary>
        /// Checks if the array is sorted in ascending order.
        /// </summary>
        /// <param name="arr">The array.</param>
        /// <returns>True if the array is sorted in ascending order otherwise false.</returns>
        private bool checkArrSortAscending(double[] arr)
        {
            // Null counts as sorted. An empty or one-element array also returns true because the
            // loop body never runs.
            if (arr == null) { return true; }
            for (int i = 0; i < arr.Length - 1; i++)
            {
                // The >= makes the test strict, so equal neighbours fail: {1, 2, 2} returns false
                // and {1, 2, 3} returns true.
                if (arr[i] >= arr[i + 1])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
