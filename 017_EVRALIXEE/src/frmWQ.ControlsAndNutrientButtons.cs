/*
 * Moves water quality settings between this form's controls and the working copy `wq`, then
 * commits them to `m_model` when OK is pressed. `InititizeData` fills the option lists and selects
 * entries from `wq`. `NutrientSetControls` pushes the nutrient settings into their controls, and
 * `NutrientGetControls` reads them back. `btnOK_Click` runs `ValidateData` and `GetControls`,
 * swaps in the edited phytoplankton and zooplankton class lists, resizes arrays, copies `wq` into
 * `m_model.WQModule` and rebuilds the point source rows. Each nutrient button loads prompts and
 * current values into the shared `GenOpts` arrays, shows a `frmOptionView` dialog and parses the
 * values back into `wq` on OK.
 */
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
        /// Reads every control back into `wq` and `m_model`, and does nothing when `m_model` is
        /// null. The grid rows run in this order: 19 base state variables, then the active
        /// phytoplankton classes, then the active zooplankton classes. Each value is read from cell
        /// 1 of its row.
        /// </summary>
        public void GetControls()
        {
            if (m_model != null)
            {
                KineticGetControls();
                NutrientGetControls();
                wq.IWQICI = cboInitialConditions.SelectedIndex;
                int nVar = 0;
                // The first 19 grid rows and the first 19 `IC0` slots hold the base state
                // variables, in the order of `wq.Classes`.
                int wqVars = 19;

                for (int v = 0; v < wqVars; v++)
                {
                    var wClass = wq.Classes[v];
                    // `m_params` places nine entries ahead of the water quality ones (`nWCParams`
                    // is 9 + `nWQVars`), so base class v takes entry v + 9.
                    wClass.Name = m_params[v + 9].Desc;
                    wClass.Abbr = m_params[v + 9].Name;
                    // Cell 1 of row v holds the edited constant. It is stored on the class and
                    // mirrored into `IC0[v]`.
                    wClass.InitialConditions.IcConstant = EVRALIX.Common.Parse.ParseFltSafe(dgvWQ.Rows[v].Cells[1].Value.ToString(), wClass.InitialConditions.IcConstant, "");
                    wq.IC0[v] = wClass.InitialConditions.IcConstant;
                }

                if (MPhytoEntities != null)
                {
                    nVar = 0;
                    // v walks every phytoplankton class, but `nVar` counts only the active ones.
                    // Example: with three classes where class 1 is inactive, classes 0 and 2 read
                    // rows 19 and 20 and write `IC0[19]` and `IC0[21]`, leaving `IC0[20]`
                    // untouched. After the loop, `nVar` equals the active count.
                    for (int v = 0; v < MPhytoEntities.Count; v++)
                    {
                        if (MPhytoEntities[v].IsActive)
                        {
                            var tPhyto = MPhytoEntities[v];
                            tPhyto.InitialConditions.IcConstant = EVRALIX.Common.Parse.ParseFlt(dgvWQ.Rows[nVar + wqVars].Cells[1].Value.ToString(), tPhyto.InitialConditions.IcConstant);

                            // The bound check skips the `IC0` write when the class list reaches
                            // past the end of the array.
                            if ((v + wqVars) < wq.IC0.Length)
                                wq.IC0[v + wqVars] = tPhyto.InitialConditions.IcConstant;

                            nVar = nVar + 1;
                        }
                    }
                }

                // The grid holds rows for the active phyto classes only, so the zooplankton rows
                // begin after 19 + that count.
                int zooRow = wqVars + nVar;

                if (zooph != null)
                {
                    // Zooplankton IC0 slots begin after 19 + phyto.Classes.Count. phyto.Classes
                    // still holds the previous list here, because btnOK_Click replaces it only
                    // after this method returns.
                    int v1 = wqVars;
                    v1 += phyto.Classes.Count;
                    nVar = 0;
                    // Example: with 2 active phytoplankton classes, `zooRow` is 21. If
                    // `phyto.Classes` holds 3 entries, `v1` is 22, so zooplankton class v writes
                    // `IC0[22 + v]` but reads row 21 plus its active rank. The `RowCount` test
                    // stops reading at the end of the grid.
                    for (int v = 0; v < MZooEntities.Count; v++)
                    {
                        // The row read is nVar + zooRow, nVar counting the active classes only.
                        if ((nVar + zooRow) < dgvWQ.RowCount && MZooEntities[v].IsActive)
                        {
                            var z1 = MZooEntities[v];
                            z1.InitialConditions.IcConstant = EVRALIX.Common.Parse.ParseFlt(dgvWQ.Rows[nVar + zooRow].Cells[1].Value.ToString(), z1.InitialConditions.IcConstant);
                            if ((v + wqVars + phyto.Classes.Count) < wq.IC0.Length)
                                wq.IC0[v + v1] = z1.InitialConditions.IcConstant;
                            nVar++;
                        }
                    }
                }

                // The RPEM submodule is copied only when the form holds an RPEM object.
                if (RPEM != null)
                {
                    wq.SubModules.RPEM.GetDataFrom(RPEM);
                }

                // The model's zooplankton submodule and the form's `zooph` copy both take the
                // checkbox state, so the flag survives when `btnOK_Click` later assigns `zooph` to
                // the model.
                m_model.WQModule.SubModules.Zoop.Enabled = chkZooplankton.Checked;
                zooph.Enabled = chkZooplankton.Checked;

                // Shellfish input is read only when the box is checked while the farm is still
                // disabled. `FarmEnabled` is set true before `ReadInputShellfish` runs, and the
                // diagnostics are linked to this form's status strip, label and progress bar
                // first.
                if (chkShellfish.Checked && !m_model.SFLModule.FarmEnabled)
                {
                    String tempError = "";
                    EVRALIX.Common.IODiagnostic.Instance.LinkToForm(statusStrip1, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar);

                    m_model.SFLModule.FarmEnabled = true;
                    m_model.SFLModule.ReadInputShellfish(m_model.WorkPath, tempError, m_model);
                }
                // This assignment makes `FarmEnabled` follow the checkbox in every case, which
                // also turns it off when the box is cleared.
                m_model.SFLModule.FarmEnabled = chkShellfish.Checked;
            }
        }

        /// <summary>
        /// Pushes the nutrient options from `wq` into the controls. An `IWQSRP` outside 0..2 checks
        /// no radio button. Each `SelectedIndex` assignment is wrapped on its own, so an index the
        /// combo box rejects with an exception leaves that box as it was and the remaining controls
        /// are still filled.
        /// </summary>
        private void NutrientSetControls()
        {
            if (wq.IWQSRP == 0) rdNutrients_None.Checked = true;
            if (wq.IWQSRP == 1) rdNutrients_Total.Checked = true;
            if (wq.IWQSRP == 2) rdNutrients_Conhensive.Checked = true;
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

        /// <summary>
        /// The reverse of `NutrientSetControls`. If no radio button is checked, `IWQSRP` keeps its
        /// value. `float.TryParse` writes 0 to its out argument on failure, so a text box that does
        /// not parse sets its field to 0. The parse results are not used.
        /// </summary>
        private void NutrientGetControls()
        {
            if (rdNutrients_None.Checked == true) wq.IWQSRP = 0;
            if (rdNutrients_Total.Checked == true) wq.IWQSRP = 1;
            if (rdNutrients_Conhensive.Checked == true) wq.IWQSRP = 2;

            wq.IWQKA = cbxReaerationOpt.SelectedIndex;
            wq.IDOSFRM = cbxDOSfrom.SelectedIndex;
            wq.IDOSELE = cbxDOSelev.SelectedIndex;

            var _b = float.TryParse(txtElevOffset.Text, out wq.DOELEV);
            var _a = float.TryParse(txtKRO.Text, out wq.KRO);
            var _c = float.TryParse(txtReadAdj.Text, out wq.ReaAdj);

            // Column 0 of `KineticZones` holds the first zone's copies of these values. Rows 0, 1
            // and 3 are set here, row 4 by the carbon dialog, and rows 2, 5 and 6 by the COD
            // dialog.
            wq.KineticZones[0, 0] = wq.IWQKA;
            wq.KineticZones[1, 0] = wq.KRO;
            wq.KineticZones[3, 0] = wq.ReaAdj;
        }

        /// <summary>
        /// The order matters here. `GetControls` reads the zooplankton initial conditions using the
        /// old `phyto.Classes` count, and the list is replaced only afterwards. If validation
        /// fails, nothing is transferred and the form stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The transfer runs when validation passes, however OK is pressed (click, mnemonic).
            if (ValidateData())
            {
                // Transfer information to appropriate variables, etc...
                GetControls();
                AggaeGetControls();

                wq.SubModules.SD.GetDataFrom(SD);

                // Replaces the phytoplankton class list with the form's edited list. From here on,
                // `phyto.Classes.Count` reflects the edited list.
                phyto.Classes = MPhytoEntities;

                if (phyto != null && MPhytoEntities != null)
                {
                    phyto.ResizeIcArrays();

                    // When base class 13 is active, `IWQSI` becomes 1 if any phytoplankton class
                    // has `silica_active_flag` 1, and 0 otherwise. When class 13 is inactive,
                    // `IWQSI` keeps its previous value.
                    if (wq.Classes[13].IsActive)
                    {
                        m_model.WQModule.IWQSI = 0;
                        foreach (var entity in phyto.Classes)
                        {
                            if (entity.silica_active_flag == 1)
                                m_model.WQModule.IWQSI = 1;
                        }
                    }
                }

                if (zooph != null && MZooEntities != null)
                {
                    zooph.Classes = MZooEntities;
                    zooph.ResizeIcArrays();
                }

                m_model.WQModule.SubModules.Phyto = phyto;
                m_model.WQModule.SubModules.Zoop = zooph;

                // The SD arrays are resized from `ISMTS` and `NTSSMV`, and the `wq` arrays with
                // the L and B kinds from `NWQV`, `NSMZ` and `NWQZ`. Both happen before `wq` is
                // copied into `WQModule`.
                wq.SubModules.SD.ResizeISMTSArrays(wq.SubModules.SD.ISMTS, wq.NTSSMV);
                wq.Resize(ResizeKind.ResizeKind_L | ResizeKind.ResizeKind_B, new[] { wq.NWQV, wq.NSMZ, wq.NWQZ });
                m_model.WQModule.SubModules.SD.GetDataFrom(SD);
                m_model.WQModule.GetDataFrom(wq);
                // The time series count is read from the model's `CWQSR` after `GetDataFrom` has
                // copied `wq` into it.
                m_model.WQModule.ControlData.NumberOfTimeSeries = m_model.WQModule.CWQSR.Count;

                // `IWQNC` is 0 when the negative-concentration box is clear and 1 when it alone is
                // checked. It becomes 2 only when both boxes are checked; the zero box alone still
                // gives 0.
                m_model.WQModule.IWQNC = cbxOutputNegativeConc.Checked ? 1 : 0;
                m_model.WQModule.IWQNC = (cbxOutputNegativeConc.Checked && cbxZeroNegativeConcenstration.Checked) ? 2 : m_model.WQModule.IWQNC;

                // Update the point source BC cells.
                foreach (PointSourceBcGroup ps in m_model.BoundaryConditionRepository.BcGroupPointSource)
                {
                    foreach (BcPtSrcCell c in ps.Cells)
                    {
                        var row = new EVRALIX.EFDC.BoundaryConditions.WaterQuality.WQ_PointSource();
                        row.IPS = c.Options.column_idx;
                        row.JPS = c.Options.row_idx;
                        row.ICSER8 = c.Group.Options.SeriesIndices[SeriesKey.Eutrophication];

                        int nwqv = wq.NWQV;
                        EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref row.ConWQ, nwqv);
                        wq.psCells.Add(row);
                    }
                }

                // Listeners are notified with the original sender and null event arguments, before
                // the dialog result is set.
                if (OnRefreshData != null)
                    OnRefreshData.Invoke(sender, null);

                // For a form shown with `ShowDialog`, setting `DialogResult` closes it and returns
                // OK to the caller.
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Sets the parameter counts, loads `m_params` and selects combo entries from `wq`. The
        /// item lists are rebuilt only when `isInit` is true, so later calls keep the existing
        /// items. Item order defines the stored index: `IWQLVL` 0..4, `IWQICI` 0..2 (taken from
        /// `m_model.WQModule`), and `IWQPSL` 0..1.
        /// </summary>
        private void InititizeData(bool isInit = false)
        {
            nWQVars = 55;
            // Example: 9 + 55 gives 64 parameters.
            nWCParams = 9 + nWQVars;
            // The helper is called with the negation of `wq.IsWQ102`.
            m_params = WqParamHelpers.GetParametersWQ(!wq.IsWQ102);

            txtKineticNumZones.Text = wq.NWQZ.ToString();

            if (isInit)
            {
                cboKineticOption.Items.Clear();
                cboKineticOption.Items.Add("Module 0 (Only DOP,NHX,DO)");
                cboKineticOption.Items.Add("Module 1 (Standard)");
                cboKineticOption.Items.Add("Module 2");
                cboKineticOption.Items.Add("Module 3 (GVC)");
                cboKineticOption.Items.Add("Module 4");

                cboInitialConditions.Items.Clear();
                cboInitialConditions.Items.Add("Spatially Constant");
                cboInitialConditions.Items.Add("Spatially Varying IC's (ICIFN Format)");
                cboInitialConditions.Items.Add("Spatially Varying IC's (WQWCRST.INP)");

                cboBoundaryCondition.Items.Clear();
                cboBoundaryCondition.Items.Add("Use CONSTANT Point Source Loads");
                cboBoundaryCondition.Items.Add("Use Time Variable Point Source MASS Loadings and CONCENTRATIONS");
            }

            cboKineticOption.SelectedIndex = wq.IWQLVL;
            cboInitialConditions.SelectedIndex = m_model.WQModule.IWQICI;

            txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

            // Both initial-condition buttons start disabled whenever this runs.
            btnInitialConditions_Varying.Enabled = false;
            btnInitialConditions_Init.Enabled = false;

            txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

            // The boundary condition list has only two items, so an `IWQPSL` outside 0..1 is reset
            // to 1 in `wq` itself. The selection that follows then always has a valid index.
            if (wq.IWQPSL < 0 || wq.IWQPSL > 1)
            {
                wq.IWQPSL = 1;
            }
            cboBoundaryCondition.SelectedIndex = wq.IWQPSL;

            btnAppendSeries.Enabled = (cboBoundaryCondition.SelectedIndex == 2);
            btnOverrideSeries.Enabled = (cboBoundaryCondition.SelectedIndex == 2);
        }

        #endregion Methods

        #region Event Handlers

        /// <summary>
        /// Each nutrient dialog follows this pattern. It sets `Caption` and `nOpts`, allocates
        /// `Prompt`, `Def` and `DefToolTips` with `nOpts` entries, and pairs `Prompt[k]` with
        /// `Def[k]` holding the matching `wq` field. It then shows `frmOptionView` centred on this
        /// form. The parse order after OK must match the `Def` order.
        /// </summary>
        private void btnNutrients_Carbon_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Carbon Parameters";
            GenOpts.nOpts = 7;

            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;
            GenOpts.Prompt[i] = "Minimum Hydrolysis Rate of RPOC (1/day):";

            GenOpts.Prompt[i + 1] = "Minimum Hydrolysis Rate of LPOC (1/day):";

            GenOpts.Prompt[i + 2] = "Minimum Heterotrophic Mineralization Rate of DOC (1/day):";

            GenOpts.Prompt[i + 3] = "Constant relating RPOC Hydrolysis Rate to total Chl-a:";

            GenOpts.Prompt[i + 4] = "Constant relating LPOC Hydrolysis Rate to total Chl-a:";

            GenOpts.Prompt[i + 5] = "Constant relating  DOC Mineralization Rate to total Chl-a:";

            GenOpts.Prompt[i + 6] = "Oxygen Half-Sat Constant for Denitrification (gO₂\u0082\u0082/m³):";

            GenOpts.Def[i] = wq.KRC.ToString();
            GenOpts.Def[i + 1] = wq.KLC.ToString();
            GenOpts.Def[i + 2] = wq.KDC.ToString();
            GenOpts.Def[i + 3] = wq.KRCalg.ToString();
            GenOpts.Def[i + 4] = wq.KLCalg.ToString();
            GenOpts.Def[i + 5] = wq.KDCalg.ToString();
            GenOpts.Def[i + 6] = wq.KHORDO.ToString();

            var parOptForm = new EVRALIX.frmOptionView();

            EVRALIX.Common.Utilities.SetControlCenter(this, parOptForm);

            // Values are read back only on OK, so Cancel leaves `wq` unchanged. Any entry that
            // does not parse sets its field to 0.
            if (parOptForm.ShowDialog(this) == DialogResult.OK)
            {
                // 1) Set temp constant KRC Hydrolysis of RPOC; d-1 
                i = 0;
                var _b = float.TryParse(GenOpts.Def[i], out wq.KRC);
                var _a = float.TryParse(GenOpts.Def[i + 1], out wq.KLC);
                var _c = float.TryParse(GenOpts.Def[i + 2], out wq.KDC);
                var _d = float.TryParse(GenOpts.Def[i + 3], out wq.KRCalg);
                var _e = float.TryParse(GenOpts.Def[i + 4], out wq.KLCalg);
                var _f = float.TryParse(GenOpts.Def[i + 5], out wq.KDCalg);
                var _g = float.TryParse(GenOpts.Def[i + 6], out wq.KHORDO);

                // Only `KDC` is mirrored into `KineticZones`, at row 4 of column 0.
                // `CheckFractions(1)` is called after all seven values are stored.
                wq.KineticZones[4, 0] = wq.KDC;
                wq.CheckFractions(1);
            }
        }

        /// <summary>
        /// Edits 15 nitrogen parameters in `Def` order 0..14. None of them is mirrored into
        /// `KineticZones`.
        /// </summary>
        private void btnNutrients_Nitrogen_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Nitrogen Parameters";
            GenOpts.nOpts = 15;

            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;

            GenOpts.Prompt[i] = "Maximum Nitrification Rate (1/day):";

            GenOpts.Prompt[i + 1] = "Minimum Hydrolysis Rate of RPON (1/day):";

            GenOpts.Prompt[i + 2] = "Minimum Hydrolysis Rate of LPON (1/day):";

            GenOpts.Prompt[i + 3] = "Minimum Mineralization Rate of  DON (1/day):";

            GenOpts.Prompt[i + 4] = "Constant relating Hydrolysis Rate of RPON to Algae:";

            GenOpts.Prompt[i + 5] = "Constant relating Hydrolysis Rate of LPON to Algae:";

            GenOpts.Prompt[i + 6] = "Constant relating Mineralization Rate of  DON to Algae:";

            GenOpts.Prompt[i + 7] = "Mass NO₃\u0082\u0083 Reduced per DOC oxidized (gN/gC):";

            GenOpts.Prompt[i + 8] = "Oxygen Half-Sat Constant for Nitrification (gO₂\u0082\u0082/m³):";

            GenOpts.Prompt[i + 9] = "NH₄\u0084 Half-Sat Constant for Nitrification (gN/m³):";

            GenOpts.Prompt[i + 10] = "NO₃\u0084 Half-Sat Constant for Denitrification (gN/m³):";

            GenOpts.Prompt[i + 11] = "Ratio of Denitrification Rate to Oxic DOC Respiration Rate:";

            GenOpts.Prompt[i + 12] = "Reference temperature for Nitrification (°C):";

            GenOpts.Prompt[i + 13] = "Suboptimal Temperature Coefficient for Nitrification:";

            GenOpts.Prompt[i + 14] = "Superoptimal Temperature Coefficient for Nitrification:";

            GenOpts.Def[i] = wq.rNitM.ToString();
            GenOpts.Def[i + 1] = wq.KRN.ToString();
            GenOpts.Def[i + 2] = wq.KLN.ToString();
            GenOpts.Def[i + 3] = wq.KDN.ToString();
            GenOpts.Def[i + 4] = wq.KRNalg.ToString();
            GenOpts.Def[i + 5] = wq.KLNalg.ToString();
            GenOpts.Def[i + 6] = wq.KDNalg.ToString();
            GenOpts.Def[i + 7] = wq.ANDC.ToString();
            GenOpts.Def[i + 8] = wq.KHNitDO.ToString();
            GenOpts.Def[i + 9] = wq.KHNitN.ToString();
            GenOpts.Def[i + 10] = wq.KHDNN.ToString();
            GenOpts.Def[i + 11] = wq.AANOX.ToString();
            GenOpts.Def[i + 12] = wq.TNit.ToString();
            GenOpts.Def[i + 13] = wq.KNit1.ToString();
            GenOpts.Def[i + 14] = wq.Knit2.ToString();

            var parOptForm = new EVRALIX.frmOptionView();
            EVRALIX.Common.Utilities.SetControlCenter(this, parOptForm);

            // As in the carbon dialog, Cancel leaves `wq` unchanged and an entry that does not
            // parse becomes 0.
            if (parOptForm.ShowDialog(this) == DialogResult.OK)
            {
                i = 0;
                var _b = float.TryParse(GenOpts.Def[i], out wq.rNitM);
                var _a = float.TryParse(GenOpts.Def[i + 1], out wq.KRN);
                var _c = float.TryParse(GenOpts.Def[i + 2], out wq.KLN);
                var _d = float.TryParse(GenOpts.Def[i + 3], out wq.KDN);
                var _e = float.TryParse(GenOpts.Def[i + 4], out wq.KRNalg);
                var _f = float.TryParse(GenOpts.Def[i + 5], out wq.KLNalg);
                var _g = float.TryParse(GenOpts.Def[i + 6], out wq.KDNalg);
                var _h = float.TryParse(GenOpts.Def[i + 7], out wq.ANDC);
                var _j = float.TryParse(GenOpts.Def[i + 8], out wq.KHNitDO);
                var _k = float.TryParse(GenOpts.Def[i + 9], out wq.KHNitN);
                var _l = float.TryParse(GenOpts.Def[i + 10], out wq.KHDNN);
                var _m = float.TryParse(GenOpts.Def[i + 11], out wq.AANOX);
                var _n = float.TryParse(GenOpts.Def[i + 12], out wq.TNit);
                var _o = float.TryParse(GenOpts.Def[i + 13], out wq.KNit1);
                var _p = float.TryParse(GenOpts.Def[i + 14], out wq.Knit2);
            }
        }

        /// <summary>
        /// Edits 10 phosphorus parameters. Entries 6 to 8 hold `CPprm1`, `CPprm2` and `CPprm3`,
        /// which go with the three algae C:P prompts. Nothing here is mirrored into `KineticZones`.
        /// </summary>
        private void btnNutrients_Phosphorus_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Phosphorus Parameters";
            GenOpts.nOpts = 10;

            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;
            GenOpts.Prompt[i] = "Minimum Hydrolysis Rate of RPOP (1/day):";

            GenOpts.Prompt[i + 1] = "Minimum Hydrolysis Rate of LPOP (1/day):";

            GenOpts.Prompt[i + 2] = "Minimum Mineralization Rate of DOP (1/day):";

            GenOpts.Prompt[i + 3] = "Constant relating Hydrolysis Rate of RPOP to Algae:";

            GenOpts.Prompt[i + 4] = "Constant relating Hydrolysis Rate of LPOP to Algae:";

            GenOpts.Prompt[i + 5] = "Constant relating Mineralization Rate of DOP to Algae:";

            GenOpts.Prompt[i + 6] = "Minimum Algae Carbon to Phosphorus Ratio (g C/g P):";

            GenOpts.Prompt[i + 7] = "Difference Between Minimum and Maximum Algae C:P Ratio (g C/g P):";

            GenOpts.Prompt[i + 8] = "Exponential Constant of PO4 Effect for Algae C:P Ratio (m³/g P):";

            GenOpts.Prompt[i + 9] = "Partition Coefficient for Sorbed/Dissolved PO4 (to TSS or TAM):";

            GenOpts.Def[i] = wq.KRP.ToString();
            GenOpts.Def[i + 1] = wq.KLP.ToString();
            GenOpts.Def[i + 2] = wq.KDP.ToString();
            GenOpts.Def[i + 3] = wq.KRPalg.ToString();
            GenOpts.Def[i + 4] = wq.KLPalg.ToString();
            GenOpts.Def[i + 5] = wq.KDPalg.ToString();
            GenOpts.Def[i + 6] = wq.CPprm1.ToString();
            GenOpts.Def[i + 7] = wq.CPprm2.ToString();
            GenOpts.Def[i + 8] = wq.CPprm3.ToString();
            GenOpts.Def[i + 9] = wq.KPO4p.ToString();

            var parOptForm = new EVRALIX.frmOptionView();

            EVRALIX.Common.Utilities.SetControlCenter(this, parOptForm);

            if (parOptForm.ShowDialog(this) == DialogResult.OK)
            {
                i = 0;
                var _b = float.TryParse(GenOpts.Def[i], out wq.KRP);
                var _a = float.TryParse(GenOpts.Def[i + 1], out wq.KLP);
                var _c = float.TryParse(GenOpts.Def[i + 2], out wq.KDP);
                var _d = float.TryParse(GenOpts.Def[i + 3], out wq.KRPalg);
                var _e = float.TryParse(GenOpts.Def[i + 4], out wq.KLPalg);
                var _f = float.TryParse(GenOpts.Def[i + 5], out wq.KDPalg);
                var _g = float.TryParse(GenOpts.Def[i + 6], out wq.CPprm1);
                var _h = float.TryParse(GenOpts.Def[i + 7], out wq.CPprm2);
                var _j = float.TryParse(GenOpts.Def[i + 8], out wq.CPprm3);
                var _k = float.TryParse(GenOpts.Def[i + 9], out wq.KPO4p);
            }
        }

        /// <summary>
        /// Uses fixed indices 0..4 instead of an offset i. On OK, `KTR`, `KCD` and `KHCOD` are also
        /// copied into rows 2, 5 and 6 of `KineticZones` column 0.
        /// </summary>
        private void btnNutrients_COD_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Constant Parameters for COD & DO";
            GenOpts.nOpts = 5;

            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Temperature Rate constant for Reaeration:";

            GenOpts.Prompt[1] = "Oxygen Half-Sat Constant for COD Decay (mg/L O2):";

            GenOpts.Prompt[2] = "COD Decay Rate (per day):";

            GenOpts.Prompt[3] = "Reference Temperature for COD Decay (°C):";

            GenOpts.Prompt[4] = "Temperature Rate Constant for COD Decay:";

            GenOpts.Def[0] = wq.KTR.ToString();
            GenOpts.Def[1] = wq.KHCOD.ToString();
            GenOpts.Def[2] = wq.KCD.ToString();
            GenOpts.Def[3] = wq.TRCOD.ToString();
            GenOpts.Def[4] = wq.KTCOD.ToString();

            var parOptForm = new EVRALIX.frmOptionView();

            EVRALIX.Common.Utilities.SetControlCenter(this, parOptForm);

            // Cancel leaves these five fields unchanged. Any entry that fails to parse sets its
            // field to 0.
            if (parOptForm.ShowDialog(this) == DialogResult.OK)
            {
                var _a = float.TryParse(GenOpts.Def[0], out wq.KTR);
                var _b = float.TryParse(GenOpts.Def[1], out wq.KHCOD);
                var _c = float.TryParse(GenOpts.Def[2], out wq.KCD);
                var _d = float.TryParse(GenOpts.Def[3], out wq.TRCOD);
                var _e = float.TryParse(GenOpts.Def[4], out wq.KTCOD);

                wq.KineticZones[2, 0] = wq.KTR;
                wq.KineticZones[5, 0] = wq.KCD;
                wq.KineticZones[6, 0] = wq.KHCOD;
            }
        }

        #endregion Event Handlers
    }
}
