using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace EVRALIX.EE
{
    public partial class frmViewOpt : frmBase
    {
        private void SetHisTimeOpts(int histimeopt, float lentime)
        {
            this.grpLPTTime.Enabled = true;
            lblTimeLength.Enabled = false;
            // The time-length box is enabled only for option 1 (recent window); every other option
            // leaves it disabled.
            txtTimeLength.Enabled = false;

            // Option 0 means "current position only": the track radio buttons are disabled and the
            // current-position box is checked. Any non-zero value, including one outside 1..3,
            // enables the track choices.
            bool multopts = (histimeopt == 0) ? false : true;
            this.rdbTimeTrack.Enabled = multopts;
            this.rdbTimeEntireTracktoCurrent.Enabled = multopts;
            this.rdbTimeRecent.Enabled = multopts;
            this.rdbTimeTrack.Enabled = multopts;
            chkTimeCurrentPos.Checked = !multopts;
            // Values above 3 hit the default branch, so no radio button is checked and the
            // controls keep whatever state they already had.
            switch (histimeopt)
            {
                case 0:
                    chkTimeCurrentPos.Checked = true;
                    break;
                case 1:
                    lblTimeLength.Enabled = true;
                    txtTimeLength.Enabled = true;
                    // The stored time length is shown with three decimals, so 2.5 is displayed as
                    // "2.500".
                    txtTimeLength.Text = lentime.ToString("F3");
                    rdbTimeRecent.Checked = true;
                    break;
                case 2:
                    rdbTimeTrack.Checked = true;
                    break;
                case 3:
                    rdbTimeEntireTracktoCurrent.Checked = true;
                    break;
                default:
                    break;
            }
        }
        private void GetLayerIdx(ref int layIdx, ref float depth)
        {
            // -999 marks "no layer chosen". It is returned unchanged for the LPT group and for
            // diagenesis or ship parameters not listed below.
            layIdx = -999;
            switch (m_group)
            {
                case Group.SEDIMENT_CHEMICAL:
                case Group.SEDIMENT_FLUX:
                    BedOption opt = GetSelectedBEDOption();
                    // A fixed bed layer is returned as its positive layer number from nudLayer.
                    // Every other bed option is returned as the integer value of the enum itself,
                    // so those enum values double as the stored layer codes.
                    layIdx = opt == BedOption.Fixed ? (int)nudLayer.Value : (int)opt;
                    // If the text does not parse, TryParse sets depth to 0, so an empty or invalid
                    // depth box writes 0 back to the caller.
                    float.TryParse(txtFixedDepth.Text, out depth);

                    break;

                case Group.SEDIMENT_DIAGENESIS:
                case Group.SHIP:
                    switch (m_par.ID)
                    {
                        case Parameters.SED_POC:
                        case Parameters.SED_PON:
                        case Parameters.SED_POP:
                        case Parameters.SED_POC_FLUX:
                        case Parameters.SED_PON_FLUX:
                        case Parameters.SED_POP_FLUX:
                        case Parameters.SHIP_RUNNING:
                        case Parameters.SHIP_TIMELASTFULL:
                            // For these parameters the combo box index itself is the stored value.
                            // It is -1 when nothing is selected.
                            layIdx = cbxDiagenesis.SelectedIndex;
                            break;
                    }
                    break;

                case Group.LPT:
                    break;

                default:
                    switch (m_par.ID)
                    {
                        case Parameters.TOXIC_CONC:
                            WCOption wqopt = GetSelectedWCOption();
                            // The layer number is used only when Fixed_Layer is chosen. Otherwise
                            // the enum value is stored, and SedLayerIdxWC reads it back with the
                            // matching negative codes.
                            layIdx = wqopt == WCOption.Fixed_Layer ? (int)nudLayer.Value : (int)wqopt;
                            float.TryParse(this.txtFixedDepth.Text, out depth);
                            break;
                        case Parameters.BED_TOXIC_CONC:
                            BedOption bedopt = GetSelectedBEDOption();
                            layIdx = bedopt == BedOption.Fixed ? (int)nudLayer.Value : (int)bedopt;
                            float.TryParse(this.txtFixedDepth.Text, out depth);
                            break;
                        case Parameters.SEDIMENT_FLUX_ARRAY:
                        case Parameters.SEDIMENT_DIAGENESIS_ARRAY:
                            // The index is shifted by one so the first combo entry maps to 1
                            // rather than 0, because 0 has its own meaning in the layer codes.
                            layIdx = cbxLayerOpt.SelectedIndex + 1;
                            break;
                        case Parameters.SHIP_RUNNING:
                            layIdx = cbxDiagenesis.SelectedIndex;
                            break;
                        default:
                            // The water-column option is read the same way as for TOXIC_CONC, but
                            // here the depth text is also captured, so fixed-depth and elevation
                            // options keep their value.
                            wqopt = GetSelectedWCOption();
                            layIdx = wqopt == WCOption.Fixed_Layer ? (int)nudLayer.Value : (int)wqopt;
                            float.TryParse(this.txtFixedDepth.Text, out depth);
                            break;
                    }

                    break;
            }
        }
        /// <summary>
        /// Restores the water-column layer controls from a stored LayerOption. A positive value is
        /// a layer number, and 0 or a negative value selects a named option. The controls are
        /// hidden first so only the branch that applies shows them again.
        /// </summary>
        private void SedLayerIdxWC(EFDC_Layer layer)
        {
            this.nudLayer.Visible = false;
            this.lblLayer.Visible = false;
            this.txtFixedDepth.Visible = false;
            if (layer.LayerOption > 0)
            {
                this.lblLayer.Visible = true;
                this.lblLayer.Text = "Layer:";
                this.nudLayer.Visible = true;
                this.cbxLayerOpt.SelectedValue = WCOption.Fixed_Layer;
                // This assignment can throw if LayerOption exceeds nudLayer.Maximum. SetControls
                // sets that maximum from the grid's KC before this runs.
                this.nudLayer.Value = layer.LayerOption;
            }
            else if (layer.LayerOption == 0)
            {
                this.cbxLayerOpt.SelectedValue = WCOption.Integrated;
            }
            else if (layer.LayerOption == -2)
            {
                this.lblLayer.Visible = true;
                this.lblLayer.Text = "Depth (m):";
                this.cbxLayerOpt.SelectedValue = WCOption.Fixed_Depth;
                // Depth and elevation share the same text box; only the label text tells them
                // apart.
                this.txtFixedDepth.Text = layer.Level == null ? "" : layer.Level.ToString();
            }
            else if (layer.LayerOption == -3)
            {
                this.lblLayer.Visible = true;
                this.lblLayer.Text = "Elevation: ";
                this.cbxLayerOpt.SelectedValue = WCOption.Fixed_Elevation;
                this.txtFixedDepth.Text = layer.Level == null ? "" : layer.Level.ToString();
            }
            else if (layer.LayerOption == -4)
            {
                //Maximum
                this.cbxLayerOpt.SelectedValue = WCOption.MAXIMUM;
            }
            else if (layer.LayerOption == -1)
            {
                // -1 selects Fixed_Layer without setting a layer number, so nudLayer keeps its
                // previous value.
                this.cbxLayerOpt.SelectedValue = WCOption.Fixed_Layer;
            }
            else if (layer.LayerOption == -7)
            {
                //Top20%
                this.cbxLayerOpt.SelectedValue = WCOption.Layer_Top20_pct;
            }
            else if (layer.LayerOption == -6)
            {
                //Bottom20%
                this.cbxLayerOpt.SelectedValue = WCOption.Layer_Bottom20_pct;
            }
            else if (layer.LayerOption == -5)
            {
                //Depth averaged
                this.cbxLayerOpt.SelectedValue = WCOption.DA;
            }
            // Calling the handler directly applies the visibility rules for the chosen option,
            // including for values that match no branch above.
            cbxLayerOpt_SelectedIndexChanged(null, null);
        }
        /// <summary>
        /// Bed counterpart of SedLayerIdxWC. The negative codes have different meanings here: for
        /// example, -2 is Maximum for bed but Fixed_Depth for the water column. The handler is not
        /// re-run afterwards.
        /// </summary>
        private void SedLayerIdxBed(EFDC_Layer layer)
        {
            this.nudLayer.Visible = false;
            this.lblLayer.Visible = false;
            this.txtFixedDepth.Visible = false;
            if (layer.LayerOption > 0)
            {
                this.lblLayer.Visible = true;
                this.lblLayer.Text = "Layer:";
                this.nudLayer.Visible = true;
                this.cbxLayerOpt.SelectedValue = BedOption.Fixed;
                this.nudLayer.Value = layer.LayerOption;
            }
            else if (layer.LayerOption == -3)
            {
                this.cbxLayerOpt.SelectedValue = BedOption.Surface;
            }
            else if (layer.LayerOption == 0)
            {
                this.cbxLayerOpt.SelectedValue = BedOption.Integrated;
            }
            else if (layer.LayerOption == -2)
            {
                this.cbxLayerOpt.SelectedValue = BedOption.Maximum;
            }
            else if (layer.LayerOption == -4)
            {
                this.cbxLayerOpt.SelectedValue = BedOption.Depth_Averaged;
            }
            else if (layer.LayerOption == -6)
            {
                this.cbxLayerOpt.SelectedValue = BedOption.Variable;
                this.txtFixedDepth.Visible = true;
                this.lblLayer.Visible = true;
                this.lblLayer.Text = "Depth (m):";
                this.txtFixedDepth.Text = layer.Level == null ? "" : layer.Level.ToString();
            }
            else if (layer.LayerOption == -8)
            {
                this.cbxLayerOpt.SelectedValue = BedOption.Top20Pct;
                this.txtFixedDepth.Visible = true;
                this.lblLayer.Visible = true;
                // Both 20-percent options reuse the depth box to hold a thickness.
                this.lblLayer.Text = "Thickness (m):";
                this.txtFixedDepth.Text = layer.Level == null ? "" : layer.Level.ToString();
            }
            else if (layer.LayerOption == -7)
            {
                this.cbxLayerOpt.SelectedValue = BedOption.Bottom20Pct;
                this.txtFixedDepth.Visible = true;
                this.lblLayer.Visible = true;
                this.lblLayer.Text = "Thickness (m):";
                this.txtFixedDepth.Text = layer.Level == null ? "" : layer.Level.ToString();
            }
        }
        /// <summary>
        /// Returns the stored class code. For sediment classes, 0 means all classes and n means the
        /// class at combo index n-1. For ships, -1 means all ships. For phytoplankton totals, -1
        /// means attached and 0 means all phytoplankton.
        /// </summary>
        private int GetClassIdx()
        {
            int vindx = 0;
            switch (m_par.ID)
            {
                case Parameters.SSEDTOTAL:
                case Parameters.SSEDBEDERODED_CLASS:
                case Parameters.SSEDWATER_CLASS:
                case Parameters.SSEDBED_CLASS:
                case Parameters.SSEDBEDTOX_CLASS:
                case Parameters.SSEDTOXDEPO_CLASS:
                case Parameters.WSEDMAS_CLASS:
                case Parameters.WSEDMASV_CLASS:
                case Parameters.TSED:
                case Parameters.SEDIMENT_DEPOSITION:
                case Parameters.SEDIMENT_EROSION:
                case Parameters.TOXIC_CONC:
                case Parameters.TOXIC_SORBED_SORBED_CONC:
                case Parameters.BED_FRACTION:
                case Parameters.BED_CLASS_MASS:
                case Parameters.BED_CLASS_MASS_END:
                case Parameters.BED_TOXIC_CONC:
                case Parameters.BED_TOXIC_SORBED_SORBEDCONC:
                case Parameters.SEDIMENT_FLUX_ARRAY:
                case Parameters.SEDIMENT_DIAGENESIS_ARRAY:
                case Parameters.SEDIMENT_D50:
                case Parameters.SEDIMENT_CLASS_TAU_CRITICAL:
                    // The +1 shift keeps 0 free for the total; SetClassIdx reverses it with -1.
                    vindx = chkTotalClasses.Checked ? 0 : cbxClass.SelectedIndex + 1;
                    break;
                case Parameters.ALGAE:
                case Parameters.CHLABM1:
                case Parameters.CHLABM2:
                    {
                        vindx = cbxAlgClass.SelectedIndex + 1;
                    }
                    break;

                case Parameters.TOTALPN:
                case Parameters.FLUX_PN:
                case Parameters.FLUX_PNTOTAL:
                case Parameters.TOTALCHLA:
                    if (chkTolAttached.Checked)
                    {
                        // Attached takes precedence when both total boxes are checked.
                        vindx = -1;
                    }
                    else if (chkTolPhyto.Checked)
                    {
                        vindx = 0;
                    }
                    else
                    {
                        // Uses the class key, not the combo index, because the algae list may be
                        // sparse. GetPhytoClassIdx returns 0 on failure, which gives 1 here.
                        vindx = GetPhytoClassIdx() + 1;
                    }

                    break;


                case Parameters.SeagrassCa3PO4_2:
                case Parameters.SeagrassMg3PO4_2:
                case Parameters.SeagrassMH:
                case Parameters.SeagrassMHC:
                case Parameters.Nitrif:
                case Parameters.Denitrif:
                    vindx = cbxDiagenesis.SelectedIndex;
                    break;
                case Parameters.USERDATA:
                    vindx = cbxParameters.SelectedIndex;
                    break;
                case Parameters.SHIP_BALLAST:
                    // Ships use the raw index with -1 for all ships, unlike sediment's +1 scheme,
                    // so the two code spaces must not be mixed.
                    vindx = chkTotalClasses.Checked ? -1 : cbxClass.SelectedIndex;
                    break;
                case Parameters.SHIP_RUNNING:
                    vindx = chkTotalClasses.Checked ? -1 : cbxClass.SelectedIndex;
                    break;

            }
            return vindx;

        }
        private int GetPhytoClassIdx()
        {
            try
            {
                // Returns 0 when the combo box is hidden, has no selection, or holds items that
                // are not int/string pairs; the catch handles a failed cast.
                if (cbxAlgClass.Visible && cbxAlgClass.SelectedItem != null)
                {
                    KeyValuePair<int, string> pair = (KeyValuePair<int, string>)cbxAlgClass.SelectedItem;
                    return pair.Key;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Inverse of GetClassIdx: restores class controls from ClassOption using the same
        /// per-parameter code schemes.
        /// </summary>
        private void SetClassIdx(EFDC_Layer layer)
        {
            switch (layer.Parameter.ID)
            {
                case Parameters.SSEDTOTAL:
                case Parameters.SSEDBEDERODED_CLASS:
                case Parameters.SSEDWATER_CLASS:
                case Parameters.SSEDBED_CLASS:
                case Parameters.SSEDBEDTOX_CLASS:
                case Parameters.SSEDTOXDEPO_CLASS:
                case Parameters.WSEDMAS_CLASS:
                case Parameters.WSEDMASV_CLASS:
                case Parameters.TSED:
                case Parameters.SEDIMENT_DEPOSITION:
                case Parameters.SEDIMENT_EROSION:
                case Parameters.TOXIC_CONC:
                case Parameters.TOXIC_SORBED_SORBED_CONC:
                case Parameters.BED_FRACTION:
                case Parameters.BED_CLASS_MASS:
                case Parameters.BED_CLASS_MASS_END:
                case Parameters.BED_TOXIC_CONC:
                case Parameters.BED_TOXIC_SORBED_SORBEDCONC:
                case Parameters.SEDIMENT_FLUX_ARRAY:
                case Parameters.SEDIMENT_DIAGENESIS_ARRAY:
                case Parameters.SEDIMENT_D50:
                case Parameters.SEDIMENT_CLASS_TAU_CRITICAL:
                    chkTotalClasses.Checked = (layer.ClassOption == 0) ? true : false;
                    if (layer.ClassOption > 0)
                    {
                        this.cbxClass.SelectedIndex = (layer.ClassOption - 1);
                    }
                    break;
                case Parameters.ALGAE:
                case Parameters.CHLABM2:
                case Parameters.CHLABM1:
                    chkTotalClasses.Checked = (layer.ClassOption == 0) ? true : false;
                    if (layer.ClassOption > 0)
                    {
                        // Selection is made by position, matching the combo index that
                        // GetClassIdx stores.
                        this.cbxAlgClass.SelectedIndex = (layer.ClassOption - 1);
                    }



                    break;
                case Parameters.TOTALPN:
                case Parameters.FLUX_PN:
                case Parameters.FLUX_PNTOTAL:
                case Parameters.TOTALCHLA:
                    chkTolPhyto.Checked = layer.ClassOption == 0;
                    chkTolAttached.Checked = layer.ClassOption == -1;
                    if (layer.ClassOption > 0)
                    {
                        this.cbxAlgClass.SelectedValue = (layer.ClassOption - 1);
                    }
                    break;




                case Parameters.SeagrassCa3PO4_2:
                case Parameters.SeagrassMg3PO4_2:
                case Parameters.SeagrassMH:
                case Parameters.SeagrassMHC:
                case Parameters.Nitrif:
                case Parameters.Denitrif:
                    this.cbxDiagenesis.SelectedIndex = layer.ClassOption;
                    break;
                case Parameters.USERDATA:
                    this.cbxParameters.SelectedIndex = (layer.ClassOption);
                    break;
                case Parameters.SHIP_BALLAST:
                    // The range check skips the -1 "all" code and any out-of-range index, which
                    // would otherwise throw.
                    if (layer.ClassOption >= 0 && layer.ClassOption < cbxClass.Items.Count)
                    {
                        this.cbxClass.SelectedIndex = layer.ClassOption;
                    }
                    chkTotalClasses.Checked = (layer.ClassOption == -1) ? true : false;
                    // For ship parameters, LayerOption holds the diagenesis combo index that
                    // GetLayerIdx reads back.
                    if (layer.LayerOption >= -1 && layer.LayerOption < cbxDiagenesis.Items.Count)
                    {
                        this.cbxDiagenesis.SelectedIndex = layer.LayerOption;
                    }
                    break;
                case Parameters.SHIP_RUNNING:
                    if (layer.ClassOption >= 0 && layer.ClassOption < cbxClass.Items.Count)
                    {
                        this.cbxClass.SelectedIndex = layer.ClassOption;
                    }
                    chkTotalClasses.Checked = (layer.ClassOption == -1) ? true : false;
                    this.cbxDiagenesis.SelectedIndex = layer.LayerOption;
                    break;

            }

        }
        private void SetStationIdx(EFDC_Layer layer)
        {
            if (m_par.ID == Parameters.STATION__TEMPERATURE ||
                m_par.ID == Parameters.STATION__SALINITY ||
                m_par.ID == Parameters.STATION__DISSOLVED_OXYGEN
                )
            {
                // These assignments throw if the stored index is outside the combo box's range.
                this.cbxWeightingStation.SelectedIndex = layer.StationId;
                this.cbxWeightingTime.SelectedIndex = layer.BlockTimeId;
            }
        }
        private void GetStationIdx(ref int stnId, ref int blockId)
        {
            if (m_par.ID == Parameters.STATION__TEMPERATURE ||
                m_par.ID == Parameters.STATION__SALINITY ||
                m_par.ID == Parameters.STATION__DISSOLVED_OXYGEN
                )
            {
                stnId = this.cbxWeightingStation.SelectedIndex;
                // A disabled time combo box is saved as block 0.
                blockId = this.cbxWeightingTime.Enabled ? this.cbxWeightingTime.SelectedIndex : 0;
            }
        }
        private void BindWQOpt(EFDC_Layer layer)
        {
            switch (m_par.ID)
            {
                case Parameters.SEAGRASS:
                    if (layer.WQOption == 0)
                    {
                        this.rdConcentration.Checked = true;
                    }
                    else if (layer.WQOption == 1)
                    {
                        this.rdStaturation.Checked = true;
                    }
                    else if (layer.WQOption == 2)
                    {
                        this.rdAnoxicVolume.Checked = true;
                        this.txtDOCutoff.Text = layer.DOCutoff.ToString();
                    }

                    break;
                case Parameters.ALGAE:
                    // The stored integer is cast to the enum so SelectedValue matches the bound
                    // enum items.
                    this.cbxWQUnitOpt.SelectedValue = (WQBioGrowthFactorOptions)layer.WQOption;
                    break;
                case Parameters.TOTALPN:
                case Parameters.TOTALCHLA:
                    this.cbxWQUnitOpt.SelectedValue = (WQBioUnitOptions)layer.WQOption;
                    break;
            }
        }
        private void GetWQOpt(out int wqOpt, out float DoCutOff, out int BioMapHeight)
        {
            wqOpt = 0;
            DoCutOff = 0;
            BioMapHeight = 0;
            if (m_par.ID == Parameters.SEAGRASS)//Seagrass
            {
                if (this.rdConcentration.Checked)
                {
                    wqOpt = 0;
                }
                else if (this.rdStaturation.Checked)
                {
                    wqOpt = 1;
                }
                else if (this.rdAnoxicVolume.Checked)
                {
                    wqOpt = 2;
                    // The cutoff is read only for the anoxic-volume option; otherwise it stays 0.
                    float.TryParse(this.txtDOCutoff.Text, out DoCutOff);
                }
            }
            if (m_par.ID == Parameters.ALGAE) //algae
            {
                wqOpt = (int)GetSelectedBioOption();
            }
            else if (m_par.ID == Parameters.TOTALCHLA ||
                    m_par.ID == Parameters.TOTALPN
                    )
            {
                wqOpt = (int)GetSelectedUnitOption();
            }
        }
        private void BindToxOpt(EFDC_Layer layer)
        {
            if (m_par.ID == Parameters.BED_TOXIC_CONC ||
                m_par.ID == Parameters.TOXIC_CONC)
            {
                this.cbxToxOpt.SelectedIndex = layer.ToxicOption;
            }
        }
        private int GetToxOpt()
        {
            if (m_par.ID == Parameters.BED_TOXIC_CONC ||
                m_par.ID == Parameters.TOXIC_CONC)
            {
                return this.cbxToxOpt.SelectedIndex;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Only SHIP_STATUS writes these outputs; for any other parameter the caller's values pass
        /// through unchanged. Each value keeps its prior content when its text box does not parse.
        /// </summary>
        private void GetShipOptions(ref int shipIdx,
          ref int criteria1, ref int operator1, ref float value1,
          ref int criteria2, ref int operator2, ref float value2,
          ref int criteria3, ref int operator3, ref float value3)
        {
            if (m_par.ID == Parameters.SHIP_STATUS)
            {
                shipIdx = chkTotalClasses.Checked ? -1 : this.cbxClass.SelectedIndex;

                criteria1 = this.cbxCriteria1.SelectedIndex;
                operator1 = this.cbxOperator1.SelectedIndex;
                value1 = Common.Utilities.ParseFltSafe(this.txtCriteria1.Text, value1);

                criteria2 = this.cbxCriteria2.SelectedIndex;
                operator2 = this.cbxOperator2.SelectedIndex;
                value2 = Common.Utilities.ParseFltSafe(this.txtCriteria2.Text, value2);

                criteria3 = this.cbxCriteria3.SelectedIndex;
                operator3 = this.cbxOperator3.SelectedIndex;
                value3 = Common.Utilities.ParseFltSafe(this.txtCriteria3.Text, value3);
            }
        }
        /// <summary>
        /// Ship filter criteria reuse generic layer fields: StationId holds the ship,
        /// LayerOption/ClassOption/Level hold criterion 1, ToxicOption/WQOption/DOCutoff hold
        /// criterion 2, and BlockTimeId/TimeOption/TimeLen hold criterion 3. This mapping must stay
        /// in step with whatever stores the GetShipOptions outputs.
        /// </summary>
        private void SetShipOptions(EFDC_Layer layer)
        {
            if (layer.Parameter.ID == Parameters.SHIP_STATUS)
            {
                if (layer.StationId >= 0 && layer.StationId < cbxClass.Items.Count)
                {
                    this.cbxClass.SelectedIndex = layer.StationId;
                }
                chkTotalClasses.Checked = (layer.StationId == -1) ? true : false;

                if (layer.LayerOption >= 0 && layer.LayerOption < cbxCriteria1.Items.Count)
                {
                    this.cbxCriteria1.SelectedIndex = layer.LayerOption;
                }
                if (layer.ClassOption >= 0 && layer.ClassOption < cbxOperator1.Items.Count)
                {
                    this.cbxOperator1.SelectedIndex = layer.ClassOption;
                }
                if (layer.Level != null)
                {
                    this.txtCriteria1.Text = layer.Level.ToString();
                }
                if (layer.ToxicOption >= 0 && layer.ToxicOption < cbxCriteria2.Items.Count)
                {
                    this.cbxCriteria2.SelectedIndex = layer.ToxicOption;
                }
                if (layer.WQOption >= 0 && layer.WQOption < cbxOperator2.Items.Count)
                {
                    this.cbxOperator2.SelectedIndex = layer.WQOption;
                }
                this.txtCriteria2.Text = layer.DOCutoff.ToString();

                if (layer.BlockTimeId >= 0 && layer.BlockTimeId < cbxCriteria3.Items.Count)
                {
                    this.cbxCriteria3.SelectedIndex = layer.BlockTimeId;
                }
                if (layer.TimeOption >= 0 && layer.TimeOption < this.cbxOperator3.Items.Count)
                {
                    this.cbxOperator3.SelectedIndex = layer.TimeOption;
                }
                this.txtCriteria3.Text = layer.TimeLen.ToString();
            }
        }
        private void SetControls(EFDC_Layer layer)
        {
            if (layer.Model == null)
            {
                lblModels.Visible = false;
            }
            else
            {
                lblModels.Visible = true;
                // The maximum must be set before SetLayerIdx assigns a layer number to nudLayer.
                nudLayer.Maximum = layer.Model.Grid.KC;
            }

            // The group and parameter are selected first, because these selections rebuild the
            // option controls that the restore calls below fill in.
            SelectedIndex_cbxGrpPrimary(layer.Group);
            if (layer.Parameter != null)
            {
                if (layer.Parameter.ID == Parameters.USERDATA)
                {
                    cbxParameters.SelectedIndex = layer.ClassOption;
                    DisplayViewOption(layer.Parameter);
                }
                else
                {
                    SelectedIndex_cbxItemPrimary(layer.Parameter);
                    BindViewOption(layer.Parameter);
                }
            }
            // Ship options run before SetClassIdx, which also sets cbxClass and chkTotalClasses
            // for other ship parameters.
            SetShipOptions(layer);
            SetLayerIdx(layer);
            SetClassIdx(layer);
            SetStationIdx(layer);
            BindToxOpt(layer);
            BindWQOpt(layer);
            InclueIceInWS(layer);

            // layer.Parameter is dereferenced here even though it was null-checked above, so a
            // layer without a parameter fails at this point.
            if (layer.Parameter.Group == Group.LPT)
            {
                SetHisTimeOpts(layer.TimeOption, layer.TimeLen);
            }

            if (layer.Parameter.Group == Group.FLUX)
            {
                this.txtFluxTime.Text = layer.Time.ToString();
            }

            if (m_update && layer != null && layer.FixedTime && (m_Times != null && layer.TimeIdx >= 0))
            {
                this.scrollbarTime.Value = layer.TimeIdx;
                this.txtTime.Text = m_Times[layer.TimeIdx].ToString("F4");
            }
            else
            {
                this.scrollbarTime.Enabled = false;
                this.txtTime.Enabled = false;
            }
        }

        private void BindSedimentClass()
        {
            if (m_model.NSXD > 0 && m_model.SedimentModule != null)
            {
                List<SedimentClass> srcClasses = new List<SedimentClass>();
                List<SedimentClass> orgClasses = m_model.SedimentModule.Classes;
                // ZLJ and AQ models list every class. Other models list only the classes whose
                // cohesive or non-cohesive module is switched on, so combo indices then count
                // filtered classes only.
                if (m_model.SedimentModule.IsSedZLJ || m_model.isAQModel)
                {
                    srcClasses.AddRange(orgClasses.ToList());
                }
                else
                {

                    for (int i = 0; i < orgClasses.Count; i++)
                    {
                        if (m_model.IsCohesiveOn && !orgClasses[i].IsNonCohesive)
                        {
                            srcClasses.Add(orgClasses[i]);
                        }
                        else if (m_model.IsNoncohesiveOn && orgClasses[i].IsNonCohesive)
                        {
                            srcClasses.Add(orgClasses[i]);
                        }
                    }
                }
                this.cbxClass.DataSource = srcClasses;
            }
        }
    }
}
