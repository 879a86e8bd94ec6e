/*
 * Copies the temperature dialog's controls into the model's temperature, bed heat, atmosphere,
 * sediment, water quality and ice settings, and keeps the dialog's layout and button states in
 * step with the selected options. btnOK_Click calls GetControls first, so the flags it writes
 * (Icflag, bed Icflag, ThermalThickness) are current. It then rebuilds the constant
 * initial-condition arrays and bed thickness, and raises OnRefreshData. The ice handlers share
 * cboIceOption, IceModule.Enabled and IsDataSeriesChangedOrIceEnabled. The Assign and shade
 * buttons open grid interpolation editors and write the results back only when the editor returns
 * OK.
 */
using System;
using System.Windows.Forms;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Temperature;

namespace EVRALIX.EE {
	public partial class frmTemperature : Form {
		#region Methods

		/// <summary>
		/// Does nothing when m_model is null. TransportOption starts as the raw cbxHeat index and
		/// may be raised by 10 further down. Text values read with ParseTo are given 0 as the
		/// second argument.
		/// </summary>
		public void GetControls() {
            if (m_model != null)
            {
                m_model.TempModule.ControlData.TransportOption = cbxHeat.SelectedIndex;

                float temo;
                // With spatial variation the constant comes from m_temoConstant, not the text box.
                // Otherwise the text is parsed and made non-negative, so "-4.5" stores 4.5. If
                // parsing fails, IcConstant keeps its previous value, because no branch assigns
                // it.
                if (chkSpatiallyVaryTEM.Checked)
                {
                   m_model.TempModule.ControlData.InitialConditions.IcConstant =  m_temoConstant;
                }
                else if (float.TryParse(txtTEMO.Text, out temo))
                {
                    m_model.TempModule.ControlData.InitialConditions.IcConstant = Math.Abs(temo);
                }

                // The ice option is stored only when an ice module exists; otherwise the combo's
                // selection is ignored here.
                if(m_model.IceModule != null){
                    m_model.TempModule.ControlData.Ice.IceOption = cboIceOption.SelectedIndex;

                }

                // btnOK_Click tests this flag for 0 to decide whether to rebuild the
                // initial-condition array from IcConstant.
                m_model.TempModule.ControlData.InitialConditions.Icflag = chkSpatiallyVaryTEM.Checked ? 1 : 0;


                // Solar option index 3 is the only case that reads the TSS light coefficient and
                // the water quality light coefficients.
                if (cbxSolarOpt.SelectedIndex == 3)
                {
                    m_model.SedimentModule.ControlData.KeTss = StringExtensions.ParseTo(txtTSS.Text, 0.0f);
                }

                if (m_model.IsWaterQualityOn && cbxSolarOpt.SelectedIndex == 3)
                {
                    var wqmodule = m_model.WQModule;

                    // TryParse sets its out argument to 0 on failure, so a box that cannot be
                    // parsed zeros the matching coefficient rather than keeping the old one.
                    float.TryParse(txtDOM.Text, out wqmodule.KeDOC);
                    float.TryParse(txtCHLaCoeff.Text, out wqmodule.KeChl);
                    float.TryParse(txtPOC.Text, out wqmodule.KePOC);
                    float.TryParse(txtCHLaExponent.Text, out wqmodule.KeChle);

                }



                // Everything from here on, including the solar option itself, is written only when
                // the atmosphere module exists.
                if (m_model.AtmModule != null)
                {
                    m_model.TempModule.ControlData.SolarRadiation.Option = cbxSolarOpt.SelectedIndex;
               
                    var temp = m_model.AtmModule;

                    // The spatial heat-factor choice is kept on the atmosphere module and mirrored
                    // as 1 or 0 in SurfaceHeat.SpatiallyVary.
                    temp.HeatFactors = chkSpatiallyVaryFactors.Checked;
                    m_model.TempModule.ControlData.SurfaceHeat.SpatiallyVary = temp.HeatFactors ? 1 : 0;

                    
                    m_model.AtmModule.ControlData.ComputeSolarRad = chkOverrideSolarRadiation.Checked;

                    m_model.TempModule.ControlData.EvaporativeLosses.Option = cbxEvaporation.SelectedIndex;
                    
                    m_model.TempModule.ControlData.SolarRadiation.UseShading = chkUseShade.Checked;

                    BedHeatExchange model = m_model.TempModule.ControlData.BedHeat;


                    // Bed values follow the same pattern as the water column: stored constants
                    // when spatially varying, otherwise non-negative values parsed from the
                    // uniform text boxes.
                    if (chkSpatialBedVarying.Checked)
                    {
                        model.InitialConditions.IcConstant = m_bedTempConstant;
                        model.ThermalThickness = m_bedThkConstant;
                    }
                    else
                    {
                        model.InitialConditions.IcConstant = Math.Abs(StringExtensions.ParseTo<float>(txtUniformBedTemp.Text, 0));
                        model.ThermalThickness = Math.Abs(StringExtensions.ParseTo<float>(txtUniformThermalThickness.Text, 0));
                    }
                    
                    model.InitialConditions.Icflag = chkSpatialBedVarying.Checked ? 1 : 0;

                    // The evaporative transfer coefficient is read only for heat option 1; for
                    // other options the stored value is left as it was.
                    if (cbxHeat.SelectedIndex == 1)
                    {
                        m_model.TempModule.ControlData.SurfaceHeat.Evaporative.Coefficient = Math.Abs(StringExtensions.ParseTo<float>(txtEvapHeatTransfer.Text, 0));
                    }

                    m_model.TempModule.ControlData.SurfaceHeat.Evaporative.UseWind = chkEvapVaryWindSpeed.Checked;

                    m_model.TempModule.ControlData.SurfaceHeat.Convective.Coefficient = Math.Abs(StringExtensions.ParseTo<float>(txtConvHeatTransfer.Text, 0));
                    m_model.TempModule.ControlData.SurfaceHeat.Convective.UseWind = chkConvVaryWindSpeed.Checked;

                    // These two coefficients are not passed through Math.Abs. Bed heat exchange is
                    // enabled only when its box is checked and their sum is positive. For example,
                    // 0.5 and -0.5 sum to 0, so it stays disabled.
                    model.HeatEx = StringExtensions.ParseTo(txtHeatTransferCoeff.Text, 0f);
                    model.HeatExConvective = StringExtensions.ParseTo(txtConvectiveHeatTransferCoeff.Text, 0f);

                    model.Enabled = chkActiveBedHeatExchange.Checked && (model.HeatExConvective + model.HeatEx) > 0;

                    model.AllowToVary = chkVaryingBedTemp.Checked;
                    model.SolarToWater = chkBedSolarToWater.Checked;

                    m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast = StringExtensions.ParseTo(txtBackground.Text, 0f);
                    m_model.TempModule.ControlData.SolarRadiation.ExtinctionSlow = StringExtensions.ParseTo(txtSlowCoefficient.Text, 0f);
                    m_model.TempModule.ControlData.SolarRadiation.FractionFast = StringExtensions.ParseTo(txtFractionAttenuatedFast.Text, 0f);
                    m_model.TempModule.ControlData.SolarRadiation.MinFractionTop = StringExtensions.ParseTo(txtMinFraction.Text, 0f);

                    // TransportOption still holds the cbxHeat index at this point. An index above
                    // 9, with temperature on, is shifted by 10, so 12 becomes 22.
                    if (m_model.TempModule.ControlData.TransportOption > 9)
                    {
                        if (m_model.IsTemperatureOn) {
                            m_model.TempModule.ControlData.TransportOption += 10;
                        }
                    }

                    // The wind function coefficients A, B and C are read only for evaporation
                    // indices 3 through 10, and only when a wind module exists.
                    if ((cbxEvaporation.SelectedIndex > 2) && (cbxEvaporation.SelectedIndex < 11) && (m_model.WindModule != null))
                    {
                        var e = m_model.TempModule.ControlData.EvaporativeLosses;

                        double wixfa= StringExtensions.ParseTo(txtA.Text, 0.0);
                        e.WINDFA = wixfa;


                        double wixfb = StringExtensions.ParseTo(txtB.Text, 0.0);
                        e.WINDFB = wixfb;

                        double wixfc = StringExtensions.ParseTo(txtC.Text, 0.0);
                        e.WINDFC = wixfc;
                    }



                    // The COARE settings are read for every heat option, not only when the COARE
                    // group is shown.
                    m_model.TempModule.ControlData.SurfaceHeat.CoareOptions.BoundaryThickness = StringExtensions.ParseTo(tbxPBLHeight.Text, 0f);
                    m_model.TempModule.ControlData.SurfaceHeat.CoareOptions.SensorHeight = StringExtensions.ParseTo(tbxTempHeight.Text, 0f);
                    m_model.TempModule.ControlData.SurfaceHeat.CoareOptions.Iterations = StringExtensions.ParseTo(txtNITS.Text, 0);

                    m_model.TempModule.ControlData.SurfaceHeat.Convective.UseWind = chkConvVaryWindSpeed.Checked;

                    
                }
            }
		}

		#endregion

		#region Events

        /// <summary>
        /// The BedHeat reference is taken before GetControls runs. It is used afterwards for the
        /// thickness default and the bed initial-condition branch.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            BedHeatExchange model = m_model.TempModule.ControlData.BedHeat;
            

            this.GetControls();

            if(m_atmSwitch != null){
                m_model.AtmModule.Enabled = m_atmSwitch.Enabled;
            }

            var inicond = m_model.TempModule.ControlData.InitialConditions;

            // For a constant initial condition, IC is resized to 1 × LC × KC and filled with
            // IcConstant, and the cached statistics are cleared. m_values is pointed at the new
            // layer so that a later Assign starts from it.
            if (inicond.Icflag == 0)
            {
                ArrayResize.Resize3D<float>(ref m_model.TempModule.IC, 1, m_model.Grid.LC, m_model.Grid.KC);
                m_model.TempModule.SetConstantIC(ref m_model.TempModule.IC[0], m_model.Grid.KC, inicond.IcConstant);
                m_model.TempModule.ICStats = null;
                m_values = m_model.TempModule.IC[0];
            }


            // A zero bed thickness is replaced by 1 before either the constant fields or the
            // per-cell fill use it.
            if (model.ThermalThickness == 0)
            {
                model.ThermalThickness = 1;
            }

            // Constant bed: ApplyConstantBedFields sets the fields. Spatially varying bed: only
            // thicknesses of 0.001 or less in active cells are replaced by the uniform thickness.
            if (model.InitialConditions.Icflag == 0)
            {
                ApplyConstantBedFields();
            }
            else
            {
                for (var i = 0; i < this.m_model.Grid.LC; i++)
                {
                    // Grid.Cell is called with i + 1 while TBedThk is indexed with i. With LC =
                    // 100, i runs 0..99 and the cells visited are 1..100.
                    var cell = this.m_model.Grid.Cell(i + 1);
                    
                    if (cell == null || !cell.IsActive)
                        continue;

                    if (m_model.AtmModule.TBedThk != null && m_model.AtmModule.TBedThk[i] <= 0.001)
                    {
                        m_model.AtmModule.TBedThk[i] = (float)model.ThermalThickness;
                    }
                }
            }

            // Listeners are notified with null event arguments once all model writes are done.
            if (OnRefreshData != null)
            {
                OnRefreshData(sender, null);
            }
        }

        /// <summary>
        /// The ice option is written temporarily so the series editor sees the current combo
        /// choice, and is restored to its old value at the end. The weighting button needs option
        /// 1, ice on, a module present and more than one series.
        /// </summary>
        private void btnIceTimeSeries_Click(object sender, EventArgs e) {
            this.IsDataSeriesChangedOrIceEnabled = true;

            var oldIceOption = m_model.TempModule.ControlData.Ice.IceOption;

            m_model.TempModule.ControlData.Ice.IceOption = cboIceOption.SelectedIndex;

            // The editor's out flag is combined with the flag set above, so an earlier ice
            // state change is kept.
            bool seriesChanged;
            EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<IceDataSeries>(m_parent, m_model, ref m_model.IceModule.ISER, DataSeriesType.Ice, 0, out seriesChanged);
            this.IsDataSeriesChangedOrIceEnabled = this.IsDataSeriesChangedOrIceEnabled || seriesChanged;

            txtIceSerieCount.Text = this.m_model.IceModule.ISER.Count.ToString();
            this.btnIceWeighting.Enabled = cboIceOption.SelectedIndex == 1 && m_model.IsIceOn && m_model.IceModule != null && this.m_model.IceModule.ISER.Count > 1;

            m_model.TempModule.ControlData.Ice.IceOption = oldIceOption;
        }

        /// <summary>
        /// Without an ice module the combo shows option 0 and the count shows 0. Either way,
        /// EnableIceControls then sets the module's Enabled flag and the button states.
        /// </summary>
        private void ShowIce() {
            if (m_model.IceModule != null) {
                cboIceOption.SelectedIndex = m_model.TempModule.ControlData.Ice.IceOption;
                txtIceSerieCount.Text = this.m_model.IceModule.ISER.Count.ToString();
            }
            else {
                cboIceOption.SelectedIndex = 0;
                txtIceSerieCount.Text = "0";
            }

            EnableIceControls();
        }

        /// <summary>
        /// Button states are first set from the option alone; any option other than 0 enables the
        /// ice module. After ActivateQuantities, if ice is on, the series button is enabled for
        /// options 1 and 2, overriding the earlier rule that allowed option 1 only.
        /// </summary>
        private void EnableIceControls() {
            btnParams.Enabled = cboIceOption.SelectedIndex != 0;
            btnIceTimeSeries.Enabled = cboIceOption.SelectedIndex == 1;
            btnAssignIceThickness.Enabled = cboIceOption.SelectedIndex == 3 || cboIceOption.SelectedIndex == 4;
            btnIceWeighting.Enabled = false;

            if (m_model.IceModule != null) {
                m_model.IceModule.Enabled = cboIceOption.SelectedIndex != 0;
            }
            m_model.Parameters.ActivateQuantities();
            if (m_model.IsIceOn)
            {
                this.IsDataSeriesChangedOrIceEnabled = true;
            }

            if (m_model.IsIceOn)
            {
                btnIceWeighting.Enabled = cboIceOption.SelectedIndex == 1 && ((m_model.IceModule != null) && (m_model.IceModule.ISER.Count > 1));
                if ((cboIceOption.SelectedIndex == 1) || (cboIceOption.SelectedIndex == 2))
                {
                    btnIceTimeSeries.Enabled = true;
                }
                else
                {
                    btnIceTimeSeries.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Opens the weighting form modally; nothing is read back from it here.
        /// </summary>
        private void btnIceWeighting_Click(object sender, EventArgs e)
        {
            frmMapWeighting formMapWeighting = new frmMapWeighting(m_model, 3);
            Common.Utilities.SetControlCenter(this, formMapWeighting);
            formMapWeighting.ShowDialog();
        }

        /// <summary>
        /// Rebuilds the layout from the heat option. groupBox3's height is first reset to
        /// grpSurfaceHeat.Top + 6, and each branch then grows it. Option 0 forces evaporation to
        /// index 0 and disables it. Option 2 shows the COARE group in the surface-heat slot. The
        /// other options hide COARE.
        /// </summary>
        private void cbxHeat_SelectedIndexChanged(object sender, EventArgs e)
        {
            grbEvap.Visible = true;
            if (cbxHeat.SelectedIndex == 1 || cbxHeat.SelectedIndex == 3 || cbxHeat.SelectedIndex == 2 || cbxHeat.SelectedIndex == 4)
            {
                grbEvap.Enabled = true;
            }
            else
            {
                grbEvap.Enabled = false;
            }
        
            this.groupBox3.Height = this.grpSurfaceHeat.Top + 6;
            if (this.cbxHeat.SelectedIndex == 0)
            {
                this.cbxEvaporation.SelectedIndex = 0;
                this.cbxEvaporation.Enabled = false;
            }
            else if (this.cbxHeat.SelectedIndex == 2)
            {
                grpSurfaceHeat.Visible = false;
                if (this.grbCOARE.Visible == false)
                {
                    this.grbCOARE.Visible = true;
                }

                grbCOARE.Top = grpSurfaceHeat.Top;

                this.groupBox3.Height = this.groupBox3.Height + 6 + grbCOARE.Height;
            }
            else
            {
                 this.cbxSolarOpt.Enabled = true;
                this.grbCOARE.Visible = false;
            }


            // deltaHeight is also the gap above grpBedHeat. It stays 6 for options 1 and 2.
            // Options 3 and 4 get 0, since COARE was just hidden. Option 0 gets COARE's height + 6
            // if COARE was left visible, because that branch does not hide it.
            int deltaHeight = 6;
            if (this.cbxHeat.SelectedIndex == 1)
            {
                grpSurfaceHeat.Visible = true;
                
                this.groupBox3.Height = this.groupBox3.Height + 6 + this.grpSurfaceHeat.Height;
            }
            else if (this.cbxHeat.SelectedIndex != 2)
            {
                grpSurfaceHeat.Visible = false;
                deltaHeight = this.grbCOARE.Visible ? grbCOARE.Height +6 : 0;
                this.groupBox3.Height = this.groupBox3.Height + deltaHeight;
            }

            var bedHeatOption = cbxHeat.SelectedIndex;

            this.grpBedHeat.Top = groupBox3.Top + groupBox3.Height + deltaHeight;
           

            // The heat index is stored as the active sub-model even before the form is ready. The
            // solar option is switched from 0 to 2 only once m_ready is set, so loading the form
            // does not change a stored solar option.
            m_model.TempModule.ActiveSubModel = bedHeatOption;
              
            if (m_ready)
            {
                if (cbxHeat.SelectedIndex == 1 || cbxHeat.SelectedIndex == 2)
                {
                    if (cbxSolarOpt.SelectedIndex == 0)
                    {
                        cbxSolarOpt.SelectedIndex = 2;
                    }
                }
            }

            this.EnableBedSolarToWater();
        }

        private void btnTemperatureSeriesWeighting_Click(object sender, EventArgs e)
        {
            frmMapWeighting formMapWeighting = new frmMapWeighting(m_model, 2);
            Common.Utilities.SetControlCenter(this, formMapWeighting);
            formMapWeighting.ShowDialog(this);
        }

        /// <summary>
        /// The shade factors are replaced only when the editor returns OK; without an atmosphere
        /// module the button does nothing.
        /// </summary>
        private void btnShadeFactors_Click(object sender, EventArgs e)
        {
            var atm = m_model.AtmModule;
            if (atm != null)
            {
                frmInterp2D f = new frmInterp2D(m_model.Grid, atm.PShade) {
                   Text =  string.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Solar Radiation SHADE Factors")
                };
                Common.Utilities.SetControlCenter(this, f);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    atm.PShade = f.Results;
                }
            }
        }

		/// <summary>
		/// The checkbox is enabled even when temperature is off. On OK, the editor's layer replaces
		/// IC[0], the flag is set to spatially varying and the water-column average is shown with
		/// three decimals. A TransportOption of 0 is raised to 4 before the QA check runs on that
		/// average.
		/// </summary>
		private void btnAssign_Click(object sender, EventArgs e) {
			this.chkSpatiallyVaryTEM.Enabled = true;
            if (m_model.IsTemperatureOn) {

                frmInterpLayer f = new frmInterpLayer(m_model.Grid, this.m_values) {
                    Text = $"{EVRALIX.EFDC.Constants.InterpolationFormTitle}: Temp"
                };
                
                Common.Utilities.SetControlCenter(this, f);
                if (f.ShowDialog(this) == DialogResult.OK) {
                    this.chkSpatiallyVaryTEM.Checked = true;

                    m_model.TempModule.IC[0] = f.Results;
                    this.m_values = m_model.TempModule.IC[0];

                    m_model.TempModule.ICStats = null;
                    m_model.TempModule.ControlData.InitialConditions.Icflag = 1;

                    var average = WaterColumnIcAverage();
                    txtTEMO.Text = string.Format("{0:F3}", average);
                    if (m_model.TempModule.ControlData.TransportOption == 0) {
                        m_model.TempModule.ControlData.TransportOption = 4;
                    }
                    ICTemp_QAQCCheck(average);
                }
            }
		}

		/// <summary>
		/// When TBed is missing, it is created as 2 × LC zeros. Only TBed[0] is edited, and a
		/// cancelled editor leaves the new arrays in place.
		/// </summary>
		private void btnBedTemp_Click(object sender, EventArgs e) {
            var atmosModule = m_model.AtmModule;
            if (atmosModule != null) {
                if (atmosModule.TBed == null) {
                    atmosModule.TBed = new float[2][];
                    for (var i = 0; i < 2; i++) {
                        atmosModule.TBed[i] = new float[m_model.Grid.LC];
                    }
                }


                frmInterp2D f = new frmInterp2D(m_model.Grid, atmosModule.TBed[0]) {
                    Text = $"{EVRALIX.EFDC.Constants.InterpolationFormTitle}: Bed Temperature"
                };

                Common.Utilities.SetControlCenter(this, f);
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;

                atmosModule.TBed[0] = f.Results;
                ShowBedFieldAverages();
            }
        }

        #endregion
    }
}
