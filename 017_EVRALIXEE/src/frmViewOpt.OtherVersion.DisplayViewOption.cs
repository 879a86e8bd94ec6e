/*
 * Lays out the view-option dialog for one output parameter. It first hides every optional group
 * box and aligns them all on a common left margin, then sizes the form's width from grpGroup. A
 * switch on the parameter ID then shows a chain of groups. Each GetHeightForm call names the group
 * to place and the group above it, and the returned vertical position is kept in top. Some cases
 * also refill cbxDiagenesis, relabel the class group or call BindViewOption after the layout is
 * set. The final value of top positions the Apply and Cancel buttons and fixes the form's height,
 * so the dialog fits only the groups chosen for this parameter.
 */
using System;
using System.Windows.Forms;

using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    public partial class frmViewOpt : frmBase
    {
        private void DisplayViewOption(Parameter par)
        {
            // With no parameter the method returns at once, so the dialog keeps whatever layout
            // and size it had from the previous call.
            if (par == null) { return; }

            // The layer spinner's upper bound follows the model grid's KC value, so it is
            // refreshed on every call in case the model changed.
            nudLayer.Maximum = m_model.Grid.KC;
            // Every optional group is hidden before the switch so that groups shown for a
            // previously selected parameter do not stay visible; grpGroup is never hidden here,
            // and grpPropWashShipCount is hidden separately below.
            grpTime.Visible = false;
            grpFluxTime.Visible = false;
            grpLayer.Visible = false;
            grpCellIndices.Visible = false;
            grpWaterLevel.Visible = false;
            grpBCOptions.Visible = false;
            grpWaterByDepth.Visible = false;
            grpWeighting.Visible = false;
            grpBioOptions.Visible = false;
            grpClass.Visible = false;
            groupDiagenesis.Visible = false;//Sediment Diagenesis
            grpLPTTime.Visible = false;
            grpDO.Visible = false;
            grpIrrad.Visible = false;
            grpIceOption.Visible = false;

            // Spacing in pixels: sep is the extra gap added to the width and final height, and
            // left doubles as both the left margin and the vertical gap between stacked groups.
            int sep = 3;
            int left = 5;

            grpGroup.Left = left;
            grpTime.Left = left;
            grpFluxTime.Left = left;
            grpLayer.Left = left;
            grpCellIndices.Left = left;
            grpWaterLevel.Left = left;
            grpBCOptions.Left = left;
            grpWaterByDepth.Left = left;
            grpWeighting.Left = left;
            grpBioOptions.Left = left;
            grpClass.Left = left;
            groupDiagenesis.Left = left;
            grpLPTTime.Left = left;
            grpDO.Left = left;
            grpIrrad.Left = left;
            grpIceOption.Left = left;
            // The diagenesis group's caption is restored on every call because the PropWash cases
            // below retitle it.
            groupDiagenesis.Text = "Sediment Diagenesis";

            // Form width is grpGroup's width plus margins; for example a grpGroup 300 wide gives
            // 300 + 6 + 10 + 10 = 326.
            Width = grpGroup.Width + sep * 2 + left * 2 + 10;

            grpGroup.Top = left;
            // Default position just below grpGroup, e.g. a grpGroup of height 60 gives 5 + 60 + 10
            // = 75; a parameter matching no case, or one whose case breaks before placing any
            // group, keeps this value, so only grpGroup and the buttons show.
            int top = grpGroup.Top + grpGroup.Height + left*2;

            // Class group captions and labels are reset to their sediment-class defaults because
            // the PropWash cases overwrite them with ship-selection wording.
            grpClass.Text = "Class Settings";
            lblSed_Class.Text = "Class:";
            chkTotalClasses.Text = "Total";

            // The ship-count group is hidden by default and only the PropWashShipCount case turns
            // it back on.
            grpPropWashShipCount.Visible = false;

            // The ship-count group is moved to grpTime's current spot; in the one case that shows
            // it, it is then placed again by GetHeightForm below the class group.
            grpPropWashShipCount.Top = grpTime.Top;
            grpPropWashShipCount.Left = grpTime.Left;

            // Only the EFDC_Arrays case assigns and reads this class index.
            int classIdx;
            switch (par.ID)
            {
                case Parameters.Horizontal_Flows:
                    // Horizontal flows show only the cell-index group directly under grpGroup,
                    // with no time group.
                    top = GetHeightForm(grpCellIndices, grpGroup, left);break;

                case Parameters.WSEL:
                case Parameters.Depth:
                    top = GetHeightForm(grpTime, grpGroup, left);
                    // The ice option group is added below the time group only when the model has
                    // ice enabled; otherwise top stays below the time group.
                    if (!m_model.IsIceOn) { break; }
                    top = GetHeightForm(grpIceOption, grpTime, left);
                    break;

                case Parameters.WQ_VVH:
                case Parameters.WQ_VHH:
                case Parameters.WQ_HH:
                case Parameters.WQ_Depth:
                case Parameters.WQ_DxV:
                    top = GetHeightForm(grpTime, grpGroup, left);
                    // All five head and depth views share the water-level group below the time
                    // group; only its label text differs by ID.
                    top = GetHeightForm(grpWaterLevel, grpTime, left);
                    // Each test sets the label for one ID and leaves the switch at once, so
                    // exactly one label text is applied.
                    if (par.ID == Parameters.WQ_VVH) { lblWaterLevel.Text = "Water Surface Elevation plus Velocity Head (V²/2g)"; break; }
                    if (par.ID == Parameters.WQ_VHH) { lblWaterLevel.Text = "Depth plus Velocity Head (V²/2g)"; break; }
                    if (par.ID == Parameters.WQ_DxV) { lblWaterLevel.Text = "Depth times Velocity (D*V)"; break; }
                    if (par.ID == Parameters.WQ_HH)  {  lblWaterLevel.Text = "View Areal Coverages Over a Minimum H*V \r\n(Hazard Level).Overlay Compare Models, if Available." ; break; }
                    if (par.ID == Parameters.WQ_Depth) { lblWaterLevel.Text = "View Areal Coverages Over a Minimum Depth.\r\nOverlay Compare Models, if Available."; break; } 
                    break;

                case Parameters.Velocity_Vectors:
                case Parameters.Flow_Vectors:
                case Parameters.Wind_Vectors:
                    {
                        // Vector views bind their options first, then show only the weighting
                        // group under grpGroup, with no time group.
                        BindViewOption(par);
                        top = GetHeightForm(grpWeighting, grpGroup, left);
                        break;
                    }

                case Parameters.WL_WSE:
                case Parameters.Vel_Mag:
                case Parameters.Vel_U:
                case Parameters.Vel_V:
                case Parameters.Vel_W:
                case Parameters.Vel_Dir:
                case Parameters.Vel_Shear:
                case Parameters.HorQ:
                case Parameters.Volumetric_Flow:
                case Parameters.Flow_U:
                case Parameters.Flow_V:
                case Parameters.Unit_Flow:
                case Parameters.Courant_Number:
                case Parameters.Vert_Eddy_Viscosity:
                case Parameters.Vert_Eddy_Diffusivity:
                case Parameters.Dispersion:
                case Parameters.Bottom_Shear_Stress:
                case Parameters.Wind_Speed:
                case Parameters.Wind_Dir:
                case Parameters.Wind_Shear_Stress:
                case Parameters.Wave_Dissipation_Rate:
                case Parameters.Air_Temperature:
                case Parameters.Air_Pressure:
                case Parameters.Relative_Humidity:
                case Parameters.Rainfall:
                case Parameters.Evaporation:
                case Parameters.Solar_Radiation:
                case Parameters.Ice_Thickness:
                case Parameters.Ice_Concentration:
                case Parameters.Ice_Velocity:
                case Parameters.Ice_Thickness_Dynamic:
                case Parameters.Ice_Concentration_Dynamic:
                case Parameters.Surface_Heat_Flux:
                case Parameters.Evaporation_Rate:
                case Parameters.Net_Heat_Flux:
                case Parameters.Bed_Temperature:
                case Parameters.Toxics_Toc:
                case Parameters.Toxics_Bed_Total:
                case Parameters.Toxics_Bed_Dissolved:
                case Parameters.Toxics_Bed_Particulate:
                case Parameters.Toxics_Mass_Bed:
                case Parameters.Vegetation_Density:
                case Parameters.Vegetation_Height:
                case Parameters.Vegetation_Diameter:
                case Parameters.Vegetation_Drag:
                case Parameters.Vegetation_Frontal_Area:
                case Parameters.Vegetation_Fraction:
                case Parameters.Vegetation_Porosity:
                case Parameters.Vegetation_Resistance:
                case Parameters.Vegetation_Cover:
                case Parameters.Vegetation_Count:
                case Parameters.WQ_CO2:
                case Parameters.WQ_Settle_to_Bed:
                case Parameters.WQ_Disch_Load:
                case Parameters.WQ_Water_Column_Processes:
                case Parameters.WQ_Access_Control_Daily:
                case Parameters.Total_Inorg_N_C:
                case Parameters.Phyto_Chla_Comp:
                case Parameters.SNMC:
                case Parameters.PP_Sediment1:
                case Parameters.PP_Sediment2:
                case Parameters.Diag_Temperature:
                case Parameters.Diag_Benthic_Stress:
                case Parameters.Diag_NH4_Flux:
                case Parameters.Diag_NO3_Flux:
                case Parameters.Diag_PO4_Flux:
                case Parameters.Diag_SiO_Flux:
                case Parameters.Diag_COD_Flux:
                case Parameters.Diag_O2_Flux:
                    {
                        // These parameters need only the time group under grpGroup.
                        top = GetHeightForm(grpTime, grpGroup, left);
                        break;
                    }

                case Parameters.Wave_Height:
                case Parameters.Wave_Period:
                case Parameters.Wave_Dir:
                case Parameters.Wave_Uhat_Fetch:
                    {
                        // Wave parameters bind options before layout, then add the layer group
                        // below the time group only outside the 3D view.
                        BindViewOption(par);
                        top = GetHeightForm(grpTime, grpGroup, left);
                        if (m_isView3D) { break; }
                        top = GetHeightForm(grpLayer, grpTime, left);
                        break;
                    }

                case Parameters.Salinity:
                case Parameters.Temperature:
                case Parameters.Dye:
                case Parameters.Shellfish_Larvae:
                case Parameters.Tracer:
                case Parameters.Water_Density:
                case Parameters.Salinity_Abs:
                case Parameters.TSS_Total:
                case Parameters.Sediment_TKE:
                case Parameters.Heat_Balance:
                case Parameters.WQ_Total:
                case Parameters.WQ_CHC:
                case Parameters.WQ_CHD:
                case Parameters.WQ_CHG:
                case Parameters.WQ_ROC:
                case Parameters.WQ_LOC:
                case Parameters.WQ_DOC:
                case Parameters.WQ_ROP:
                case Parameters.WQ_LOP:
                case Parameters.WQ_DOP:
                case Parameters.WQ_P4D:
                case Parameters.WQ_RON:
                case Parameters.WQ_LON:
                case Parameters.WQ_DON:
                case Parameters.WQ_NHX:
                case Parameters.WQ_NOX:
                case Parameters.WQ_SUU:
                case Parameters.WQ_SAA:
                case Parameters.WQ_COD:
                case Parameters.WQ_TAM:
                case Parameters.WQ_FCB:
                case Parameters.WQ_TOC:
                case Parameters.WQ_TON:
                case Parameters.WQ_TOP:
                case Parameters.WQ_TN:
                case Parameters.WQ_TP:
                case Parameters.WQ_TKN:
                case Parameters.WQ_DIN:
                case Parameters.WQ_DIP:
                case Parameters.WQ_POC:
                case Parameters.WQ_PON:
                case Parameters.WQ_POP:
                case Parameters.WQ_CBOD:
                case Parameters.WQ_BOD5:
                case Parameters.WQ_Chla:
                case Parameters.WQ_DO_Sat:
                case Parameters.WQ_DO_Deficit:
                case Parameters.WQ_TSS_Inorganic:
                case Parameters.WQ_Algae_Growth:
                case Parameters.WQ_Algae_Respiration:
                case Parameters.WQ_Algae_Predation:
                case Parameters.WQ_Algae_Settling:
                case Parameters.WQ_Nitrification:
                case Parameters.WQ_Denitrification:
                case Parameters.WQ_Reaeration:
                case Parameters.WQ_SOD:
                case Parameters.WQ_Light_Extinction:
                case Parameters.WQ_Light_Limit:
                case Parameters.WQ_N_Limit:
                case Parameters.WQ_P_Limit:
                case Parameters.WQ_Temp_Limit:
                case Parameters.WQ_Int_Extin:
                case Parameters.WQ_Secchi_Depth:
                case Parameters.WQ_Shading_Frac:
                case Parameters.WQ_Limiting_Factor:
                    {
                        top = GetHeightForm(grpTime, grpGroup, left);
                        // In the 3D view the layer selector is left out and the buttons go
                        // directly under the time group.
                        if (m_isView3D) { break; }
                        top = GetHeightForm(grpLayer, grpTime, left);
                        break;
                    }

                case Parameters.TSS:
                case Parameters.Sed_Flux_Bottom:
                case Parameters.Sed_Capacity:
                case Parameters.Toxics:
                case Parameters.Toxics_Sorbed:
                case Parameters.Toxics_Free:
                case Parameters.Toxics_Frac_Dissolved:
                case Parameters.Toxics_Frac_Particulate:
                case Parameters.Toxics_Frac_DOC:
                    {
                        top = GetHeightForm(grpTime, grpGroup, left);
                        // In 2D the order is time, layer, class; in 3D the class group goes
                        // straight under the time group. ResizeControlGrpClass is called before
                        // the class group is placed, and BindViewOption only after the whole
                        // layout is set.
                        if (!m_isView3D)
                        {
                            top = GetHeightForm(grpLayer, grpTime, left);
                            ResizeControlGrpClass(false);
                            top = GetHeightForm(grpClass, grpLayer, left);
                        }
                        else
                        {
                            ResizeControlGrpClass(false);
                            top = GetHeightForm(grpClass, grpTime, left);
                        }
                        BindViewOption(par);
                        break;
                    }

                case Parameters.G_Class_Susp_Sources:
                case Parameters.G_Class_Bottom_Sources:
                case Parameters.Toxics_Settling:
                case Parameters.Toxics_Decay:
                    {
                        top = GetHeightForm(grpTime, grpGroup, left);
                        if (!m_isView3D)
                        {
                            top = GetHeightForm(grpLayer, grpTime, left);
                            // Same arrangement as the previous case group, except that true is
                            // passed to ResizeControlGrpClass.
                            ResizeControlGrpClass(true);
                            top = GetHeightForm(grpClass, grpLayer, left);
                        }
                        else
                        {
                            ResizeControlGrpClass(true);
                            top = GetHeightForm(grpClass, grpTime, left);
                        }
                        BindViewOption(par);
                        break;
                    }

                case Parameters.Sed_Bed_Composition:
                    {
                        top = GetHeightForm(grpTime, grpGroup, left);
                        if (!m_isView3D)
                        {
                            top = GetHeightForm(grpLayer, grpTime, left);
                        }
                        // Bed composition shows no class group but checks the Total box before
                        // binding, so the bound options start from the total over all classes.
                        chkTotalClasses.Checked = true;
                        BindViewOption(par);
                        break;
                    }

                case Parameters.Irradiance:
                    {
                        top = GetHeightForm(grpTime, grpGroup, left);
                        // Irradiance adds its own group below the time group, with no layer choice
                        // in either view.
                        top = GetHeightForm(grpIrrad, grpTime, left);
                        break;
                    }

                case Parameters.Toxics_Dissolved:
                case Parameters.Toxics_Particulate:
                case Parameters.Toxics_Total:
                case Parameters.Toxics_DOC_Complexed:
                    {
                        top = GetHeightForm(grpTime, grpGroup, left);
                        // These toxic concentrations get a layer group in 2D but no class group.
                        if (!m_isView3D)
                        {
                            top = GetHeightForm(grpLayer, grpTime, left);
                        }
                        BindViewOption(par);
                        break;
                    }

                case Parameters.Toxics_Flux_Erosion:
                case Parameters.Toxics_Flux_Deposition:
                case Parameters.Toxics_Flux_Volatilization:
                case Parameters.Toxics_Flux_Diffusion:
                case Parameters.Toxics_Flux_Net:
                case Parameters.Toxics_Flux_Decay:
                case Parameters.Toxics_Flux_Bed:
                case Parameters.Toxics_Flux_Porewater:
                case Parameters.Toxics_Flux_Settling:
                case Parameters.Toxics_Flux_Advection:
                    {
                        top = GetHeightForm(grpTime, grpGroup, left);
                        // Layout here depends on the parameter's own layer and class counts, not
                        // on the 3D flag: Layers 3 and Classes 1 gives time then layer; Layers 1
                        // and Classes 2 gives time then class; Layers 3 and Classes 2 gives time,
                        // layer, class.
                        if (par.Layers > 1)
                        { 
                            top = GetHeightForm(grpLayer, grpTime, left);
                            if (par.Classes > 1)
                            {
                                ResizeControlGrpClass(false);
                                top = GetHeightForm(grpClass, grpLayer, left);
                            }
                        }
                        else if (par.Classes > 1)
                        {
                            ResizeControlGrpClass(false);
                            top = GetHeightForm(grpClass, grpTime, left);
                        }
                        // When there is at most one layer and one class, only the time group shows
                        // and BindViewOption is skipped.
                        if (par.Layers <= 1 && par.Classes <= 1) { break; }
                        BindViewOption(par);
                        break;
                    }

                case Parameters.Drifter_Tracks:
                case Parameters.Drifter_Density:
                case Parameters.Drifter_Age:
                case Parameters.Drifter_Depth:
                case Parameters.Drifter_Elevation:
                case Parameters.Drifter_Residence:
                case Parameters.Drifter_Count:
                    {
                        top = GetHeightForm(grpTime, grpGroup, left);
                        // Drifter views add the particle-tracking time group under the regular
                        // time group, and then call SetHisTimeOpts with zero arguments.
                        top = GetHeightForm(grpLPTTime, grpTime, left);
                        SetHisTimeOpts(0, 0f);
                        break;
                    }

                case Parameters.WQ_DO:
                    {
                        // The DO group is made visible here directly, in addition to being placed
                        // by GetHeightForm below.
                        grpDO.Visible = true;
        
                        top = GetHeightForm(grpTime, grpGroup, left);
                        // In 2D the order is time, layer, DO; in 3D the DO group sits directly
                        // under the time group.
                        if (!m_isView3D) 
                        {
                            top = GetHeightForm(grpLayer, grpTime, left);
                            top = GetHeightForm(grpDO, grpLayer, left);
                        }
                        else
                        {
                            top = GetHeightForm(grpDO, grpTime, left);
                        }
                        break;
                     }

                case Parameters.WQ_Nutrient_Sat_ALG:
                    {
                        // In the 3D view this case places no group, so top keeps its default and
                        // only grpGroup shows; in 2D only the layer group appears, with no time
                        // group.
                        if (m_isView3D) { break; }
                        top = GetHeightForm(grpLayer, grpGroup, left);
                        break;
                    }

                case Parameters.WQCHL:
                case Parameters.WQCHL_3D:
                case Parameters.WQCHL_ResC:
                case Parameters.WQ_Bio_Composite_Outputs:
                case Parameters.WQ_B_O2_Flux:
                    {
                        // Bio views put the bio options group first, the time group under it, and
                        // the layer group last, only when not in 3D and the ID is not WQCHL_3D.
                        BindViewOption(par);
                        top = GetHeightForm(grpBioOptions, grpGroup, left);
                        top = GetHeightForm(grpTime, grpBioOptions, left);
                        if (m_isView3D || par.ID == Parameters.WQCHL_3D) { break; }
                        top = GetHeightForm(grpLayer, grpTime, left);
                        break;
                    }

                case Parameters.WQ_B_Phytoplankton_Group:
                case Parameters.WQ_B_Phytoplankton_Group_Salinity:
                    {
                        // Phytoplankton group views stop after the time group, with no layer
                        // selector in either view.
                        BindViewOption(par);
                        top = GetHeightForm(grpBioOptions, grpGroup, left);
                        top = GetHeightForm(grpTime, grpBioOptions, left);   
                        break;
                    }

                case Parameters.WQ_Zooplankton:
                    {
                        // Zooplankton reverses the usual order: the class group sits directly
                        // under grpGroup, time below it, and layer last in 2D only.
                        ResizeControlGrpClass(false);
                        top = GetHeightForm(grpClass, grpGroup, left);
                        top = GetHeightForm(grpTime, grpClass, left);
                        if (!m_isView3D)
                        {
                            top = GetHeightForm(grpLayer, grpTime, left);
                        }
                        BindViewOption(par);
                        break;                        
                    }

                case Parameters.Sedimentation:
                case Parameters.Erosion_Rate:
                case Parameters.Average_Depth_Change:
                case Parameters.Diag_POC_Flux:
                case Parameters.Diag_PON_Flux:
                case Parameters.Diag_POP_Flux:
                    {
                        // The time group is also made visible directly here before being placed.
                        this.grpTime.Visible = true;
                        lblDiagenesis.Text = "Sed Class:";
                        // The combo is cleared before adding so items from a previous parameter do
                        // not pile up; index 0 selects the Total entry.
                        this.cbxDiagenesis.Items.Clear();
                        this.cbxDiagenesis.Items.Add("Total");
                        this.cbxDiagenesis.Items.Add("G-Class 1");
                        this.cbxDiagenesis.Items.Add("G-Class 2");
                        this.cbxDiagenesis.Items.Add("G-Class 3");
                        this.cbxDiagenesis.SelectedIndex = 0;
                        top = GetHeightForm(grpTime, grpGroup, left);
                        top = GetHeightForm(groupDiagenesis, grpTime, left);
                        break;
                    }

                case Parameters.Diag_NH4:
                case Parameters.Diag_NO3:
                case Parameters.Diag_PO4:
                case Parameters.Diag_H2S:
                    {
                        // The same combo is reused as a layer chooser, with the averaged entry
                        // first and selected.
                        lblDiagenesis.Text = "Layer:";
                        this.cbxDiagenesis.Items.Clear();
                        this.cbxDiagenesis.Items.Add("Avg.");
                        this.cbxDiagenesis.Items.Add("Layer 1");
                        this.cbxDiagenesis.Items.Add("Layer 2");
                        this.cbxDiagenesis.SelectedIndex = 0;
                        top = GetHeightForm(grpTime, grpGroup, left);
                        top = GetHeightForm(groupDiagenesis, grpTime, left);
                        break;
                    }

                case Parameters.Diag_Silica:
                    {
                        // The same layer chooser as above, except that the first entry is the P
                        // Bio Si item, which starts selected.
                        lblDiagenesis.Text = "Layer:";
                        this.cbxDiagenesis.Items.Clear();
                        this.cbxDiagenesis.Items.Add("P Bio Si");
                        this.cbxDiagenesis.Items.Add("Layer 1");
                        this.cbxDiagenesis.Items.Add("Layer 2");
                        this.cbxDiagenesis.SelectedIndex = 0;
                        top = GetHeightForm(grpTime, grpGroup, left);
                        top = GetHeightForm(groupDiagenesis, grpTime, left);
                        break;
                    }

                case Parameters.Diag_SOD:
                    {
                        // For SOD the combo chooses an oxygen component, with Total selected
                        // first.
                        lblDiagenesis.Text = "Oxygen Option:";
                        this.cbxDiagenesis.Items.Clear();
                        this.cbxDiagenesis.Items.Add("Total");
                        this.cbxDiagenesis.Items.Add("C Only");
                        this.cbxDiagenesis.Items.Add("N Only");
                        this.cbxDiagenesis.SelectedIndex = 0;
                        top = GetHeightForm(grpTime, grpGroup, left);
                        top = GetHeightForm(groupDiagenesis, grpTime, left);
                        break;
                    }

                case Parameters.Flux_Flow:
                case Parameters.Flux_Salinity:
                case Parameters.Flux_Temperature:
                case Parameters.Flux_Dye:
                case Parameters.Flux_Sediment:
                case Parameters.Flux_Toxics:
                case Parameters.Flux_WQ:
                    {
                        // Flux views use the separate flux time group and nothing else.
                        top = GetHeightForm(grpFluxTime, grpGroup, left);
                        break;
                    }

                case Parameters.RPEM_Shoots:
                case Parameters.RPEM_Roots:
                case Parameters.RPEM_Epiphytes:
                case Parameters.RPEM_Detritus:
                case Parameters.RPEM_Shoot_Growth:
                case Parameters.RPEM_Root_Growth:
                case Parameters.RPEM_Epi_Growth:
                case Parameters.RPEM_Shoot_Resp:
                case Parameters.RPEM_Root_Resp:
                case Parameters.RPEM_Epi_Resp:
                case Parameters.RPEM_N_Uptake:
                case Parameters.RPEM_P_Uptake:
                case Parameters.RPEM_Light_Limit:
                    {
                        // RPEM views show only the time group and bind options after it is placed.
                        top = GetHeightForm(grpTime, grpGroup, left);                         
                        BindViewOption(par);
                        break;
                    }

                case Parameters.EFDC_Arrays:
                    {
                        top = GetHeightForm(grpTime, grpGroup, left);
                        // The as cast yields null when the parameter is not an EFDCArrays object;
                        // GetClassIdx still runs before that check.
                        EFDCArrays arrays = par as EFDCArrays;
                        classIdx = GetClassIdx();
                        // With no arrays object, or in the 3D view, only the time group remains.
                        if (arrays == null || m_isView3D) { break; }
                        // The layer group is added only when the chosen variable has more than one
                        // layer for the class index; a count of 1 leaves time only.
                        if (arrays.VariableLayerCount(classIdx) > 1)
                        {
                            top = GetHeightForm(grpLayer, grpTime, left);
                        }
                        
                        break;
                    }

                case Parameters.PropWash_Shear:
                case Parameters.PropWash_SubGrid:
                    {
                        grpTime.Visible = true;
                        top = GetHeightForm(grpTime, grpGroup, left);
                        // Sub-grid views retitle the diagenesis group and fill it with four value
                        // types, with index 1, the velocity entry, selected, and place the class
                        // group under it; shear views place the class group directly under time.
                        if (par.ID == Parameters.PropWash_SubGrid)
                        {
                            this.groupDiagenesis.Text = "Sub-Grid Values";
                            lblDiagenesis.Text = "Type:";
                            this.cbxDiagenesis.Items.Clear();
                            this.cbxDiagenesis.Items.Add("Bed Elevation");
                            this.cbxDiagenesis.Items.Add("Magnitude Velocity");
                            this.cbxDiagenesis.Items.Add("Shear in Pascals");
                            this.cbxDiagenesis.Items.Add("Erosion Rate");
                            this.cbxDiagenesis.SelectedIndex = 1;
                            top = GetHeightForm(groupDiagenesis, grpTime, left);
                            top = GetHeightForm(grpClass, groupDiagenesis, left);
                        }
                        else
                        {
                            top = GetHeightForm(grpClass, grpTime, left);
                        }
                        // The class group is relabelled for ship selection; these overrides are
                        // undone at the top of the next call.
                        chkTotalClasses.Text = "All Ships";
                        chkTotalClasses.Visible = true;
                        grpClass.Text = "Ship Selection";
                        lblSed_Class.Text = "Ship:";
                        // The label is right-aligned 6 pixels left of the combo's left edge; e.g.
                        // combo Left 80 and label Width 40 give Left 34.
                        lblSed_Class.Left = cbxDiagenesis.Left - lblSed_Class.Width - 6;
                        ResizeControlGrpClass(false);
                        BindViewOption(par);
                        break;
                    }

                case Parameters.PropWash_Track_Summary:
                    {
                        grpTime.Visible = true;
                        top = GetHeightForm(grpTime, grpGroup, left);                          
                        // Track summaries reuse the diagenesis group for six summary types, with
                        // the first selected, and hide the Total checkbox.
                        this.groupDiagenesis.Text = "Track Data Summary";
                        lblDiagenesis.Text = "Type:";
                        this.cbxDiagenesis.Items.Clear();
                        this.cbxDiagenesis.Items.Add("Avg. Ship Speed");
                        this.cbxDiagenesis.Items.Add("Max. Ship Speed");
                        this.cbxDiagenesis.Items.Add("Avg. Course Difference");
                        this.cbxDiagenesis.Items.Add("Max. Course Difference");
                        this.cbxDiagenesis.Items.Add("Avg. Speed Difference Fraction");
                        this.cbxDiagenesis.Items.Add("Max. Speed Difference Fraction");
                        this.cbxDiagenesis.SelectedIndex =0;
                        top = GetHeightForm(groupDiagenesis, grpTime, left);                          
                        chkTotalClasses.Visible = false;
                        BindViewOption(par);                        
                        break;
                    }

                case Parameters.PropWashShipCount:
                    {
                        // The ship-count view has no time group: the ship-selection class group
                        // sits directly under grpGroup and the ship-count group below it.
                        top = GetHeightForm(grpClass, grpGroup, left);
                        chkTotalClasses.Text = "All Ships"; chkTotalClasses.Visible = true; grpClass.Text = "Ship Selection";  lblSed_Class.Text = "Ship:"; 
                        lblSed_Class.Left = cbxDiagenesis.Left - lblSed_Class.Width -6;
                        ResizeControlGrpClass(false);
                        
                        // The ship-count group is made visible before it is placed under the class
                        // group.
                        grpPropWashShipCount.Visible = true;

                        top = GetHeightForm(grpPropWashShipCount, grpClass, left);
                        BindViewOption(par);
                        break;
                    }
            }

            // Both buttons sit at the final stacking position returned by the last GetHeightForm
            // call, or at the default when none ran.
            btnApply.Top = top;
            btnCancel.Top = top;
            // The window height minus its client height gives the size of the title bar and
            // borders, so the client area can be sized exactly.
            int y1 = this.Height - this.ClientRectangle.Height;
            // For example, y1 39, top 200 and a button height of 23 give 39 + 5 + 200 + 23 + 5 + 3
            // = 275.
            this.Height = y1 + left + top + btnApply.Height + left + sep;
        }

    }
}
