/*
 * Manages the water-quality part of a WinForms editor: kinetics computation options, kinetic
 * zones, water-column initial conditions, benthic and RPEM settings, and whether point-source
 * loadings are mass or concentration series. Option edits travel through the shared
 * EE_General.GenOpts buffer: it is filled, shown in frmOptionView, then parsed back into the
 * form's working copies (wq.Classes, MPhytoEntities, MZooEntities). UpdateWQParamStatus later
 * pushes those copies into m_model.WQModule. After the kinetics dialog, the isloading flag stays
 * raised while controls are rebound so that change handlers do not run mid-refresh. Changing the
 * boundary loading combo runs a confirmed conversion and restores the old selection if the user
 * declines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.Enums;

using Microsoft.Win32;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Data;
using EVRALIX.EFDC.Modules;
using System.Data.Common;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EFDC.BoundaryConditions;
using FluentValidation;

namespace EVRALIX.EE
{
    public partial class frmWQ : frmBase
    {
        #region Initial Conditions

        /// <summary>
        /// Copies the working active flags into m_model.WQModule: phytoplankton for as many entries
        /// as both lists hold, then ISTRWQ and IsActive for each WQ class, then zooplankton only
        /// when zooph exists and the model has zooplankton on. The model's WQ class list is indexed
        /// by the form's count, so it must be at least as long.
        /// </summary>
        private void UpdateWQParamStatus()
        {
            if (CheckWQParamActiveStatus())//check phytoplankton parameter group, zooplankton parameter group & water quality  parameter group for consistency
            {
                // Cancel returns before anything is copied, so the model keeps its previous
                // statuses; OK falls through to the copies below.
                if (DialogService.Show("You updated the Kinetics Computation Option!  Continue?", "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return;
            }

            //apply phytoplankton parameter group status
            if (MPhytoEntities != null)
                for (int i = 0; i < MPhytoEntities.Count && i < m_model.WQModule.SubModules.Phyto.Classes.Count; i++)
                    m_model.WQModule.SubModules.Phyto.Classes[i].IsActive = MPhytoEntities[i].IsActive;

            //apply water quality  parameter group  status
            if (wq.Classes != null)
                for (int i = 0; i < wq.Classes.Count && i < wq.Classes.Count; i++)
                {
                    m_model.WQModule.Classes[i].ISTRWQ = wq.Classes[i].ISTRWQ;
                    m_model.WQModule.Classes[i].IsActive = wq.Classes[i].IsActive;
                }

            //apply zooplankton group status
            if (zooph!= null && m_model.IsZooplanktonOn)
                for (int i = 0; i < MZooEntities.Count && i < MZooEntities.Count; i++)
                    m_model.WQModule.SubModules.Zoop.Classes[i].IsActive = MZooEntities[i].IsActive;

        }

        /// <summary>
        /// Pushes NWQV and status changes into the model first so the boundary editor sees them.
        /// IWQLVL and the phytoplankton submodule are saved before the editor runs and put back
        /// afterwards, so whatever the editor leaves in those two places is discarded.
        /// </summary>
        private void btnBoundaryConditions_Edit_Click(object sender, EventArgs e)
        {
            refreshMainMenu = true;
            int IWQLVL = m_model.WQModule.IWQLVL;
            this.ApplyChangeNWQV();
            UpdateWQParamStatus();

            //back up
            PhytoplanktonModule bku = new PhytoplanktonModule(m_model);
            // The backup is built against m_model, released from the mediator, then filled from
            // the live phytoplankton submodule; it replaces that submodule when the editor
            // returns.
            bku.ReleaseFromMediator();
            bku.GetDataFrom(m_model.WQModule.SubModules.Phyto);
            //
            if (wq.CWQSR.Count > 0)
            {
                // Only this flag differs between the two calls: 1 when concentration series
                // already exist, 0 when the list is empty.
                EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.CWQSR, DataSeriesType.WaterQuality, 1, out refreshMainMenu);
            }
            else
            {
                EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.CWQSR, DataSeriesType.WaterQuality, 0, out refreshMainMenu);
            }
            // The form's per-variable series counts are taken back from the model after editing,
            // and the count box shows the possibly changed number of concentration series.
            wq.NWQCSR = m_model.WQModule.NWQCSR.DeepClone(); //set TIME SERIES CONC. VS. LAYER CONSISTENT;
            this.txtWQTimeSerieNumML.Text = wq.CWQSR.Count.ToString();

            //recover
            m_model.WQModule.IWQLVL = IWQLVL;
            m_model.WQModule.SubModules.Phyto = bku;
            return;
        }

        private void btnBoundaryConditions_Import_Click(object sender, EventArgs e)
        {
            ImportConvertPointSource(true);
        }

        /// <summary>
        /// Fills GenOpts with one slot per WQ class (up to 19), then one per phytoplankton class,
        /// then one per zooplankton class. For example, 19 WQ classes, 3 phytoplankton and 2
        /// zooplankton give nOpts 24, with phytoplankton in slots 19–21 and zooplankton in slots
        /// 22–23.
        /// </summary>
        private void btnKineticOption_Param_Click(object sender, EventArgs e)
        {
            int nWQStatus = 0;

            int itemoffset = 0;

            int itemZoo = 19;

            EVRALIX.EE_General.GenOpts.Caption = string.Format("Kinetics Computation Option");
            EVRALIX.EE_General.GenOpts.nOpts = itemZoo + (MPhytoEntities.Count + MZooEntities.Count);
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

            for (int i = 0; i < itemZoo; i++)
            {
                if (i < wq.Classes.Count)
                {
                    // WQ prompts come from m_params starting at index 9, so m_params must hold at
                    // least 28 entries.
                    EVRALIX.EE_General.GenOpts.Prompt[i] = this.m_params[i + 9].Desc; //9 is the first wq vairable
                    EVRALIX.EE_General.GenOpts.Def[i] = wq.Classes[i].ISTRWQ.ToString();
                    nWQStatus++;
                }


            }
            
            if (MPhytoEntities != null)
            {
                // Phytoplankton slots start right after the WQ classes; zooplankton slots use the
                // running count nWQStatus, which already counts both earlier groups.
                itemoffset = wq.Classes.Count;
                for (int i = 0; i < MPhytoEntities.Count; i++)
                {
                    EVRALIX.EE_General.GenOpts.Prompt[i + itemoffset] = MPhytoEntities[i].Name;
                    EVRALIX.EE_General.GenOpts.Def[i + itemoffset] = (MPhytoEntities[i].IsActive == true) ? "1" : "0";
                    nWQStatus++;
                }
            }

            if (zooph != null)
            {
                for (int i = 0; i < MZooEntities.Count; i++)
                {
                    EVRALIX.EE_General.GenOpts.Prompt[nWQStatus] = MZooEntities[i].Name;
                    EVRALIX.EE_General.GenOpts.Def[nWQStatus] = (MZooEntities[i].IsActive == true) ? "1" : "0";
                    nWQStatus++;
                }
            }


            frmOptionView f = new frmOptionView(null, false);
            EVRALIX.Common.Utilities.SetControlCenter(this, f);
            if (((Form)f).ShowDialog(this) == DialogResult.OK)
            {
                itemoffset = 0;
                for (int i = 0; i < wq.Classes.Count; i++)
                {
                    // A failed parse yields 0, so unreadable text switches the class off; any
                    // number outside 0..1, such as 5 or -2, is forced to 1.
                    int.TryParse(EVRALIX.EE_General.GenOpts.Def[i], out wq.Classes[i].ISTRWQ);
                    if (wq.Classes[i].ISTRWQ < 0 || wq.Classes[i].ISTRWQ > 1)
                        wq.Classes[i].ISTRWQ = 1;
                    itemoffset++;
                }

                for (int i = 0; i < MPhytoEntities.Count; i++)
                {

                    int _status = 0;
                    // Only the exact value 1 activates a class; 0, 2 or unreadable text all leave
                    // it inactive.
                    int.TryParse(EVRALIX.EE_General.GenOpts.Def[itemoffset], out _status);
                    MPhytoEntities[i].IsActive = (_status == 1) ? true : false;
                    itemoffset++;
                }

                if (zooph != null)
                {
                    for (int i = 0; i < MZooEntities.Count; i++)
                    {
                        int _status = 0;
                        int.TryParse(EVRALIX.EE_General.GenOpts.Def[itemoffset], out _status);
                        MZooEntities[i].IsActive = (_status == 1) ? true : false;
                        itemoffset++;
                    }
                }

                // Slot 22 of the returned values is read as IDNOTRVA. A change resizes WQALGMP to
                // the grid's LC columns when the value is positive, or to zero columns otherwise.
                // Inside this block IsWQ102 is true, so any nonzero value is stored as NWQV + 1.
                if (wq.IsWQ102 && EVRALIX.EE_General.GenOpts.nOpts > 22)
                {
                    int idntva = 0;
                    int.TryParse(EVRALIX.EE_General.GenOpts.Def[22], out idntva);
                    if (idntva != wq.IDNOTRVA)
                    {
                        if (idntva > 0)
                            this.ResizeWQArray(m_model.Grid.LC);
                        else
                            this.ResizeWQArray(0);
                    }
                    wq.IDNOTRVA = idntva;
                    if (wq.IDNOTRVA != 0)
                        wq.IDNOTRVA = (wq.IsWQ102) ? wq.NWQV + 1 : wq.NWQV;

                }


                // Runs before isloading is raised, because the handler returns immediately while
                // loading; it normalises ISTRWQ and refreshes the simulated-variable count.
                cboKineticOption_SelectedValueChanged(sender, e);
                //now setup kientic options and caclulate total cnt
                isloading = true;
                this.InititizeData(false);
                this.BindGridIC();
                this.KineticSetControls();
                this.NutrientSetControls();
                this.AlgaeSetControls();
                this.BenthicSetControl();
                this.CloneData();
                isloading = false;


            }
        }

        private void ResizeWQArray(int size)
        {
            // Keeps 9 rows and sets the column count to size, so 0 leaves the array with no
            // columns.
            ArrayResize.Resize2D<float>(ref wq.WQALGMP, 9, size);
        }

        /// <summary>
        /// Passes the first phytoplankton class only when phyto exists and the list is non-empty,
        /// otherwise null. After OK, the phytoplankton, zooplankton and WQ zone arrays are resized
        /// to the new NWQZ. The reaeration controls are then reloaded from zone 0 of KineticZones:
        /// row 0 is the combo index, row 1 is KRO and row 3 is the adjustment.
        /// </summary>
        private void btnKineticZoneModify_Click(object sender, EventArgs e)
        {
            EVRALIX.Data.InputDataModels.Phytoplankton.PhytoplanktonClass phyclass = (phyto!=null && MPhytoEntities!=null && MPhytoEntities.Count>0 ) ? MPhytoEntities[0] : null;
            frmWQZones f = new frmWQZones(this.wq, this.phyto, phyclass, 0);
            EVRALIX.Common.Utilities.SetControlCenter(this, f);
            if(f.ShowDialog(this)==DialogResult.OK)
            {
                txtKineticNumZones.Text = (wq.NWQZ).ToString();
                if (phyto != null)
                {
                    phyto.Resize(wq.NWQZ);
                }
                if (zooph != null)
                {
                    zooph.Resize(ResizeKind.Zooplankton, new int[] {wq.NWQZ});
                }
                if (wq != null)
                {
                    wq.Resize(ResizeKind.ModelOption, new int[] { wq.m_NWQZ});
                    cbxReaerationOpt.SelectedIndex = (int)wq.KineticZones[0, 0];
                    txtKRO.Text = wq.KineticZones[1, 0].ToString();
                    txtReadAdj.Text = wq.KineticZones[3, 0].ToString();
                }
                
            }
		}
        
        #endregion

        #region Initial Conditions

        /// <summary>
        /// Builds the display order for the interpolation form: 19 WQ descriptions from m_params
        /// offset 9, then each phytoplankton class, then each zooplankton class when zooplankton
        /// exists. On OK, wq.IC is replaced with the form's results and the averages are rebound.
        /// </summary>
        private void btnInitialConditions_Varying_Click(object sender, EventArgs e)
        {
            //set up OK order
            List<string> m_orderList = new List<string>();
            int h = 19;
            for (int i = 0; i < h; i++)
            {
                m_orderList.Add(this.m_params[i + 9].Desc);
            }
            if (phyto.Classes != null)
            {
                foreach (var phyparam in phyto.Classes)
                {
                    m_orderList.Add(phyparam.ToString());
                }
            }
            if (this.zooph != null)
            {
                foreach (var zooparam in zooph.Classes)
                {
                    m_orderList.Add(zooparam.ToString());
                }
            }
            frmInterpClass<string> fInterp = null;
            fInterp = new EVRALIX.EE.frmInterpClass<string>(m_model.Grid, wq.IC, m_orderList, 0, 8, false, true);
            EVRALIX.Common.Utilities.SetControlCenter(this, fInterp);
            if (fInterp.ShowDialog(this) == DialogResult.OK)
            {
                wq.IC = fInterp.Results;
                this.BindWQAVG();
            }
        }
        /// <summary>
        /// Makes sure wq.IC exists (1 variable × LC cells × KC layers when null) and clears
        /// ICStats. It then reduces each variable's cell-by-layer values to one value per cell with
        /// WCAverage before binding the grid.
        /// </summary>
        void BindWQAVG()
        {
            if (wq.IC == null)
                ArrayResize.Resize3D<float>(ref wq.IC, 1, m_model.Grid.LC, m_model.Grid.KC);
            wq.ICStats = null;
            float[][] icavg = new float[wq.IC.Length][];
            for (int i = 0; i < wq.IC.Length; i++)
            {
                icavg[i] = wq.WCAverage(wq.IC[i]); //0 layer is top
            }
            BindGridAVG(icavg);
        }
        #endregion
        

        /// <summary>
        /// After OK, sets every IC value to zero for variables 0..NWQV-1, but only in layers below
        /// each cell's KL. For example, with KC = 5 and KL = 3, layers 0–2 are zeroed and layers
        /// 3–4 keep their values.
        /// </summary>
        private void btnInitialConditions_Init_Click(object sender, EventArgs e)
        {
            if (DialogService.Show("Initializing the water column IC's to the constant values.", EE_Config.ApplicationName(), MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                for (int l = 0; l < m_model.Grid.LC; ++l)
                {
                    for (int k = 0; k < m_model.Grid.KC; ++k)
                    {
                        for (int j = 0; j < wq.NWQV; ++j)
                        {
                            if (k < m_model.Grid.Cells[l].KL)
                                wq.IC[j][l][k] = 0.0f;
                        }
                    }
                }
                this.BindWQAVG();
                DialogService.Show("Finished Initializing WQ variables.", EE_Config.ApplicationName(), MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Index 0 locks the parameter button and shows 3 simulated variables. Any other index
        /// snaps each ISTRWQ to 0 or 1 (2 becomes 1, -1 becomes 0) and counts the active WQ classes
        /// plus the active phytoplankton. When zooplankton exists, every zooplankton class is added
        /// regardless of its flag. For example, 15 WQ classes on, 2 of 3 phytoplankton active and 2
        /// zooplankton give 19.
        /// </summary>
        private void cboKineticOption_SelectedValueChanged(object sender, EventArgs e)
        {
            if (isloading)
                return;
            if (cboKineticOption.SelectedIndex == 0)
            {
                btnKineticOption_Param.Enabled = false;
                this.txtKineticOption_Simulate.Text = "3";
                return;
            }
            else
            {
                btnKineticOption_Param.Enabled = true;
                int j = 0;
                for (int i = 0; i < wq.Classes.Count; i++)
                {
                    if (wq.Classes != null)
                    {
                        if (wq.Classes[i].ISTRWQ > 0)
                        {
                            j++;
                            wq.Classes[i].ISTRWQ = 1;
                        }
                        else
                        {
                            wq.Classes[i].ISTRWQ = 0;
                        }
                    }
                }
                if (MPhytoEntities != null)
                {
                    foreach (var item in MPhytoEntities)
                    {
                        j += (item.IsActive) ? 1 : 0;
                    }
                }
				if (zooph != null)
                {
					j += MZooEntities.Count;
				}
                
                this.txtKineticOption_Simulate.Text = j.ToString();
                return;
            }
        }
        
        /// <summary>
        /// Maps IWQBEN 0, 1 and 2 to a description; any other value leaves the previous text. It
        /// also shows the diagenesis zone count and ticks RPEM when ISRPEM is positive.
        /// </summary>
        private void BenthicSetControl()
        {
            if (wq.IWQBEN == 0)
            {
                this.txtComputeMethod.Text = (string)"Spatially & Temporally Constant";
            }
            else if (wq.IWQBEN == 1)
            {
                this.txtComputeMethod.Text = (string)"Full Diagenesis Model";
            }
            else if (wq.IWQBEN == 2)
            {
                this.txtComputeMethod.Text = (string)"Specified Spatially Varying Fluxes";
            }
            this.txtDiagensisZoneTotal.Text = wq.NSMZ.ToString();
            chkRPEM.Checked = (wq.ISRPEM > 0);
        }
        /// <summary>
        /// The diagenesis module is created on first use and loaded from wq.SubModules.SD. On OK,
        /// the dialog's module is kept, written back into wq.SubModules.SD, and wq itself is
        /// replaced by the dialog's WQ. The method text and zone count refresh even after Cancel.
        /// </summary>
        private void btnModifyParam_Click(object sender, EventArgs e)
        {
            if (this.SD == null)
            {
                this.SD = new EVRALIX.EFDC.SedimentDiagenesisModule(this.wq);
                this.SD.GetDataFrom(wq.SubModules.SD);
            }
            frmWQDiagenesisInput m_diage = new frmWQDiagenesisInput(this.m_model, this.SD, this.wq, ref phyto);
            EVRALIX.Common.Utilities.SetControlCenter(this, m_diage);
            if (m_diage.ShowDialog(this) == DialogResult.OK)
            {
                this.SD = m_diage.SD;
                wq.SubModules.SD.GetDataFrom(this.SD);
                this.wq = m_diage.WQ;
            }
            switch (wq.IWQBEN)
            {
                case 0:
                    this.txtComputeMethod.Text = (string)"Spatially & Temporally Constant";
                    break;
                case 1:
                    this.txtComputeMethod.Text = (string)"Full Diagenesis Model";
                    break;
                case 2:
                    this.txtComputeMethod.Text = (string)"Specified Spatially Varying Fluxes";
                    break;
            }
            this.txtDiagensisZoneTotal.Text = this.wq.NSMZ.ToString();
        }
        /// <summary>
        /// The RPEM module is created on first use from wq.SubModules.RPEM and passed to the dialog
        /// with OnRefreshData as its refresh callback. On OK, only the form's RPEM field is
        /// replaced; wq.SubModules.RPEM is not written in this method.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            if (RPEM == null)
            {
                RPEM = new RPEMModule(wq);
                RPEM.GetDataFrom(wq.SubModules.RPEM);
            }
            frmWQRPEM m_rpem = new frmWQRPEM(m_model,RPEM, OnRefreshData);
            EVRALIX.Common.Utilities.SetControlCenter(this, (Form)m_rpem);
            if (m_rpem.ShowDialog(this) == DialogResult.OK)
            {
                RPEM = m_rpem.RPEM;
            }
        }

        /// <summary>
        /// The zone form receives the grid and wq directly and its dialog result is not checked.
        /// </summary>
        private void btnDefineZone_Click(object sender, EventArgs e)
        {
            EVRALIX.EE.frmWQZone fzone = new EVRALIX.EE.frmWQZone(m_model.Grid, wq, WQZoneType.WQZone);
            EVRALIX.Common.Utilities.SetControlCenter(this, fzone);
            fzone.ShowDialog(this);
        }

        /// <summary>
        /// Uses a two-slot GenOpts buffer for the decay rate and temperature constant. On OK,
        /// unreadable text sets the value to 0 because float.TryParse writes 0 when it fails.
        /// </summary>
        private void btnFecalColiformDecay_Click(object sender, EventArgs e)
        {
            EVRALIX.EE_General.GenOpts.Caption = (string)"Fecal Coliform Parameters";
            EVRALIX.EE_General.GenOpts.nOpts = 2;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Prompt[0] = "Fecal Coliform bacteria decay Rate (1/day):";
            EVRALIX.EE_General.GenOpts.Prompt[1] = "Fecal Coliform temperature effect constant:";                                 
            EVRALIX.EE_General.GenOpts.Def[0] = this.wq.KFCB.ToString();
            EVRALIX.EE_General.GenOpts.Def[1] = this.wq.TFCB.ToString();
            EVRALIX.frmOptionView f = new EVRALIX.frmOptionView(null, false);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                float.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out wq.KFCB);
                float.TryParse(EVRALIX.EE_General.GenOpts.Def[1], out wq.TFCB);
            }
        }

        /// <summary>
        /// Cleared before ConvertSeries and set only when the user accepts a switch; the combo
        /// handler reads it to decide whether to restore the old selection.
        /// </summary>
        private bool m_seriesConverted;

        /// <summary>
        /// On Yes, sets the model's IWQPSL to 1 and NPSTMSR to 0, and gives every WQ variable the
        /// current concentration series count. Each series gets one weighted column per layer with
        /// all weights at 1; for example, KC = 4 gives weights 1, 1, 1, 1. Weights must hold at
        /// least KC entries.
        /// </summary>
        private void SwithFromMassToConc()
        {
            string msgbox = string.Format("Currently the model is using MASS loadings for WQ.\nSwitch to Concentration?");
            if (DialogService.Show(msgbox, EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                m_model.WQModule.IWQPSL = 1;
                m_seriesConverted = true;
                m_model.WQModule.NPSTMSR = 0;
                for (int i = 0; i < wq.NWQV; i++)
                    wq.NWQCSR[i] = wq.CWQSR.Count;
                for (int i = 0; i < wq.CWQSR.Count; i++)
                {
                    ConcentrationDataSeries cds = wq.CWQSR[i];
                    if (cds != null)
                    {
                        cds.ColCnt = m_model.Grid.KC; //set layers
                        cds.IsWeighting = true;
                        for (int ll = 0; ll < cds.ColCnt; ll++)
                            cds.Weights[ll] = 1;
                    }
                }
                DialogService.Show(string.Format("{0} WQ Concentration Based Series.", wq.CWQSR.Count), EE_Config.ApplicationName());
            }
            
        }
        /// <summary>
        /// On Yes, sets the model's IWQPSL to 1 and marks every non-null series in PSLSR as a mass
        /// loading.
        /// </summary>
        private void SwithFromConnToMass()
        {
            string msgbox = string.Format("Currently the model is using Concentration BC's for WQ.\nSwitch to MASS?");
            if (DialogService.Show(msgbox, EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                m_model.WQModule.IWQPSL = 1;
                m_seriesConverted = true;
                for (int i = 0; i < wq.PSLSR.Count; i++)
                {
                    ConcentrationDataSeries pds = wq.PSLSR[i];
                    if (pds != null)
                        pds.MassLoading = true;
                }
                DialogService.Show(string.Format("{0} WQ Mass Based Series.",wq.PSLSR.Count),  EE_Config.ApplicationName());
            }
        }

        /// <summary>
        /// Append and override are enabled only for index 2. Indexes 0 and 1 both run the switch to
        /// mass, and index 2 runs the switch to concentration.
        /// </summary>
        private void ConvertSeries()
        {
            btnAppendSeries.Enabled = cboBoundaryCondition.SelectedIndex == 2 ;
            btnOverrideSeries.Enabled = cboBoundaryCondition.SelectedIndex == 2 ;
            switch (cboBoundaryCondition.SelectedIndex)
            {
                case 0:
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
        /// Conversion runs only for a user change (the combo has focus) to an index different from
        /// wq.IWQPSL. Restoring the selection raises this handler again; because the index then
        /// equals wq.IWQPSL, that pass skips conversion and only refreshes the counts.
        /// </summary>
        private void cboBoundaryCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboBoundaryCondition.Focused && cboBoundaryCondition.SelectedIndex != wq.IWQPSL)
            {
                m_seriesConverted = false;
                ConvertSeries();
                // A declined conversion keeps the loading option; constant loads use no series.
                if (!m_seriesConverted && cboBoundaryCondition.SelectedIndex != 0)
                {
                    cboBoundaryCondition.SelectedIndex = wq.IWQPSL;
                    return;
                }
            }
            // Stored on the form's wq, whereas the switch methods set IWQPSL on m_model.WQModule.
            // The series count boxes refresh, and append and override stay disabled unless the
            // option is 2.
            wq.IWQPSL = cboBoundaryCondition.SelectedIndex;
            txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();
            if (wq.IWQPSL != 2)
            {
                btnOverrideSeries.Enabled = false;
                btnAppendSeries.Enabled = false;
            }
        }

        private void ImportConvertPointSource(bool isOverride)
        {
        }

        private void btnAppendSeries_Click(object sender, EventArgs e)
        {
            ImportConvertPointSource(false);
        }

        /// <summary>
        /// Zeroing negative concentrations can be chosen only while negative-concentration output
        /// is checked.
        /// </summary>
        private void cbxOutputNegativeConc_CheckedChanged(object sender, EventArgs e)
        {
            cbxZeroNegativeConcenstration.Enabled = cbxOutputNegativeConc.Checked;
        }
    }
}
