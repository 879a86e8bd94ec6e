using EVRALIX.Common;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;


namespace EVRALIX.EE
{
    public partial class frmWQ : frmBase
    {
        protected List<PhytoplanktonClass> m_phytoClasses;
        protected List<ZooplanktonClass> m_ZooClasses;
        public bool refreshMainMenu = false;
        protected bool isloading = false;


        /// <summary>
        /// Only element [0] of each inner array is shown. AVG must have an entry at every index
        /// reached by the offsets below, including those of inactive classes.
        /// </summary>
        public void BindGridAVG(float[][] AVG) // should be like - AVG = {{11},{22},{33},{44},{55}}
        {
            dgvWQ.Rows.Clear();
            string sDesc;
            string sFormat;
            int avgOffset = 0;

            dgvWQ.Columns[1].HeaderText = "Average Value";
            for (int i = 0, iEnd = 19; i < iEnd; i++)
            {
                WaterQualityClass wqClass = wq.Classes[i];
                sDesc = m_params[i + 9].Desc;
                sFormat = m_params[i + 9].Format;
                dgvWQ.Rows.Add(new object[] { 
                    sDesc,
                    AVG[i][0].ToString(sFormat),
                    (wqClass.ICFLAG == 0)});
            }
            if (m_phytoClasses != null)
            {
                // Algae averages start at index 19, straight after the base variables.
                avgOffset = 19;
                for (int i = 0; i < m_phytoClasses.Count; i++)
                {
                    if (m_phytoClasses[i].IsActive)
                    {
                        PhytoplanktonClass phytoClass = m_phytoClasses[i];

                        // Algae and zooplankton averages use three decimals, while the base
                        // variables use their parameter's format.
                        sFormat = "F3";
                        dgvWQ.Rows.Add(new object[] { 
                            phytoClass.NameWithUnits(),
                            AVG[i + avgOffset][0].ToString(sFormat),
                            (phytoClass.ICFLAG == 0) });
                    }
                }
            }
            if (zooph != null)
            {
                // With MS_WQ102 the zooplankton averages start at 22 plus the algae count,
                // otherwise at 19 plus the algae count. For example, with 3 algae classes the
                // start is 25 or 22.
                avgOffset = wq.IsWQ102 ? 22 : 19;
                avgOffset += m_phytoClasses.Count;
                for (int i = 0; i < m_ZooClasses.Count; i++)
                {
                    if (m_ZooClasses[i].IsActive)
                    {
                        ZooplanktonClass zooClass = m_ZooClasses[i];

                        sFormat = "F3";
                        dgvWQ.Rows.Add(new object[] {
                            zooClass.NameWithUnits(),
                            AVG[i + avgOffset][0].ToString(sFormat),
                            (zooClass.ICFLAG == 0) });
                    }
                }
            }
            dgvWQ.Columns[0].ReadOnly = true;
            // Averages are for display only, so the value column is locked here, whereas BindGrid
            // leaves it editable.
            dgvWQ.Columns[1].ReadOnly = true;
        }

        private void KineticSetControls()
        {
            // The parameter button is enabled only for kinetic options above index 0.
            btnKineticOption_Param.Enabled = cboKineticOption.SelectedIndex > 0;

            txtKineticOption_TimeStep.Text = wq.WQKDPT.ToString();

            // kinetic zone option
            txtKineticNumZones.Text = wq.NWQZ.ToString();
            // IWQNC is read as a level. At 1 or more negative concentrations are output, and at 2
            // or more they are also zeroed. For example, IWQNC = 1 checks only the output box.
            chkKineticZone.Checked = wq.IWQZONES == 1 ? true : false;
            cbxOutputNegativeConc.Checked = wq.IWQNC > 0 ? true : false;
            cbxZeroNegativeConcenstration.Checked = wq.IWQNC > 1 ? true : false;
        }

        private void NutrientGetControls()
        {
            // Only one radio button can be checked, so at most one assignment applies. If none is
            // checked, IWQSRP keeps its value.
            if (rdNutrients_None.Checked) { wq.IWQSRP = (int)WaterQualityModule.SuspSedPo4.kSSNONE; }
            if (rdNutrients_Total.Checked) { wq.IWQSRP = (int)WaterQualityModule.SuspSedPo4.kSSTOTAL_SP; }
            if (rdNutrients_Conhensive.Checked) { wq.IWQSRP = (int)WaterQualityModule.SuspSedPo4.kSSCOMPREHENSIVE_SP; }

            // Combo indices are stored as the model codes, so the item order must match the code
            // order.
            wq.IWQKA = cbxReaerationOpt.SelectedIndex;

            wq.IDOSFRM = cbxDOSfrom.SelectedIndex;
            wq.IDOSELE = cbxDOSelev.SelectedIndex;
            Single.TryParse(txtElevOffset.Text, out wq.DOELEV);
            Single.TryParse(txtKRO.Text, out wq.KRO);
            Single.TryParse(txtReadAdj.Text, out wq.ReaAdj);

            // Set zero kinetic zone values
            wq.KineticZones[0, 0] = wq.IWQKA;
            wq.KineticZones[1, 0] = wq.KRO;
            wq.KineticZones[3, 0] = wq.ReaAdj;
        }
    }
}
