using EVRALIX.EFDC.Parameter.WaterQuality;
using static EVRALIX.EE_General;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums; // ResizeKind
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components; // ControlDataContainer
using EVRALIX.Data.InputDataModels.BoundaryConditions; // BoundaryCell
using EVRALIX.Data.InputDataModels.WaterColumn; // WaterColumnClass
using EVRALIX.Data.InputDataModels.WaterQuality; // Eutrophication
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions; // PointSourceBcGroup
using EVRALIX.EFDC.BoundaryConditions.WaterQuality; // WQ_PointSource

namespace EVRALIX.EE
{
    public partial class frmWQ : frmBase
    {
        #region Methods

        /// <summary>
        /// Copies the dialog's controls back into wq and the model. It does nothing when m_model is
        /// null. Kinetic and nutrient options are read before the initial-condition grid.
        /// </summary>
        public void GetControls()
        {
            if (m_model != null)
            {
                KineticGetControls();
                NutrientGetControls();
                wq.IWQICI = cboInitialConditions.SelectedIndex;
                int nVar = 0;
                int wqVars = 19;

                for (int v = 0; v < wqVars; v++)
                {
                    var wClass = wq.Classes[v];
                    // m_params starts with 9 entries that are not water-quality classes (see
                    // nWCParams = 9 + nWQVars), so class v maps to parameter v + 9. For example,
                    // class 0 takes m_params[9].
                    wClass.Name = m_params[v + 9].Desc;
                    wClass.Abbr = m_params[v + 9].Name;
                    // The current constant is passed as the fallback, so text that fails to parse
                    // leaves the stored value in place.
                    wClass.InitialConditions.IcConstant = EVRALIX.Common.Parse.ParseFltSafe(dgvWQ.Rows[v].Cells[1].Value.ToString(), wClass.InitialConditions.IcConstant, "");
                    wq.IC0[v] = wClass.InitialConditions.IcConstant;
                }

                if (MPhytoEntities != null)
                {
                    nVar = 0;
                    // Grid rows after the first 19 list only active phyto classes. The row is
                    // therefore chosen by nVar, the count of active classes seen so far, while IC0
                    // is indexed by v, the position in the full list. For example, if only classes
                    // 0 and 2 are active, class 2 reads row 20 but writes IC0[21].
                    for (int v = 0; v < MPhytoEntities.Count; v++)
                    {
                        if (MPhytoEntities[v].IsActive)
                        {
                            var tPhyto = MPhytoEntities[v];
                            tPhyto.InitialConditions.IcConstant = EVRALIX.Common.Parse.ParseFlt(dgvWQ.Rows[nVar + wqVars].Cells[1].Value.ToString(), tPhyto.InitialConditions.IcConstant);

                            // Classes whose slot falls past the end of IC0 keep the value only on
                            // the entity.
                            if ((v + wqVars) < wq.IC0.Length)
                                wq.IC0[v + wqVars] = tPhyto.InitialConditions.IcConstant;

                            nVar = nVar + 1;
                        }
                    }
                }

                nVar = (MPhytoEntities != null) ? wqVars + MPhytoEntities.Count : wqVars;

                if (zooph != null)
                {
                    // Zooplankton rows begin after 19 + phyto.Classes.Count. phyto.Classes still
                    // holds the previous list here, because btnOK_Click replaces it only after
                    // this method returns.
                    int v1 = wqVars;
                    v1 += phyto.Classes.Count;
                    nVar = 0;
                    for (int v = 0; v < MZooEntities.Count; v++)
                    {
                        // The RowCount bound uses the full-list position v + v1, while the row
                        // actually read is nVar + v1.
                        if ((v + v1) < dgvWQ.RowCount && MZooEntities[v].IsActive)
                        {
                            var z1 = MZooEntities[v];
                            z1.InitialConditions.IcConstant = EVRALIX.Common.Parse.ParseFlt(dgvWQ.Rows[nVar + v1].Cells[1].Value.ToString(), z1.InitialConditions.IcConstant);
                            if ((v + wqVars + phyto.Classes.Count) < wq.IC0.Length)
                                wq.IC0[v + v1] = z1.InitialConditions.IcConstant;
                            nVar++;
                        }
                    }
                }

                if (RPEM != null)
                {
                    wq.SubModules.RPEM.GetDataFrom(RPEM);
                }

                m_model.WQModule.SubModules.Zoop.Enabled = chkZooplankton.Checked;
                zooph.Enabled = chkZooplankton.Checked;

                // Only when shellfish is being switched on for a farm that is not yet enabled is
                // the shellfish input read from the work path. Diagnostics are linked to this
                // form's status strip so that progress shows here.
                if (chkShellfish.Checked && !m_model.SFLModule.FarmEnabled)
                {
                    String tempError = "";
                    EVRALIX.Common.IODiagnostic.Instance.LinkToForm(statusStrip1, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar);

                    m_model.SFLModule.FarmEnabled = true;
                    m_model.SFLModule.ReadInputShellfish(m_model.WorkPath, tempError, m_model);
                }
                // The farm flag always ends up mirroring the checkbox, whether or not the read
                // above ran.
                m_model.SFLModule.FarmEnabled = chkShellfish.Checked;
            }
        }

        /// <summary>
        /// Loads nutrient and reaeration options into the controls. An IWQSRP value outside 0..2
        /// leaves the radio buttons as they were.
        /// </summary>
        private void NutrientSetControls()
        {
            if (wq.IWQSRP == 0) rdNutrients_None.Checked = true;
            if (wq.IWQSRP == 1) rdNutrients_Total.Checked = true;
            if (wq.IWQSRP == 2) rdNutrients_Conhensive.Checked = true;
            // Setting SelectedIndex outside the item range throws ArgumentOutOfRangeException.
            // Each catch swallows that, so the combo keeps its previous selection.
            try
            {
                cbxReaerationOpt.SelectedIndex = wq.IWQKA;
            }
            catch
            {
            }
            try
            {
                cbxDOSfrom.SelectedIndex = wq.IDOSFRM;
            }
            catch
            {
            }

            try
            {
                cbxDOSelev.SelectedIndex = wq.IDOSELE;
            }
            catch
            {
            }

            txtElevOffset.Text = wq.DOELEV.ToString();
            txtKRO.Text = wq.KRO.ToString();
            txtReadAdj.Text = wq.ReaAdj.ToString();
        }

        #endregion Methods
        #region Event Handlers
        #endregion Event Handlers
    }
}
