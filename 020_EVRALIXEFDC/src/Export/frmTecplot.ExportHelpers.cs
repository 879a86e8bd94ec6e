/*
 * Builds Tecplot exports from the form's selected layers and moves an integer layer code between
 * the layer-option controls and the model parameters. Export2D and Export3D each turn the entries
 * in m_layers into a list of ParameterConfiguration objects and store it in the caller's config.
 * They then run an exporter that reports progress to progressBar1, and show a dialog when the
 * export succeeds. GetLayerIdx reads the controls into a layer index (and a depth) for m_par, and
 * SetLayerIdx writes an index back, sending it to the water-column or bed routine by parameter
 * group. GetLayerIdx, SetLayerIdx and SetClassIdx all read or write the combo boxes, the numeric
 * layer box and the fixed-depth text box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EFDC.Export;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Form for creating Tecplot exports of EFDC model parameters.
    /// Provides functionality for exporting 2D and 3D parameter data.
    /// </summary>
    public partial class frmTecplot : Form
    {
        #region Export Methods

        /// <summary>
        /// Exports 3D parameters from the EFDC model.
        /// </summary>
        /// <param name="config">The export configuration containing settings for the export operation.</param>
        /// <returns>This method does not return a value.</returns>
        /// <remarks>
        /// This method collects the selected water column 3D parameters
        /// and exports them using the TecPlotParameterExporter.
        /// </remarks>
        private void Export3D(ParameterExportConfiguration config)
        {
            List<ParameterConfiguration> _reparsPPs = new List<ParameterConfiguration>();
            CombinedProgressReporter progressReporter;
            TecPlotParameterExporter exporter;
            ExportResult result;

            // Only layers whose parameter is drawn as a water-column volume or vector are
            // collected; every other 3D view type is skipped without notice.
            foreach (EFDC_Layer _lay in m_layers)
            {
                // Empty slots and layers with no parameter are skipped, so the parameter count in
                // the summary counts only the usable layers.
                if (_lay?.Parameter == null) { continue; }

                // only supporting exports of water column/VolumeWC currently
                if (_lay.Parameter.View3D == View3DType.VolumeWC || _lay.Parameter.View3D == View3DType.VectorWC)
                {
                    // ClassOption is one-based with zero meaning none, so the stored ClassId is
                    // zero-based: ClassOption 3 gives ClassId 2, while 0 or a negative value gives
                    // 0.
                    _reparsPPs.Add(new ParameterConfiguration()
                    {
                        Parameter = _lay.Parameter,
                        ClassId = (_lay.ClassOption > 0) ? _lay.ClassOption - 1 : 0
                    });
                }
            }

            // When nothing qualifies, the method returns before config is touched, so
            // config.Parameters keeps whatever the caller put there.
            if (_reparsPPs.Count == 0)
            {
                DialogService.Show("Only 'VolumeWC' 3D parameters are currently supported. No supported 3D parameters were selected.", "3D Export");
                return;
            }

            // Replaces any parameter list already in config; the exporter receives only the layers
            // gathered above.
            config.Parameters = _reparsPPs;

            // The reporter wraps the form's progress bar, so Export runs on the calling thread and
            // reports progress through that bar.
            progressReporter = new CombinedProgressReporter(progressBar1);
            exporter = new TecPlotParameterExporter(m_model, progressReporter);
            // No exception handling surrounds this call, so an exception thrown by the exporter
            // goes up to the caller of Export3D.
            result = exporter.Export(config);

            // Log the result to console
            Console.WriteLine($"\n=== Batch Export Summary ===");
            // The summary goes to the console whether or not the export succeeded; the count is
            // the number of configurations built, not the number actually written.
            Console.WriteLine($"Parameters processed: {_reparsPPs.Count}");
            Console.WriteLine($"Total timesteps exported: {result.TimestepsExported}");
            Console.WriteLine($"Output directory: {config.OutputPath}");

            // The success message is shown only for a successful result.
            if (result.Success)
            {
                DialogService.Show("Export completed successfully.", "Export Finished");
            }
        }

        /// <summary>
        /// Exports 2D parameters from the EFDC model.
        /// </summary>
        /// <param name="config">The export configuration containing settings for the export operation.</param>
        /// <returns>This method does not return a value.</returns>
        /// <remarks>
        /// This method uses the selected Z parameter, or the water depth if none is selected,
        /// and the layer options of each selected layer.
        /// </remarks>
        private void Export2D(ParameterExportConfiguration config)
        {
            // The Z combo may hold something other than a Parameter; the 'as' cast then gives
            // null, and the water-depth fallback below is used.
            EVRALIX.EFDC.Parameter.Parameter zParameter = cbxZ.SelectedItem as EVRALIX.EFDC.Parameter.Parameter;
            List<ParameterConfiguration> reparsPPs;
            CombinedProgressReporter progressReporter;
            TecPlot2DParameterExporter exporter2D;
            ExportResult exportResult;

            // Falls back to the model's water depth when no Z is chosen; if the model has no such
            // parameter either, Z stays null and the method stops with a warning.
            if (zParameter == null) zParameter = m_model.GetParameter(Parameters.WaterDepth);
            EVRALIX.EFDC.Parameter.Parameter Z = zParameter;
            if (Z == null)
            {
                DialogService.Show("Unable to determine Z parameter (Water Depth / Bottom Elevation).", "2D Export", icon: MessageBoxIcon.Warning);
                return;
            }

            // Everything from here on sits inside one try, so a failure while building the layer
            // requests or while exporting ends in a single error dialog instead of escaping.
            try
            {
                reparsPPs = new List<ParameterConfiguration>();

                // Z parameter setup
                config.ZParameter = new ParameterConfiguration() { Parameter = Z, ClassId = 0 };

                // Build parameter configurations
                foreach (EFDC_Layer _lay in m_layers)
                {
                    // Unlike Export3D, any layer with a parameter is taken here whatever its 3D
                    // view type.
                    if (_lay?.Parameter != null)
                    {
                        reparsPPs.Add(new ParameterConfiguration()
                        {
                            Parameter = _lay.Parameter,
                            ClassId = (_lay.ClassOption > 0) ? _lay.ClassOption - 1 : 0,
                            LayerOptions = EVRALIX.EFDC.FieldData.FieldRequest.FromLayer(_lay, _lay.Parameter.ID, EVRALIX.EFDC.FieldData.VerticalMode.DomainFor(_lay.Parameter))
                        });
                    }
                }

                // An empty selection returns after config.ZParameter has already been set, but
                // before config.Parameters is replaced.
                if (reparsPPs.Count < 1)
                {
                    DialogService.Show("No parameters are currently selected for 2D export.", "2D Export");
                    return;
                }

                config.Parameters = reparsPPs;

                progressReporter = new CombinedProgressReporter(progressBar1);
                exporter2D = new TecPlot2DParameterExporter(m_model, progressReporter);
                exportResult = exporter2D.Export(config);

                // A result with Success false shows no dialog here; only exceptions reach the
                // error message below.
                if (exportResult.Success)
                {
                    DialogService.Show("Export completed successfully.", "Export Finished");
                }
            }
            catch (Exception ex)
            {
                DialogService.Show($"Export failed: {ex.Message}", "2D Export", icon: MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Retrieves the layer index and depth for the currently selected parameter.
        /// </summary>
        /// <param name="layIdx">Reference to store the layer index.</param>
        /// <param name="depth">Reference to store the depth value.</param>
        private void GetLayerIdx(ref int layIdx, ref float depth)
        {
            // -999 marks "no layer applies". SetLayerIdx checks for this value in its diagenesis
            // and series branches, and LPT parameters and unlisted diagenesis or prop-wash IDs
            // leave it unchanged.
            layIdx = -999;
            // With no current parameter, the method returns right after setting the marker, and
            // depth keeps the caller's value.
            if (m_par == null) return;

            Parameters ParID = m_par.ID;
            switch (m_par.Group)
            {
                case Group.SedimentDiagenesis:
                case Group.PropWash:

                    if (ParID == Parameters.SD_SM_NH4 || ParID == Parameters.SD_SM_NO3 || ParID == Parameters.SD_SM_PO4 ||
                        ParID == Parameters.SD_SM_H2S || ParID == Parameters.SD_SM_SI || ParID == Parameters.SD_SM_SOD ||
                        ParID == Parameters.PropWashMesh)
                    {
                        // For the listed diagenesis and prop-wash IDs, the layer index is the
                        // zero-based position in cbxSedSD; other IDs in these groups keep -999.
                        layIdx = cbxSedSD.SelectedIndex;
                    }
                    break;
                case Group.LPT:
                    break;
                case Group.SedimentBed:
                case Group.SEDZLJ:
                    // Bed_Top always maps to layer 1 and ignores both the layer-option combo and
                    // the depth box.
                    if (m_par.ID == Parameters.Bed_Top) layIdx = 1;
                    else
                    {
                        BedOption selBED = GetSelectedBEDOption();
                        // A specific layer is taken from the numeric box; any other option is
                        // stored as its enum value cast to int, so the result is either a positive
                        // layer number or an option code.
                        layIdx = selBED == BedOption.SpecificLayer ? (int)nudLayer.Value : (int)selBED;
                        // When the text does not parse, TryParse sets depth to 0, so the caller's
                        // earlier value is lost in this branch and in the other branches that read
                        // the depth box.
                        float.TryParse(txtFixedDepth.Text, out depth);
                    }
                    break;
                default:
                    if (ParID == Parameters.Toxics)
                    {
                        WCOption option = GetSelectedWCOption();
                        // Toxics uses the water-column options but reads no depth, so depth keeps
                        // the caller's value for this parameter.
                        layIdx = option == WCOption.SpecificLayer ? (int)nudLayer.Value : (int)option;
                        break;
                    }
                    else if (ParID == Parameters.Bed_Toxics)
                    {
                        BedOption option = GetSelectedBEDOption();
                        layIdx = option == BedOption.SpecificLayer ? (int)nudLayer.Value : (int)option;
                        float.TryParse(txtFixedDepth.Text, out depth);
                        break;
                    }
                    else if (ParID == Parameters.ToxicsPartition || ParID == Parameters.Bed_ToxicsPartition)
                    {
                        // Partition parameters use the combo position plus one: the first entry
                        // gives 1, and no selection (index -1) gives 0.
                        layIdx = cbxLayerOpt.SelectedIndex + 1;
                        break;
                    }
                    // Every remaining parameter outside the listed groups is treated as a
                    // water-column parameter.
                    WCOption option2 = GetSelectedWCOption();
                    layIdx = option2 == WCOption.SpecificLayer ? (int)nudLayer.Value : (int)option2;
                    float.TryParse(txtFixedDepth.Text, out depth);
                    break;
            }
        }

        /// <summary>
        /// Gets the selected bed computational layer option from the combo box.
        /// </summary>
        /// <returns>The selected BedOption.</returns>
        private BedOption GetSelectedBEDOption()
        {
            BedOption option;
            try
            {
                // A hidden combo or an empty selection counts as all layers, so bed parameters
                // fall back to this when the layer-option controls are not in use.
                if (!cbxLayerOpt.Visible || cbxLayerOpt.SelectedItem == null)
                {
                    option = BedOption.AllLays;
                }
                else
                {
                    // The combo items are expected to be key/value pairs keyed by BedOption; an
                    // item of any other type, such as a water-column pair, also falls back to
                    // AllLays.
                    option = cbxLayerOpt.SelectedItem is KeyValuePair<BedOption, string> kvp ? kvp.Key : BedOption.AllLays;
                }
            }
            catch
            {
                option = BedOption.AllLays;
            }

            return option;
        }

        /// <summary>
        /// Gets the selected water column computational layer option from the combo box.
        /// </summary>
        /// <returns>The selected WCOption.</returns>
        private WCOption GetSelectedWCOption()
        {
            WCOption option;
            try
            {
                // A hidden or empty combo defaults to depth-averaged for water-column parameters.
                if (!cbxLayerOpt.Visible || cbxLayerOpt.SelectedItem == null)
                {
                    option = WCOption.DepthAveraged;
                }
                else
                {
                    // Any other item type gives the enum's zero value, which is not necessarily
                    // DepthAveraged.
                    option = (WCOption)(cbxLayerOpt.SelectedItem is KeyValuePair<WCOption, string> kvp ? kvp.Key : 0);
                }
            }
            catch (Exception)
            {
                option = WCOption.DepthAveraged;
            }

            return option;
        }

        /// <summary>
        /// Updates the visibility and text of layer controls based on the selected parameter group.
        /// </summary>
        private void SetupControlsByGroup()
        {
            Group grp = GetSelectedGroup();
            // All three detail controls are hidden first, so only the branch that matches the
            // current option shows anything again, and unlisted groups such as diagenesis or LPT
            // leave all of them hidden.
            nudLayer.Visible = lblLayer.Visible = txtFixedDepth.Visible = false;
            switch (grp)
            {
                case Group.SedimentBed:
                    // This reads SelectedValue, while the getters above read SelectedItem as a
                    // key/value pair, so the layer-option combo has to yield the bare enum as its
                    // value for these checks to match.
                    if (cbxLayerOpt.SelectedValue is BedOption)
                    {
                        BedOption option = (BedOption)cbxLayerOpt.SelectedValue;
                        if (option == BedOption.SpecificLayer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (option == BedOption.FixedDepth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                        }
                        else if (option == BedOption.MassThickness || option == BedOption.FractionThickness)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Thickness (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }
                    break;

                case Group.Hydrodynamics:
                case Group.Velocities:
                case Group.ModelMetrics:
                case Group.WaterColumn:
                case Group.Thermal:
                case Group.WaterQuality:
                case Group.Toxics:
                case Group.EFDCArrays:

                    // Water-column groups also accept a bed option, because the combo may still
                    // hold bed options depending on which parameter filled it.
                    if (cbxLayerOpt.SelectedValue is WCOption)
                    {
                        WCOption option = (WCOption)cbxLayerOpt.SelectedValue;
                        if (option == WCOption.SpecificLayer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (option == WCOption.FixedDepth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                        }
                        else if (option == WCOption.FixedElevation)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Elevation (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }
                    else if (cbxLayerOpt.SelectedValue is BedOption)
                    {
                        BedOption option = (BedOption)cbxLayerOpt.SelectedValue;
                        if (option == BedOption.SpecificLayer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (option == BedOption.FixedDepth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                        }
                        else if (option == BedOption.MassThickness || option == BedOption.FractionThickness)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Thickness (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Sets the class index for the specified parameter.
        /// </summary>
        /// <param name="par">The parameter to set the class index for.</param>
        /// <param name="ClassIdx">The class index to set (default is 1).</param>
        private void SetClassIdx(EVRALIX.EFDC.Parameter.Parameter par, int ClassIdx = 1)
        {
            switch (par.ID)
            {
                case Parameters.Dye:
                case Parameters.TSS:
                case Parameters.SED:
                case Parameters.SND:
                case Parameters.WQ_Zoo:
                    // Dye has no class totals, so its checkbox is hidden and left as it is; for
                    // the others, class 0 means the total over all classes.
                    chkTotalClasses.Visible = par.ID == Parameters.Dye ? false : true;
                    if (chkTotalClasses.Visible) chkTotalClasses.Checked = ClassIdx == 0;
                    // Here ClassIdx is one-based and the combo index is zero-based: ClassIdx 3
                    // selects index 2, and values above the item count leave the selection
                    // unchanged.
                    if (ClassIdx > 0 && ClassIdx <= cbxClass.Items.Count) cbxClass.SelectedIndex = ClassIdx - 1;
                    break;

                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    chkTotalClasses.Checked = ClassIdx == 0;
                    // Algae classes are chosen by SelectedValue, not by position, so ClassIdx - 1
                    // must match a value the combo's data source actually holds.
                    if (ClassIdx > 0) cbxAlgClass.SelectedValue = ClassIdx - 1;
                    break;

                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio_Height:
                case Parameters.WQ_Bio_Layers:
                case Parameters.WQ_Bio:
                    if (ClassIdx > 0) cbxAlgClass.SelectedValue = ClassIdx - 1;
                    break;

                case Parameters.Toxics:
                case Parameters.Bed_Mass:
                case Parameters.Bed_Frac:
                case Parameters.Bed_Toxics:
                    chkTotalClasses.Checked = ClassIdx == 0;
                    if (ClassIdx > 0 && ClassIdx <= cbxClass.Items.Count) cbxClass.SelectedIndex = ClassIdx - 1;
                    break;

                case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                case Parameters.SD_SMPOC:
                case Parameters.SD_SMDFN:
                case Parameters.SD_SMDFP:
                case Parameters.SD_SMDFC:
                    // Special case for diagenesis parameters
                    if (ClassIdx < cbxSedSD.Items.Count) cbxSedSD.SelectedIndex = ClassIdx;
                    break;

                case Parameters.WSER:
                case Parameters.ASER:
                    // Series use ClassIdx directly as an index, and index 0 can never be chosen
                    // through this path.
                    if (ClassIdx > 0 && ClassIdx < cbxSeries.Items.Count)
                        cbxSeries.SelectedIndex = ClassIdx;
                    break;

                case Parameters.EFDCArrays:
                    // For EFDC arrays the value itself is the selection key, not an index.
                    cbxParameters.SelectedValue = ClassIdx;
                    break;

                case Parameters.Ship_Track:
                case Parameters.PropWashMesh:
                    // Ship track and prop-wash classes are zero-based, and -1 means the total for
                    // Ship_Track.
                    if (ClassIdx >= 0 && ClassIdx < cbxClass.Items.Count) cbxClass.SelectedIndex = ClassIdx;
                    if (par.ID == Parameters.Ship_Track) chkTotalClasses.Checked = ClassIdx == -1;
                    break;

                case Parameters.Bed_LoadX:
                case Parameters.Bed_LoadY:
                case Parameters.Bed_NetRate:
                case Parameters.Bed_ErosionRate:
                case Parameters.Bed_DepositionRate:
                case Parameters.Bed_ToxicLoad:
                case Parameters.Bed_TAU:
                case Parameters.Bed_LoadFlux:
                case Parameters.Bed_CoreZone:
                    chkTotalClasses.Checked = ClassIdx == 0;
                    // Unlike the earlier bed cases, this branch has no upper bound check against
                    // the class combo's item count.
                    if (ClassIdx > 0) cbxClass.SelectedIndex = ClassIdx - 1;
                    break;

                case Parameters.SFL:
                case Parameters.Bed_MassSed:
                case Parameters.Bed_MassSnd:
                case Parameters.Bed_FracSed:
                case Parameters.Bed_FracSnd:
                case Parameters.Bed_Load:
                case Parameters.Bed_LoadVector:
                case Parameters.Bed_Map:
                case Parameters.Bed_DryDensity:
                case Parameters.Bed_LoadMass:
                    // These parameters don't use class selection
                    break;
            }
        }

        /// <summary>
        /// Sets the layer index for water column parameters.
        /// </summary>
        /// <param name="layerIdx">The layer index to set.</param>
        /// <param name="depth">Optional depth value for fixed depth options.</param>
        private void SedLayerIdxWC(int layerIdx, object depth = null)
        {
            // Layer codes for water-column parameters: a value above 0 is a specific layer, 0 is
            // depth-averaged, -1 to -7 are the options below, and any other value leaves the combo
            // as it was.
            lblLayer.Visible = txtFixedDepth.Visible = nudLayer.Visible = false;
            if (layerIdx > 0)
            {
                // Clamped so the assignment stays within the numeric box's upper bound, which
                // NumericUpDown does not allow values above: with a maximum of 10, a code of 15
                // shows layer 10.
                if (layerIdx > nudLayer.Maximum) layerIdx = (int)nudLayer.Maximum;
                lblLayer.Visible = true;
                lblLayer.Text = "Layer:";
                nudLayer.Visible = true;
                cbxLayerOpt.SelectedValue = WCOption.SpecificLayer;
                nudLayer.Value = layerIdx;
            }
            else if (layerIdx == 0)
            {
                cbxLayerOpt.SelectedValue = WCOption.DepthAveraged;
            }
            else if (layerIdx == -2)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Depth:";
                cbxLayerOpt.SelectedValue = WCOption.FixedDepth;
                // The depth is shown as the object's ToString output, and a null depth clears the
                // box.
                txtFixedDepth.Text = depth == null ? "" : depth.ToString();
            }
            else if (layerIdx == -3)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Elevation (m): ";
                cbxLayerOpt.SelectedValue = WCOption.FixedElevation;
                txtFixedDepth.Text = depth == null ? "" : depth.ToString();
            }
            else if (layerIdx == -4)
            {
                cbxLayerOpt.SelectedValue = WCOption.WithdrawalReturn;
            }
            else if (layerIdx == -1)
            {
                // -1 selects the specific-layer option without changing the numeric box, so it
                // keeps its previous layer.
                cbxLayerOpt.SelectedValue = WCOption.SpecificLayer;
            }
            else if (layerIdx == -7)
            {
                cbxLayerOpt.SelectedValue = WCOption.BotLay;
            }
            else if (layerIdx == -6)
            {
                cbxLayerOpt.SelectedValue = WCOption.MinMaxAvg;
            }
            else if (layerIdx == -5)
            {
                cbxLayerOpt.SelectedValue = WCOption.AllLayers;
            }

            // Recomputes visibility from the combo's current value and group, so the control
            // visibility set in the branches above is overwritten here.
            SetupControlsByGroup();
        }

        /// <summary>
        /// Sets the layer index for sediment bed parameters.
        /// </summary>
        /// <param name="layerIdx">The layer index to set.</param>
        /// <param name="layerLevel">Optional layer level value for fixed depth options.</param>
        private void SedLayerIdxBed(int layerIdx, object layerLevel)
        {
            // Bed codes differ from water-column codes: here -3 means all layers and 0 means
            // averaged, whereas in water-column codes -3 is fixed elevation and 0 is
            // depth-averaged.
            lblLayer.Visible = txtFixedDepth.Visible = nudLayer.Visible = false;
            if (layerIdx > 0)
            {
                // The value is clamped before the option is set, so a code above the numeric box's
                // maximum shows the maximum layer instead.
                nudLayer.Value = Math.Min(layerIdx, (int)nudLayer.Maximum);
                lblLayer.Visible = true;
                lblLayer.Text = "Layer:";
                nudLayer.Visible = true;
                cbxLayerOpt.SelectedValue = BedOption.SpecificLayer;
            }
            else if (layerIdx == -3)
            {
                // Code -3 selects all bed layers; Bed_Toxics turns a 0 into this code before
                // calling here.
                cbxLayerOpt.SelectedValue = BedOption.AllLays;
            }
            else if (layerIdx == 0)
            {
                cbxLayerOpt.SelectedValue = BedOption.AvgLays;
            }
            else if (layerIdx == -2)
            {
                cbxLayerOpt.SelectedValue = BedOption.TopLay;
            }
            else if (layerIdx == -4)
            {
                cbxLayerOpt.SelectedValue = BedOption.BotLay;
            }
            else if (layerIdx == -6)
            {
                cbxLayerOpt.SelectedValue = BedOption.FixedDepth;
                lblLayer.Visible = true;
                lblLayer.Text = "Depth (m):";
                // Unlike the water-column version, this routine does not call SetupControlsByGroup
                // afterwards, so control visibility stays as set in these branches.
                txtFixedDepth.Text = layerLevel == null ? "" : layerLevel.ToString();
            }
            else if (layerIdx == -8)
            {
                cbxLayerOpt.SelectedValue = BedOption.MassThickness;
                lblLayer.Visible = true;
                lblLayer.Text = "Thickness (m):";
                txtFixedDepth.Text = layerLevel == null ? "" : layerLevel.ToString();
            }
            else if (layerIdx == -7)
            {
                cbxLayerOpt.SelectedValue = BedOption.FractionThickness;
                lblLayer.Visible = true;
                lblLayer.Text = "Thickness (m):";
                txtFixedDepth.Text = layerLevel == null ? "" : layerLevel.ToString();
            }
        }

        /// <summary>
        /// Sets the layer index for a specific parameter.
        /// </summary>
        /// <param name="parId">The parameter ID to set the layer index for.</param>
        /// <param name="layerIdx">The layer index to set.</param>
        /// <param name="depth">Optional depth value for fixed depth options.</param>
        private void SetLayerIdx(Parameters parId, int layerIdx = -1, object depth = null)
        {
            // A missing model or an unknown parameter ID makes the method return without touching
            // any control.
            EVRALIX.EFDC.Parameter.Parameter par = m_model?.GetParameter(parId);
            if (par == null) return;

            // Group.Toxics is not in this list; it is handled by its own branch below, which looks
            // at the parameter ID.
            Group[] grps = { Group.WaterColumn, Group.WaterQuality, Group.Velocities, Group.Thermal, Group.Hydrodynamics, Group.EFDCArrays, Group.ModelMetrics };
            if (grps.Contains(par.Group))
            {
                SedLayerIdxWC(layerIdx, depth);
            }
            else if (par.Group == Group.SedimentBed || par.Group == Group.SEDZLJ)
            {
                SedLayerIdxBed(layerIdx, depth);
            }
            else if (par.Group == Group.SedimentDiagenesis)
            {
                Parameters[] diageID = { Parameters.SD_SM_NH4, Parameters.SD_SM_NO3, Parameters.SD_SM_PO4, Parameters.SD_SM_H2S, Parameters.SD_SM_SI, Parameters.SD_SM_SOD };
                // The -999 marker from GetLayerIdx is ignored here, and any other value is written
                // straight into the combo as a zero-based index.
                if (layerIdx != -999 && diageID.Contains(par.ID))
                {
                    cbxSedSD.SelectedIndex = layerIdx;
                }
            }
            else if (par.Group == Group.LPT)
            {
            }
            else if (par.Group == Group.Toxics)
            {
                if (par.ID == Parameters.Toxics)
                {
                    SedLayerIdxWC(layerIdx, depth);
                }
                else if (par.ID == Parameters.Bed_Toxics)
                {
                    // Remaps 0 so that a bed toxic coming in with 0 selects all layers instead of
                    // the averaged option that 0 means in bed codes.
                    if (layerIdx == 0) layerIdx = -3;
                    SedLayerIdxBed(layerIdx, depth);
                }
            }
            else if (parId == Parameters.WSER || parId == Parameters.ASER)
            {
                // This branch is reached only when the series parameter's group matched none of
                // the branches above; the index must be below the combo's item count.
                if (layerIdx != -999 && layerIdx < cbxSeriesParams.Items.Count)
                    cbxSeriesParams.SelectedIndex = layerIdx;
            }
        }


        /// <summary>
        /// Gets the current phytoplankton class index from the UI.
        /// </summary>
        /// <returns>The selected phytoplankton class index, or 0 if unable to determine.</returns>
        private int GetPhytoClassIdx()
        {
            int iRet;
            try
            {
                // A hidden or empty algae-class combo counts as class 0.
                if (!cbxAlgClass.Visible || cbxAlgClass.SelectedItem == null)
                {
                    iRet = 0;
                }
                else
                {
                    // Only items that are int-keyed pairs give a class; any other item type also
                    // gives 0.
                    iRet = cbxAlgClass.SelectedItem is KeyValuePair<int, string> kvp ? kvp.Key : 0;
                }
            }
            catch (Exception)
            {
                iRet = 0;
            }

            return iRet;
        }

        #endregion
    }
}
