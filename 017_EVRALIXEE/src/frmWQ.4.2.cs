using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EE_General;

namespace EVRALIX.EE
{
    public partial class frmWQ : EVRALIX.Common.frmBase//Form
    {
        #region Kinetics
        /// <summary>
        /// Recounts the active-variable total shown in the simulate box whenever the kinetics level
        /// changes. Level 0 always shows 3; higher levels count active classes, active algae groups
        /// and every zooplankton class.
        /// </summary>
        private void cboKineticOption_SelectedValueChanged(object sender, EventArgs e)
        {
            // Skips the recount while the form is loading so partly bound controls are not read or
            // written.
            if (isloading == true) return;

            if (cboKineticOption.SelectedIndex == 0)
            {
                btnKineticOption_Param.Enabled = false;
                txtKineticOption_Simulate.Text = Convert.ToString(3);
            }
            else
            {
                btnKineticOption_Param.Enabled = true;
                int iS = 0;
                // Normalizes each class flag to 0 or 1 while counting, so any positive ISTRWQ
                // counts as one active variable. For example, flags 2, 0, 5 become 1, 0, 1 and add
                // 2 to the total.
                for (int i = 0; i < wq.Classes.Count; i++)
                {
                    if (wq.Classes != null)
                    {
                        if (wq.Classes[i].ISTRWQ > 0)
                        {
                            iS++;
                            wq.Classes[i].ISTRWQ = 1;
                        }
                        else
                            wq.Classes[i].ISTRWQ = 0;
                    }
                }                
                // Algae groups count only when IsActive is set, so inactive groups stay out of the
                // total.
                if (m_phytoClasses != null)
                {
                    foreach (var phytoClass in m_phytoClasses)
                    {
                        iS += phytoClass.IsActive ? 1 : 0;
                    }
                }
                // Every zooplankton class is counted whether or not it is active, and only when
                // the zooplankton object exists.
                if (zooph != null)
                    iS += m_ZooClasses.Count;
                txtKineticOption_Simulate.Text = Convert.ToString(iS);
            }

            // Warns but does not block when a GVC grid with IGRIDV 1 gets a level other than 0 or
            // 3. The selection is kept as chosen.
            if (m_model.IsEFDC_GVC && m_model.Grid.IGRIDV == 1 && cboKineticOption.SelectedIndex > 0 & cboKineticOption.SelectedIndex != 3)
            {
                DialogService.Show("Bad WQ Kinetics Option!  GVC only uses ISWQLVL = 3", EE_Config.ApplicationName());
            }
        }
        #endregion Kinetics
        #region Benthic

        #endregion Benthic

        #region RPEM

        private void btnModify_Click(object sender, EventArgs e)
        {
            // Creates the RPEM module from stored data only once and reuses it after that. Cancel
            // keeps the previous instance.
            if (RPEM == null)
            {
                RPEM = new RPEMModule(wq);
                RPEM.GetDataFrom(wq.RPEM);
            }
            EVRALIX.EE.frmWQRPEM frm = new EVRALIX.EE.frmWQRPEM(m_model, RPEM, OnRefreshData);

            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                RPEM = frm.RPEM;
            }
        }
        #endregion RPEM

        /// <summary>
        /// Conversion prompts run only for a user-driven change, checked through focus, so
        /// programmatic selection during binding does not ask. The lines after the check run on
        /// every change, even though they are indented.
        /// </summary>
        private void cboBoundaryCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboBoundaryCondition.Focused)
                ConvertSeries();

                // The combo index is stored directly as IWQPSL, so the item order must stay 0, 1,
                // 2 to match the loading types.
                wq.IWQPSL = cboBoundaryCondition.SelectedIndex;
                if (m_model.IsZooplanktonOn)
                    m_model.ZoopModule.source_load_option = cboBoundaryCondition.SelectedIndex;
                txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
                txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

            if (wq.IWQPSL != 2)
            {
                btnOverrideSeries.Enabled = false;
                btnAppendSeries.Enabled = false;
                                
            }
        }

        /// <summary>
        /// Imports a concentration point-source file into CWQSR. Override starts a new list, while
        /// append adds to the existing series.
        /// </summary>
        private void ImportConvertPointSource(bool isOverride)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                string fullPath = "";

                openFileDialog.Filter = "WQ Point Source Concentration File|wqpslc.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                openFileDialog.FilterIndex = 1;
                openFileDialog.Multiselect = true;
                openFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder("");

                float version = 0f;
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    fullPath = openFileDialog.FileName;

                    if (isOverride)
                        wq.CWQSR = new List<WaterQualityDataSeries>();

                    // Mass loading reads one column. Otherwise the reader reads one column per
                    // layer.
                    int iType = wq.IWQPSL == 1 ? 1 : m_model.Grid.KC;
                    int cnt = WaterQualityData.Read_WQ_PSL(wq.CWQSR, wq, DataSeriesType.WQ_CA, iType, wq.NWQV,
                        Path.Combine(fullPath.Substring(0, fullPath.LastIndexOf('\\')), Path.GetFileName(openFileDialog.FileName)), 2, null, out version);
                    // Files older than version 10.3 get their algae series remapped to the current
                    // algae layout.
                    if (version < 10.3)
                        WaterQualityData.UpdateAlgaeDataSeries(m_model, wq.CWQSR);
                    DialogService.Show(String.Format("Converted {0} WQ Series to Concentration Based Series.", cnt), EE_Config.ApplicationName());

                    txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog.FileName));
                }

            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void cboInitialConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the constant initial condition. The varying, init and import buttons
            // apply only to file-based options 1 and 2.
            btnInitialConditions_Varying.Enabled = cboInitialConditions.SelectedIndex != 0;
            btnInitialConditions_Init.Enabled = cboInitialConditions.SelectedIndex != 0;
            btnImportICFiles.Enabled = cboInitialConditions.SelectedIndex != 0;

            if (cboInitialConditions.SelectedIndex != 0)
            {
                if (cboInitialConditions.SelectedIndex == 1)
                {
                    btnImportICFiles.Text = "Import ICIFN.INP";
                    toolTipWQ.SetToolTip(btnImportICFiles, "Import Existing ICIFN.INP file");
                }
                else if (cboInitialConditions.SelectedIndex == 2)//restart modeling
                {
                    btnImportICFiles.Text = "Import WQWCRST.INP";
                    toolTipWQ.SetToolTip(btnImportICFiles, "Import Existing WQWCRST.INP file");
                }
            }
            BindGridIC();

        }

        /// <summary>
        /// Withdrawal-return series must be resized whenever the WQ variable count changes.
        /// </summary>
        private void ResizeWithdrawalReturn()
        {
            //These need to be resized along with wq.CQWR data series!!
            foreach (WithdrawlReturnDataSeries wqReturns in m_model.QWRSR)
            {
                wqReturns.ResizeArrays(m_model, false);
            }
        }
        #region Events
        #region Kinetics


        #endregion Kinetics
        #region Nutrients
        #endregion Nutrients
        #region Validatation
        #endregion Validatation
        #region dgvWQ

        #endregion dgvWQ
        #region Help
        #endregion Help

        #endregion
        private void btnShellfish_Click(object sender, EventArgs e)
        {
            // Create the ShellfishFarm Dialog 
            frmShellfishFarm DialogForm = new frmShellfishFarm(m_parent, new frmShellfishFarm.RefreshDataDelegate(this.OnRefreshData),
                m_model, MainMenuItems.ShellfishFarm);

            // Set the starting location of the dialog
            EVRALIX.Common.Utilities.SetControlCenter(m_parent, DialogForm);

            // Display the Parameters Input form
            DialogForm.ShowDialog();
            // Reads the shellfish class count after the dialog closes, so SFLModule must exist by
            // this point.
            txtNCShf.Text = m_model.SFLModule.Classes.Count.ToString();
        }
    }
}
