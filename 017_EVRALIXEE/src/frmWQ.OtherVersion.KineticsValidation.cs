/*
 * Event handlers and helpers for a water-quality settings form. They recount simulated
 * constituents when the kinetics option or the algae and zooplankton groups change, and open
 * sub-dialogs for benthic diagenesis, RPEM, zones and fecal coliform values. They switch
 * point-source loads between mass and concentration series and import or reinitialise data from
 * input files. They also enable controls and validate text fields. All of them work on shared form
 * state: wq, phyto, zooph, the class lists, the SD and RPEM working copies, and the
 * m_seriesConverted flag that passes a conversion result back to the boundary-condition handler.
 */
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
        /// Recomputes the "simulated" count shown beside the kinetics option. Index 0 fixes it at 3
        /// and disables parameter editing. Any other index counts classes with ISTRWQ above 0, then
        /// adds active phytoplankton classes and every zooplankton class. Example: ISTRWQ values
        /// 2,0,1,0,1 give 3 and become 1,0,1,0,1; with 2 active phyto classes and 1 zoo class the
        /// text shows 6. btnEdit_Click and btnZooplankton_Click also call this directly after
        /// resizing.
        /// </summary>
        private void cboKineticOption_SelectedValueChanged(object sender, EventArgs e)
        {
            // While the form is being filled, this returns early so loading does not rewrite
            // ISTRWQ flags or the count text.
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
                for (int i = 0; i < wq.Classes.Count; i++)
                {
                    if (wq.Classes != null)
                    {
                        if (wq.Classes[i].ISTRWQ > 0)
                        {
                            iS++;
                            // Any positive flag is written back to the model as exactly 1, so
                            // ISTRWQ is left as a strict 0/1 switch.
                            wq.Classes[i].ISTRWQ = 1;
                        }
                        else
                            wq.Classes[i].ISTRWQ = 0;
                    }
                }                
                if (m_phytoClasses != null)
                {
                    foreach (var phytoClass in m_phytoClasses)
                    {
                        iS += phytoClass.IsActive ? 1 : 0;
                    }
                }
                if (zooph != null)
                    iS += m_ZooClasses.Count;
                txtKineticOption_Simulate.Text = Convert.ToString(iS);
            }

            // This only warns and does not revert the choice. With GVC on and IGRIDV 1, indices 1
            // and 2 show the message, while index 0 and index 3 pass silently.
            if (m_model.IsEFDC_GVC && m_model.Grid.IGRIDV == 1 && cboKineticOption.SelectedIndex > 0 & cboKineticOption.SelectedIndex != 3)
            {
                DialogService.Show("Bad WQ Kinetics Option!  GVC only uses ISWQLVL = 3", EE_Config.ApplicationName());
            }
        }
        #endregion Kinetics

        #region Benthic
        /// <summary>
        /// Maps IWQBEN 0, 1 and 2 to descriptive text; any other value leaves the text as it was.
        /// The zone count comes from NSMZ, and the RPEM box is checked when ISRPEM is above 0.
        /// </summary>
        private void BenthicSetControl()
        {
            if (wq.IWQBEN == 0)
                txtComputeMethod.Text = "Spatially & Temporally Constant";
            else if (wq.IWQBEN == 1)
                txtComputeMethod.Text = "Full Diagenesis Model";
            else if (wq.IWQBEN == 2)
                txtComputeMethod.Text = "Specified Spatially Varying Fluxes";

            txtDiagensisZoneTotal.Text = wq.NSMZ.ToString();

            chkRPEM.Checked = wq.ISRPEM > 0;
        }

        /// <summary>
        /// SD is built from wq and filled from wq.SD only on first use; later openings reuse the
        /// same working copy. On OK, the dialog's SD is copied into the dialog's WQ before wq is
        /// replaced, so the new wq carries the edited diagenesis data.
        /// </summary>
        private void btnModifyParam_Click(object sender, EventArgs e)
        {
            if (SD == null)
            {
                SD = new SedimentDiagenesisModule(wq);
                SD.GetDataFrom(wq.SD);
            }
            frmWQDiagenesisInput frm = new frmWQDiagenesisInput(m_model, SD, wq, ref phyto);

            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                SD = frm.SD;
                frm.WQ.SD.GetDataFrom(SD);
                wq = frm.WQ;
            }

            // The labels are refreshed whatever the dialog result, using the same mapping as
            // BenthicSetControl.
            if (wq.IWQBEN == 0)
                txtComputeMethod.Text = "Spatially & Temporally Constant";
            else if (wq.IWQBEN == 1)
                txtComputeMethod.Text = "Full Diagenesis Model";
            else if (wq.IWQBEN == 2)
                txtComputeMethod.Text = "Specified Spatially Varying Fluxes";

            txtDiagensisZoneTotal.Text = wq.NSMZ.ToString();
        }
        #endregion Benthic

        #region RPEM

        /// <summary>
        /// Like the benthic button, RPEM is created lazily from wq and wq.RPEM and then kept as a
        /// working copy. OnRefreshData is handed to the dialog as a callback, and OK replaces only
        /// the RPEM field.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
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
        /// Opens the zone editor on the grid and wq with the WQZone type; the dialog result is not
        /// checked.
        /// </summary>
        private void btnDefineZone_Click(object sender, EventArgs e)
        {
            EVRALIX.EE.frmWQZone frm = new EVRALIX.EE.frmWQZone(m_model.Grid, wq, EVRALIX.EE.WQZoneType.WQZone);

            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Values travel through the shared GenOpts fields: prompts and current KFCB/TFCB values
        /// are written before frmOptionView is created, and read back from GenOpts.Def on OK. Text
        /// that does not parse stores 0, because Single.TryParse writes 0 to its out argument on
        /// failure.
        /// </summary>
        private void btnFecalColiformDecay_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Fecal Coliform Parameters";
            // nOpts must be set before the three arrays are allocated, since it sizes each of
            // them.
            GenOpts.nOpts = 2;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];
            GenOpts.Prompt[0] = "Fecal Coliform bacteria decay Rate (1/day):";
            GenOpts.Prompt[1] = "Fecal Coliform temperature effect constant:";
            GenOpts.Def[0] = wq.KFCB.ToString();
            GenOpts.Def[1] = wq.TFCB.ToString();

            EVRALIX.frmOptionView frm = new EVRALIX.frmOptionView(null, false);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                Single.TryParse(GenOpts.Def[0], out wq.KFCB);
                Single.TryParse(GenOpts.Def[1], out wq.TFCB);

            }
        }


        /// <summary>
        /// ConvertSeries' caller sets this false, and SwithFromMassToConc or SwithFromConnToMass
        /// set it true only when the user answers Yes. cboBoundaryCondition_SelectedIndexChanged
        /// reads it afterwards to decide whether to restore the previous choice.
        /// </summary>
        private bool m_seriesConverted;

        /// <summary>
        /// On Yes, switches to concentration loads (IWQPSL 2) and clears NPSTMSR. Every non-null
        /// concentration series is reshaped to one column per layer with unit weights. Example: KC
        /// = 5 gives ColCnt 5 and Weights[0..4] = 1. Each Weights array must already hold at least
        /// KC entries.
        /// </summary>
        private void SwithFromMassToConc()
        {
            if (DialogService.Show("Currently the model is using MASS loadings for WQ.\nSwitch to Concentration?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {                
                m_model.WQModule.IWQPSL = 2;
                m_seriesConverted = true;
                m_model.WQModule.NPSTMSR = 0;
                for (int i = 0; i < wq.NWQV; i++)
                {
                    // Each of the NWQV constituents is given the total number of concentration
                    // series as its series count.
                    wq.NWQCSR[i] = wq.CWQSR.Count;
                }

                foreach (var item in wq.CWQSR)
                {
                    if (item != null)
                    {
                        item.ColCnt = m_model.Grid.KC;
                        item.IsWeighting = true;
                        item.IWQPSL = 2;
                        for (int j = 0; j < item.ColCnt; j++)
                        {
                           item.Weights[j] = 1;
                        }

                    }
                }

                DialogService.Show(String.Format("{0} WQ Concentration Based Series.", wq.CWQSR.Count), EE_Config.ApplicationName());
            }
        }

        /// <summary>
        /// On Yes, switches to mass loads (IWQPSL 1) and cuts each non-null mass series to a single
        /// column. Concentration series are left untouched. The message counts PSLSR entries, nulls
        /// included.
        /// </summary>
        private void SwithFromConnToMass()
        {
            if (DialogService.Show("Currently the model is using Concentration BC's for WQ.\nSwitch to MASS?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                m_model.WQModule.IWQPSL = 1;
                m_seriesConverted = true;

                for (int i = 0; i < wq.PSLSR.Count; i++)
                {
                    WaterQualityDataSeries ds = wq.PSLSR[i];

                    if (ds != null)
                    {
                        ds.ColCnt = 1;//Average Only
                        ds.IWQPSL = 1;
                    }
                }
                DialogService.Show(String.Format("{0} WQ Mass Based Series.", wq.PSLSR.Count), EE_Config.ApplicationName());
            }
        }

        /// <summary>
        /// Append and override are enabled only for index 2. Indices 0 and 1 both take the mass
        /// path and 2 takes the concentration path; any other index calls neither, so
        /// m_seriesConverted stays false.
        /// </summary>
        private void ConvertSeries()
        {
            btnAppendSeries.Enabled = cboBoundaryCondition.SelectedIndex == 2;
            btnOverrideSeries.Enabled = cboBoundaryCondition.SelectedIndex == 2;

            switch (cboBoundaryCondition.SelectedIndex)
            {
                case 0://MASS
                    SwithFromConnToMass();
                    break;
                case 1:
                    SwithFromConnToMass();
                    break;
                case 2:
                    SwithFromMassToConc();
                    break;
            }
        }

        /// <summary>
        /// The conversion runs only for a user change (combo focused) to a value different from
        /// wq.IWQPSL. If the user declines a non-zero choice, the combo is set back to wq.IWQPSL.
        /// That re-raises this handler, but the index then equals wq.IWQPSL, so only the shared
        /// update below runs. A choice of 0 is kept even when the prompt was declined.
        /// </summary>
        private void cboBoundaryCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboBoundaryCondition.Focused && cboBoundaryCondition.SelectedIndex != wq.IWQPSL)
            {
                m_seriesConverted = false;
                ConvertSeries();
                // Constant loads use no series, so only a time-variable choice needs the conversion.
                if (!m_seriesConverted && cboBoundaryCondition.SelectedIndex != 0)
                {
                    cboBoundaryCondition.SelectedIndex = wq.IWQPSL;
                    btnAppendSeries.Enabled = wq.IWQPSL == 2;
                    btnOverrideSeries.Enabled = wq.IWQPSL == 2;
                    return;
                }
            }

                // Reached after an accepted or unneeded conversion. The index becomes the load
                // option for wq and, when zooplankton is on, for the zooplankton module. Both
                // series counts are shown again.
                wq.IWQPSL = cboBoundaryCondition.SelectedIndex;
                if (m_model.IsZooplanktonOn)
                    m_model.ZoopModule.source_load_option = cboBoundaryCondition.SelectedIndex;
                txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
                txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

            // Append and override only apply to concentration mode 2.
            if (wq.IWQPSL != 2)
            {
                btnOverrideSeries.Enabled = false;
                btnAppendSeries.Enabled = false;
                                
            }
        }

        /// <summary>
        /// Reads a point-source file into wq.CWQSR. With isOverride the list is replaced by an
        /// empty one first; otherwise new series are appended to the existing ones. The path passed
        /// on is rebuilt from the text before the last backslash plus the file name. The working
        /// folder is saved only after a successful read, and any exception is reported in an error
        /// dialog.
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

                    // Column count per series: 1 in mass mode, otherwise one per layer. For
                    // example, IWQPSL 2 with KC 10 reads 10 columns.
                    int iType = wq.IWQPSL == 1 ? 1 : m_model.Grid.KC;
                    int cnt = WaterQualityData.Read_WQ_PSL(wq.CWQSR, wq, DataSeriesType.WQ_CA, iType, wq.NWQV,
                        Path.Combine(fullPath.Substring(0, fullPath.LastIndexOf('\\')), Path.GetFileName(openFileDialog.FileName)), 2, null, out version);
                    // Files reporting a version below 10.3 get their algae series updated after
                    // reading.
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

        private void btnAppendSeries_Click(object sender, EventArgs e)
        {
            ImportConvertPointSource(false);
        }

        /// <summary>
        /// Zeroing negative concentrations is only selectable while negative output is checked.
        /// </summary>
        private void cbxOutputNegativeConc_CheckedChanged(object sender, EventArgs e)
        {
            cbxZeroNegativeConcenstration.Enabled = cbxOutputNegativeConc.Checked;
        }
        /// <summary>
        /// After confirmation, reads a control file: a .jnp extension (any case, since it is
        /// lowered) goes to the JSON reader, and anything else to the text reader with folder and
        /// name split. It then resets point-source, time-series, zone and loading counts: zones go
        /// to 1, the other counts to 0, ISTRAN[8] to 1. Finally the NWQV-sized arrays are resized
        /// for the current algae and zooplankton counts, using 0 when phyto or zooph is null.
        /// </summary>
        private void btnInitWQParamFromFile_Click(object sender, EventArgs e)
        {
            bool initAlgae = true;

            if (DialogService.Show("Are you sure you want to overwrite existing WQ settings with new data?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    OpenFileDialog openFileDialog = new OpenFileDialog();

                    openFileDialog.Title = "Load WQ3DWC.INP File. Select Source File:";
                    openFileDialog.Filter = "3D Water Quality Control File (wq3dwc.*)|wq3dwc.inp;wq_3dwc.jnp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                    openFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder("");

                    if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        string fullPath = openFileDialog.FileName;
                        var ext = Path.GetExtension(openFileDialog.FileName).ToLower();
                        if (ext == ".jnp")
                        {
                            InputWQ3DWC.ReadFromFileJSON(m_model, openFileDialog.FileName, null, false);
                        }
                        else
                        {
                            InputWQ3DWC.ReadFromFile(m_model, Path.GetDirectoryName(openFileDialog.FileName), Path.GetFileName(openFileDialog.FileName));
                        }

                        //Setup Module  with new data file
                        m_model.ISTRAN[8] = 1;
                        wq.NWQPS = 0;
                        wq.NWQTS = 0;
                        wq.IWQTS = 0;
                        wq.NSMZ = 1;
                        wq.NWQZ = 1;
                        wq.IWQZONES = 1;
                        wq.IWQNC = 0;
                        wq.NDMWQ = 1;
                        m_model.NQJPIJ = 0;
                        m_model.NCSER[8] = 0;
                        wq.NPSTMSR = 0;
                        wq.IWQAGR = 0;
                        wq.IWQSTL = 0;
                        // Each constituent's concentration series count is cleared so it matches
                        // the reset series totals.
                        for (int i = 0; i < wq.NWQV; i++)
                            wq.NWQCSR[i] = 0;
                        if (m_model.NCSER.Length > 8)
                            m_model.NCSER[8] = 0;

                        if (initAlgae)
                        {
                            int iPhyto = 0, iZoo = 0;
                            iPhyto = phyto != null ? phyto.NALGAE : 0;
                            iZoo = zooph != null ? zooph.NZOOP : 0;
                            // NWQV itself is kept and passed again as the new size, with the last
                            // argument 0.
                            wq.ResizeNWQVArrays(wq.NWQV, iPhyto, iZoo, 0);

                        }

                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog.FileName));

                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Index 0 disables the three initial-condition buttons. Index 1 relabels the import button
        /// for ICIFN.INP and index 2 for the WQWCRST.INP restart file; other indices keep the last
        /// label. The grid is then rebound for the new mode.
        /// </summary>
        private void cboInitialConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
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
        /// Index 0 binds the constituent grid and indices 1 or 2 bind the averaged view; any other
        /// index leaves the grid as it is.
        /// </summary>
        private void BindGridIC()
        {
            if (cboInitialConditions.SelectedIndex == 0)
            {
                BindGrid();
            }
            else if (cboInitialConditions.SelectedIndex == 1 || cboInitialConditions.SelectedIndex == 2)
            {
                BindWQAVG();
            }
        }


        /// <summary>
        /// First applies isEnable to every listed control, then overrides some of them; the
        /// overrides must stay after the blanket assignments. Zeroing negatives is disabled when
        /// negative output is off. The RPEM box is always enabled, and the series buttons are
        /// cleared unless IWQPSL is 2. btnModify follows the RPEM box instead of isEnable.
        /// </summary>
        private void WQ_On_Off(bool isEnable)
        {
            cboKineticOption.Enabled = isEnable;
            cboInitialConditions.Enabled = isEnable;
            cboSource.Enabled = isEnable;
            cboBoundaryCondition.Enabled = isEnable;


            btnKineticOption_Param.Enabled = isEnable;
            btnInitWQParamFromFile.Enabled = isEnable;
            btnKineticZoneModify.Enabled = isEnable;

            btnDefineZone.Enabled = isEnable;
            btnModifyParam.Enabled = isEnable;
            btnModifyData.Enabled = isEnable;

            btnNutrients_ModifyParameters.Enabled = isEnable;
            btnNutrients_Carbon.Enabled = isEnable;
            btnFecalColiformDecay.Enabled = isEnable;
            btnNutrients_Nitrogen.Enabled = isEnable;
            btnNutrients_Phosphorus.Enabled = isEnable;
            btnNutrients_COD.Enabled = isEnable;

            btnBoundaryConditions_West.Enabled = isEnable;
            btnBoundaryConditions_Dry.Enabled = isEnable;

            btnOverrideSeries.Enabled = isEnable;
            btnAppendSeries.Enabled = isEnable;

            btnModify.Enabled = isEnable;

            rdNutrients_None.Enabled = isEnable;
            rdNutrients_Total.Enabled = isEnable;
            rdNutrients_Conhensive.Enabled = isEnable;

            btnInitialConditions_Varying.Enabled = isEnable;
            btnInitialConditions_Init.Enabled = isEnable;
            txtKineticOption_TimeStep.Enabled = isEnable;
            txtKineticNumZones.Enabled = isEnable;

            if (!cbxOutputNegativeConc.Checked)
                cbxZeroNegativeConcenstration.Enabled = false;

            chkRPEM.Enabled = true;

            if (wq.IWQPSL != 2)
            {
                btnOverrideSeries.Enabled = false;
                btnAppendSeries.Enabled = false;
            }

            btnModify.Enabled = chkRPEM.Checked;
        }


        /// <summary>
        /// Every series in m_model.QWRSR is resized in place against the model, with false as the
        /// second argument.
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
        /// <summary>
        /// Index 0 means a constant solar input; any other index relabels the same field as an
        /// initial daily average.
        /// </summary>
        private void cboSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboSource.SelectedIndex == 0)
            {
                label15.Text = "Constant Solar Radiation (Langleys/day):";
            }
            else
            {
                label15.Text = "Intial Condition Daily Average (Langleys/day):";
            }
        }
        private void cbxOutputRestartFile_CheckedChanged(object sender, EventArgs e)
        {

        }


        #endregion Kinetics

        #region Nutrients
        /// <summary>
        /// Choosing no nutrient option disables parameter editing; the total and comprehensive
        /// options enable it.
        /// </summary>
        private void rdNutrients_None_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = false;
        }

        private void rdNutrients_Total_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = true;
        }

        private void rdNutrients_Conhensive_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = true;
        }

        #endregion Nutrients

        #region Validatation
        /// <summary>
        /// A blank field passes, and text that does not parse gets an error mark, tab 0 is selected
        /// and the field is focused. Both fields are always checked, so both can be marked, and
        /// focus ends on the last bad one. Example: time step "abc" with blank zones marks only the
        /// time step and returns false. Valid fields have their marks cleared.
        /// </summary>
        private bool ValidateKinetics()
        {
            bool isValid = true;

            double d;
            int i;
            if (txtKineticOption_TimeStep.Text.Trim() != "" && !Double.TryParse(txtKineticOption_TimeStep.Text, out d))
            {
                tabControlWQ.SelectedIndex = 0;
                errorProviderWQ.SetError(txtKineticOption_TimeStep, "Kinetic Update Time Step is invalid.");
                txtKineticOption_TimeStep.Focus();
                isValid = false;
            }
            else
                errorProviderWQ.SetError(txtKineticOption_TimeStep, ""); 

            if (txtKineticNumZones.Text.Trim() != "" && !int.TryParse(txtKineticNumZones.Text, out i))
            {
                tabControlWQ.SelectedIndex = 0;
                errorProviderWQ.SetError(txtKineticNumZones, "Number of Kinetic Zones is invalid.");
                txtKineticNumZones.Focus();
                isValid = false;
            }
            else
                errorProviderWQ.SetError(txtKineticNumZones, "");

            return isValid;

        }

        /// <summary>
        /// Same pattern as ValidateKinetics for the algae light fields, switching to tab 2 on a bad
        /// entry.
        /// </summary>
        private bool ValidateAlgae()
        {
            bool isValid = true;

            double d;
            if (txtDailyAvg.Text.Trim() != "" && !Double.TryParse(txtDailyAvg.Text, out d))
            {
                tabControlWQ.SelectedIndex = 2;
                errorProviderWQ.SetError(txtDailyAvg, "Daily Avg is invalid.");
                txtDailyAvg.Focus();
                isValid = false;
            }
            else
                errorProviderWQ.SetError(txtDailyAvg, "");

            if (txtFracSR.Text.Trim() != "" && !Double.TryParse(txtFracSR.Text, out d))
            {
                tabControlWQ.SelectedIndex = 2;
                errorProviderWQ.SetError(txtFracSR, "Frac. of SR is PAR for algae growth is invalid.");
                txtFracSR.Focus();
                isValid = false;
            }
            else
                errorProviderWQ.SetError(txtFracSR, "");

            return isValid;

        }

        /// <summary>
        /// The &amp;&amp; stops at the first failure, so when kinetics fails the algae fields are
        /// not rechecked and keep any earlier marks.
        /// </summary>
        private bool ValidateData()
        {
            return ValidateKinetics() && ValidateAlgae();
        }
        #endregion Validatation


        #region dgvWQ

        /// <summary>
        /// Grid key handling is passed to the shared DataGrid helper for this grid.
        /// </summary>
        private void dgvWQ_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvWQ);
        }

        private void SetHelpTag()
        {
            Tag = "1034387457";
        }


        #endregion dgvWQ


        private void CloneData()
        {

        }

        #region Help

        /// <summary>
        /// Both help paths set the form's Tag first, then call ShowHelp with this form.
        /// </summary>
        private void frmWQ_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            SetHelpTag();
            EVRALIX.Common.CommonLib.ShowHelp(this);

        }


        private void frmWQ_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            SetHelpTag();

            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marking the event handled stops the help request from going on to parent controls.
            hlpevent.Handled = true;
        }
        #endregion Help

        /// <summary>
        /// Row painting is passed to the shared helper with the form's font.
        /// </summary>
        private void dgvWQ_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGrid.DataGridView_RowPostPaint(sender as DataGridView, e, this.Font);
        }

        #endregion

        private void tabControlWQ_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabControlWQ.SelectedIndex)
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
        /// Stores the chosen kinetics level in wq.IWQLVL, then rebuilds the data, rebinds the grid
        /// and refreshes the kinetic, nutrient and algae controls in that order. This is skipped
        /// while loading, and the count update lives in the SelectedValueChanged handler.
        /// </summary>
        private void cboKineticOption_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (isloading == true) return;
            
            wq.IWQLVL = cboKineticOption.SelectedIndex;
            InititizeData();
            BindGridIC();
            KineticSetControls();
            NutrientSetControls();
            AlgaeSetControls();
        }

        /// <summary>
        /// On OK, the constituent count is rebuilt as algae + 19 + zooplankton; for example, 3
        /// algae and 2 zooplankton give NWQV 24. The old NWQV is captured first so the resize knows
        /// the previous size. Grazing and shellfish algae arrays follow the new algae count. The
        /// class count text is updated whatever the result.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            frmAlgalGroup frm = new frmAlgalGroup(wq, phyto, zooph);
            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog() == DialogResult.OK)
            {
                m_phytoClasses = phyto.Classes;
                int nAgl = m_phytoClasses.Count;//Update number of Algae, again
                int oldNWQV = wq.NWQV;
                wq.NWQV = nAgl + 19 + zooph.NZOOP;

                // Integrity of NALGAE is maintained by NALGAE property
                wq.ResizeNWQVArrays(wq.NWQV, nAgl, zooph.NZOOP, oldNWQV);
                zooph.ResizeArraysGrazing(nAgl);
                if (m_model.SFLModule != null)
                    m_model.SFLModule.ResizeArraysAlgaes(nAgl);

                BindGrid();
                txtKineticNumZones.Text = wq.NWQZ.ToString();
                cboKineticOption_SelectedValueChanged(sender, e);
            }
            txtNC.Text = m_phytoClasses.Count.ToString();
        }

        /// <summary>
        /// Besides enabling the group button, this flags the main menu for a refresh.
        /// </summary>
        private void chkZooplankton_CheckedChanged(object sender, EventArgs e)
        {
            btnZooplankton.Enabled = chkZooplankton.Checked;
            refreshMainMenu = true;

        }

        private void chkShellfish_CheckedChanged(object sender, EventArgs e)
        {
            btnShellfish.Enabled = chkShellfish.Checked;
            refreshMainMenu = true;
        }

        /// <summary>
        /// On OK, zooplankton is switched on when any class exists. A set IsWQ102 flag is cleared
        /// and the data series are updated once. NWQV becomes 19 + algae + zooplankton; for
        /// example, 3 algae and no zooplankton give 22 with zooplankton off. The arrays are resized
        /// with 0 as the old size, and the count text is updated whatever the result.
        /// </summary>
        private void btnZooplankton_Click(object sender, EventArgs e)
        {
            frmZooplanktonGroup frm = new frmZooplanktonGroup(wq, zooph, phyto.NALGAE);
            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog() == DialogResult.OK)
            {
                m_ZooClasses = zooph.Classes;
                m_model.IsZooplanktonOn = m_ZooClasses.Count > 0;

                if (wq.IsWQ102)
                {
                    wq.IsWQ102 = false;
                    wq.UpdateDataSeries(m_model);
                }

                int nZoo = m_ZooClasses.Count;
                wq.NWQV = 19 + phyto.NALGAE + nZoo;

                // Integrity of NALGAE is maintained by NALGAE property
                wq.ResizeNWQVArrays(wq.NWQV, phyto.NALGAE, nZoo, 0);

                BindGridIC();
                txtKineticNumZones.Text = wq.NWQZ.ToString();
                cboKineticOption_SelectedValueChanged(sender, e);
            }

            txtNCZoo.Text = m_ZooClasses.Count.ToString();
        }

        private void btnShellfish_Click(object sender, EventArgs e)
        {
            // Create the ShellfishFarm Dialog 
            frmShellfishFarm DialogForm = new frmShellfishFarm(m_parent, new frmShellfishFarm.RefreshDataDelegate(this.OnRefreshData),
                m_model, MainMenuItems.ShellfishFarm);

            // Set the starting location of the dialog
            EVRALIX.Common.Utilities.SetControlCenter(m_parent, DialogForm);

            // Display the Parameters Input form
            DialogForm.ShowDialog();
            // The shellfish class count is read after the dialog closes, whatever its result.
            txtNCShf.Text = m_model.SFLModule.Classes.Count.ToString();
        }
    }
}
