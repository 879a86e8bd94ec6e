/*
 * Lays out the option panels that belong to the selected parameter, fills their controls, and
 * later turns the user's choices back into a layer index and depth. DisplayViewOption hides every
 * option panel, then chooses by parameter which panels stack under the group box, or under the ice
 * panel in a 2DV plot of an ice group. It carries the running top edge in tpHeight, which then
 * places the buttons, sizes grpParams and, through UpdateFormSize, sets the form height.
 * BindViewOption, BindWQOpt and BindWCOptions fill the option controls, and GetSelectedSEDOption
 * and GetLayerIdx read cbxDiagenesis, cbxLayerOpt, nudLayer and txtFixedDepth back as those
 * methods left them. The state shared between the methods is the form's controls plus m_model,
 * m_layer, m_par and is2DVPlot.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        /// <summary>
        /// Rebuilds the option area for parId. Each case picks the panels for its parameter family
        /// and binds their values. Parameters that no case lists fall to default, where tpHeight
        /// stays just below grpGroup, or below the ice panel in a 2DV plot of an ice group.
        /// </summary>
        private void DisplayViewOption(Parameters parId)
        {
            Parameter par = m_model.GetParameter(parId);

            // Every option panel is hidden and moved to the left margin before the switch, so
            // panels from a previously selected parameter do not carry over; only the cases below
            // lay panels out again.
            grpLayer.Visible = false;
            grpClass.Visible = false;
            groupDiagenesis.Visible = false;
            grpSEDZLJ.Visible = false;
            cbxParameters.Text = par.Name;
            cbxParameters.Enabled = true;

            grpLayer.Left = gap;
            grpClass.Left = gap;
            groupDiagenesis.Left = gap;
            grpSEDZLJ.Left = gap;
            // The fixed-depth box sits at exactly the layer spinner's position, overlaying it.
            txtFixedDepth.Left = nudLayer.Left;
            txtFixedDepth.Top = nudLayer.Top;

            grpBioOptions.Visible = false;
            grpBioOptions.Left = gap;
            grpIceOption.Visible = false;
            grpIceOption.Left = gap;
            grpLPTOptions.Visible = false;
            grpLPTOptions.Left = gap;
            grpIrrad.Visible = false;
            grpIrrad.Left = gap;
            grpDO.Visible = false;
            grpDO.Left = gap;
            cbxToxOpt.Visible = false;
            lblToxOpt.Visible = false;

            // Default top edge for the buttons is one gap below grpGroup, e.g. Top 10, Height 60
            // and gap 6 give 76; each case that lays out a panel overwrites it.
            var tpHeight = grpGroup.Top + grpGroup.Height + gap;
            // The layer spinner is capped at the grid's layer count KC; the DeltaMass1 case
            // replaces this cap.
            nudLayer.Maximum = m_model.Grid.KC;

            // Height passed with grpClass when it holds only the class combo: the combo's bottom
            // plus one gap, e.g. Top 20, Height 21 and gap 6 give 47.
            var clHeight = cbxClass.Top + cbxClass.Height + gap;

            // Taller variant for Toxic_Contaminant and Diffusivity, measured from lblToxOpt.Top,
            // so that the toxics option row made visible in that case fits inside grpClass.
            var ctlHeight = lblToxOpt.Top + cbxClass.Height + gap;

            // ctrl is the control the first laid-out panel stacks under; in a 2DV plot of a group
            // that includes ice, the ice panel goes first and the other panels go below it.
            var icctrl = CheckIncludedIce(par.Group);
            var ctrl = grpGroup;
            if (is2DVPlot & icctrl)
            {
                tpHeight = GetHeightForm(grpIceOption, grpGroup, gap, 0);
                ctrl = grpIceOption;
            }

            // Cases are matched in textual order, so a value inside one of the when ranges below
            // that is also named in an earlier case is handled by the earlier case.
            switch (par.ID)
            {
                case Parameters.Ice1:
                case Parameters.Ice2:
                case Parameters.Ice3:
                    // Outside a 2DV plot the ice panel is laid out only when the model has ice
                    // switched on; in a 2DV plot it was already placed above the switch.
                    if (!is2DVPlot & m_model.IsIceOn)
                    {
                           tpHeight = GetHeightForm(grpIceOption, grpGroup, gap, 0);
                    }

                    break;
                case Parameters.Temperature:
                case Parameters.Dye:
                case Parameters.Bed_Thickness:
                case Parameters.Bed_Porosity:
                case Parameters.Bed_Density:
                case Parameters.Bed_Void_Ratio:
                case Parameters.V_Velocity:
                case Parameters.Shear_Stress:
                case Parameters.Evaporation:
                case Parameters.Vertical_Eddy_Diffusivity:
                case Parameters.Vertical_Mixing_Length:
                case Parameters.Turbulent_Intensity:
                case Parameters.Layer_Thickness:
                case Parameters.Cell_Volume:
                    // grpLayer is laid out only when is2DVPlot is false, here and in every later
                    // case that uses it.
                    if (!is2DVPlot)
                    {
                        tpHeight = GetHeightForm(grpLayer, ctrl, gap, 0);
                    }

                    BindViewOption(par.ID);
                    break;
                case Parameters.Salinity:
                case Parameters.Depth_Averaged_Velocity:
                case Parameters.Vertical_Velocities:
                case Parameters.U_Velocity:
                    if (!is2DVPlot)
                    {
                        tpHeight = GetHeightForm(grpLayer, ctrl, gap, 0);
                        // The class panel stacks under the layer panel, and the tpHeight from this
                        // second call is the one that counts.
                        tpHeight = GetHeightForm(grpClass, grpLayer, gap, clHeight);
                    }
                    else
                    {
                        tpHeight = GetHeightForm(grpClass, ctrl, gap, clHeight);
                    }

                    BindViewOption(par.ID);
                    break;
                case Parameters.Toxic_Contaminant:
                case Parameters.Diffusivity:
                    {
                        // Only these two parameters show the toxics option row, which is why
                        // ctlHeight is passed for grpClass instead of clHeight.
                        cbxToxOpt.Visible = true;
                        lblToxOpt.Visible = true;
                        if (!is2DVPlot)
                        {
                            tpHeight = GetHeightForm(grpLayer, ctrl, gap, 0);
                            tpHeight = GetHeightForm(grpClass, grpLayer, gap, ctlHeight);
                        }
                        else
                        {
                            tpHeight = GetHeightForm(grpClass, ctrl, gap, ctlHeight);
                        }

                        BindViewOption(par.ID);
                        break;
                    }
                case Parameters.Nutrient:
                    {
                        if (!is2DVPlot)
                        {
                            tpHeight = GetHeightForm(grpLayer, ctrl, gap, 0);
                        }

                        // Outside a 2DV plot the class panel stacks under the layer panel,
                        // otherwise under ctrl.
                        if (!is2DVPlot)
                        {
                            tpHeight = GetHeightForm(grpClass, grpLayer, gap, clHeight);
                        }
                        
                        else
                        {
                            tpHeight = GetHeightForm(grpClass, ctrl, gap, clHeight);
                        }

                        BindViewOption(par.ID);
                        break;
                    }
                case Parameters.Salt:
                case Parameters.Flux_U_Velocity:
                case Parameters.Flux_V_Velocity:
                    if (!is2DVPlot)
                    {
                        tpHeight = GetHeightForm(grpLayer, ctrl, gap, 0);
                        // Salt keeps only the layer panel; the two flux parameters also get the
                        // class panel, under grpLayer, or under ctrl in a 2DV plot.
                        tpHeight = par.ID != Parameters.Salt
                            ? GetHeightForm(grpClass, grpLayer, gap, clHeight)
                            : tpHeight;
                    }
                    else if (par.ID != Parameters.Salt)
                    {
                        tpHeight = GetHeightForm(grpClass, ctrl, gap, clHeight);
                    }

                    BindViewOption(par.ID);
                    break;
                case Parameters.Dyn_WC_Variable:
                // These ranges depend on the declaration order of the Parameters enum: every value
                // between the bounds falls into this case.
                case var _ when par.ID >= Parameters.Total_Chlorophyll && par.ID <= Parameters.Fecal_Coliform:
                case var _ when par.ID >= Parameters.Total_Organic_Carbon && par.ID <= Parameters.Light_Extinction:
                    BindViewOption(par.ID);
                    // Oxygen also gets its option radios loaded from m_layer, and the DO panel
                    // stacked under the layer panel, or under ctrl in a 2DV plot. Other parameters
                    // in this case get at most the layer panel.
                    if (par.ID == Parameters.Oxygen)
                    {
                        BindWQOpt(m_layer);
                    }
                    if (!is2DVPlot)
                    {
                        tpHeight = GetHeightForm(grpLayer, ctrl, gap, 0);
                        if (par.ID == Parameters.Oxygen)
                        {
                            tpHeight = GetHeightForm(grpDO, grpLayer, gap, 0);
                        }
                    }
                    else 
                    {
                        if (par.ID == Parameters.Oxygen)
                        {
                            tpHeight = GetHeightForm(grpDO, ctrl, gap, 0); 
                        }
                    }

                    break;
                case Parameters.Detrital_C_Conc:
                case Parameters.Detrital_Si_Conc:
                case Parameters.Detrital_N_Conc:
                case Parameters.Temp_Bioturbation:
                case Parameters.Detrital_P_Conc:
                    BindViewOption(parId);
                    // BindWQOpt sets the unit combo for Detrital_P_Conc and Detrital_Si_Conc and
                    // the growth-factor value for Detrital_C_Conc; for the other two parameters
                    // here it sets nothing.
                    BindWQOpt(m_layer);
                    // The bio panel always comes first; the layer panel stacks under it, except
                    // for Detrital_Si_Conc and in 2DV plots.
                    tpHeight = GetHeightForm(grpBioOptions, ctrl, gap, 0);
                    if (!is2DVPlot && par.ID != Parameters.Detrital_Si_Conc)
                    {
                        tpHeight = GetHeightForm(grpLayer, grpBioOptions, gap, 0);
                    }

                    break;
                case Parameters.Groundwater_Temp:
                case Parameters.Pore_Sal_Conc:
                    {
                        BindViewOption(parId);
                        // Only the bio panel is laid out, with no layer panel, even outside a 2DV
                        // plot.
                        tpHeight = GetHeightForm(grpBioOptions, ctrl, gap, 0);
                        break;
                    }
                case Parameters.Sed_Clasificaton:
                    // The order is reversed from the Salinity case: the class panel goes directly
                    // under ctrl and the layer panel under it.
                    tpHeight = GetHeightForm(grpClass, ctrl, gap, clHeight);
                    if (!is2DVPlot)
                    {
                        tpHeight = GetHeightForm(grpLayer, grpClass, gap, 0);
                    }
                    BindViewOption(par.ID);
                    break;
                case Parameters.Sediment_Porosity:
                case Parameters.Organic_Matter_Flux:
                case Parameters.Net_Sflux_Act:
                case Parameters.Net_PO4t_Flux:
                case Parameters.Net_NH4_Flux:
                case Parameters.Net_NO3_Flux:
                    {
                        // The diagenesis combo is refilled with a fixed list and reset to its
                        // first entry. GetLayerIdx does not list these six parameters, so for them
                        // it leaves layIdx at -999.
                        lblDiagenesis.Text = "Sed Class:";
                        cbxDiagenesis.Items.Clear();
                        cbxDiagenesis.Items.Add("Total");
                        cbxDiagenesis.Items.Add("G-Class 1");
                        cbxDiagenesis.Items.Add("G-Class 2");
                        cbxDiagenesis.Items.Add("G-Class 3");
                        cbxDiagenesis.SelectedIndex = 0;
                        tpHeight = GetHeightForm(groupDiagenesis, ctrl, gap, 0);
                        break;
                    }
                case Parameters.Percent_Sand_Deposition:
                case Parameters.Percent_Silt_Deposition:
                case Parameters.Sediment_Thickness:
                case Parameters.Erosion_Potential_DiaM:
                    {
                        // The entries map to indexes 0 to 2, which GetLayerIdx returns unchanged
                        // as the layer index.
                        lblDiagenesis.Text = "Layer:";
                        cbxDiagenesis.Items.Clear();
                        cbxDiagenesis.Items.Add("Avg.");
                        cbxDiagenesis.Items.Add("Layer 1");
                        cbxDiagenesis.Items.Add("Layer 2");
                        cbxDiagenesis.SelectedIndex = 0;
                        tpHeight = GetHeightForm(groupDiagenesis, ctrl, gap, 0);
                        break;
                    }
                case Parameters.Erosion_Potential_dp1:
                    {
                        lblDiagenesis.Text = "Layer:";
                        cbxDiagenesis.Items.Clear();
                        cbxDiagenesis.Items.Add("P Bio Si");
                        cbxDiagenesis.Items.Add("Layer 1");
                        cbxDiagenesis.Items.Add("Layer 2");
                        cbxDiagenesis.SelectedIndex = 0;
                        tpHeight = GetHeightForm(groupDiagenesis, ctrl, gap, 0);
                        // btnAdd moves only in this case; the other two buttons are set again
                        // after the switch to the same value.
                        btnAdd.Top = tpHeight;
                        btnUpdate.Top = tpHeight;
                        btnProperties.Top = tpHeight;
                        break;
                    }
                case Parameters.Oxygen_Flux:
                    {
                        lblDiagenesis.Text = "Oxygen Option:";
                        cbxDiagenesis.Items.Clear();
                        cbxDiagenesis.Items.Add("Total");
                        cbxDiagenesis.Items.Add("C Only");
                        cbxDiagenesis.Items.Add("N Only");
                        cbxDiagenesis.SelectedIndex = 0;
                        tpHeight = GetHeightForm(groupDiagenesis, ctrl, gap, 0);
                        break;
                    }
                case Parameters.Particle_Count:
                case Parameters.Particle_Density:
                case Parameters.Particle_Age:
                case Parameters.Particle_Mass:
                case Parameters.Particle_Residence_Time:
                case Parameters.Particle_Travel_Distance:
                case Parameters.Particle_Depth:
                    {
                        tpHeight = GetHeightForm(grpLPTOptions, ctrl, gap, 0);
                        // If m_layer is a particle layer, the tolerance width and its check box
                        // are loaded from it; any other layer leaves those controls as they were.
                        SetHisTimeOpts(0, 0f);
                        if (m_layer is LPTLayer lptLayer)
                        {
                            txtLPTToleranceWid.Text = lptLayer.ToleraceWid.ToString();
                            chkTolWid.Checked = lptLayer.UseTolerance;
                        }

                        break;
                    }
                case Parameters.Solar_Irradiance:
                case Parameters.Photolysis_Rate:
                    {
                        tpHeight = GetHeightForm(grpIrrad, ctrl, gap, 0);
                        // The irradiance depth shown is the model-wide value, not a per-layer one.
                        txtIrradianceDepth.Text = m_model.IrradianceDepth.ToString();
                        break;
                    }
                case Parameters.Mass1:
                case Parameters.Mass2:
                case Parameters.Mass3:
                case Parameters.Mass4:
                case Parameters.Mass5:
                case Parameters.Mass6:
                case Parameters.Mass7:
                case Parameters.Mass8:
                case Parameters.Mass9:
                case Parameters.Mass10:
                    // Panels follow the parameter's own dimensions: a layer panel only for more
                    // than one layer outside a 2DV plot, and a class panel only for more than one
                    // class. A mass with one layer and one class gets no panel and no binding.
                    if (!is2DVPlot && par.Layers > 1)
                    {
                        tpHeight = GetHeightForm(grpLayer, ctrl, gap, 0);
                        if (par.Classes > 1)
                        {
                            tpHeight = GetHeightForm(grpClass, grpLayer, gap, 0);
                        }
                    }
                    else
                    {
                        if (par.Classes > 1)
                        {
                            tpHeight = GetHeightForm(grpClass, ctrl, gap, 0);
                        }
                    }

                    if (par.Layers > 1 || par.Classes > 1)
                    {
                        BindViewOption(parId);
                    }

                    break;
                case Parameters.DeltaMass1:
                    {
                        // The layer cap depends on the selected class: VariableLayerCount replaces
                        // KC, and the layer panel appears only when that cap exceeds 1. A
                        // parameter that is not EFDCArrays keeps the KC cap and gets no panel.
                        var classidx = GetClassIdx();
                        if (par is EFDCArrays efdga)
                        {
                            nudLayer.Maximum = efdga.VariableLayerCount(classidx);
                            if (!is2DVPlot & nudLayer.Maximum > 1)
                            {
                                tpHeight = GetHeightForm(grpLayer, ctrl, gap, 0);
                            }
                        }

                        break;
                    }
                default:
                    break;
            }

            // Both buttons sit at the final tpHeight, and grpParams grows to hold them with two
            // gaps below, e.g. Top 120, Height 25 and gap 6 give 157.
            btnProperties.Top = tpHeight;
            btnUpdate.Top = tpHeight;

            grpParams.Height = btnUpdate.Top + btnUpdate.Height + gap * 2;

            // The profile group's height becomes both the minimum size of the top splitter panel
            // and the splitter position. UpdateFormSize reads SplitContainerHei1, so this must run
            // before it.
            SplitContainerHei1 = grpProfile.Height;

            splitContainer1.Panel1MinSize = SplitContainerHei1;
            splitContainer1.Panel1Collapsed = false;
            splitContainer1.SplitterDistance = SplitContainerHei1;

            UpdateFormSize();
        }

        private void UpdateFormSize()
        {
            // hei2 is the lower bottom edge of grpParams and grpList plus two button heights, e.g.
            // bottoms 157 and 140 with 25-pixel buttons give 207. The non-client height is
            // measured fresh each time, so the new Height leaves exactly the wanted client area.
            var hei2 = Math.Max(grpParams.Top + grpParams.Height, grpList.Top + grpList.Height) + btnUpdate.Height * 2;
            titleHeight = Height - ClientRectangle.Height;
            Height = titleHeight + hei2 + SplitContainerHei1 + gap + border;
        }

        private void BindWQOpt(EFDC_Layer layer)
        {
            // A null layer leaves every option control untouched.
            if (layer == null)
            {
                return;
            }
            // Oxygen is recognised from the item selected in cbxParameters, while the detrital
            // checks below test layer.Parameter. If the selected item is not a Parameter, nothing
            // is set.
            if (cbxParameters.SelectedItem is Parameter par)
            {
                if (par.ID == Parameters.Oxygen)
                {
                    // WQOption 0, 1 and 2 each check one radio button, and only option 2 loads the
                    // DO cutoff; any other value leaves the radio buttons as they were.
                    if (layer.WQOption == 0)
                    {
                        rdConcentration.Checked = true;
                    }
                    else if (layer.WQOption == 1)
                    {
                        rdStaturation.Checked = true;
                    }
                    else if (layer.WQOption == 2)
                    {
                        rdAnoxicVolume.Checked = true;
                        txtDOCutoff.Text = layer.DOCutoff.ToString();
                    }
                    return;
                }
                if (layer.Parameter.ID == Parameters.Detrital_P_Conc||layer.Parameter.ID== Parameters.Detrital_Si_Conc)
                {
                    // The stored integer is cast to the enum type so the value assigned is typed
                    // as that enum rather than as int.
                    cbxWQUnitOpt.SelectedValue = (WQBioUnitOptions)layer.WQOption;
                    return;
                }
                if (layer.Parameter.ID == Parameters.Detrital_C_Conc)
                {
                    cbxWQUnitOpt.SelectedValue = (WQBioGrowthFactorOptions)layer.WQOption;
                }
            }
            return;
        }

        public void BindWCOptions(Group group)
        {
            // cbxLayerOpt is bound to an enum-keyed Dictionary through a BindingSource, so each
            // item is a KeyValuePair: Value is displayed and Key is the selected value. These four
            // groups get five WCOption entries, Sed_Bed gets three BedOption entries and
            // Water_Column the first three WCOption entries. Any other group leaves the combo
            // bound as before.
            if (group == Group.Sediment_Morphology || group == Group.Water_Quality || group == Group.Lagrangian_Particles || group == Group.Zeta_Contaminants)
            {
                var weightings = new Dictionary<WCOption, string>();
                weightings.Add(WCOption.Svalue, Utilities.GetDescription(WCOption.Svalue));
                weightings.Add(WCOption.Stable_layer, Utilities.GetDescription(WCOption.Stable_layer));
                weightings.Add(WCOption.the_Active_Layer, Utilities.GetDescription(WCOption.the_Active_Layer));
                weightings.Add(WCOption.Lower_Active_layer, Utilities.GetDescription(WCOption.Lower_Active_layer));
                weightings.Add(WCOption.Upper_Active_Layer, Utilities.GetDescription(WCOption.Upper_Active_Layer));
                cbxLayerOpt.DataSource = new BindingSource(weightings, null);
                cbxLayerOpt.DisplayMember = "Value";
                cbxLayerOpt.ValueMember = "Key";
                cbxLayerOpt.SelectedIndex = 0;
                return;
            }
            else if (group == Group.Sed_Bed)
            {
                var weightings = new Dictionary<BedOption, string>();
                weightings.Add(BedOption.Lower_Active_Layer, Utilities.GetDescription(BedOption.Lower_Active_Layer));
                weightings.Add(BedOption.Sum_Active_Layers, Utilities.GetDescription(BedOption.Sum_Active_Layers));
                weightings.Add(BedOption.Upper_Active_Layer, Utilities.GetDescription(BedOption.Upper_Active_Layer));
                cbxLayerOpt.DataSource = new BindingSource(weightings, null);
                cbxLayerOpt.DisplayMember = "Value";
                cbxLayerOpt.ValueMember = "Key";
            }
            else if (group == Group.Water_Column)
            {
                var weightings = new Dictionary<WCOption, string>();
                weightings.Add(WCOption.Svalue, Utilities.GetDescription(WCOption.Svalue));
                weightings.Add(WCOption.Stable_layer, Utilities.GetDescription(WCOption.Stable_layer));
                weightings.Add(WCOption.the_Active_Layer, Utilities.GetDescription(WCOption.the_Active_Layer));
                cbxLayerOpt.DataSource = new BindingSource(weightings, null);
                cbxLayerOpt.DisplayMember = "Value";
                cbxLayerOpt.ValueMember = "Key";
                cbxLayerOpt.SelectedIndex = 0;
            }
        }

        private BedOption GetSelectedSEDOption( )
        {
            if (cbxLayerOpt.Visible && cbxLayerOpt.SelectedItem != null)
            {
                // This unboxing cast needs the Sed_Bed binding from BindWCOptions; an item keyed
                // by WCOption throws InvalidCastException. A hidden combo or no selection falls
                // back to Sum_Active_Layers.
                var weightings = (KeyValuePair<BedOption, string>)cbxLayerOpt.SelectedItem;
                return weightings.Key;
            }
            return BedOption.Sum_Active_Layers;
        }

        private void GetLayerIdx(ref int layIdx, ref float depth)
        {
            // -999 means no layer index, and it stays for Lagrangian_Particles and for unlisted
            // diagenesis parameters. depth is written only in the bed and water-column branches;
            // in the other cases it keeps the caller's value.
            layIdx = -999;
            var group = GetSelectedGroup();
            if (group == Group.Sediment_Diagenesis)
            {
                switch (m_par.ID)
                {
                    case Parameters.Percent_Sand_Deposition:
                    case Parameters.Percent_Silt_Deposition:
                    case Parameters.Sediment_Thickness:
                    case Parameters.Erosion_Potential_DiaM:
                    case Parameters.Erosion_Potential_dp1:
                    case Parameters.Oxygen_Flux:
                        layIdx = cbxDiagenesis.SelectedIndex;
                        break;
                }
                return;
            }

            // For bed, diffusivity and erosion-settling, a 2DV plot uses m_model.KB. Otherwise the
            // option's integer value is used, but -1 means the spinner's number, e.g. -1 with the
            // spinner at 3 gives layer 3.
            if (group == Group.Sed_Bed || m_par.ID == Parameters.Diffusivity || group == Group.Erosion_Settling)
            {
                if (is2DVPlot)
                {
                    layIdx = m_model.KB;
                }
                else
                {
                    var secOption = GetSelectedSEDOption();
                    layIdx = (int)secOption == -1 ? (int)nudLayer.Value : (int)secOption;
                }
                // TryParse writes 0 to depth when the text is not a number.
                float.TryParse(txtFixedDepth.Text, out depth);
            }
            else if (group != Group.Lagrangian_Particles)
            {
                // Sorbed-sediment toxics always use layer 1, whatever the plot type or the options
                // selected.
                if (group == Group.Toxics && (m_par.ID == Parameters.Sorbed_Sediment1 || m_par.ID == Parameters.Sorbed_Sediment2))
                {
                    layIdx = 1;
                    return;
                }
                if (is2DVPlot)
                {
                    // A 2DV plot uses the grid's layer count KC and leaves depth unchanged.
                    layIdx = m_model.Grid.KC;
                    return;
                }

                // The same -1 rule applies here, using the water-column option instead of the bed
                // option.
                var wqOption = GetSelectedWCOption();
                layIdx = (int)wqOption == -1 ? (int)nudLayer.Value : (int)wqOption;
                float.TryParse(txtFixedDepth.Text, out depth);
            }
        }
    }
}
