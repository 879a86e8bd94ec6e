using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using static EVRALIX.Common.Utilities;

namespace EVRALIX
{
    public partial class frmToxicInput : frmBase
    {
        #region Constructor

        protected Form m_parent;
        private int m_NSXD => m_NSED + m_NSND;


        bool isAssignedTOXWC = false;
        bool isAssignedTOXB = false;
        bool isAssignedDOCWC = false;
        bool isAssignedDOCB = false;
        bool isAssignedPOCWC = false;
        bool isAssignedPOCB = false;

        List<ToxicClass> m_Classes;


        float[][][] FOCB;

        /// <summary>
        /// Fills every control from the model. Out-of-range ISTDOCW/ISTDOCB (outside 0..1) and
        /// ISTPOCW/ISTPOCB (outside 0..4) are reset to 0 on the module itself before the radio
        /// buttons are set.
        /// </summary>
        public void SetControls()
        {
            int n = 0;

            this.chkActivate.Checked = m_model.ISTRAN[5] > 0;

            cbxDryDep.Items.Clear();
            cbxDryDep.Items.Add("Only Constant Flux");
            cbxDryDep.Items.Add("Only Temporally Varying");
            cbxDryDep.Items.Add("Both Constant and Varying");

            cbxWetDep.Items.Clear();
            cbxWetDep.Items.Add("Only Constant Flux");
            cbxWetDep.Items.Add("Only Temporally Varying");
            cbxWetDep.Items.Add("Both Constant and Varying");

            cbxToxic.DataSource = m_Classes;

            tbxnToxics.Text = this.m_NTOX.ToString();
            // Index of the class chosen in the list after binding; FPOCW[n], FPOCB[n] and FOCB[n]
            // below assume it is not -1, and the aggregation calls pass it 1-based as ClassOption.
            n = cbxToxic.SelectedIndex;

            this.tbxTOXSTEPW.Text = m_ToxMod.TOXSTEPW.ToString();
            this.tbxTOXSTEPB.Text = m_ToxMod.TOXSTEPB.ToString();
            txtVEL_MAX.Text = m_model.volVEL_MAX.ToString();
            txtDEP_MIN.Text = m_model.volDEP_MIN.ToString();

            /******************* Partition Controls *******************/
            if ((m_ToxMod.ISTDOCW < 0) || (m_ToxMod.ISTDOCW > 1)) m_ToxMod.ISTDOCW = 0;
            this.rdbWCDOC_Const.Checked = (m_ToxMod.ISTDOCW == 0);
            this.rdbWCDOC_Partialy_Vary.Checked = (m_ToxMod.ISTDOCW != 0);
            this.tbxSTDOCWC.Text = m_ToxMod.STDOCWC.ToString();

            if ((m_ToxMod.ISTDOCB < 0) || (m_ToxMod.ISTDOCB > 1)) m_ToxMod.ISTDOCB = 0;
            this.rdbWCDOCB_Const.Checked = (m_ToxMod.ISTDOCB == 0);
            this.rdbWCDOCB_PartialyVary.Checked = (m_ToxMod.ISTDOCB != 0);
            this.tbxSTDOCSedB.Text = m_ToxMod.STDOCBC.ToString();


            if ((m_ToxMod.ISTPOCW < 0) || m_ToxMod.ISTPOCW > 4) m_ToxMod.ISTPOCW = 0;
            foreach(Control c in this.grbPOCwc.Controls)
            {
                // Radio buttons in the group carry their option number in Tag; every button in the
                // group needs a non-null Tag, or ToString throws before a match is found.
                if (c is RadioButton && ((RadioButton)c).Tag.ToString() == m_ToxMod.ISTPOCW.ToString())
                {
                    ((RadioButton)c).Checked = true;
                    break;
                }
            }
            this.tbxSTPOCWC.Text = m_ToxMod.STPOCWC.ToString();


            if ((m_ToxMod.ISTPOCB < 0) || (m_ToxMod.ISTPOCB > 4)) m_ToxMod.ISTPOCB = 0;
            foreach (Control c in this.grbPOCbed.Controls)
            {
                if (c is RadioButton && ((RadioButton)c).Tag.ToString() == m_ToxMod.ISTPOCB.ToString())
                {
                    ((RadioButton)c).Checked = true;
                    break;
                }
            }

            this.tbxSTPOCSedB.Text = m_ToxMod.STPOCBC.ToString();

            // Only options 1 and 3 enable spatial assignment for POC, and only option 1 for DOC;
            // the constant text boxes are enabled exactly when assignment is off, and the average
            // boxes follow the assign buttons.
            btnAssignPOCB.Enabled = (m_ToxMod.ISTPOCB == 1 || m_ToxMod.ISTPOCB == 3);
            btnAssignPOCW.Enabled = (m_ToxMod.ISTPOCW == 1 || m_ToxMod.ISTPOCW == 3);

            btnAssignDOCB.Enabled = (m_ToxMod.ISTDOCB == 1);
            btnAssignDOCW.Enabled = (m_ToxMod.ISTDOCW == 1);

            this.tbxSTDOCWC.Enabled = !btnAssignDOCW.Enabled;
            this.tbxSTDOCSedB.Enabled = !btnAssignDOCB.Enabled;
            this.tbxSTPOCWC.Enabled = !btnAssignPOCW.Enabled;
            this.tbxSTPOCSedB.Enabled = !btnAssignPOCB.Enabled;

            this.txtAvgDOCWC.Enabled = btnAssignDOCW.Enabled;
            this.txtAvgDOCB.Enabled = btnAssignDOCB.Enabled;
            this.txtAvgPOCWC.Enabled = btnAssignPOCW.Enabled;
            this.txtAvgPOCB.Enabled = btnAssignPOCB.Enabled;

            float[] v = m_ToxMod.WCAverage(DOCW);
            // The DOC averages are shown whatever the option, but the POC averages are refreshed
            // only for the options handled below.
            this.txtAvgDOCWC.Text = Math.Round(v[0], 6).ToString();
            this.txtAvgDOCB.Text = Math.Round(ToxicIC_AVG(DOCB, false), 6).ToString();
            
            if (m_ToxMod.ISTPOCW == 1)
            {
                v = m_ToxMod.WCAverage(POCW);
                this.txtAvgPOCWC.Text = Math.Round(v[0], 6).ToString();
            }
            else if (m_ToxMod.ISTPOCW == 3)
            {
                v = m_ToxMod.WCAverage(FPOCW[n]);
                this.txtAvgPOCWC.Text = Math.Round(v[0], 6).ToString();
            }
            else if (m_ToxMod.ISTPOCW == 2)
            {
                var par = (ToxicWC)m_model.GetParameter(Parameters.TOXPOCWC);
                // ToxOpt 5 and LayerOption 0 select what the vertically aggregated values cover;
                // both are set before the call.
                par.ToxOpt = 5;
                LayerOptions layOpt = new LayerOptions();
                layOpt.ClassOption = n + 1;
                layOpt.LayerOption = 0;
                var sav = par.GetVerticallyAggregatedValues(0, 0, layOpt); 
                this.txtAvgPOCWC.Text = Math.Round(Toxic_AVG(sav), 6).ToString();
            }

            if (m_ToxMod.ISTPOCB == 1)
            {
                this.txtAvgPOCB.Text = Math.Round(ToxicIC_AVG(POCB, false), 6).ToString();
            }
            else if (m_ToxMod.ISTPOCB == 3)
            {
                this.txtAvgPOCB.Text = Math.Round(ToxicIC_AVG(FPOCB[n], false), 6).ToString();
            }
            else if (m_ToxMod.ISTPOCB == 4)
            {
                this.txtAvgPOCB.Text = Math.Round(ToxicIC_AVG(FOCB[n], false), 6).ToString();
            }
            else if (m_ToxMod.ISTPOCB == 2)
            {
                var par = (ToxicBed)m_model.GetParameter(Parameters.TOXPOCBC);
                par.ToxOpt = 5;
                LayerOptions layOpt = new LayerOptions();
                layOpt.ClassOption = n + 1;
                layOpt.LayerOption = 0;
                var sav = par.GetVerticallyAggregatedValues(0, 0,layOpt);
                this.txtAvgPOCB.Text = Math.Round(Toxic_AVG(sav), 6).ToString();
            }

            // m_Loading stays true while partition and temperature controls are set, so their
            // change handlers return early instead of treating the setup as user edits.
            m_Loading = true;
            SetPartitionControls();

            cbxTemp.Items.Clear();
            cbxTemp.Items.Add("Fixed");
            for (n = 0; n < m_model.TSER.Count; n++)
            {
                cbxTemp.Items.Add(((EFDC_DataSeries)m_model.TSER[n]).Name);
            }
            chkUseTemp.Checked = false;
            // TEMFlag is kept within 0..NCSER[2]+1 and written back to the model when out of
            // range; 0 means the fixed temperature in TEMO.
            if (m_model.TEMFlag < 0 || m_model.TEMFlag > m_model.NCSER[2] + 1) m_model.TEMFlag = 0;

            // Combo entry 0 is "Fixed", so series k in TSER is at index k; TEMFlag is 1-based, so
            // SelectedIndex = TEMFlag-1.
            if (m_model.TEMFlag > 0 && m_model.TEMFlag - 1 < cbxTemp.Items.Count)
            {
                chkUseTemp.Checked = true;
                cbxTemp.SelectedIndex = m_model.TEMFlag - 1;
            }
            else
            {
                cbxTemp.SelectedIndex = 0;
            }
            txtTemp.Text = m_model.TEMO.ToString();
            // When the model computes temperature itself, all the toxic temperature inputs are
            // locked.
            if (m_model.IsTemperatureOn)
            {
                chkUseTemp.Enabled = false;
                cbxTemp.Enabled = false;
                txtTemp.Enabled = false;
            }
            else
            {
                chkUseTemp.Enabled = !m_model.IsTemperatureOn;
                cbxTemp.Enabled = chkUseTemp.Checked;
                // The fixed temperature is editable only while "Fixed" (index 0) or nothing is
                // selected.
                txtTemp.Enabled = (cbxTemp.SelectedIndex <= 0);
            }
            m_Loading = false;
        }

        #endregion

        #region Events
        #region Event handlers
        private void btnCancel_Click(object sender, EventArgs e)
        {
            return;
        }

        #endregion
        #region Wire-up events

        #endregion
        #endregion

        public bool IsDataSeriesChanged = false;

        #region Designer fields
        private SplitContainer splitContainer1;
        #endregion
    }
}
