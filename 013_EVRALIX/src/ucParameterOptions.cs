/*
 * Shows a vertical stack of option group boxes (layer, class, biota, diagenesis, irradiance, ice,
 * dissolved oxygen, data series) that fits the model parameter being plotted, and turns the user's
 * choices into integer codes and back. A host sets Model and IsVPPlot and then calls
 * DisplayForParameter. That method hides every group, picks groups in a large switch, fills their
 * lists through BindForParameter, lays them out with StackPanel, and reports the new total height
 * through UpdateOptionsHeight and OptionsHeightChanged. The Load* methods then restore saved codes
 * and the matching Get* methods read them back, with LoadLayerOption undoing GetLayerIdx and
 * LoadClassOption undoing GetClassIndex. The loaders and getters read _model, _currentPar,
 * _currentGroup and whatever lists were last bound, so DisplayForParameter must run before them.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System;

namespace EVRALIX
{
    /// <summary>
    /// Almost every member reads the shared state in _model, _currentPar and _currentGroup. The
    /// combo boxes are reused across parameters, so the contents of a list depend on the last
    /// Display or Bind call.
    /// </summary>
    public class ucParameterOptions : UserControl
    {
        /// <summary>
        /// May be null. Most readers guard with null-conditional access, and BindForParameter
        /// returns early when it is null, leaving the lists as they were.
        /// </summary>
        private Model _model;
        /// <summary>
        /// Null until the first DisplayForParameter call. LoadWQOpt, GetIceIncluded,
        /// RelabelSumOption, the checkbox handlers and the bed branches of BindForParameter all
        /// depend on it.
        /// </summary>
        private Parameter _currentPar;
        /// <summary>
        /// Decides which option enum SetupControlsByGroup expects in cbxLayerOpt. BindLayerOption
        /// sets it, and so does each DisplayForParameter call, which uses the parameter's own
        /// group.
        /// </summary>
        private Group _currentGroup;

        // Descr: Gap size between controls
        private readonly int _gap = 6;

        // Descr: Options panel height
        public event EventHandler OptionsHeightChanged;

        // Descr: Model
        public Model Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
            }
        }

        // Descr: Decide whether this is vertical plot or not
        public bool IsVPPlot { get; set; }

        // Descr: Options panel height
        public int OptionsHeight { get; private set; }

        // Descr: Decide whether the layer panel is shown
        public bool IsLayerVisible { get; set; } = true;

        /// <summary>
        /// Shared by RelabelSumOption for the new label and for the check that stops it relabeling
        /// a list that already carries this text.
        /// </summary>
        private const string TotalAllLayersText = "Total (All Layers)";

        /// <summary>
        /// Disposed in Dispose when not null.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// One of eight stackable group boxes (grpLayer, grpClass, grpBioOptions, groupDiagenesis,
        /// grpIrrad, grpIceOption, grpDO, grbSeries). All start hidden, and DisplayForParameter
        /// sets their Top.
        /// </summary>
        private GroupBox grpLayer;
        /// <summary>
        /// Sits at the same position as nudLayer. SetupControlsByGroup shows one or the other, and
        /// this box holds a depth, elevation or thickness in metres.
        /// </summary>
        private TextBox txtFixedDepth;
        /// <summary>
        /// Bound to dictionaries keyed by WCOption or BedOption, so each item is a KeyValuePair
        /// whose Key is the option. The getters and SetupControlsByGroup test which enum type is
        /// present.
        /// </summary>
        private ComboBox cbxLayerOpt;
        private Label label10;
        /// <summary>
        /// Its Minimum and Maximum are rewritten for each parameter, from grid layers (Grid.KC),
        /// bed layers (KB) or an array layer count.
        /// </summary>
        private NumericUpDown nudLayer;
        private Label lblLayer;
        private GroupBox grpClass;
        private CheckBox chkTotalClasses;
        /// <summary>
        /// Its DataSource is replaced with sediment, toxic, tracer, zooplankton or ship lists.
        /// GetClassIndex and LoadClassOption translate its position to and from class codes.
        /// </summary>
        private ComboBox cbxClass;
        /// <summary>
        /// Holds the eight fixed entries set in InitializeComponent. Its position is what
        /// GetToxicOption returns and LoadToxicOption restores.
        /// </summary>
        private ComboBox cbxToxOpt;
        private Label lblToxOpt;
        private Label label4;
        private GroupBox grpBioOptions;
        /// <summary>
        /// Bound to a dictionary whose keys are model phytoplankton positions, so SelectedValue and
        /// the Key survive filtering by mobility_flag.
        /// </summary>
        private ComboBox cbxAlgClass;
        /// <summary>
        /// Shared by two lists: bio unit options for WQ_Bio and WQ_Bio_Density, and growth-factor
        /// options for WQ_Growth_Factor. Which one is bound depends on the last BindForParameter.
        /// </summary>
        private ComboBox cbxWQUnitOpt;
        private Label lblWQUnitOpt;
        private CheckBox chkTolPhyto;
        private CheckBox chkTolAttached;
        private Label label15;
        private GroupBox groupDiagenesis;
        /// <summary>
        /// Reused for diagenesis classes or layers, the SOD oxygen option, prop-wash sub-grid types
        /// and track summary types. Its position becomes a class or layer code.
        /// </summary>
        private ComboBox cbxSedSD;
        private Label lblSedSD;
        private GroupBox grpIrrad;
        private Label label5;
        private TextBox txtIrradianceDepth;
        private GroupBox grpIceOption;
        private CheckBox chkIncludeIce;
        private GroupBox grpDO;
        private RadioButton rdConcentration;
        private RadioButton rdStaturation;
        private RadioButton rdAnoxicVolume;
        private TextBox txtDOCutoff;
        private Label lblDOCutoff;
        private GroupBox grbSeries;
        /// <summary>
        /// Bound to the wind or atmospheric series list of the model. Changing its selection
        /// refills cbxSeriesParams.
        /// </summary>
        private ComboBox cbxSeries;
        private ComboBox cbxSeriesParams;
        private Label lblSeriesParams;
        private Label lblSeries;

        // Descr: Constructor
        public ucParameterOptions()
        {
            InitializeComponent();
        }

        // Descr: Bind layer option by group
        public void BindLayerOption(Group group)
        {
            _currentGroup = group;
            cbxLayerOpt.DisplayMember = "Value";
            cbxLayerOpt.ValueMember = "Key";
            switch (group)
            {
                case Group.Toxics:
                case Group.WaterQuality:
                case Group.Thermal:
                case Group.Atmospheric:
                case Group.LPT:
                case Group.EFDCArrays:
                    // Each value is the enum's description text, shown through DisplayMember
                    // "Value", while ValueMember "Key" lets SelectedValue be set with the enum
                    // itself.
                    Dictionary<WCOption, string> wcOptions = new Dictionary<WCOption, string>
                    {
                        { WCOption.DepthAveraged, EnumHelper.GetDescription(WCOption.DepthAveraged) },
                        { WCOption.SpecificLayer, EnumHelper.GetDescription(WCOption.SpecificLayer) },
                        { WCOption.FixedDepth, EnumHelper.GetDescription(WCOption.FixedDepth) },
                        { WCOption.FixedElevation, EnumHelper.GetDescription(WCOption.FixedElevation) },
                        { WCOption.BotLay, EnumHelper.GetDescription(WCOption.BotLay) }
                    };
                    // A new BindingSource replaces the previous list. The resulting selection
                    // change can fire cbxLayerOpt_SelectedIndexChanged, which reruns
                    // SetupControlsByGroup with the _currentGroup set just above.
                    cbxLayerOpt.DataSource = new BindingSource(wcOptions, null);
                    break;
                case Group.SedimentBed:
                    Dictionary<BedOption, string> bedOptions = new Dictionary<BedOption, string>
                    {
                        { BedOption.SpecificLayer, EnumHelper.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.AllLays, EnumHelper.GetDescription(BedOption.AllLays) },
                        { BedOption.TopLay, EnumHelper.GetDescription(BedOption.TopLay) },
                    };
                    cbxLayerOpt.DataSource = new BindingSource(bedOptions, null);
                    break;
                // Velocity output offers only a depth average or a single layer.
                case Group.Velocities:
                    Dictionary<WCOption, string> velocityOptions = new Dictionary<WCOption, string>
                    {
                        { WCOption.DepthAveraged, EnumHelper.GetDescription(WCOption.DepthAveraged) },
                        { WCOption.SpecificLayer, EnumHelper.GetDescription(WCOption.SpecificLayer) }
                    };
                    cbxLayerOpt.DataSource = new BindingSource(velocityOptions, null);
                    break;
            }
        }

        // Descr: Display controls by parameter
        public void DisplayForParameter(Parameter par)
        {
            _currentPar = par;
            _currentGroup = par.Group;
            // Every group is hidden first, so any group not stacked by this call stays hidden even
            // if an earlier parameter showed it.
            grpLayer.Visible = false;
            grpClass.Visible = false;
            groupDiagenesis.Visible = false;
            grpBioOptions.Visible = false;
            grpIceOption.Visible = false;
            grpIrrad.Visible = false;
            grpDO.Visible = false;
            grbSeries.Visible = false;

            // The designer places grpBioOptions at x=2. Resetting Left keeps the stacked groups
            // aligned at the control's left edge.
            grpLayer.Left = 0;
            grpClass.Left = 0;
            grpBioOptions.Left = 0;
            groupDiagenesis.Left = 0;
            grpIceOption.Left = 0;
            grpIrrad.Left = 0;
            // Puts the depth box exactly over the layer spinner, because only one of them is shown
            // for a given option.
            txtFixedDepth.Left = nudLayer.Left;
            txtFixedDepth.Top = nudLayer.Top;

            // The toxic-option row is hidden by default. Toxics and Bed_Toxics turn it back on
            // below.
            cbxToxOpt.Visible = false;
            lblToxOpt.Visible = false;

            // Restores grpClass to full height from the toxic combo's bottom plus two gaps. This
            // way a shrink by ResizeControlGrpClass(false) does not accumulate across calls. With
            // designer sizes: 53 + 23 + 12 = 88, and the shrink then gives 88 - 23 - 6 = 59.
            grpClass.Height = (cbxToxOpt.Top + cbxToxOpt.Height) + _gap * 2;

            // Prop-wash parameters reuse the class group to pick ships, so its caption, label and
            // Total checkbox are reworded. grpClass is re-enabled because the ship branches of
            // BindForParameter may disable it.
            bool isShipParameter = par.Group == Group.PropWash;
            grpClass.Enabled = true;
            grpClass.Text = isShipParameter ? "Ship Selection" : "Class Settings";
            label4.Text = isShipParameter ? "Ship:" : "Class:";
            chkTotalClasses.Text = isShipParameter ? "All" : "Total";

            // Minimum goes back to 1 because the MOTILITY branch raises it to 2. Maximum follows
            // the grid layer count, or keeps its current value when there is no model or grid.
            nudLayer.Minimum = 1;
            nudLayer.Maximum = _model?.Grid?.KC ?? nudLayer.Maximum;

            // LoadClassOption can leave the algae combo disabled, so each display starts with it
            // enabled.
            cbxAlgClass.Enabled = true;

            // Running y offset. Each StackPanel call places one group at this value and returns
            // the position for the next group.
            int top = 0;
            switch (par.ID)
            {
                case Parameters.WaterElevation:
                case Parameters.WaterDepth:
                    // On map plots, water elevation and depth get the ice checkbox only when the
                    // model has ice on.
                    if (!IsVPPlot && (_model?.IsIceOn ?? false))
                        top = StackPanel(grpIceOption, top);
                    break;

                case Parameters.WSER:
                    // Only map plots with at least one wind series show the series group.
                    if (!IsVPPlot && (_model?.WindModule?.WSER != null && _model.WindModule.WSER.Count > 0))
                    {
                        // Clearing DataSource before assigning a new BindingSource forces a full
                        // rebind of the series list.
                        cbxSeries.DataSource = null;
                        cbxSeries.DataSource = new BindingSource(_model.WindModule.WSER, null);
                        // Fills the column list for the first series so the parameter combo is
                        // populated before the group is shown.
                        BindSeriesParams(Parameters.WSER);
                        top = StackPanel(grbSeries, top);
                    }
                    break;

                case Parameters.ASER:
                    // Same flow as WSER, using the atmospheric series list.
                    if (!IsVPPlot && (_model?.AtmModule?.ASER != null && _model.AtmModule.ASER.Count > 0))
                    {
                        cbxSeries.DataSource = null;
                        cbxSeries.DataSource = new BindingSource(_model.AtmModule.ASER, null);
                        BindSeriesParams(Parameters.ASER);
                        top = StackPanel(grbSeries, top);
                    }
                    break;

                // Toxic parameters show the full-height class group with the toxic fraction row,
                // and the layer group above it on map plots.
                case Parameters.Toxics:
                case Parameters.Bed_Toxics:
                    cbxToxOpt.Visible = true;
                    lblToxOpt.Visible = true;
                    ResizeControlGrpClass(true);
                    if (!IsVPPlot)
                        top = StackPanel(grpLayer, top);
                    top = StackPanel(grpClass, top);
                    BindForParameter(par.ID);
                    break;

                case Parameters.Bed_WetDensity:
                case Parameters.Bed_Porosity:
                case Parameters.Bed_D50:
                case Parameters.Bed_Thick:
                // A relational pattern covers every Parameters value between VelVec and VelMagXYZ,
                // so it depends on the enum's declared order.
                case >= Parameters.VelVec and <= Parameters.VelMagXYZ:
                case Parameters.Salinity:
                case Parameters.Temperature:
                case Parameters.TVSSP:
                case Parameters.TSSEV:
                    // These parameters need only a layer choice, and vertical plots show nothing
                    // for them.
                    if (!IsVPPlot)
                        top = StackPanel(grpLayer, top);
                    BindForParameter(par.ID);
                    break;
                // Sediment concentration parameters. TSS gets only the layer group, while SED and
                // SND also get the class group, shrunk because the toxic row is hidden.
                case Parameters.TSS:
                case Parameters.SED:
                case Parameters.SND:
                    BindForParameter(par.ID);
                    ResizeControlGrpClass(false);
                    if (!IsVPPlot)
                        top = StackPanel(grpLayer, top);
                    if (par.ID != Parameters.TSS) top = StackPanel(grpClass, top);
                    break;
                case Parameters.H2SG:
                    // No list is bound here, so the layer group shows whatever cbxLayerOpt holds
                    // from the last BindLayerOption or BindForParameter.
                    if (IsVPPlot) break;
                    top = StackPanel(grpLayer, top);
                    break;
                // The WQ_CHC to WQ_Zone range also relies on enum order. Dissolved oxygen adds the
                // DO option group below the layer group, and it shows even in vertical plots.
                case >= Parameters.WQ_CHC and <= Parameters.WQ_Zone:
                case Parameters.WaterQuality:
                    BindForParameter(par.ID);
                    if (par.ID == Parameters.WQ_DOX)
                    {
                        if (!IsVPPlot)
                            top = StackPanel(grpLayer, top);
                        top = StackPanel(grpDO, top);
                    }
                    else
                    {
                        if (!IsVPPlot)
                            top = StackPanel(grpLayer, top);
                    }
                    break;
                // The biota group always comes first. The layer group follows except in vertical
                // plots and for WQ_Bio_Density.
                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                case Parameters.WQ_Bio:
                    BindForParameter(par.ID);
                    top = StackPanel(grpBioOptions, top);
                    if ( IsVPPlot ||  par.ID == Parameters.WQ_Bio_Density) break;
                    top = StackPanel(grpLayer, top);
                    break;
                // Bio layer counts and heights need only the class choice, so no layer group is
                // shown.
                case Parameters.WQ_Bio_Layers:
                case Parameters.WQ_Bio_Height:
                    BindForParameter(par.ID);
                    top = StackPanel(grpBioOptions, top);
                    break;
                // Zooplankton stacks the layer group without checking IsVPPlot.
                case Parameters.WQ_Zoo:
                    BindForParameter(par.ID);
                    ResizeControlGrpClass(false);
                    top = StackPanel(grpLayer, top);
                    top = StackPanel(grpClass, top);
                    break;
                case Parameters.SD_SMPOC:
                case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                case Parameters.SD_SMDFC:
                case Parameters.SD_SMDFN:
                case Parameters.SD_SMDFP:
                    // The diagenesis combo lists a total and three classes. GetClassIndex returns
                    // its position, so 0 means Total and 1 to 3 mean classes 1 to 3.
                    lblSedSD.Text = "Sed Class:";
                    cbxSedSD.Items.Clear();
                    cbxSedSD.Items.Add("Total");
                    cbxSedSD.Items.Add("G-Class 1");
                    cbxSedSD.Items.Add("G-Class 2");
                    cbxSedSD.Items.Add("G-Class 3");
                    cbxSedSD.SelectedIndex = 0;
                    top = StackPanel(groupDiagenesis, top);
                    break;
                case Parameters.SD_SM_H2S:
                case Parameters.SD_SM_NH4:
                case Parameters.SD_SM_NO3:
                case Parameters.SD_SM_PO4:
                    // Here the diagenesis combo chooses a layer. GetLayerIdx returns its position
                    // as the layer code, with 0 standing for the average.
                    lblSedSD.Text = "Layer:";
                    cbxSedSD.Items.Clear();
                    cbxSedSD.Items.Add("Avg.");
                    cbxSedSD.Items.Add("Layer 1");
                    cbxSedSD.Items.Add("Layer 2");
                    cbxSedSD.SelectedIndex = 0;
                    top = StackPanel(groupDiagenesis, top);
                    break;
                case Parameters.SD_SM_SI:
                    // Same layer layout as the other pore-water species, except the first entry is
                    // a biogenic silica choice.
                    lblSedSD.Text = "Layer:";
                    cbxSedSD.Items.Clear();
                    cbxSedSD.Items.Add("P Bio Si");
                    cbxSedSD.Items.Add("Layer 1");
                    cbxSedSD.Items.Add("Layer 2");
                    cbxSedSD.SelectedIndex = 0;
                    top = StackPanel(groupDiagenesis, top);
                    break;
                case Parameters.SD_SM_SOD:
                    // SOD reuses the combo for an oxygen option. Position 0 is the total.
                    lblSedSD.Text = "Oxygen Option:";
                    cbxSedSD.Items.Clear();
                    cbxSedSD.Items.Add("Total");
                    cbxSedSD.Items.Add("C Only");
                    cbxSedSD.Items.Add("N Only");
                    cbxSedSD.SelectedIndex = 0;
                    top = StackPanel(groupDiagenesis, top);
                    break;
                case Parameters.Bed_LoadX:
                case Parameters.Bed_LoadY:
                case Parameters.Bed_DryDensity:
                case Parameters.Bed_LoadFlux:
                case Parameters.Bed_CoreZone:
                case Parameters.Bed_NetRate:
                case Parameters.Bed_ErosionRate:
                case Parameters.Bed_DepositionRate:
                case Parameters.Bed_ToxicLoad:
                case Parameters.Bed_TAU:
                    // Bed flux and rate parameters show a layer or class group only when the
                    // parameter reports more than one layer or class. When both counts are 1 or
                    // less, nothing is shown and nothing is bound.
                    if (par.Layers > 1) top = StackPanel(grpLayer, top);
                    if (par.Classes > 1)
                    {
                        ResizeControlGrpClass(false);
                        top = StackPanel(grpClass, top);
                    }
                    if (par.Layers <= 1 && par.Classes <= 1) break;
                    BindForParameter(par.ID);
                    break;
                case Parameters.ExtinctionCoeff:
                    // Extinction coefficient shows only the layer group, on map plots, with no
                    // list rebinding.
                    if (IsVPPlot) break;
                    top = StackPanel(grpLayer, top);
                    break;
                case Parameters.LIGHT:
                case Parameters.MOTILITY:
                case Parameters.PHOTORATE:
                case Parameters.TXWW:
                    // BindForParameter runs before stacking and may raise nudLayer.Minimum to 2
                    // for MOTILITY or trim the option list to one entry.
                    if (IsVPPlot) break;
                    BindForParameter(par.ID);
                    top = StackPanel(grpLayer, top);
                    break;
                // Bed mass and fraction show layer and class groups and then bind. The bind may
                // add thickness options to the layer list.
                case Parameters.Bed_Mass:
                case Parameters.Bed_Frac:
                    ResizeControlGrpClass(false);
                    if (!IsVPPlot)
                        top = StackPanel(grpLayer, top);
                    top = StackPanel(grpClass, top);
                    BindForParameter(par.ID);
                    break;
                case Parameters.Bed_MassSed:
                case Parameters.Bed_MassSnd:
                case Parameters.Bed_FracSed:
                case Parameters.Bed_FracSnd:
                    ResizeControlGrpClass(false);
                    if (!IsVPPlot)
                        top = StackPanel(grpLayer, top);
                    top = StackPanel(grpClass, top);
                    BindForParameter(par.ID);
                    break;
                case Parameters.IrradWater:
                case Parameters.IrradBed:
                    // Irradiance shows only the depth box. The text comes from the model, or is
                    // "21" when there is no model.
                    top = StackPanel(grpIrrad, top);
                    txtIrradianceDepth.Text = _model?.IrradianceDepth.ToString() ?? "21";
                    break;
                // Tracers show a class group without the toxic row, and LoadClassOption hides its
                // Total checkbox.
                case Parameters.Dye:
                    BindForParameter(par.ID);
                    ResizeControlGrpClass(false);
                    if (!IsVPPlot)
                        top = StackPanel(grpLayer, top);
                    top = StackPanel(grpClass, top);
                    break;
                // Ship outputs show the class group as a ship selector with the All checkbox.
                // BindForParameter disables it when no active ship exists.
                case Parameters.Ship_Track:
                case Parameters.ShipCount:
                    ResizeControlGrpClass(false);
                    chkTotalClasses.Visible = true;
                    top = StackPanel(grpClass, top);
                    BindForParameter(par.ID);
                    break;
                // The sub-grid type is taken from the diagenesis combo, preselecting the second
                // entry. The ship group is stacked only if BindForParameter found ships with an
                // output mesh.
                case Parameters.PropWashMesh:
                    groupDiagenesis.Text = "Sub-Grid Values";
                    lblSedSD.Text = "Type:";
                    cbxSedSD.Items.Clear();
                    cbxSedSD.Items.Add("Bed Elevation");
                    cbxSedSD.Items.Add("Velocity Magnitude at Bed");
                    cbxSedSD.Items.Add("Bed Shear Stress");
                    cbxSedSD.Items.Add("Erosion Rate");
                    cbxSedSD.SelectedIndex = 1;
                    top = StackPanel(groupDiagenesis, top);
                    ResizeControlGrpClass(false);
                    chkTotalClasses.Visible = true;
                    BindForParameter(par.ID);
                    if (cbxClass.Items.Count > 0)
                        top = StackPanel(grpClass, top);
                    break;
                // Track summary reuses the diagenesis combo for six statistic types. GetLayerIdx
                // reads the chosen position back as the layer code.
                case Parameters.TrackDataSummary:
                    groupDiagenesis.Text = "Track Data Summary";
                    lblSedSD.Text = "Type:";
                    cbxSedSD.Items.Clear();
                    cbxSedSD.Items.Add("Avg. Ship Speed");
                    cbxSedSD.Items.Add("Max. Ship Speed");
                    cbxSedSD.Items.Add("Avg. Course Difference");
                    cbxSedSD.Items.Add("Max. Course Difference");
                    cbxSedSD.Items.Add("Avg. Speed Difference Fraction");
                    cbxSedSD.Items.Add("Max. Speed Difference Fraction");
                    cbxSedSD.SelectedIndex = 0;
                    top = StackPanel(groupDiagenesis, top);
                    break;
            }

            //Include ice
            if (IsVPPlot && CheckIncludedIce(par.Group))
            {
                grpIceOption.Visible = true;
                grpIceOption.Top = top;
                top += (grpIceOption.Height + _gap);
            }

            // Runs after the switch, because binding may have just replaced the layer list that
            // gets relabeled.
            RelabelSumOption();
            UpdateOptionsHeight(top);
        }

        // Descr: Rename the "sum" option in the Layer dropdown (Total -> Total (All Layers)) for
        // vertical parameters.
        private void RelabelSumOption()
        {
            if (_currentPar == null || _currentPar.Vertical != VerticalKind.Vertical)
            {
                return;
            }
            if (!(cbxLayerOpt.DataSource is BindingSource bs) ||
                !(bs.DataSource is Dictionary<WCOption, string> dict) ||
                !dict.TryGetValue(WCOption.DepthAveraged, out var current) ||
                current == TotalAllLayersText)
            {
                return;
            }

            var renamed = new Dictionary<WCOption, string>(dict)
            {
                [WCOption.DepthAveraged] = TotalAllLayersText
            };

            // Rebinding resets the selection to the list's first entry, which can fire
            // cbxLayerOpt_SelectedIndexChanged.
            cbxLayerOpt.DataSource = new BindingSource(renamed, null);
            cbxLayerOpt.DisplayMember = "Value";
            cbxLayerOpt.ValueMember = "Key";
        }

        // Descr: Display controls by given parameter
        // with vertical kind is 1
        public void DisplayForParameter(Parameter par, int arrayLayerCount)
        {
            _currentPar = par;
            _currentGroup = par.Group;
            grpLayer.Visible = false;
            grpClass.Visible = false;
            groupDiagenesis.Visible = false;
            grpBioOptions.Visible = false;
            grpIceOption.Visible = false;
            grpIrrad.Visible = false;
            grpDO.Visible = false;
            grbSeries.Visible = false;

            nudLayer.Minimum = 1;
            // Math.Max keeps the range valid when the count is 0 or negative. For example, a count
            // of 0 gives a 1..1 spinner and no layer group.
            nudLayer.Maximum = Math.Max(1, arrayLayerCount);

            int top = 0;
            if (!IsVPPlot && arrayLayerCount > 1)
            {
                // BindForParameter has no EFDCArrays branch, so this call only re-enables
                // cbxAlgClass. The layer list stays as bound before, for instance by
                // BindLayerOption with Group.EFDCArrays.
                BindForParameter(Parameters.EFDCArrays);
                top = StackPanel(grpLayer, top);
            }

            UpdateOptionsHeight(top);
        }

        // Descr: Bind value for special parameter
        public void BindForParameter(Parameters parId)
        {
            cbxAlgClass.Enabled = true;
           
            if (_model == null)
                return;

            switch (parId)
            {
                // Porosity and D50 offer a layer average (AvgLays) instead of the all-layers
                // option the other bed parameters use.
                case Parameters.Bed_Porosity:
                case Parameters.Bed_D50:
                    BindSedimentClass();
                    Dictionary<BedOption, string> layerOption1 = new Dictionary<BedOption, string>
                    {
                        { BedOption.AvgLays, EnumHelper.GetDescription(BedOption.AvgLays) },
                        { BedOption.SpecificLayer, EnumHelper.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.TopLay, EnumHelper.GetDescription(BedOption.TopLay) }
                    };
                    cbxLayerOpt.DataSource = new BindingSource(layerOption1, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    nudLayer.Maximum = _model.KB;
                    // Resets the toxic fraction to its first fixed entry whenever a bed list is
                    // rebuilt.
                    cbxToxOpt.SelectedIndex = 0;
                    break;

                case Parameters.Bed_Change:
                case Parameters.Bed_WetDensity:
                case Parameters.Bed_Thick:
                case Parameters.Bed_Frac:
                case Parameters.Bed_FracSed:
                case Parameters.Bed_FracSnd:
                    BindSedimentClass();
                    Dictionary<BedOption, string> layerOption2 = new Dictionary<BedOption, string>
                    {
                        { BedOption.AllLays, EnumHelper.GetDescription(BedOption.AllLays) },
                        { BedOption.SpecificLayer, EnumHelper.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.TopLay, EnumHelper.GetDescription(BedOption.TopLay) }
                    };
                    // Only Bed_Frac gets the FractionThickness entry. The other fraction variants
                    // keep three options.
                    if (parId == Parameters.Bed_Frac) layerOption2.Add(BedOption.FractionThickness,EnumHelper.GetDescription(BedOption.FractionThickness));
                    cbxLayerOpt.DataSource = new BindingSource(layerOption2, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    nudLayer.Maximum = _model.KB;
                    cbxToxOpt.SelectedIndex = 0;
                    break;

                case Parameters.Bed_Mass:
                case Parameters.Bed_MassSed:
                case Parameters.Bed_MassSnd:
                    BindSedimentClass();
                    // Mass parameters add MassThickness. SetupControlsByGroup then shows the
                    // thickness box for it.
                    Dictionary<BedOption, string> layerOption3 = new Dictionary<BedOption, string>
                    {
                        { BedOption.AllLays, EnumHelper.GetDescription(BedOption.AllLays) },
                        { BedOption.SpecificLayer, EnumHelper.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.TopLay, EnumHelper.GetDescription(BedOption.TopLay) },
                        { BedOption.MassThickness, EnumHelper.GetDescription(BedOption.MassThickness) }
                    };
                    cbxLayerOpt.DataSource = new BindingSource(layerOption3, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    nudLayer.Maximum = _model.KB;
                    cbxToxOpt.SelectedIndex = 0;
                    break;

                case Parameters.Bed_Toxics:
                    // Bed toxics offer a fixed depth and a fraction thickness. The class list
                    // comes from the chemical-fate classes when any exist, otherwise cbxClass
                    // keeps its previous list.
                    Dictionary<BedOption, string> layerOption5 = new Dictionary<BedOption, string>
                    {
                        { BedOption.AllLays, EnumHelper.GetDescription(BedOption.AllLays) },
                        { BedOption.TopLay, EnumHelper.GetDescription(BedOption.TopLay) },
                        { BedOption.SpecificLayer, EnumHelper.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.FractionThickness, EnumHelper.GetDescription(BedOption.FractionThickness) },
                        { BedOption.FixedDepth, EnumHelper.GetDescription(BedOption.FixedDepth)}
                    };
                    cbxLayerOpt.DataSource = new BindingSource(layerOption5, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    nudLayer.Maximum = _model.KB;
                    cbxToxOpt.SelectedIndex = 0;
                    if (_model.ChemFate != null && _model.ChemFate.ClassCount > 0) cbxClass.DataSource = _model.ChemFate.Classes.ToList();
                    break;
                case Parameters.Toxics:
                    // Water-column toxics offer a depth average, the bottom layer or one layer,
                    // limited by the grid's layer count.
                    Dictionary<WCOption, string> layerOption6 = new Dictionary<WCOption, string>
                    {
                        { WCOption.DepthAveraged, EnumHelper.GetDescription(WCOption.DepthAveraged) },
                        { WCOption.BotLay, EnumHelper.GetDescription(WCOption.BotLay) },
                        { WCOption.SpecificLayer, EnumHelper.GetDescription(WCOption.SpecificLayer) },
                    };
                    cbxLayerOpt.DataSource = new BindingSource(layerOption6, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    nudLayer.Maximum = _model.Grid.KC;
                    cbxToxOpt.SelectedIndex = 0;
                    if (_model.ChemFate != null && _model.ChemFate.ClassCount > 0) cbxClass.DataSource = _model.ChemFate.Classes.ToList();
                    break;
                case Parameters.Salinity:
                case Parameters.Temperature:
                    nudLayer.Maximum = _model.Grid.KC;
                    break;

                case Parameters.TVSSP:
                case Parameters.TSSEV:
                    // Uses literal labels instead of enum descriptions. Because the DepthAveraged
                    // text already equals TotalAllLayersText, RelabelSumOption leaves this list
                    // alone.
                    Dictionary<WCOption, string> layerOption7 = new Dictionary<WCOption, string>
                    {
                        { WCOption.DepthAveraged, "Total (All Layers)" },
                        { WCOption.SpecificLayer, "By Layer" }
                    };
                    cbxLayerOpt.DataSource = new BindingSource(layerOption7, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";

                    nudLayer.Maximum = _model.Grid.KC;
                    break;

                case Parameters.TSS:
                    // TSS fills the class list only when NSXD is positive and the sediment module
                    // exists. DisplayForParameter never stacks the class group for TSS, and
                    // GetClassIndex returns 0 for it.
                    if (_model.NSXD <= 0 || _model.SedimentModule == null) break;
                    cbxClass.DataSource = _model.SedimentModule.Classes.ToList();
                    break;

                case Parameters.SED:
                    // SED binds the module's cohesive list property directly, without the NSXD
                    // check used for TSS and SND.
                    cbxClass.DataSource = _model.SedimentModule.CohesiveClassesWithFastSettling;
                    break;

                case Parameters.SND:
                    if (_model.NSND <= 0 || _model.SedimentModule == null) break;
                    // Skip(NSED) drops the first NSED classes. With NSED 2 and five classes, the
                    // list shows classes three to five, and GetClassIndex returns 1 for the third
                    // model class.
                    cbxClass.DataSource = _model.SedimentModule.Classes.Skip(_model.NSED).ToList();
                    break;

                case >= Parameters.VelVec and <= Parameters.VelMagXYZ:
                    nudLayer.Maximum = _model.Grid.KC;
                    break;

                case >= Parameters.WQ_CHC and <= Parameters.WQ_Zone:
                case Parameters.WaterQuality:
                    nudLayer.Maximum = _model.Grid.KC;
                    break;

                // The growth factor uses the full algae list and hides both total checkboxes. The
                // option combo moves up into the checkbox row: with designer positions, label Top
                // 57, combo Top 55, group height 57 + 23 + 6 = 86. The two temperature-effect
                // parameters end the group at 57, just under the class row.
                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    Bind_AlgClass();
                    chkTolPhyto.Visible = false;
                    chkTolAttached.Visible = false;
                    if (parId == Parameters.WQ_Growth_Factor)
                    {
                        lblWQUnitOpt.Text = "Option:";
                        lblWQUnitOpt.Top = chkTolPhyto.Top;
                        cbxWQUnitOpt.Top = chkTolPhyto.Top - 2;
                        lblWQUnitOpt.Visible = true;
                        cbxWQUnitOpt.Visible = true;
                        grpBioOptions.Height = lblWQUnitOpt.Top + lblWQUnitOpt.Height + 6;
                        // The growth-factor choices depend on the selected class's flags, so they
                        // are built after Bind_AlgClass has selected the first class.
                        BindWQBioGrowthFactorOptions(GetActinobacteriaFlag());
                    }
                    else
                    {
                        lblWQUnitOpt.Visible = false;
                        cbxWQUnitOpt.Visible = false;
                        grpBioOptions.Height = chkTolPhyto.Top;
                    }
                    break;

                // Biomass and density show both total checkboxes, with the unit combo below them:
                // label Top 57 + 20 + 6 = 83, combo at 81, group height 83 + 23 + 6 = 112. WQ_Bio
                // gets concentration units and WQ_Bio_Density gets areal units.
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio:
                    Bind_AlgClass();
                    chkTolPhyto.Visible = true;
                    chkTolAttached.Visible = true;
                    lblWQUnitOpt.Visible = true;
                    cbxWQUnitOpt.Visible = true;
                    lblWQUnitOpt.Text = "Unit Option:";
                    lblWQUnitOpt.Top = chkTolPhyto.Top + chkTolPhyto.Height + 6;
                    cbxWQUnitOpt.Top = lblWQUnitOpt.Top - 2;
                    grpBioOptions.Height = (lblWQUnitOpt.Top + lblWQUnitOpt.Height + 6);
                    BindWQUnitOpt(parId == Parameters.WQ_Bio ? 0 : 1);
                    break;

                case Parameters.WQ_Bio_Layers:
                case Parameters.WQ_Bio_Height:
                    // Lists only classes whose mobility_flag is 0. Keys stay the model positions,
                    // so GetPhytoClassIdx still returns the model class.
                    Bind_AlgClass(0);
                    chkTolPhyto.Visible = false;
                    chkTolAttached.Visible = true;
                    lblWQUnitOpt.Visible = false;
                    cbxWQUnitOpt.Visible = false;
                    grpBioOptions.Height = (chkTolPhyto.Top + chkTolPhyto.Height + 6);
                    break;

                case Parameters.WQ_Zoo:
                    nudLayer.Maximum = _model.Grid.KC;
                    // Zooplankton classes are bound only when NZOOP is positive and the sub-module
                    // exists. Otherwise the previous class list stays.
                    if (_model.NZOOP > 0 && _model.WQModule?.SubModules?.Zoop != null) cbxClass.DataSource = _model.WQModule.SubModules.Zoop.Classes.ToList();
                    break;

                case Parameters.Bed_LoadX:
                case Parameters.Bed_LoadY:
                case Parameters.Bed_NetRate:
                case Parameters.Bed_ErosionRate:
                case Parameters.Bed_DepositionRate:
                case Parameters.Bed_ToxicLoad:
                case Parameters.Bed_TAU:
                case Parameters.Bed_DryDensity:
                case Parameters.Bed_LoadFlux:
                case Parameters.Bed_CoreZone:
                    // Reads the counts from _currentPar, not parId. It therefore depends on
                    // DisplayForParameter having stored the parameter; when _currentPar is null,
                    // neither branch runs.
                    if (_currentPar?.Classes > 1)
                        BindSedimentClass();
                    if (_currentPar?.Layers > 1)
                    {
                        nudLayer.Maximum = _model.KB;
                        Dictionary<BedOption, string> bedOptions = new Dictionary<BedOption, string>
                        {
                            { BedOption.AllLays, EnumHelper.GetDescription(BedOption.AllLays) },
                            { BedOption.SpecificLayer, EnumHelper.GetDescription(BedOption.SpecificLayer) },
                            { BedOption.TopLay, EnumHelper.GetDescription(BedOption.TopLay) }
                        };

                        cbxLayerOpt.DataSource = new BindingSource(bedOptions, null);
                        cbxLayerOpt.DisplayMember = "Value";
                        cbxLayerOpt.ValueMember = "Key";
                    }
                    break;

                case Parameters.LIGHT:
                case Parameters.MOTILITY:
                case Parameters.PHOTORATE:
                case Parameters.TXWW:
                    // Falls back to the current maximum when there is no grid. For MOTILITY with
                    // KC 1, hasLayers is false, so the list holds only the depth average and
                    // Minimum stays 1. With KC 5 the spinner allows layers 2 to 5.
                    nudLayer.Maximum = _model?.Grid?.KC ?? nudLayer.Maximum;
                    // Descr: Motility needs at least two layers and starts at the second layer
                    bool hasLayers = parId != Parameters.MOTILITY || nudLayer.Maximum >= 2;
                    if (parId == Parameters.MOTILITY && hasLayers)
                        nudLayer.Minimum = 2;
                    Dictionary<WCOption, string> wcOptions = new Dictionary<WCOption, string>
                    {
                        { WCOption.DepthAveraged, EnumHelper.GetDescription(WCOption.DepthAveraged) }
                    };
                    if (hasLayers)
                        wcOptions.Add(WCOption.SpecificLayer, EnumHelper.GetDescription(WCOption.SpecificLayer));
                    cbxLayerOpt.DataSource = new BindingSource(wcOptions, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    break;

                case Parameters.Dye:
                    nudLayer.Maximum = _model.Grid.KC;
                    if (_model.TracerModule != null && _model.TracerModule.ClassCount > 0) cbxClass.DataSource = _model.TracerModule.Classes.ToList();
                    break;

                case Parameters.Ship_Track:
                    if (_model.IsPropWashOn)
                        cbxClass.DataSource = _model.PropWash.Ships.Where(s => s.ShipInfoData.active_flag > 0).OrderBy(s => s.ToString()).ToList();
                    // An empty ship list disables the whole class group. DisplayForParameter
                    // re-enables it on the next call.
                    if (cbxClass.Items.Count == 0)
                        grpClass.Enabled = false;
                    break;

                case Parameters.ShipCount:
                    if (_model.IsPropWashOn)
                        cbxClass.DataSource = _model.PropWash.Ships.Where(s => s.ShipInfoData.active_flag > 0).OrderBy(s => s.ToString()).ToList();
                    if (cbxClass.Items.Count == 0)
                        grpClass.Enabled = false;
                    break;

                case Parameters.PropWashMesh:
                    // A null DataSource empties the list when prop wash is off, and the group is
                    // then disabled.
                    cbxClass.DataSource = _model.IsPropWashOn ? _model.PropWash.GetShipsWithOutputMesh() : null;
                    if (cbxClass.Items.Count == 0)
                        grpClass.Enabled = false;
                    break;
            }
        }

        // Descr: Load class option for parameter
        public void LoadClassOption(Parameter par, int classIdx)
        {
            if (par == null) return;

            switch (par.ID)
            {
                case Parameters.Dye:
                case Parameters.TSS:
                case Parameters.SED:
                case Parameters.SND:
                case Parameters.WQ_Zoo:
                    // Tracers have no total option, so their checkbox is hidden and never checked
                    // here. The other parameters in this case show it and check it for 0.
                    if (par.ID == Parameters.Dye)
                        chkTotalClasses.Visible = false;
                    else
                        chkTotalClasses.Visible = true;
                    if (chkTotalClasses.Visible)
                        chkTotalClasses.Checked = classIdx == 0;
                    // Out-of-range values leave the selection alone. For example, classIdx 3
                    // against two items keeps the current class.
                    if (classIdx > 0 && classIdx <= cbxClass.Items.Count)
                        cbxClass.SelectedIndex = classIdx - 1;
                    break;

                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    chkTotalClasses.Checked = classIdx == 0;
                    // SelectedValue matches the dictionary key, which is the model class position.
                    // For this unfiltered list that equals the list position read back by
                    // GetClassIndex.
                    if (classIdx > 0)
                        cbxAlgClass.SelectedValue = classIdx - 1;
                    break;

                case Parameters.WQ_Bio_Layers:
                case Parameters.WQ_Bio_Height:
                case Parameters.WQ_Bio:
                    // Changing either checkbox fires a handler that rebuilds cbxWQUnitOpt and
                    // clears its selection, so LoadWQOpt must run after this method.
                    chkTolPhyto.Checked = classIdx == 0;
                    chkTolAttached.Checked = classIdx == -1;
                    if (classIdx > 0) cbxAlgClass.SelectedValue = classIdx - 1;
                    // Applied after both checkbox handlers have run, so the combo ends up enabled
                    // only when a specific class was saved.
                    cbxAlgClass.Enabled = classIdx > 0;
                    break;

                case Parameters.WQ_Bio_Density:
                    chkTolPhyto.Checked = classIdx == 0;
                    chkTolAttached.Checked = classIdx == -1;
                    if (classIdx > 0) cbxAlgClass.SelectedValue = classIdx - 1;
                    cbxAlgClass.Enabled = classIdx > 0;
                    break;

                case Parameters.Toxics:
                case Parameters.Bed_Mass:
                case Parameters.Bed_Frac:
                case Parameters.Bed_Toxics:
                    // Toxic and bed mass or fraction parameters check the total box for 0 and
                    // select the 1-based class position when it is within the list.
                    chkTotalClasses.Checked = classIdx == 0;
                    if (classIdx > 0 && classIdx <= cbxClass.Items.Count)
                        cbxClass.SelectedIndex = classIdx - 1;
                    break;

                case Parameters.SD_SMPOC:
                case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                case Parameters.SD_SMDFC:
                case Parameters.SD_SMDFN:
                case Parameters.SD_SMDFP:
                    // The saved code is the combo position itself, matching GetClassIndex, and is
                    // used only when it lies below the item count.
                    if (classIdx < cbxSedSD.Items.Count)
                        cbxSedSD.SelectedIndex = classIdx;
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
                    // Bed flux and rate parameters use the same 1-based convention, with 0 meaning
                    // the total.
                    chkTotalClasses.Checked = classIdx == 0;
                    if (classIdx > 0)
                        cbxClass.SelectedIndex = classIdx - 1;
                    break;

                case Parameters.Ship_Track:
                case Parameters.PropWashMesh:
                    // Ship lists are 0-based, and only Ship_Track treats -1 as all ships.
                    if (classIdx >= 0 && classIdx < cbxClass.Items.Count)
                        cbxClass.SelectedIndex = classIdx;
                    if (par.ID == Parameters.Ship_Track)
                        chkTotalClasses.Checked = classIdx == -1;
                    break;
            }
        }
        // Descr: Get class index for given parameter
        public int GetClassIndex(Parameter par)
        {
            if (par == null)
                return 0;

            int option = 0;

            switch (par.ID)
            {
                case Parameters.TSS:
                    option = 0;
                    break;

                case Parameters.Dye:
                case Parameters.WQ_Zoo:
                    // With nothing selected, SelectedIndex is -1, so the result is 0, the same
                    // code as a total.
                    option = cbxClass.SelectedIndex + 1;
                    break;

                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_PredTempEff:
                case Parameters.WQ_Bio_MetaTempEff:
                    option = cbxAlgClass.SelectedIndex + 1;
                    break;

                //Descr: For Bio property
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio_Layers:
                case Parameters.WQ_Bio_Height:
                case Parameters.WQ_Bio:
                    // Visibility is checked as well as Checked, because some parameters hide a
                    // checkbox that may still be checked from an earlier parameter.
                    if (chkTolAttached.Visible && chkTolAttached.Checked)
                        option = -1;// Total attached classes
                    else
                    {
                        if (chkTolPhyto.Visible && chkTolPhyto.Checked)
                            option = 0;// Total classes
                        else
                            option = GetPhytoClassIdx() + 1;
                    }
                    break;

                case Parameters.SD_SMPOC:
                case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                case Parameters.SD_SMDFC:
                case Parameters.SD_SMDFN:
                case Parameters.SD_SMDFP:
                    // Position 0 is the "Total" entry, so the diagenesis code needs no offset.
                    option = cbxSedSD.SelectedIndex;
                    break;

                case Parameters.SED:
                case Parameters.SND:
                case Parameters.Toxics:
                case Parameters.Bed_Mass:
                case Parameters.Bed_MassSed:
                case Parameters.Bed_MassSnd:
                case Parameters.Bed_Frac:
                case Parameters.Bed_LoadX:
                case Parameters.Bed_LoadY:
                case Parameters.Bed_Toxics:
                case Parameters.Bed_NetRate:
                case Parameters.Bed_ErosionRate:
                case Parameters.Bed_DepositionRate:
                case Parameters.Bed_ToxicLoad:
                case Parameters.Bed_TAU:
                case Parameters.Bed_LoadFlux:
                case Parameters.Bed_CoreZone:
                    // The total checkbox takes priority over the combo. Otherwise the code is the
                    // 1-based position of the class in the bound list.
                    option = chkTotalClasses.Checked ? 0 : cbxClass.SelectedIndex + 1;
                    break;

                case Parameters.Ship_Track:
                case Parameters.PropWashMesh:
                    // Prop-wash mesh always returns the combo position. Only Ship_Track can return
                    // -1 for all ships.
                    option = par.ID == Parameters.Ship_Track ? (chkTotalClasses.Checked ? -1 : cbxClass.SelectedIndex) : cbxClass.SelectedIndex;
                    break;
            }

            return option;
        }

        // Descr: Get layer index for given parameter
        public void GetLayerIdx(Parameter par, ref int layIdx, ref float depth)
        {
            layIdx = -999;

            if (par == null)
                return;

            switch (par.Group)
            {
                case Group.SedimentBed:
                case Group.SEDZLJ:
                    // The bed-top parameter always uses layer 1 and ignores the list.
                    if (par.ID == Parameters.Bed_Top)
                    {
                        layIdx = 1;
                        break;
                    }
                    BedOption beOption = GetSelectedBEDOption();
                    // When the list is hidden, GetSelectedBEDOption reports AllLays, so the code
                    // falls back to that option's value.
                    layIdx = beOption == BedOption.SpecificLayer ? (int)nudLayer.Value : (int)beOption;
                    // Parsing uses InvariantCulture, so "2.5" gives 2.5, while "2,5" fails and
                    // sets depth to 0. The box is read even when the chosen option does not use
                    // it.
                    float.TryParse(txtFixedDepth.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out depth);
                    break;

                case Group.SedimentDiagenesis:
                case Group.PropWash:
                    switch (par.ID)
                    {
                        case Parameters.SD_SM_H2S:
                        case Parameters.SD_SM_NH4:
                        case Parameters.SD_SM_NO3:
                        case Parameters.SD_SM_PO4:
                        case Parameters.SD_SM_SI:
                        case Parameters.SD_SM_SOD:
                        case Parameters.PropWashMesh:
                        case Parameters.TrackDataSummary:
                            // The combo position becomes the code. Other parameters in these
                            // groups leave -999.
                            layIdx = (int)cbxSedSD.SelectedIndex;
                            break;
                    }
                    break;

                // Particle tracking has no layer choice, so the code stays -999.
                case Group.LPT:
                    break;

                default:
                    switch (par.ID)
                    {
                        case Parameters.Toxics:
                            WCOption vWqOption = GetSelectedWCOption();
                            // Water-column toxics do not read the depth box, so depth keeps the
                            // value the caller passed in.
                            layIdx = vWqOption == WCOption.SpecificLayer ? (int)nudLayer.Value : (int)vWqOption;
                            break;
                        case Parameters.Bed_Toxics:
                            BedOption beOption1 = GetSelectedBEDOption();
                            layIdx = beOption1 == BedOption.SpecificLayer ? (int)nudLayer.Value : (int)beOption1;
                            float.TryParse(txtFixedDepth.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out depth);
                            break;
                        case Parameters.ToxicsPartition:
                        case Parameters.Bed_ToxicsPartition:
                            // Partition parameters use the 1-based list position instead of an
                            // option value, and LoadLayerOption subtracts 1 again.
                            layIdx = cbxLayerOpt.SelectedIndex + 1;
                            break;
                        default:
                            WCOption wqOption = GetSelectedWCOption();
                            layIdx = wqOption == WCOption.SpecificLayer ? (int)nudLayer.Value : (int)wqOption;
                            float.TryParse(txtFixedDepth.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out depth);
                            break;
                    }
                    break;
            }
        }

        // Descr: Load layer option for parameter, the inverse of GetLayerIdx
        public void LoadLayerOption(Parameter par, int layerIdx, object depth)
        {
            if (par == null) return;

            switch (par.Group)
            {
                case Group.SedimentBed:
                case Group.SEDZLJ:
                    SedLayerIdxBed(layerIdx, depth);
                    break;

                case Group.SedimentDiagenesis:
                case Group.PropWash:
                    switch (par.ID)
                    {
                        case Parameters.SD_SM_H2S:
                        case Parameters.SD_SM_NH4:
                        case Parameters.SD_SM_NO3:
                        case Parameters.SD_SM_PO4:
                        case Parameters.SD_SM_SI:
                        case Parameters.SD_SM_SOD:
                        case Parameters.PropWashMesh:
                        case Parameters.TrackDataSummary:
                            // -999 (nothing chosen) and positions past the list leave the selection.
                            if (layerIdx >= 0 && layerIdx < cbxSedSD.Items.Count)
                                cbxSedSD.SelectedIndex = layerIdx;
                            break;
                    }
                    break;

                case Group.LPT:
                    break;

                default:
                    switch (par.ID)
                    {
                        case Parameters.Bed_Toxics:
                            // The bed toxics list has no layer average, so 0 reads as all bed layers.
                            SedLayerIdxBed(layerIdx == 0 ? (int)BedOption.AllLays : layerIdx, depth);
                            break;
                        case Parameters.ToxicsPartition:
                        case Parameters.Bed_ToxicsPartition:
                            // Reverses the +1 from GetLayerIdx. Codes outside the list keep the
                            // current entry.
                            if (layerIdx > 0 && layerIdx <= cbxLayerOpt.Items.Count)
                                cbxLayerOpt.SelectedIndex = layerIdx - 1;
                            break;
                        default:
                            SedLayerIdxWC(layerIdx, depth);
                            break;
                    }
                    break;
            }
        }

        // Descr: Load toxic option
        public void LoadToxicOption(int toxicOption)
        {
            // Valid codes are positions among the eight fixed entries from InitializeComponent.
            // Other values keep the current selection.
            if (MathHelpers.IsBetween(toxicOption, 0, cbxToxOpt.Items.Count - 1))
                cbxToxOpt.SelectedIndex = toxicOption;
        }

        // Descr: Load ice include/exclude option for vertical plot
        public void LoadIceOption(IFieldLayer layer)
        {
            if (layer == null)
                return;
            // A missing parameter passes null, so the map-plot branch of the overload does not
            // match.
            LoadIceOption(layer.Parameter?.ID, layer.UseIce);
        }

        // Descr: Load ice include/exclude option
        public void LoadIceOption(Parameters? parameterId, bool useIce)
        {
            // Descr: Usge ice only need for shell velocity and shell press
            if ((_model?.IsIceOn ?? false) && IsVPPlot || (!IsVPPlot && (parameterId == Parameters.WaterElevation || parameterId == Parameters.WaterDepth)))
                chkIncludeIce.Checked = useIce;
        }
        // Descr: Get ice include/exclude option
        public bool GetIceIncluded()
        {
            bool useIce = false;
            // Outside that condition the result is false, whatever the checkbox shows.
            if ((_model?.IsIceOn ?? false) && IsVPPlot || !IsVPPlot && (_currentPar?.ID == Parameters.WaterElevation || _currentPar?.ID == Parameters.WaterDepth))
                useIce = chkIncludeIce.Checked;
            return useIce;
        }

        // Descr: Get diagenesis text
        public string GetDiagenesisText()
        {
            // Returns the shown text of the combo, which may belong to any of the lists reused in
            // cbxSedSD.
            return cbxSedSD.Text;
        }

        // Descr: Get toxic option
        public int GetToxicOption()
        {
            return cbxToxOpt.SelectedIndex;
        }

        // Descr: Get irradiance depth
        public float GetIrradianceDepth()
        {
            float.TryParse(txtIrradianceDepth.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out float depth);
            // Blank or unparseable text makes depth 0. An explicit 0 is treated the same way, so
            // either one returns 21.
            return depth == 0 ? 21 : depth;
        }

        // Descr: Check whether the group can include ice results
        public bool CheckIncludedIce(Group group)
        {
            // Grid, hydrodynamics, boundaries, atmospheric, time series, particle tracking and
            // derived groups never offer ice. Every other group offers it when the model has ice
            // on.
            bool isNeedIce;
            switch (group)
            {
                case Group.Grid:
                case Group.Hydrodynamics:
                case Group.Boundaries:
                    isNeedIce = false;
                    break;
                case Group.Atmospheric:
                case Group.TimeSeries:
                case Group.LPT:
                case Group.Derived:
                    isNeedIce = false;
                    break;
                default:
                    isNeedIce = _model?.IsIceOn ?? false;
                    break;
            }
            return isNeedIce;
        }

        // Descr: Get WQ unit option
        public WQBioUnitOptions GetWQUnitOption()
        {
            try
            {
                // A hidden combo or an empty selection gives the first concentration unit.
                if (!cbxWQUnitOpt.Visible || cbxWQUnitOpt.SelectedItem == null)
                    return WQBioUnitOptions.mg_C_Per_L;
                // Because cbxWQUnitOpt may hold growth-factor pairs, this cast can throw. The
                // catch then returns the default.
                KeyValuePair<WQBioUnitOptions, string> cbxWQUnitOptKeyValue = (KeyValuePair<WQBioUnitOptions, string>)cbxWQUnitOpt.SelectedItem;
                return cbxWQUnitOptKeyValue.Key;
            }
            catch
            {
                return WQBioUnitOptions.mg_C_Per_L;
            }
        }

        // Descr: Get WQ bio growth factor option
        public WQBioGrowthFactorOptions GetWQBioGrowthFactorOption()
        {
            try
            {
                // Same defaulting as GetWQUnitOption. A unit list bound in the shared combo makes
                // the cast fail and lands in the catch.
                if (!cbxWQUnitOpt.Visible || cbxWQUnitOpt.SelectedItem == null)
                    return WQBioGrowthFactorOptions.Net_Growth_Factor;
                KeyValuePair<WQBioGrowthFactorOptions, string> cbxWQUnitOptKeyValue = (KeyValuePair<WQBioGrowthFactorOptions, string>)cbxWQUnitOpt.SelectedItem;
                return cbxWQUnitOptKeyValue.Key;
            }
            catch
            {
                return WQBioGrowthFactorOptions.Net_Growth_Factor;
            }
        }

        // Descr: Load WQ option for vertical plot
        public void LoadWQOpt(IFieldLayer layer)
        {
            if (layer == null)
                return;
            LoadWQOpt(layer.WQOption);
        }
        // Descr: Load WQ option
        public void LoadWQOpt(int wqOption)
        {
            if (_currentPar == null) return;
            // The enum cast must match the list currently bound, because SelectedValue compares
            // against the Key. Other parameters ignore the value. Run it after LoadClassOption,
            // since a checkbox change there rebinds and clears this combo.
            if (_currentPar.ID == Parameters.WQ_Bio || _currentPar.ID == Parameters.WQ_Bio_Density )
                cbxWQUnitOpt.SelectedValue = (WQBioUnitOptions)wqOption;
            else if (_currentPar.ID == Parameters.WQ_Growth_Factor)
                cbxWQUnitOpt.SelectedValue = (WQBioGrowthFactorOptions)wqOption;
        }

        // Descr: Get WQ option and DO cutoff option
        public void GetWQDOOption(out int wqOpt, out float doCutoff)
        {
            // Codes are 0 for concentration, 1 for saturation and 2 for anoxic volume. The cutoff
            // stays 0 unless anoxic volume is chosen, and unparseable cutoff text also gives 0.
            wqOpt = 0;
            doCutoff = 0;
            if (rdConcentration.Checked)
            {
                wqOpt = 0;
            }
            else if (rdStaturation.Checked)
            {
                wqOpt = 1;
            }
            else if (rdAnoxicVolume.Checked)
            {
                wqOpt = 2;
                // With the designer default "2", the cutoff becomes 2.0.
                float.TryParse(txtDOCutoff.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out doCutoff);
            }
        }

        // Descr: Load WQ DO option
        public void LoadWQDOOption(IFieldLayer layer)
        {
            if (layer == null)
                return;
            LoadWQDOOption(layer.WQOption, layer.DOCutoff);
        }
        // Descr: Load WQ DO option
        public void LoadWQDOOption(int wqOption, float doCutoff)
        {
            // Unknown codes select concentration. Checking a radio button fires
            // rdConcentration_CheckedChanged, which shows the cutoff controls only for anoxic
            // volume.
            switch (wqOption)
            {
                case 1:
                    rdStaturation.Checked = true;
                    break;

                case 2:
                    rdAnoxicVolume.Checked = true;
                    // Written with InvariantCulture so GetWQDOOption parses the same text back.
                    txtDOCutoff.Text = doCutoff.ToString(CultureInfo.InvariantCulture);
                    break;

                default:
                    rdConcentration.Checked = true;
                    break;
            }
        }

        // Descr: Get wind class index
        public int GetSeriesClass()
        {
            // Returns -1 when no series is selected.
            return cbxSeries.SelectedIndex;
        }

        // Descr: Get wind class text
        public string GetSeriesClassText()
        {
            return cbxSeries.SelectedItem?.ToString() ?? "";
        }

        // Descr: Get wind parameter index
        public int GetSeriesParam()
        {
            return cbxSeriesParams.SelectedIndex;
        }

        // Descr: Get wind class text
        public string GetSeriesParamText()
        {
            return cbxSeriesParams.SelectedItem?.ToString() ?? "";
        }

        // Descr: Initialized Series option values
        public void LoadSeriesOption(int classOption, int layerOption)
        {
            // The series is set first because selecting it refills cbxSeriesParams and resets it
            // to the first column. The parameter index is checked against the refilled list.
            if (classOption >= 0 && classOption < cbxSeries.Items.Count)
                cbxSeries.SelectedIndex = classOption;

            if (layerOption >= 0 && layerOption < cbxSeriesParams.Items.Count)
                cbxSeriesParams.SelectedIndex = layerOption;
        }

        #region Helper Class

        // Descr: Update panel height
        private void UpdateOptionsHeight(int top)
        {
            // Height is kept at least 1 pixel even when no group is shown. The event fires only
            // when OptionsHeight actually changes.
            int oldOptionsHeight = OptionsHeight;
            OptionsHeight = top;
            Height = Math.Max(1, top);

            if (oldOptionsHeight != OptionsHeight)
            {
                OptionsHeightChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        // Descr: Display panel one by one
        private int StackPanel(GroupBox grp, int top)
        {
            //Descr: For SD, it needs to disable Layer options
            if (grp == grpLayer)
                grp.Visible = IsLayerVisible;
            else
                grp.Visible = true;

            grp.Top = top;
            top = top + grp.Height + _gap;
            return top;
        }

        // Descr: Bind sediment class
        private void BindSedimentClass()
        {
            // Leaves cbxClass unchanged when there is no model, NSXD is not positive, or the
            // sediment module is missing.
            if (_model == null)
                return;

            if (_model.NSXD <= 0 || _model.SedimentModule == null)
            {
                return;
            }

            cbxClass.DataSource = _model.SedimentModule.Classes.ToList();
        }

        // Descr: Resize option panel
        private void ResizeControlGrpClass(bool showTox)
        {
            if (showTox)
            {
                lblToxOpt.Visible = true;
                cbxToxOpt.Visible = true;
                grpClass.Height = grpClass.Height;
            }
            else
            {
                lblToxOpt.Visible = false;
                cbxToxOpt.Visible = false;
                grpClass.Height = grpClass.Height - cbxToxOpt.Height - _gap;
            }
        }
        // Descr: Bind data to Algae class option
        private void Bind_AlgClass(int mobility_flag = -1)
        {
            if (_model?.WQModule?.SubModules?.Phyto == null || _model.NALGAE <= 0)
                return;

            cbxAlgClass.DataSource = null;
            Dictionary<int, string> classList = GetPhytoClasses(mobility_flag);
            if (classList != null && classList.Count > 0)
            {
                cbxAlgClass.DataSource = new BindingSource(classList, null);
                cbxAlgClass.DisplayMember = "Value";
                cbxAlgClass.ValueMember = "Key";
                cbxAlgClass.SelectedIndex = 0;
            }
        }

        // Descr: Get phyto class
        private Dictionary<int, string> GetPhytoClasses(int mobility_flag = -1)
        {
            Dictionary<int, string> algaeClasses = new Dictionary<int, string>();
            if (_model?.WQModule?.SubModules?.Phyto?.Classes == null)
                return algaeClasses;

            int index = 0;
            foreach (PhytoplanktonClass cls in _model.WQModule.SubModules.Phyto.Classes)
            {
                if (mobility_flag >= 0 && cls.mobility_flag == mobility_flag)
                {
                    algaeClasses.Add(index, cls.Name);
                }
                else if (mobility_flag == -1)
                {
                    algaeClasses.Add(index, cls.Name);
                }
                index++;
            }
            return algaeClasses;
        }


        // Descr: Display layer controls by group
        private void SetupControlsByGroup()
        {
            nudLayer.Visible = false;
            lblLayer.Visible = false;
            txtFixedDepth.Visible = false;

            switch (_currentGroup)
            {
                case Group.SedimentBed:
                    // Guards against a list that is empty or holds WCOption items.
                    if (!(cbxLayerOpt.SelectedValue is BedOption)) break;
                    var layerOption = (BedOption)cbxLayerOpt.SelectedValue;
                    if (layerOption == BedOption.SpecificLayer)
                    {
                        lblLayer.Visible = true;
                        lblLayer.Text = "Layer:";
                        nudLayer.Visible = true;
                    }
                    else if (layerOption == BedOption.FixedDepth)
                    {
                        lblLayer.Visible = true;
                        lblLayer.Text = "Depth (m):";
                        txtFixedDepth.Visible = true;
                    }
                    else if (layerOption == BedOption.FractionThickness || layerOption == BedOption.MassThickness)
                    {
                        lblLayer.Visible = true;
                        lblLayer.Text = "Thickness (m):";
                        txtFixedDepth.Visible = true;
                    }
                    break;

                case Group.Hydrodynamics:
                case Group.Atmospheric:
                case Group.Velocities:
                case Group.WaterColumn:
                case Group.Toxics:
                case Group.Thermal:
                case Group.WaterQuality:
                case Group.RPEM:
                case Group.EFDCArrays:

                    if (cbxLayerOpt.SelectedValue is WCOption wqOption)
                    {
                        if (wqOption == WCOption.SpecificLayer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (wqOption == WCOption.FixedDepth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;

                        }
                        else if (wqOption == WCOption.FixedElevation)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Elevation (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }
                    else if (cbxLayerOpt.SelectedValue is BedOption bedOption)
                    {
                        if (bedOption == BedOption.SpecificLayer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (bedOption == BedOption.FixedDepth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                        }
                        else if (bedOption == BedOption.FractionThickness || bedOption == BedOption.MassThickness)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Thickness (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }
                    break;
            }
        }
        //Descr: Display layer controls
        private void SedLayerIdxWC(int layerIdx, object depth = null)
        {
            // Positive codes are clamped into the spinner range before being assigned. With KC 10,
            // code 12 becomes 10, and for MOTILITY with Minimum 2, code 1 becomes 2. The final
            // SetupControlsByGroup call recomputes the label text and which box shows from the
            // final selection, overriding the label texts set here.
            nudLayer.Visible = txtFixedDepth.Visible = lblLayer.Visible = false;
            if (layerIdx > 0) //1: by layer, show layer number
            {
                if (layerIdx > nudLayer.Maximum)
                {
                    layerIdx = (int)nudLayer.Maximum;
                }
                if (layerIdx < nudLayer.Minimum)
                {
                    layerIdx = (int)nudLayer.Minimum;
                }
                lblLayer.Visible = true;
                lblLayer.Text = "Layer:";
                nudLayer.Visible = true;
                cbxLayerOpt.SelectedValue = WCOption.SpecificLayer;
                nudLayer.Value = layerIdx;
            }
            else if (layerIdx == 0) //0: total
            {
                cbxLayerOpt.SelectedValue = WCOption.DepthAveraged;
            }
            else if (layerIdx == -2) //-2: fixed depth, show depth text
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Depth:";
                cbxLayerOpt.SelectedValue = WCOption.FixedDepth;
                txtFixedDepth.Text = (depth == null ? "" : depth.ToString());
            }
            else if (layerIdx == -3) //-3: fixed elevation, show elevation text
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Elevation (m): ";
                cbxLayerOpt.SelectedValue = WCOption.FixedElevation;
                txtFixedDepth.Text = (depth == null ? "" : depth.ToString());
            }
            else if (layerIdx == -4) //-4: max
            {
                cbxLayerOpt.SelectedValue = WCOption.WithdrawalReturn;
            }
            else if (layerIdx == -1) //-1: returns layer number
            {
                // Selects the single-layer option but leaves the spinner value unchanged.
                cbxLayerOpt.SelectedValue = WCOption.SpecificLayer;
            }
            else if (layerIdx == -7) //-7: Bottom Thickness
            {
                cbxLayerOpt.SelectedValue = WCOption.BotLay;
            }
            else if (layerIdx == -6) //-6: Layers 1 to 5
            {
                cbxLayerOpt.SelectedValue = WCOption.MinMaxAvg;
            }
            else if (layerIdx == -5) //-5: Total of all layers
            {
                cbxLayerOpt.SelectedValue = WCOption.AllLayers;
            }

            SetupControlsByGroup();
        }
        //Descr: Display layer controls
        private void SedLayerIdxBed(int layerIdx, object layerLevel)
        {
            // Positive codes are capped at the spinner maximum only: with KB 3, code 5 becomes
            // layer 3. It does not call SetupControlsByGroup itself. The visible controls come
            // from these lines plus cbxLayerOpt_SelectedIndexChanged when the selection actually
            // changes. Codes with no branch hide the detail controls and keep the current option.
            nudLayer.Visible = txtFixedDepth.Visible = lblLayer.Visible = false;
            if (layerIdx > 0) //1: by layer, show layer number
            {
                nudLayer.Value = Math.Min(layerIdx, (int)nudLayer.Maximum);
                lblLayer.Visible = true;
                lblLayer.Text = "Layer:";
                nudLayer.Visible = true;
                cbxLayerOpt.SelectedValue = BedOption.SpecificLayer;
            }
            else if (layerIdx == -3) //-3: fixed elevation
            {
                cbxLayerOpt.SelectedValue = BedOption.AllLays;
            }
            else if (layerIdx == 0) //0: total
            {
                cbxLayerOpt.SelectedValue = BedOption.AvgLays;
            }
            else if (layerIdx == -2) //-2: total of all layers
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
                txtFixedDepth.Text = (layerLevel == null ? "" : layerLevel.ToString());
            }
            else if (layerIdx == -8)
            {
                cbxLayerOpt.SelectedValue = BedOption.MassThickness;
                lblLayer.Visible = true;
                lblLayer.Text = "Thickness (m):";
                txtFixedDepth.Text = (layerLevel == null ? "" : layerLevel.ToString());
            }
            else if (layerIdx == -7)
            {
                cbxLayerOpt.SelectedValue = BedOption.FractionThickness;
                lblLayer.Visible = true;
                lblLayer.Text = "Thickness (m):";
                txtFixedDepth.Text = (layerLevel == null ? "" : layerLevel.ToString());
            }
        }
        // Descr: Get bed option
        private BedOption GetSelectedBEDOption()
        {
            try
            {
                // Visible is false whenever grpLayer or a parent is hidden. A vertical plot or a
                // hidden layer group therefore reports AllLays, whatever the list's selection.
                if (!cbxLayerOpt.Visible || cbxLayerOpt.SelectedItem == null)
                    return BedOption.AllLays;
                // A list of WCOption pairs also falls back to AllLays.
                if (!(cbxLayerOpt.SelectedItem is KeyValuePair<BedOption, string> cbxLayerOptKeyValue))
                    return BedOption.AllLays;
                return cbxLayerOptKeyValue.Key;
            }
            catch
            {
                return BedOption.AllLays;
            }
        }
        // Descr: Get WC option
        private WCOption GetSelectedWCOption()
        {
            try
            {
                // Same defaults as the bed getter, returning DepthAveraged when the list is
                // hidden, empty or holds BedOption pairs.
                if (!cbxLayerOpt.Visible || cbxLayerOpt.SelectedItem == null)
                    return WCOption.DepthAveraged;
                if (!(cbxLayerOpt.SelectedItem is KeyValuePair<WCOption, string> cbxWQLayerOptKeyValue))
                    return WCOption.DepthAveraged;
                return cbxWQLayerOptKeyValue.Key;
            }
            catch
            {
                return WCOption.DepthAveraged;
            }
        }

        // Descr: Get phyto class
        private int GetPhytoClassIdx()
        {
            try
            {
                // Returns the dictionary key, which is the model class position, or 0 when the
                // combo is hidden, empty or bound differently.
                if (!cbxAlgClass.Visible || cbxAlgClass.SelectedItem == null)
                    return 0;
                if (!(cbxAlgClass.SelectedItem is KeyValuePair<int, string> cbxAlgClassKeyValue))
                    return 0;
                return cbxAlgClassKeyValue.Key;
            }
            catch
            {
                return 0;
            }
        }

        #endregion

        // Descr: Check change fo layer option
        private void cbxLayerOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every change of layer option refreshes the spinner, depth box and label.
            SetupControlsByGroup();
        }

        // Descr: Toggle class dropdown on Total checkbox change
        private void chkTotalClasses_CheckedChanged(object sender, EventArgs e)
        {
            // GetClassIndex ignores the combo while the total box is checked, and disabling it
            // shows that.
            cbxClass.Enabled = !chkTotalClasses.Checked;
        }

        // Descr: Toggle Algae Class dropdown enabled/disabled on Total Phytoplankton checkbox change
        // and rebind wqUnitOpt
        private void chkTolPhyto_CheckedChanged(object sender, EventArgs e)
        {
            // The rebuilt list is the same one for the current parameter, so the effect is to
            // clear the chosen unit as well as toggle the combo.
            cbxAlgClass.Enabled = !chkTolPhyto.Checked;
            if (_currentPar != null)
                BindWQUnitOpt(_currentPar.ID == Parameters.WQ_Bio ? 0 : 1);
        }

        // Descr: Toggle Algae Class dropdown on Total Attached checkbox change and rebind wqUnitOpt
        private void chkTolAttached_CheckedChanged(object sender, EventArgs e)
        {
            // Same rebinding as the phytoplankton checkbox. The last handler to run sets the
            // combo's enabled state, and LoadClassOption overrides it afterwards.
            cbxAlgClass.Enabled = !chkTolAttached.Checked;
            if (_currentPar != null)
                BindWQUnitOpt(_currentPar.ID == Parameters.WQ_Bio ? 0 : 1);
        }

        // Descr: Rebind growth factor options when selected plant class changes (WQUNIT parameter)
        // since the available options depend on mobility and silica_active_flag
        private void cbxAlgClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the growth-factor list depends on the selected class. The unit lists of the
            // other parameters are left alone.
            if (_currentPar?.ID == Parameters.WQ_Growth_Factor)
            {
                BindWQBioGrowthFactorOptions(GetActinobacteriaFlag());
            }
        }

        // Descr: Helper method to check if the selected algae class has actinobacteria_flag enabled
        private bool GetActinobacteriaFlag()
        {
            // Takes the list position as the model class position. That holds for the
            // growth-factor path, which binds the unfiltered list. Out-of-range positions,
            // including -1, return false.
            int selectedClassIdx = cbxAlgClass.SelectedIndex;
            if (selectedClassIdx >= 0 && selectedClassIdx < (_model?.WQModule?.SubModules?.Phyto?.Classes?.Count ?? 0))
            {
                var selectedClass = _model.WQModule.SubModules.Phyto.Classes[selectedClassIdx];
                return selectedClass != null && selectedClass.actinobacteria_flag != 0;
            }
            return false;
        }

        // Descr: Bind WQ Unit Options with iOPT = 0 :concentration units
        //                                  iOPT = 1 :others
        private void BindWQUnitOpt(int iOpt = 0)
        {
            // iOpt 0 gives two concentration units, and any other value gives three areal units.
            // DataSource is cleared before the new binding so the list is replaced.
            Dictionary<WQBioUnitOptions, string> dictionary = new Dictionary<WQBioUnitOptions, string>();
            if (iOpt == 0)
            {
                dictionary.Add(WQBioUnitOptions.mg_C_Per_L, EnumHelper.GetDescription(WQBioUnitOptions.mg_C_Per_L));
                dictionary.Add(WQBioUnitOptions.ug_Chla_Per_L, EnumHelper.GetDescription(WQBioUnitOptions.ug_Chla_Per_L));
            }
            else
            {
                dictionary.Add(WQBioUnitOptions.g_C_Per_m2, EnumHelper.GetDescription(WQBioUnitOptions.g_C_Per_m2));
                dictionary.Add(WQBioUnitOptions.mg_Chla_Per_m2, EnumHelper.GetDescription(WQBioUnitOptions.mg_Chla_Per_m2));
                dictionary.Add(WQBioUnitOptions.g_Biomass_Per_m2, EnumHelper.GetDescription(WQBioUnitOptions.g_Biomass_Per_m2));
            }
            cbxWQUnitOpt.DataSource = null;
            cbxWQUnitOpt.DataSource = new BindingSource(dictionary, null);
            cbxWQUnitOpt.DisplayMember = "Value";
            cbxWQUnitOpt.ValueMember = "Key";
        }
        /// <summary>
        /// Always starts with net growth and temperature limitation, then adds two
        /// carbon-limitation options for actinobacteria classes or four nutrient and light options
        /// otherwise. Density limitation is added for mobility_flag 0 and silica for
        /// silica_active_flag 1. A non-actinobacteria class with both flags set lists 8 entries.
        /// Rebinding clears the selection, so LoadWQOpt must come later.
        /// </summary>
        private void BindWQBioGrowthFactorOptions(bool actinobacteria_flag)
        {
            Dictionary<WQBioGrowthFactorOptions, string> dictionary = new Dictionary<WQBioGrowthFactorOptions, string>();
            dictionary.Add(WQBioGrowthFactorOptions.Net_Growth_Factor, EnumHelper.GetDescription(WQBioGrowthFactorOptions.Net_Growth_Factor));
            dictionary.Add(WQBioGrowthFactorOptions.Temperature_Limitation, EnumHelper.GetDescription(WQBioGrowthFactorOptions.Temperature_Limitation));
            if (actinobacteria_flag)
            {
                dictionary.Add(WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_POC, EnumHelper.GetDescription(WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_POC));
                dictionary.Add(WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_DOC, EnumHelper.GetDescription(WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_DOC));
            }
            else
            {
                dictionary.Add(WQBioGrowthFactorOptions.Nitrogen_Limitation, EnumHelper.GetDescription(WQBioGrowthFactorOptions.Nitrogen_Limitation));
                dictionary.Add(WQBioGrowthFactorOptions.Phosphorous_Limitation, EnumHelper.GetDescription(WQBioGrowthFactorOptions.Phosphorous_Limitation));
                dictionary.Add(WQBioGrowthFactorOptions.Light_Limitation, EnumHelper.GetDescription(WQBioGrowthFactorOptions.Light_Limitation));
                dictionary.Add(WQBioGrowthFactorOptions.Limiting_Nutrient_PorN, EnumHelper.GetDescription(WQBioGrowthFactorOptions.Limiting_Nutrient_PorN));
            }

            // Descr: Add Limitation option for plants with mobility_flag 0 and Silica for silica active plants
            if (cbxAlgClass.SelectedIndex >= 0 && cbxAlgClass.SelectedIndex < (_model?.WQModule?.SubModules?.Phyto?.Classes?.Count ?? 0))
            {
                // Uses the combo position as the model index, which matches because the
                // growth-factor path lists all classes.
                var selectedClass = _model.WQModule.SubModules.Phyto.Classes[cbxAlgClass.SelectedIndex];
                if (selectedClass.mobility_flag == 0)
                {
                    dictionary.Add(WQBioGrowthFactorOptions.Density_Limitation, EnumHelper.GetDescription(WQBioGrowthFactorOptions.Density_Limitation));
                }
                if (selectedClass.silica_active_flag == 1)
                {
                    dictionary.Add(WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_SI, EnumHelper.GetDescription(WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_SI));
                }
            }

            cbxWQUnitOpt.DataSource = null;
            cbxWQUnitOpt.DataSource = new BindingSource(dictionary, null);
            cbxWQUnitOpt.DisplayMember = "Value";
            cbxWQUnitOpt.ValueMember = "Key";
        }
        // Descr: Show DO cutoff controls for anoxic volume only
        private void rdConcentration_CheckedChanged(object sender, EventArgs e)
        {
            // Wired to all three DO radio buttons, so any change shows the cutoff label and box
            // only for anoxic volume.
            lblDOCutoff.Visible = rdAnoxicVolume.Checked;
            txtDOCutoff.Visible = rdAnoxicVolume.Checked;
        }

        // Descr: Rebind series parameters when the series changes
        private void cbxSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refills the column list for the newly selected series and resets it to the first
            // column.
            if (_currentPar != null)
                BindSeriesParams(_currentPar.ID);
        }

        // Descr: Bind series parameters
        private void BindSeriesParams(Parameters parId)
        {
            // Clears first so stale columns never remain. It returns with an empty list when no
            // series is selected or the index is past the model's list, and otherwise selects the
            // first column.
            cbxSeriesParams.Items.Clear();
            if (cbxSeries.SelectedIndex < 0)
                return;

            if (parId == Parameters.WSER)
            {
                if (_model?.WindModule?.WSER == null || cbxSeries.SelectedIndex >= _model.WindModule.WSER.Count)
                    return;
                WindDataSeries series = _model.WindModule.WSER[cbxSeries.SelectedIndex];
                for (int i = 0; i < series.Columns.Length; i++)
                    cbxSeriesParams.Items.Add(series.Columns[i]);
            }
            else if (parId == Parameters.ASER)
            {
                if (_model?.AtmModule?.ASER == null || cbxSeries.SelectedIndex >= _model.AtmModule.ASER.Count)
                    return;
                AtmosphericDataSeries series = _model.AtmModule.ASER[cbxSeries.SelectedIndex];
                for (int i = 0; i < series.Columns.Length; i++)
                    cbxSeriesParams.Items.Add(series.Columns[i]);
            }

            if (cbxSeriesParams.Items.Count > 0)
                cbxSeriesParams.SelectedIndex = 0;
        }

        /// <summary>
        /// Disposes the component container when disposing, then lets the base class release the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the eight group boxes and their children, all hidden and mostly at (0,0), since
        /// DisplayForParameter decides visibility and vertical position. It also wires the event
        /// handlers and fills the fixed toxic-option list.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpLayer = new System.Windows.Forms.GroupBox();
            this.txtFixedDepth = new System.Windows.Forms.TextBox();
            this.cbxLayerOpt = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.lblLayer = new System.Windows.Forms.Label();
            this.grpClass = new System.Windows.Forms.GroupBox();
            this.chkTotalClasses = new System.Windows.Forms.CheckBox();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.cbxToxOpt = new System.Windows.Forms.ComboBox();
            this.lblToxOpt = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.grpBioOptions = new System.Windows.Forms.GroupBox();
            this.cbxAlgClass = new System.Windows.Forms.ComboBox();
            this.cbxWQUnitOpt = new System.Windows.Forms.ComboBox();
            this.lblWQUnitOpt = new System.Windows.Forms.Label();
            this.chkTolPhyto = new System.Windows.Forms.CheckBox();
            this.chkTolAttached = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.groupDiagenesis = new System.Windows.Forms.GroupBox();
            this.cbxSedSD = new System.Windows.Forms.ComboBox();
            this.lblSedSD = new System.Windows.Forms.Label();
            this.grpIrrad = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtIrradianceDepth = new System.Windows.Forms.TextBox();
            this.grpIceOption = new System.Windows.Forms.GroupBox();
            this.chkIncludeIce = new System.Windows.Forms.CheckBox();
            this.grpDO = new System.Windows.Forms.GroupBox();
            this.rdAnoxicVolume = new System.Windows.Forms.RadioButton();
            this.rdStaturation = new System.Windows.Forms.RadioButton();
            this.rdConcentration = new System.Windows.Forms.RadioButton();
            this.txtDOCutoff = new System.Windows.Forms.TextBox();
            this.lblDOCutoff = new System.Windows.Forms.Label();
            this.grbSeries = new System.Windows.Forms.GroupBox();
            this.lblSeriesParams = new System.Windows.Forms.Label();
            this.lblSeries = new System.Windows.Forms.Label();
            this.cbxSeriesParams = new System.Windows.Forms.ComboBox();
            this.cbxSeries = new System.Windows.Forms.ComboBox();
            this.grpLayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            this.grpClass.SuspendLayout();
            this.grpBioOptions.SuspendLayout();
            this.groupDiagenesis.SuspendLayout();
            this.grpIrrad.SuspendLayout();
            this.grpIceOption.SuspendLayout();
            this.grpDO.SuspendLayout();
            this.grbSeries.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLayer
            // 
            this.grpLayer.Controls.Add(this.txtFixedDepth);
            this.grpLayer.Controls.Add(this.cbxLayerOpt);
            this.grpLayer.Controls.Add(this.label10);
            this.grpLayer.Controls.Add(this.nudLayer);
            this.grpLayer.Controls.Add(this.lblLayer);
            this.grpLayer.Location = new System.Drawing.Point(0, 0);
            this.grpLayer.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpLayer.Name = "grpLayer";
            this.grpLayer.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpLayer.Size = new System.Drawing.Size(450, 78);
            this.grpLayer.TabIndex = 4;
            this.grpLayer.TabStop = false;
            this.grpLayer.Text = "Layer Setting";
            this.grpLayer.Visible = false;
            // 
            // txtFixedDepth
            // 
            this.txtFixedDepth.Location = new System.Drawing.Point(118, 47);
            this.txtFixedDepth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtFixedDepth.Name = "txtFixedDepth";
            this.txtFixedDepth.Size = new System.Drawing.Size(58, 23);
            this.txtFixedDepth.TabIndex = 14;
            this.txtFixedDepth.Text = "1";
            // 
            // cbxLayerOpt
            // 
            this.cbxLayerOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLayerOpt.FormattingEnabled = true;
            this.cbxLayerOpt.Location = new System.Drawing.Point(118, 17);
            this.cbxLayerOpt.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxLayerOpt.Name = "cbxLayerOpt";
            this.cbxLayerOpt.Size = new System.Drawing.Size(191, 23);
            this.cbxLayerOpt.TabIndex = 12;
            this.cbxLayerOpt.SelectedIndexChanged += new System.EventHandler(this.cbxLayerOpt_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(13, 17);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(98, 23);
            this.label10.TabIndex = 11;
            this.label10.Text = "Options:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudLayer
            // 
            this.nudLayer.Location = new System.Drawing.Point(118, 47);
            this.nudLayer.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.nudLayer.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudLayer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLayer.Name = "nudLayer";
            this.nudLayer.Size = new System.Drawing.Size(54, 23);
            this.nudLayer.TabIndex = 13;
            this.nudLayer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudLayer.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblLayer
            // 
            this.lblLayer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLayer.Location = new System.Drawing.Point(13, 46);
            this.lblLayer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLayer.Name = "lblLayer";
            this.lblLayer.Size = new System.Drawing.Size(98, 23);
            this.lblLayer.TabIndex = 2;
            this.lblLayer.Text = "Elevation (m):";
            this.lblLayer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblLayer.UseCompatibleTextRendering = true;
            // 
            // grpClass
            // 
            this.grpClass.Controls.Add(this.chkTotalClasses);
            this.grpClass.Controls.Add(this.cbxClass);
            this.grpClass.Controls.Add(this.cbxToxOpt);
            this.grpClass.Controls.Add(this.lblToxOpt);
            this.grpClass.Controls.Add(this.label4);
            this.grpClass.Location = new System.Drawing.Point(0, 0);
            this.grpClass.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpClass.Name = "grpClass";
            this.grpClass.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpClass.Size = new System.Drawing.Size(450, 87);
            this.grpClass.TabIndex = 2;
            this.grpClass.TabStop = false;
            this.grpClass.Text = "Class Settings";
            this.grpClass.Visible = false;
            // 
            // chkTotalClasses
            // 
            this.chkTotalClasses.AutoSize = true;
            this.chkTotalClasses.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTotalClasses.Location = new System.Drawing.Point(315, 24);
            this.chkTotalClasses.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.chkTotalClasses.Name = "chkTotalClasses";
            this.chkTotalClasses.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTotalClasses.Size = new System.Drawing.Size(51, 19);
            this.chkTotalClasses.TabIndex = 18;
            this.chkTotalClasses.Text = "Total";
            this.chkTotalClasses.UseVisualStyleBackColor = true;
            this.chkTotalClasses.CheckedChanged += new System.EventHandler(this.chkTotalClasses_CheckedChanged);
            // 
            // cbxClass
            // 
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(118, 21);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(191, 23);
            this.cbxClass.TabIndex = 30;
            // 
            // cbxToxOpt
            // 
            this.cbxToxOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxToxOpt.FormattingEnabled = true;
            this.cbxToxOpt.Items.AddRange(new object[] {
            "Total",
            "Dissolved",
            "DOC Complexed",
            "POC/SED Bound",
            "DOC",
            "POC",
            "FOC(Fraction of Organic Carbon)",
            "Dissolved + DOC Complexed"});
            this.cbxToxOpt.Location = new System.Drawing.Point(118, 53);
            this.cbxToxOpt.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxToxOpt.Name = "cbxToxOpt";
            this.cbxToxOpt.Size = new System.Drawing.Size(191, 23);
            this.cbxToxOpt.TabIndex = 31;
            this.cbxToxOpt.Visible = false;
            // 
            // lblToxOpt
            // 
            this.lblToxOpt.Location = new System.Drawing.Point(13, 51);
            this.lblToxOpt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblToxOpt.Name = "lblToxOpt";
            this.lblToxOpt.Size = new System.Drawing.Size(98, 23);
            this.lblToxOpt.TabIndex = 29;
            this.lblToxOpt.Text = "Options:";
            this.lblToxOpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblToxOpt.Visible = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(13, 20);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(98, 23);
            this.label4.TabIndex = 26;
            this.label4.Text = "Class:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpBioOptions
            // 
            this.grpBioOptions.Controls.Add(this.cbxAlgClass);
            this.grpBioOptions.Controls.Add(this.cbxWQUnitOpt);
            this.grpBioOptions.Controls.Add(this.lblWQUnitOpt);
            this.grpBioOptions.Controls.Add(this.chkTolPhyto);
            this.grpBioOptions.Controls.Add(this.chkTolAttached);
            this.grpBioOptions.Controls.Add(this.label15);
            this.grpBioOptions.Location = new System.Drawing.Point(2, 117);
            this.grpBioOptions.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpBioOptions.Name = "grpBioOptions";
            this.grpBioOptions.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpBioOptions.Size = new System.Drawing.Size(450, 121);
            this.grpBioOptions.TabIndex = 13;
            this.grpBioOptions.TabStop = false;
            this.grpBioOptions.Tag = "2";
            this.grpBioOptions.Text = "Biota Options";
            this.grpBioOptions.Visible = false;
            // 
            // cbxAlgClass
            // 
            this.cbxAlgClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAlgClass.Enabled = false;
            this.cbxAlgClass.FormattingEnabled = true;
            this.cbxAlgClass.Location = new System.Drawing.Point(118, 23);
            this.cbxAlgClass.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxAlgClass.Name = "cbxAlgClass";
            this.cbxAlgClass.Size = new System.Drawing.Size(256, 23);
            this.cbxAlgClass.TabIndex = 6;
            this.cbxAlgClass.SelectedIndexChanged += new System.EventHandler(this.cbxAlgClass_SelectedIndexChanged);
            // 
            // cbxWQUnitOpt
            // 
            this.cbxWQUnitOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxWQUnitOpt.FormattingEnabled = true;
            this.cbxWQUnitOpt.Location = new System.Drawing.Point(118, 83);
            this.cbxWQUnitOpt.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxWQUnitOpt.Name = "cbxWQUnitOpt";
            this.cbxWQUnitOpt.Size = new System.Drawing.Size(256, 23);
            this.cbxWQUnitOpt.TabIndex = 10;
            this.cbxWQUnitOpt.Visible = false;
            // 
            // lblWQUnitOpt
            // 
            this.lblWQUnitOpt.Location = new System.Drawing.Point(10, 84);
            this.lblWQUnitOpt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblWQUnitOpt.Name = "label11";
            this.lblWQUnitOpt.Size = new System.Drawing.Size(98, 23);
            this.lblWQUnitOpt.TabIndex = 9;
            this.lblWQUnitOpt.Text = "Unit Options:";
            this.lblWQUnitOpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblWQUnitOpt.Visible = false;
            // 
            // chkTolPhyto
            // 
            this.chkTolPhyto.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolPhyto.Location = new System.Drawing.Point(118, 57);
            this.chkTolPhyto.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.chkTolPhyto.Name = "chkTolPhyto";
            this.chkTolPhyto.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTolPhyto.Size = new System.Drawing.Size(149, 20);
            this.chkTolPhyto.TabIndex = 2;
            this.chkTolPhyto.Text = "Total Phytoplankton";
            this.chkTolPhyto.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolPhyto.UseVisualStyleBackColor = true;
            this.chkTolPhyto.Visible = false;
            this.chkTolPhyto.CheckedChanged += new System.EventHandler(this.chkTolPhyto_CheckedChanged);
            // 
            // chkTolAttached
            // 
            this.chkTolAttached.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolAttached.Location = new System.Drawing.Point(287, 57);
            this.chkTolAttached.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.chkTolAttached.Name = "chkTolAttached";
            this.chkTolAttached.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTolAttached.Size = new System.Drawing.Size(138, 20);
            this.chkTolAttached.TabIndex = 2;
            this.chkTolAttached.Text = "Total Attached";
            this.chkTolAttached.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolAttached.UseVisualStyleBackColor = true;
            this.chkTolAttached.Visible = false;
            this.chkTolAttached.CheckedChanged += new System.EventHandler(this.chkTolAttached_CheckedChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(10, 22);
            this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(98, 23);
            this.label15.TabIndex = 5;
            this.label15.Text = "Class:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupDiagenesis
            // 
            this.groupDiagenesis.Controls.Add(this.cbxSedSD);
            this.groupDiagenesis.Controls.Add(this.lblSedSD);
            this.groupDiagenesis.Location = new System.Drawing.Point(0, 0);
            this.groupDiagenesis.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.groupDiagenesis.Name = "groupDiagenesis";
            this.groupDiagenesis.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.groupDiagenesis.Size = new System.Drawing.Size(450, 65);
            this.groupDiagenesis.TabIndex = 10;
            this.groupDiagenesis.TabStop = false;
            this.groupDiagenesis.Text = "Sediment Diagenesis";
            this.groupDiagenesis.Visible = false;
            // 
            // cbxSedSD
            // 
            this.cbxSedSD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSedSD.FormattingEnabled = true;
            this.cbxSedSD.Location = new System.Drawing.Point(118, 25);
            this.cbxSedSD.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxSedSD.Name = "cbxSedSD";
            this.cbxSedSD.Size = new System.Drawing.Size(256, 23);
            this.cbxSedSD.TabIndex = 25;
            // 
            // lblSedSD
            // 
            this.lblSedSD.Location = new System.Drawing.Point(10, 25);
            this.lblSedSD.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSedSD.Name = "lblSedSD";
            this.lblSedSD.Size = new System.Drawing.Size(98, 23);
            this.lblSedSD.TabIndex = 3;
            this.lblSedSD.Text = "Sed Class:";
            this.lblSedSD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpIrrad
            // 
            this.grpIrrad.Controls.Add(this.label5);
            this.grpIrrad.Controls.Add(this.txtIrradianceDepth);
            this.grpIrrad.Location = new System.Drawing.Point(0, 0);
            this.grpIrrad.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpIrrad.Name = "grpIrrad";
            this.grpIrrad.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpIrrad.Size = new System.Drawing.Size(450, 57);
            this.grpIrrad.TabIndex = 9;
            this.grpIrrad.TabStop = false;
            this.grpIrrad.Text = "Irradiance";
            this.grpIrrad.Visible = false;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(13, 21);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(98, 23);
            this.label5.TabIndex = 16;
            this.label5.Text = "Depth (m):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIrradianceDepth
            // 
            this.txtIrradianceDepth.Location = new System.Drawing.Point(118, 22);
            this.txtIrradianceDepth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtIrradianceDepth.Name = "txtIrradianceDepth";
            this.txtIrradianceDepth.Size = new System.Drawing.Size(76, 23);
            this.txtIrradianceDepth.TabIndex = 15;
            this.txtIrradianceDepth.Text = "21";
            // 
            // grpIceOption
            // 
            this.grpIceOption.Controls.Add(this.chkIncludeIce);
            this.grpIceOption.Location = new System.Drawing.Point(0, 0);
            this.grpIceOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIceOption.Name = "grpIceOption";
            this.grpIceOption.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIceOption.Size = new System.Drawing.Size(450, 44);
            this.grpIceOption.TabIndex = 20;
            this.grpIceOption.TabStop = false;
            this.grpIceOption.Text = "Ice options";
            this.grpIceOption.Visible = false;
            // 
            // chkIncludeIce
            // 
            this.chkIncludeIce.AutoSize = true;
            this.chkIncludeIce.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkIncludeIce.Location = new System.Drawing.Point(39, 19);
            this.chkIncludeIce.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkIncludeIce.Name = "chkIncludeIce";
            this.chkIncludeIce.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkIncludeIce.Size = new System.Drawing.Size(83, 19);
            this.chkIncludeIce.TabIndex = 11;
            this.chkIncludeIce.Text = "Include Ice";
            this.chkIncludeIce.UseVisualStyleBackColor = true;
            // 
            // grpDO
            // 
            this.grpDO.Controls.Add(this.rdAnoxicVolume);
            this.grpDO.Controls.Add(this.rdStaturation);
            this.grpDO.Controls.Add(this.rdConcentration);
            this.grpDO.Controls.Add(this.txtDOCutoff);
            this.grpDO.Controls.Add(this.lblDOCutoff);
            this.grpDO.Location = new System.Drawing.Point(0, 0);
            this.grpDO.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpDO.Name = "grpDO";
            this.grpDO.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpDO.Size = new System.Drawing.Size(450, 78);
            this.grpDO.TabIndex = 30;
            this.grpDO.TabStop = false;
            this.grpDO.Tag = "2";
            this.grpDO.Text = "Dissolved Oxygen Derived Parameters";
            this.grpDO.Visible = false;
            // 
            // rdAnoxicVolume
            // 
            this.rdAnoxicVolume.AutoSize = true;
            this.rdAnoxicVolume.Location = new System.Drawing.Point(26, 48);
            this.rdAnoxicVolume.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rdAnoxicVolume.Name = "rdAnoxicVolume";
            this.rdAnoxicVolume.Size = new System.Drawing.Size(105, 19);
            this.rdAnoxicVolume.TabIndex = 2;
            this.rdAnoxicVolume.Tag = "2";
            this.rdAnoxicVolume.Text = "Anoxic Volume";
            this.rdAnoxicVolume.UseVisualStyleBackColor = true;
            this.rdAnoxicVolume.CheckedChanged += new System.EventHandler(this.rdConcentration_CheckedChanged);
            // 
            // rdStaturation
            // 
            this.rdStaturation.AutoSize = true;
            this.rdStaturation.Location = new System.Drawing.Point(194, 20);
            this.rdStaturation.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rdStaturation.Name = "rdStaturation";
            this.rdStaturation.Size = new System.Drawing.Size(92, 19);
            this.rdStaturation.TabIndex = 1;
            this.rdStaturation.Tag = "1";
            this.rdStaturation.Text = "% Saturation";
            this.rdStaturation.UseVisualStyleBackColor = true;
            this.rdStaturation.CheckedChanged += new System.EventHandler(this.rdConcentration_CheckedChanged);
            // 
            // rdConcentration
            // 
            this.rdConcentration.AutoSize = true;
            this.rdConcentration.Checked = true;
            this.rdConcentration.Location = new System.Drawing.Point(26, 22);
            this.rdConcentration.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rdConcentration.Name = "rdConcentration";
            this.rdConcentration.Size = new System.Drawing.Size(101, 19);
            this.rdConcentration.TabIndex = 0;
            this.rdConcentration.TabStop = true;
            this.rdConcentration.Tag = "0";
            this.rdConcentration.Text = "Concentration";
            this.rdConcentration.UseVisualStyleBackColor = true;
            this.rdConcentration.CheckedChanged += new System.EventHandler(this.rdConcentration_CheckedChanged);
            // 
            // txtDOCutoff
            // 
            this.txtDOCutoff.Location = new System.Drawing.Point(261, 47);
            this.txtDOCutoff.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDOCutoff.Name = "txtDOCutoff";
            this.txtDOCutoff.Size = new System.Drawing.Size(46, 23);
            this.txtDOCutoff.TabIndex = 3;
            this.txtDOCutoff.Text = "2";
            this.txtDOCutoff.Visible = false;
            // 
            // lblDOCutoff
            // 
            this.lblDOCutoff.Location = new System.Drawing.Point(161, 45);
            this.lblDOCutoff.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDOCutoff.Name = "lblDOCutoff";
            this.lblDOCutoff.Size = new System.Drawing.Size(98, 23);
            this.lblDOCutoff.TabIndex = 4;
            this.lblDOCutoff.Text = "DO Cutoff:";
            this.lblDOCutoff.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblDOCutoff.Visible = false;
            // 
            // grbSeries
            // 
            this.grbSeries.Controls.Add(this.lblSeriesParams);
            this.grbSeries.Controls.Add(this.lblSeries);
            this.grbSeries.Controls.Add(this.cbxSeriesParams);
            this.grbSeries.Controls.Add(this.cbxSeries);
            this.grbSeries.Location = new System.Drawing.Point(0, 0);
            this.grbSeries.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grbSeries.Name = "grbSeries";
            this.grbSeries.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grbSeries.Size = new System.Drawing.Size(450, 87);
            this.grbSeries.TabIndex = 31;
            this.grbSeries.TabStop = false;
            this.grbSeries.Text = "Data Series";
            this.grbSeries.Visible = false;
            // 
            // lblSeriesParams
            // 
            this.lblSeriesParams.Location = new System.Drawing.Point(13, 50);
            this.lblSeriesParams.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSeriesParams.Name = "lblSeriesParams";
            this.lblSeriesParams.Size = new System.Drawing.Size(98, 23);
            this.lblSeriesParams.TabIndex = 2;
            this.lblSeriesParams.Text = "Parameter:";
            this.lblSeriesParams.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSeries
            // 
            this.lblSeries.Location = new System.Drawing.Point(13, 20);
            this.lblSeries.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSeries.Name = "lblSeries";
            this.lblSeries.Size = new System.Drawing.Size(98, 23);
            this.lblSeries.TabIndex = 0;
            this.lblSeries.Text = "Series:";
            this.lblSeries.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxSeriesParams
            // 
            this.cbxSeriesParams.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSeriesParams.FormattingEnabled = true;
            this.cbxSeriesParams.Location = new System.Drawing.Point(118, 51);
            this.cbxSeriesParams.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxSeriesParams.Name = "cbxSeriesParams";
            this.cbxSeriesParams.Size = new System.Drawing.Size(256, 23);
            this.cbxSeriesParams.TabIndex = 3;
            // 
            // cbxSeries
            // 
            this.cbxSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSeries.FormattingEnabled = true;
            this.cbxSeries.Location = new System.Drawing.Point(118, 20);
            this.cbxSeries.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxSeries.Name = "cbxSeries";
            this.cbxSeries.Size = new System.Drawing.Size(256, 23);
            this.cbxSeries.TabIndex = 1;
            this.cbxSeries.SelectedIndexChanged += new System.EventHandler(this.cbxSeries_SelectedIndexChanged);
            // 
            // ucParameterOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpLayer);
            this.Controls.Add(this.grpClass);
            this.Controls.Add(this.grpBioOptions);
            this.Controls.Add(this.groupDiagenesis);
            this.Controls.Add(this.grpIrrad);
            this.Controls.Add(this.grpIceOption);
            this.Controls.Add(this.grpDO);
            this.Controls.Add(this.grbSeries);
            this.Name = "ucParameterOptions";
            this.Size = new System.Drawing.Size(463, 251);
            this.grpLayer.ResumeLayout(false);
            this.grpLayer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            this.grpClass.ResumeLayout(false);
            this.grpClass.PerformLayout();
            this.grpBioOptions.ResumeLayout(false);
            this.groupDiagenesis.ResumeLayout(false);
            this.grpIrrad.ResumeLayout(false);
            this.grpIrrad.PerformLayout();
            this.grpIceOption.ResumeLayout(false);
            this.grpIceOption.PerformLayout();
            this.grpDO.ResumeLayout(false);
            this.grpDO.PerformLayout();
            this.grbSeries.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
