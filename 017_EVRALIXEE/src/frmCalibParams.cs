/*
 * Edits one Station's settings for an observed-versus-model comparison of the type passed to the
 * constructor, then writes them back when OK is clicked. The constructor stores the model, station
 * and comparison type and calls SetControls, which binds the group list, fills the text fields
 * from the station and selects its group and then its parameter. Selecting a group rebuilds the
 * layer options and the parameter list. Selecting a parameter runs DisplayViewOption to show and
 * size the option panels, then restores the stored class, water quality option and layer. On OK,
 * GetParam reads every control back into m_station, and for irradiance sets the model-wide depth.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Graphics;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Edits one observed-versus-model series: which model parameter to plot, at which
    /// layer, class, or irradiance depth, and what the observed data file is.
    /// </summary>
    public partial class frmCalibParams : frmBase
    {
        /// <summary>
        /// Backing field for the station property. GetParam writes the user's choices into it, and
        /// GetWQOpt also sets its SubOpt directly while the oxygen radio buttons are read.
        /// </summary>
        private Station m_station;
        /// <summary>
        /// The station this dialog edits. The user's choices are written back to it on OK.
        /// </summary>
        public Station station { get => m_station; set => m_station = value; }
        /// <summary>
        /// Supplies the group and parameter lists, the grid, layer counts and class lists. Only the
        /// parameterless constructor leaves it null, and the handlers that test for null return
        /// early in that case.
        /// </summary>
        private Model m_model;
        /// <summary>
        /// Set from the station in the constructor and replaced whenever the user picks another
        /// parameter. GetParam copies it back into Station.Parameter and VarID.
        /// </summary>
        private Parameter m_par;    // the selected model result to plot
        /// <summary>
        /// While set, cbxParameters_SelectedIndexChanged returns before touching any control, so
        /// the parameter list can change without the panels being rebuilt.
        /// </summary>
        private bool bloading;

        /// <summary>Display format for station X/Y coordinates shown in the dialog.</summary>
        private const string XYFormat = "########0.00";

        // Indexes in the filter type list. The saved ravg carries the type in its sign.
        private const int FilterNone = 0;
        /// <summary>
        /// A 6-hour moving average is saved as 6 and a 15-hour low-pass filter as -15.
        /// SetFilterValue recovers the type from the sign alone, and a saved 0 means no filter.
        /// </summary>
        private const int FilterMovingAverage = 1;  // positive ravg, hours
        private const int FilterLowPass = 2;        // negative ravg, hours

        /// <summary>
        /// TS until the full constructor replaces it. It decides whether the flux-line and
        /// multiplier row is shown, whether tracers are offered, whether the layer panel appears,
        /// and what the filter and group help texts say.
        /// </summary>
        private EVRALIX.EFDC.ComparisonType m_calitype = EVRALIX.EFDC.ComparisonType.TS;
        /// <summary>
        /// True while one pair of location boxes is being rewritten from the other, so the
        /// TextChanged handler on the boxes being written returns at once.
        /// </summary>
        private bool m_syncingLocation;

        /// <summary>
        /// Builds the controls only and leaves the model and station null. The full constructor
        /// chains to this one before it fills anything in.
        /// </summary>
        public frmCalibParams()
        {
            InitializeComponent();

            // Sets the form icon after the designer has created the controls.
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        /// <summary>
        /// The model must be non-null, and the station too, because m_station.Parameter is read at
        /// once. CaliType picks which controls and options the dialog offers.
        /// </summary>
        public frmCalibParams(Model model, Station station, EVRALIX.EFDC.ComparisonType CaliType)
            : this()
        {
            m_station = station;
            m_model = model;
            m_calitype = CaliType;
            // May be null for a new station. SetControls then gives the station a default
            // parameter and resets m_par to it.
            m_par = m_station.Parameter;

            // Runs last because it reads every field set above, and selecting the group and
            // parameter raises handlers that use m_model and m_station.
            SetControls();
        }

        // The ice option only applies to water surface elevation and depth when ice is on.
        private bool InclueIceInWS()
        {
            // Stays false unless ice is on and the parameter is elevation or depth. GetParam
            // therefore stores UseIce false for every other parameter, whatever the hidden
            // checkbox shows.
            bool value = false;

            if (m_model.IsIceOn)
            {
                if (m_par.ID == Parameters.Elevation || m_par.ID == Parameters.Depth)
                {
                    value = chkIncludeIce.Checked;
                }
            }

            return value;
        }

        /// <summary>
        /// The setter counterpart: it copies Station.UseIce into the checkbox under the same two
        /// conditions and otherwise leaves the checkbox as it is.
        /// </summary>
        private void InclueIceInWS(Station station)
        {
            if (m_model.IsIceOn)
            {
                if (m_par.ID == Parameters.Elevation || m_par.ID == Parameters.Depth)
                {
                    chkIncludeIce.Checked = station.UseIce;
                }
            }
        }

        /// <summary>
        /// Binds a Group-to-name dictionary, so SelectedValue is a Group key. SetControls relies on
        /// this when it assigns the station's group by value.
        /// </summary>
        private void BindGroups()
        {
            // Lets the parameterless constructor's form show without any groups.
            if (m_model == null)
            {
                return;
            }

            Dictionary<Group, string> pGroups = m_model.Parameters.QuantityGroupsTS(true);
            if (m_calitype == EVRALIX.EFDC.ComparisonType.FX)
            {
                // Flux comparisons drop the tracer group. SetControls therefore skips selecting a
                // stored tracer group for FX.
                pGroups.Remove(Group.Tracers);
            }
            // Binding the source selects the first group, which raises
            // cbxGroups_SelectedIndexChanged and fills the parameter list before SetControls picks
            // the station's own group.
            cbxGroups.DataSource = new BindingSource(pGroups, null);
            cbxGroups.DisplayMember = "Value";
            cbxGroups.ValueMember = "Key";
        }

        private void BindBCGroups()
        {
            // Cleared first, so repeated calls from the layer handler and from SedLayerIdxWC do
            // not list any group twice.
            cbxBCGroups.Items.Clear();
            // Point-source groups come first and withdrawal/return groups after them. A station's
            // Z stores a position in this combined list, so with two point-source groups the first
            // withdrawal/return group is index 2.
            foreach (PointSourceBcGroup item in m_model.BoundaryConditionRepository.BcGroupPointSource)
            {
                cbxBCGroups.Items.Add(item.Name);
            }

            foreach (WithdrawalReturnBcGroup wrGroup in m_model.BoundaryConditionRepository.BcGroupWR)
            {
                cbxBCGroups.Items.Add(wrGroup.Name);
            }
        }

        /// <summary>
        /// Empty: all setup happens in the constructor through SetControls, before the form loads.
        /// </summary>
        private void frm_Calibration_Params_Load(object sender, EventArgs e)
        {
        }

        private void BindWQOpt()
        {
            // Reads the parameter now shown in the combo, which can differ from m_par until the
            // parameter handler has run.
            Parameter par = (Parameter)cbxParameters.SelectedItem;

            if (par != null && par.ID == Parameters.Oxygen)
            {
                // SubOpt 0, 1 and 2 pick concentration, percent saturation and anoxic volume. Any
                // other value leaves the radio buttons as they are.
                if (m_station.SubOpt == 0)
                {
                    rdConcentration.Checked = true;
                }
                else if (m_station.SubOpt == 1)
                {
                    rdStaturation.Checked = true;
                }
                else if (m_station.SubOpt == 2)
                {
                    rdAnoxicVolume.Checked = true;
                    // The cutoff is shown only with anoxic volume, the one option whose stored
                    // DOCutoff is used.
                    txtDOCutoff.Text = m_station.DOCutoff.ToString();
                }
            }
            else if (par.ID == Parameters.WQ_Bio || par.ID == Parameters.WQ_Bio_Density)
            {
                // The cast matches the Key values the unit combo was bound with in BindWQUnitOpt,
                // so the stored option is selected by value.
                cbxWQUnitOpt.SelectedValue = (WQBioUnitOptions)m_station.SubOpt;
            }
            else if (par.ID == Parameters.WQ_Growth_Factor)
            {
                // Same as above, for the growth-factor list built by BindWQBioGrowthFactorOptions.
                cbxWQUnitOpt.SelectedValue = (WQBioGrowthFactorOptions)m_station.SubOpt;
            }
        }

        // wqOpt is written to subopt in the station; DoCutOff to DOCutoff.
        private void GetWQOpt(out int wqOpt, out float DoCutOff)
        {
            // Both outputs start at zero. A non-oxygen, non-biota parameter returns wqOpt 0 and
            // cutoff 0, and a cutoff that does not parse stays 0.
            wqOpt = 0;
            DoCutOff = 0;

            // For oxygen the radio buttons give 0, 1 or 2. Choosing anoxic volume with "2.5" in
            // the cutoff box returns wqOpt 2 and DoCutOff 2.5.
            if (((Parameter)cbxParameters.SelectedItem).ID == Parameters.Oxygen)
            {
                if (rdConcentration.Checked)
                {
                    wqOpt = 0;
                    // GetParam passes m_station.SubOpt itself as the out argument, so this direct
                    // write and the out value end in the same field.
                    m_station.SubOpt = 0;
                }
                else if (rdStaturation.Checked)
                {
                    wqOpt = 1;
                    m_station.SubOpt = 1;
                }
                else if (rdAnoxicVolume.Checked)
                {
                    wqOpt = 2;
                    m_station.SubOpt = 2;
                    float.TryParse(txtDOCutoff.Text, out DoCutOff);
                }
            }

            // Biota parameters override wqOpt with the enum value of the selected unit or
            // growth-factor option. That value is what BindWQOpt later casts back to select the
            // entry.
            if (m_par.ID == Parameters.WQ_Bio || m_par.ID == Parameters.WQ_Bio_Density)
            {
                wqOpt = (int)GetSelectedUnitOption();
            }
            else if (m_par.ID == Parameters.WQ_Growth_Factor)
            {
                wqOpt = (int)GetSelectedBioOption();
            }
        }

        // Called on open to show the current station's option as the user left it.
        private void SetWQOpt()
        {
            // Unlike BindWQOpt, this returns early when no parameter is selected. It restores only
            // the oxygen radio buttons and the cutoff.
            Parameter par = (Parameter)cbxParameters.SelectedItem;
            if (par == null)
            {
                return;
            }

            if (par.ID == Parameters.Oxygen)
            {
                if (m_station.SubOpt == 0)
                {
                    rdConcentration.Checked = true;
                }
                else if (m_station.SubOpt == 1)
                {
                    rdStaturation.Checked = true;
                }
                else if (m_station.SubOpt == 2)
                {
                    rdAnoxicVolume.Checked = true;
                    txtDOCutoff.Text = m_station.DOCutoff.ToString();
                }
            }
        }

        /// <summary>
        /// Returns the key of the selected biota unit option. Total is the fallback.
        /// </summary>
        private WQBioUnitOptions GetSelectedUnitOption()
        {
            try
            {
                // A hidden or empty combo means the unit option does not apply, so Total is
                // returned.
                if (!cbxWQUnitOpt.Visible || cbxWQUnitOpt.SelectedItem == null)
                {
                    return WQBioUnitOptions.Total;
                }
                else
                {
                    // The cast throws when the combo holds a different key type, for example
                    // growth-factor options. The catch then returns Total instead of failing.
                    KeyValuePair<WQBioUnitOptions, string> keyvalue = (KeyValuePair<WQBioUnitOptions, string>)cbxWQUnitOpt.SelectedItem;
                    return keyvalue.Key;
                }
            }
            catch
            {
                return WQBioUnitOptions.Total;
            }
        }

        /// <summary>
        /// Same pattern as GetSelectedUnitOption, reading the combo as growth-factor options and
        /// falling back to Total.
        /// </summary>
        private WQBioGrowthFactorOptions GetSelectedBioOption()
        {
            try
            {
                if (!cbxWQUnitOpt.Visible || cbxWQUnitOpt.SelectedItem == null)
                {
                    return WQBioGrowthFactorOptions.Total;
                }
                else
                {
                    KeyValuePair<WQBioGrowthFactorOptions, string> keyvalue = (KeyValuePair<WQBioGrowthFactorOptions, string>)cbxWQUnitOpt.SelectedItem;
                    return keyvalue.Key;
                }
            }
            catch
            {
                return WQBioGrowthFactorOptions.Total;
            }
        }

        /// <summary>
        /// Converts the class controls into the ClsID saved on the station. SetClassIdx reverses it
        /// when the dialog opens. Parameters not listed keep 0.
        /// </summary>
        private int GetClassIdx()
        {
            int iCls = 0;

            Parameter par = (Parameter)cbxParameters.SelectedItem;
            // Nothing is selected, so no class is saved.
            if (par == null)
            {
                return 0;
            }

            switch (par.ID)
            {
                case Parameters.SED:
                    // SED always stores 0. DisplayViewOption shows no class panel for it.
                    iCls = 0;
                    break;
                case Parameters.SND:
                case Parameters.TSS:
                case Parameters.Toxics:
                case Parameters.Bed_Mass:
                case Parameters.SEDMAC:
                case Parameters.PBS:
                case Parameters.Bed_Frac:
                case Parameters.Bed_Toxics:
                case Parameters.WQ_Zoo:
                    // 0 means the total of all classes; otherwise the combo position plus one.
                    // Picking the third class, index 2, stores 3.
                    iCls = chkTotalClasses.Checked ? 0 : cbxClass.SelectedIndex + 1;
                    break;
                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    // One-based algae class. These parameters have no total option.
                    iCls = cbxAlgClass.SelectedIndex + 1;
                    break;
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio:
                    // Only total attached gives -1 and only total phytoplankton gives 0. With both
                    // or neither box checked, the selected algae class plus one is stored.
                    if (!chkTolPhyto.Checked && chkTolAttached.Checked)
                    {
                        iCls = -1;
                    }
                    else if (chkTolPhyto.Checked && !chkTolAttached.Checked)
                    {
                        iCls = 0;
                    }
                    else
                    {
                        iCls = cbxAlgClass.SelectedIndex + 1;
                    }
                    break;
                case Parameters.Tracer:
                    // Tracers have no Total box, so the class position plus one is always stored.
                    iCls = cbxClass.SelectedIndex + 1;
                    break;
                case Parameters.TOX_TOTAL:
                case Parameters.TOX_DOC:
                case Parameters.TOX_POC:
                case Parameters.TOX_SED:
                    iCls = cbxClass.SelectedIndex + 1;
                    break;
            }

            return iCls;
        }

        private void GetParam()
        {
            // Runs first: it sets K and may write Z (depth, elevation or boundary index). The FX
            // multiplier written further down then replaces Z.
            GetLayerIdx();

            // Uses the controls that SetClassIdx filled from the stored ClsID.
            m_station.ClsID = GetClassIdx();
            // SubOpt holds the toxic phase position for Toxics and Bed_Toxics and is 0 otherwise.
            // Water quality parameters then overwrite it through GetWQOpt.
            m_station.SubOpt = m_par.ID == Parameters.Bed_Toxics || m_par.ID == Parameters.Toxics ? cbxToxOpt.SelectedIndex : 0;
            if (m_par.Group == Group.WaterQuality)
            {
                // The station's own fields are passed as out arguments, so GetWQOpt's results land
                // in them directly.
                GetWQOpt(out m_station.SubOpt, out m_station.DOCutoff);
            }

            m_station.Name = txbID.Text;

            // The station's current coordinate is passed as the second argument of the parse.
            m_station.X = Parse.ParseDbl(txbX.Text, m_station.X);
            m_station.Y = Parse.ParseDbl(txbY.Text, m_station.Y);

            if (m_calitype == EVRALIX.EFDC.ComparisonType.FX)
            {
                // For flux comparisons Z carries the multiplier from txtMult. SetControls shows Z
                // there again when the dialog reopens.
                m_station.Z = Parse.ParseDbl(txtMult.Text, m_station.Z);
            }

            m_station.Parameter = m_par;
            // VarID repeats the parameter ID alongside the parameter object.
            m_station.VarID = m_station.Parameter.ID;
            m_station.FileData = txbPathName.Text.Trim();
            // chkUse is hidden in the designer, so this writes back whatever check state the
            // station arrived with.
            m_station.IsUsed = chkUse.Checked;
            m_station.FXLine = txtFluxLine.Text.Trim();
            // False unless the ice option applies; see InclueIceInWS.
            m_station.UseIce = InclueIceInWS();

            // The irradiance depth belongs to the model, not the station. It changes only for a
            // positive number, so "0", "-3" or "abc" keep the previous model value.
            if (m_par.ID == Parameters.Irradiance
                && float.TryParse(txtIrradianceDepth.Text, out float irradianceDepth)
                && irradianceDepth > 0)
            {
                m_model.IrradianceDepth = irradianceDepth;
            }

            // An empty or unparseable filter box, or the None type, saves 0.
            m_station.Ravg = GetFilterValue();  // >0: moving average, <0: low-pass filter (hours), 0: none

            int grpID = 0;
            // TryParse sets grpID to 0 on failure, so a blank box saves group 0.
            int.TryParse(txtGroup.Text, out grpID);
            m_station.GrpID = grpID;
        }

        /// <summary>
        /// Returns the selected bed layer option. AllLayers is the fallback when the combo is
        /// hidden, empty, or bound to water column options.
        /// </summary>
        private BedOption GetSelectedSEDOption()
        {
            try
            {
                if (!cbxLayerOpt.Visible || cbxLayerOpt.SelectedItem == null)
                {
                    return BedOption.AllLayers;
                }
                else
                {
                    KeyValuePair<BedOption, string> keyvalue = (KeyValuePair<BedOption, string>)cbxLayerOpt.SelectedItem;
                    return keyvalue.Key;
                }
            }
            catch (Exception)
            {
                return BedOption.AllLayers;
            }
        }

        // K is written to LKSZ in the station.
        private void GetLayerIdx()
        {
            // Builds the station's K from the layer controls according to the selected group.
            int iLyr;
            float depth = 0;

            // Stays -999 for the TOXS group, which has no layer choice here.
            iLyr = -999;
            Group selectedGroup = GetSelectedGroup();
            if (selectedGroup == Group.Bed)
            {
                BedOption opt = GetSelectedSEDOption();
                // Specify stores the spinner's layer number, and any other option stores its enum
                // value. Specify with the spinner at 3 gives K 3.
                iLyr = opt == BedOption.Specify ? (int)nudLayer.Value : (int)opt;
            }
            else if (selectedGroup != Group.TOXS)
            {
                if (selectedGroup == Group.Between_Layers || selectedGroup == Group.SedimentDiagensesis)
                {
                    // Only the diagenesis parameters listed here have a class or layer list. Other
                    // parameters in these groups store 0.
                    switch (m_par.ID)
                    {
                        case Parameters.SD_SMDFC:
                        case Parameters.SD_SMDFN:
                        case Parameters.SD_SMDFP:
                        case Parameters.SD_SM_NH4:
                        case Parameters.SD_SM_NO3:
                        case Parameters.SD_SM_PO4:
                        case Parameters.SD_SM_H2S:
                        case Parameters.SD_SM_SI:
                        case Parameters.SD_SM_SOD:
                        case Parameters.SD_SMPOC:
                        case Parameters.SD_SMPON:
                        case Parameters.SD_SMPOP:
                            // The position in the list DisplayViewOption filled for this
                            // parameter. For SD_SM_NH4, choosing "Layer 2" stores 2.
                            iLyr = cbxSedSD.SelectedIndex;
                            break;
                        default:
                            iLyr = 0;
                            break;
                    }
                }
                else
                {
                    // Falls back to Average when the combo is hidden or holds bed options.
                    WCOption opt = GetSelectedWCOption();
                    iLyr = opt == WCOption.Specify ? (int)nudLayer.Value : (int)opt;
                    // BindViewOption can bind bed options inside a water column group. In that
                    // case the combo holds BedOption keys and the bed choice replaces the water
                    // column result.
                    if (cbxLayerOpt.Visible && cbxLayerOpt.SelectedValue is BedOption bedOpt)
                    {
                        iLyr = bedOpt == BedOption.Specify ? (int)nudLayer.Value : (int)bedOpt;
                    }

                    // A depth that does not parse reads as 0.
                    float.TryParse(txtFixedDepth.Text, out depth);
                    // Only the depth and elevation options store the typed value in Z. The other
                    // options leave Z alone, apart from single-layer parameters below.
                    if (opt == WCOption.SpecifyDepth || opt == WCOption.SpecifyElevation)
                    {
                        m_station.Z = depth;
                    }
                    else if (iLyr != (int)WCOption.BoundaryConditions)
                    {
                        // Single-layer parameters keep no depth or elevation in Z.
                        if (m_station.Parameter != null && m_station.Parameter.Layers <= 1)
                        {
                            m_station.Z = 0;
                        }
                    }
                }
            }

            // Written for every group, including the -999 left for TOXS.
            m_station.K = iLyr;

            // A boundary choice stores the group name in Info and its position in the BindBCGroups
            // list in Z. This replaces any depth written above.
            if (iLyr == (int)WCOption.BoundaryConditions)
            {
                m_station.Info = cbxBCGroups.SelectedItem?.ToString() ?? "";
                m_station.Z = cbxBCGroups.SelectedIndex;
            }
        }

        /// <summary>
        /// Returns the selected water column option. Average is the fallback when the combo is
        /// hidden, empty, or holds bed options.
        /// </summary>
        private WCOption GetSelectedWCOption()
        {
            try
            {
                if (!cbxLayerOpt.Visible || cbxLayerOpt.SelectedItem == null)
                {
                    return WCOption.Average;
                }
                else
                {
                    KeyValuePair<WCOption, string> keyvalue = (KeyValuePair<WCOption, string>)cbxLayerOpt.SelectedItem;
                    return keyvalue.Key;
                }
            }
            catch (Exception)
            {
                return WCOption.Average;
            }
        }

        /// <summary>
        /// Shows the station's stored layer (K, and Z where it holds a depth or a boundary) on the
        /// layer controls: the reverse of GetLayerIdx, by the selected group.
        /// </summary>
        private void SetLayerIdx()
        {
            // The group decides how K is read back, just as it decides how GetLayerIdx writes it.
            Group selectedGroup = GetSelectedGroup();
            if (selectedGroup == Group.Bed)
                SedLayerIdxBed();
            else if (selectedGroup == Group.Between_Layers || selectedGroup == Group.SedimentDiagensesis)
            {
                // A stored index outside the current list is ignored. With three items, a K of 3
                // leaves the selection unchanged.
                if (m_station.K >= 0 && m_station.K < cbxSedSD.Items.Count)
                    cbxSedSD.SelectedIndex = m_station.K;
            }
            else if (selectedGroup != Group.TOXS)
                SedLayerIdxWC();
        }

        /// <summary>
        /// Restores the water column layer controls from K. K above zero is a layer number, and
        /// other values are matched to WCOption members.
        /// </summary>
        private void SedLayerIdxWC()
        {
            // Everything is hidden first, so only the widgets for the stored option end up
            // visible.
            nudLayer.Visible = false;
            lblLayer.Visible = false;
            txtFixedDepth.Visible = false;
            cbxBCGroups.Visible = false;
            if (m_station.K > 0)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Layer:";
                nudLayer.Visible = true;
                cbxLayerOpt.SelectedValue = WCOption.Specify;
                // K must lie within the spinner's range, which BindWCOptions and BindViewOption
                // set from the layer counts. A NumericUpDown given a value outside its range
                // throws.
                nudLayer.Value = m_station.K;
            }
            else if (m_station.K == 0)
            {
                cbxLayerOpt.SelectedValue = WCOption.Average;
            }
            else if (m_station.K == (int)WCOption.SpecifyDepth)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Depth (m):";
                cbxLayerOpt.SelectedValue = WCOption.SpecifyDepth;
                // Two decimals: a stored 3.456 shows as "3.46".
                txtFixedDepth.Text = m_station.Z.ToString("F2");
            }
            else if (m_station.K == (int)WCOption.SpecifyElevation)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Elevation (m):";
                cbxLayerOpt.SelectedValue = WCOption.SpecifyElevation;
                txtFixedDepth.Text = m_station.Z.ToString("F2");
            }
            else if (m_station.K == (int)WCOption.BoundaryConditions)
            {
                cbxLayerOpt.SelectedValue = WCOption.BoundaryConditions;
                BindBCGroups();
                cbxBCGroups.Visible = true;
                lblLayer.Visible = true;
                lblLayer.Text = "Boundary:";
                // Z holds the boundary list position as a number. The cast drops any fraction, and
                // a position outside the list leaves the selection unchanged.
                int index = (int)m_station.Z;
                if (index >= 0 && index < cbxBCGroups.Items.Count)
                {
                    cbxBCGroups.SelectedIndex = index;
                }
            }
            else if (m_station.K == (int)WCOption.SurfaceAndBottom) //Min - Avg - Max
            {
                cbxLayerOpt.SelectedValue = WCOption.SurfaceAndBottom;
            }
            // Re-runs the layer handler with null arguments, which it ignores. That makes the
            // depth box visible for the depth and elevation options, which the branches above do
            // not do.
            cbxLayerOpt_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// The bed counterpart of SedLayerIdxWC: K above zero selects Specify with that layer, and
        /// other values are matched to BedOption members. Unmatched values leave the combo as it
        /// is.
        /// </summary>
        private void SedLayerIdxBed()
        {
            nudLayer.Visible = false;
            lblLayer.Visible = false;
            txtFixedDepth.Visible = false;
            if (m_station.K > 0)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Layer:";
                nudLayer.Visible = true;
                cbxLayerOpt.SelectedValue = BedOption.Specify;
                nudLayer.Value = m_station.K;
            }
            else if (m_station.K == (int)BedOption.AllLayers)
            {
                cbxLayerOpt.SelectedValue = BedOption.AllLayers;
            }
            else if (m_station.K == (int)BedOption.Average)
            {
                cbxLayerOpt.SelectedValue = BedOption.Average;
            }
            else if (m_station.K == (int)BedOption.TopLayer)
            {
                cbxLayerOpt.SelectedValue = BedOption.TopLayer;
            }
            else if (m_station.K == (int)BedOption.SegmentMinAvgMax)
            {
                cbxLayerOpt.SelectedValue = BedOption.SegmentMinAvgMax;
            }
            else if (m_station.K == (int)BedOption.ActiveLayerMinAvgMax)
            {
                cbxLayerOpt.SelectedValue = BedOption.ActiveLayerMinAvgMax;
            }
        }

        /// <summary>
        /// Reverse of GetClassIdx: puts the stored ClsID back into the class controls. ClassIdx 0
        /// means total and, for biota, -1 means total attached.
        /// </summary>
        private void SetClassIdx(EVRALIX.Common.Enums.Parameters parId, int ClassIdx = 1)
        {
            switch (parId)
            {
                case Parameters.Tracer:
                case Parameters.SED:
                case Parameters.SND:
                case Parameters.TSS:
                case Parameters.WQ_Zoo:
                    // Tracers get no Total box. The other parameters here check it when the stored
                    // class is 0.
                    chkTotalClasses.Visible = parId != Parameters.Tracer;
                    if (chkTotalClasses.Visible)
                    {
                        chkTotalClasses.Checked = ClassIdx == 0;
                    }
                    // Out-of-range indexes are ignored. A ClsID of 4 with three classes keeps the
                    // current selection.
                    if (ClassIdx > 0 && ClassIdx <= cbxClass.Items.Count)
                    {
                        cbxClass.SelectedIndex = ClassIdx - 1;
                    }
                    // The class combo is usable only while Total is unchecked.
                    cbxClass.Enabled = !chkTotalClasses.Checked;
                    break;
                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    chkTotalClasses.Checked = ClassIdx == 0;
                    if (ClassIdx >= 1 && ClassIdx <= cbxAlgClass.Items.Count)
                    {
                        cbxAlgClass.SelectedIndex = ClassIdx - 1;
                    }
                    break;
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio:
                    // Both boxes follow the stored code: 0 checks total phytoplankton and -1
                    // checks total attached.
                    chkTolPhyto.Checked = ClassIdx == 0;
                    chkTolAttached.Checked = ClassIdx == -1;

                    // 0 for WQ_Bio and 1 for WQ_Bio_Density. The unit list is rebuilt after the
                    // checkboxes because its entries depend on them.
                    int iOpt = parId == Parameters.WQ_Bio ? 0 : 1;
                    BindWQUnitOpt(iOpt);
                    if (ClassIdx >= 1 && ClassIdx <= cbxAlgClass.Items.Count)
                    {
                        cbxAlgClass.SelectedIndex = ClassIdx - 1;
                    }
                    break;
                case Parameters.Toxics:
                case Parameters.Bed_Mass:
                case Parameters.Bed_Frac:
                case Parameters.Bed_Toxics:
                    chkTotalClasses.Checked = ClassIdx == 0;
                    if (ClassIdx > 0 && ClassIdx <= cbxClass.Items.Count)
                    {
                        cbxClass.SelectedIndex = ClassIdx - 1;
                    }
                    cbxClass.Enabled = !chkTotalClasses.Checked;
                    break;
            }
        }

        private void SetControls()
        {
            // A station with no parameter gets a default: inorganic matter for flux comparisons,
            // elevation otherwise. This happens even if the dialog is later cancelled.
            if (m_station.Parameter == null)
            {
                m_station.Parameter = m_calitype == EVRALIX.EFDC.ComparisonType.FX
                    ? m_model.GetParameter(Parameters.Inorganic_Matter)
                    : m_model.GetParameter(Parameters.Elevation);
                m_par = m_station.Parameter;
            }

            // The flux-line and multiplier controls start hidden and are shown only for flux
            // comparisons.
            lblFLine.Visible = false;
            txtFluxLine.Visible = false;
            btnBrowseFLine.Visible = false;
            lblMult.Visible = false;
            txtMult.Visible = false;
            if (m_calitype == EVRALIX.EFDC.ComparisonType.FX)
            {
                // Makes room for the flux-line row: one button height plus 10 pixels.
                Height += btnBrowseFLine.Height + 10;
                lblFLine.Visible = true;
                txtFluxLine.Visible = true;
                btnBrowseFLine.Visible = true;
                lblMult.Visible = true;
                txtMult.Visible = true;

                // Z is shown as the multiplier in flux mode; GetParam reads it back from txtMult.
                txtMult.Text = m_station.Z.ToString();
                txtFluxLine.Text = m_station.FXLine;
            }
            else
            {
                // panel2 is docked to the bottom. Cutting its height to the flux row's top keeps
                // only the data file row; with the designer layout it goes from 104 to 59 pixels.
                panel2.Height = txtFluxLine.Top;
            }

            BindGroups();

            if (m_station == null)
            {
                return;
            }

            // Must run before SetFilterValue so the filter combo's enabled state and help text are
            // already set.
            SetFilterAndGroupHelp();
            SetFilterValue(m_station.Ravg);
            txbID.Text = m_station.Name;
            txbX.Text = m_station.X.ToString(XYFormat);
            txbY.Text = m_station.Y.ToString(XYFormat);
            txbPathName.Text = m_station.FileData;
            chkUse.Checked = m_station.IsUsed;
            cbxParameters.Visible = true;
            label3.Visible = false;
            txtGroup.Text = m_station.GrpID.ToString();

            // Tracers are dropped from the group list only for flux comparisons, where a model
            // without the default flux parameter leaves the station with none.
            if (m_calitype != EVRALIX.EFDC.ComparisonType.FX || (m_station.Parameter != null && m_station.Parameter.Group != Group.Tracers))
            {
                // Choosing the group rebuilds the parameter list through the group handler. It has
                // to happen before the parameter is selected on the next line.
                cbxGroups.SelectedValue = m_station.Parameter.Group;
            }

            // Raises the parameter handler, which lays out the panels and restores the stored
            // class, water quality option and layer.
            cbxParameters.SelectedItem = m_station.Parameter;
            // Sets the oxygen radio buttons again after the parameter handler, so they show the
            // station's stored option.
            SetWQOpt();
            InclueIceInWS(m_station);

            if (Height < 320)
            {
                Height = 320; // prevent a window so short the OK and Cancel buttons are off-screen
            }
        }

        /// <summary>
        /// The OK button's DialogResult closes the dialog after this runs. Cancel skips GetParam,
        /// so none of the edits reach the station.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetParam();
        }

        private Group GetSelectedGroup()
        {
            // FlowTransport is returned while nothing is selected, for example before the groups
            // are bound.
            Group group = Group.FlowTransport;
            if (cbxGroups.Items.Count > 0 && cbxGroups.SelectedItem != null)
            {
                var item = (KeyValuePair<Group, string>)cbxGroups.SelectedItem;
                return item.Key;
            }
            return group;
        }

        /// <summary>
        /// Water column, water quality, PCS, TOXS and sediment groups get the six water column
        /// options with the first one selected. Other groups keep whatever list the combo holds.
        /// </summary>
        public void BindWCOptions(Group group)
        {
            switch (group)
            {
                case Group.Water_Column:
                case Group.WaterQuality:
                case Group.PCS:
                case Group.TOXS:
                case Group.Sediment:
                    Dictionary<WCOption, string> pLayerOpts = new Dictionary<WCOption, string>();
                    pLayerOpts.Add(WCOption.Average, EnumHelper.GetDescription(WCOption.Average));
                    pLayerOpts.Add(WCOption.SurfaceAndBottom, EnumHelper.GetDescription(WCOption.SurfaceAndBottom));
                    pLayerOpts.Add(WCOption.Specify, EnumHelper.GetDescription(WCOption.Specify));
                    pLayerOpts.Add(WCOption.SpecifyDepth, EnumHelper.GetDescription(WCOption.SpecifyDepth));
                    pLayerOpts.Add(WCOption.SpecifyElevation, EnumHelper.GetDescription(WCOption.SpecifyElevation));
                    pLayerOpts.Add(WCOption.BoundaryConditions, EnumHelper.GetDescription(WCOption.BoundaryConditions));

                    cbxLayerOpt.DataSource = new BindingSource(pLayerOpts, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";

                    // Resets the choice to the first option. SetLayerIdx then restores the
                    // station's own option once a parameter is picked.
                    cbxLayerOpt.SelectedIndex = 0;//default to the first option
                    break;
                default:
                    break;
            }

            // The spinner's upper limit is the grid's layer count, KC. BindViewOption narrows it
            // to KB for bed parameters.
            nudLayer.Maximum = m_model.Grid.KC;
        }

        /// <summary>
        /// User changed the Group combo - rebuild the parameter list.
        /// </summary>
        private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            Group group = GetSelectedGroup();

            if (cbxGroups.SelectedItem != null)
            {
                this.Cursor = Cursors.WaitCursor;

                // Layer options are bound before the parameter list, because the parameter handler
                // that follows may replace them with bed options.
                BindWCOptions(group);

                // Clearing the source first means no stale parameter stays selected while the new
                // list is bound.
                cbxParameters.DataSource = null;
                cbxParameters.Visible = true;

                // Lists the group's time-series parameters, with the flux flag set for FX
                // comparisons. Bed porosity is then removed from the choices.
                List<Parameter> pars = m_model.Parameters.GetQuatities(group, Parameter.VIEW_TS, true, m_calitype == EVRALIX.EFDC.ComparisonType.FX, false);
                cbxParameters.DataSource = pars.Where(q => q.ID != Parameters.Bed_Porosity).ToList();
                
                this.Cursor = Cursors.Default;
            }
            else
            {
                cbxParameters.DataSource = null;
            }

            cbxParameters.GetAbbrWidth(group == Group.WaterQuality);
        }

        /// <summary>
        /// User changed the sediment layer option - enable or disable the layer textbox.
        /// </summary>
        private void cbxLayerOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows only the widget the selected layer option needs. It is wired to both selection
            // change and click, and SedLayerIdxWC calls it directly.
            Group group = GetSelectedGroup();

            // Everything starts hidden, so switching away from an option also removes its widget.
            nudLayer.Visible = false;
            lblLayer.Visible = false;
            txtFixedDepth.Visible = false;
            cbxBCGroups.Visible = false;
            switch (group)
            {
                case Group.Bed:

                    // The pattern match guards against the combo holding water column keys while
                    // the bed group is selected.
                    if (cbxLayerOpt.SelectedValue is BedOption && (BedOption)cbxLayerOpt.SelectedValue == BedOption.Specify)
                    {
                        lblLayer.Visible = true;
                        lblLayer.Text = "Layer:";
                        nudLayer.Visible = true;
                        SetBedLayerTip();
                    }
                    break;
                case Group.Ice:
                case Group.Water_Column:
                case Group.Sediment:
                case Group.PCS:
                case Group.WaterQuality:
                case Group.TOXT:
                    if (cbxLayerOpt.SelectedValue is WCOption)
                    {
                        WCOption opt = (WCOption)cbxLayerOpt.SelectedValue;
                        if (opt == WCOption.Specify)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                            // Falls back to one layer without a model. With KC of 10 the tip reads
                            // "1 is the bottom layer and 10 the surface layer".
                            int layerCount = m_model?.Grid.KC ?? 1;
                            toolTip1.SetToolTip(nudLayer, layerCount > 1
                                ? $"Layer number: 1 is the bottom layer and {layerCount} the surface layer"
                                : "Layer number (this model has one layer)");
                        }
                        else if (opt == WCOption.SpecifyDepth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                            toolTip1.SetToolTip(txtFixedDepth, "Depth below the water surface, in meters. The result is interpolated between layers.");
                        }
                        else if (opt == WCOption.SpecifyElevation)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Elevation (m):";
                            txtFixedDepth.Visible = true;
                            toolTip1.SetToolTip(txtFixedDepth, "Elevation above the model datum, in meters. The result is interpolated between layers.");
                        }
                        else if (opt == WCOption.BoundaryConditions)
                        {
                            //binding the boundary list here as well, for the layer option
                            BindBCGroups();
                            // The boundary list is rebuilt each time this option is shown, so it
                            // follows the model's current groups.
                            cbxBCGroups.Visible = true;
                            lblLayer.Visible = true;
                            lblLayer.Text = "Boundary:";
                            // Reselects the boundary whose position was stored in Z, ignoring a
                            // position outside the list.
                            int index = (int)m_station.Z;
                            if (index >= 0 && index < cbxBCGroups.Items.Count)
                            {
                                cbxBCGroups.SelectedIndex = index;
                            }
                        }
                    }
                    else if (cbxLayerOpt.SelectedValue is BedOption && (BedOption)cbxLayerOpt.SelectedValue == BedOption.Specify)
                    {
                        lblLayer.Visible = true;
                        lblLayer.Text = "Layer:";
                        nudLayer.Visible = true;
                        SetBedLayerTip();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>Tooltip range for a sediment bed layer number, which runs 1 to KB.</summary>
        private void SetBedLayerTip()
        {
            // Shows the bed's layer count, KB, in the tip, or an empty upper bound without a
            // model.
            toolTip1.SetToolTip(nudLayer, $"Sediment bed layer number, 1 to {m_model?.KB}");
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts in the working folder, or in the folder of the station's current data
                // file when it has one.
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Import Data File";
                dlg.Filter = "Data Files (*.dat, *.out, *.txt, *.csv, *.wq)|*.dat;*.out;*.txt;*.csv;*.wq|All files|*.*";
                dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                if (m_station != null && m_station.FileData != "")
                {
                    dlg.InitialDirectory = Path.GetDirectoryName(m_station.FileData);
                }
                DialogResult result = dlg.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    // The path box changes only for a file that exists, but the working folder is
                    // updated on any OK.
                    if (File.Exists(dlg.FileName))
                    {
                        txbPathName.Text = dlg.FileName;
                    }

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as warnings and the dialog stays open.
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: " + ex.Message);
            }
        }

        // Refreshed from a change in either textbox. m_syncingLocation stops the I/J
        // handler writing X/Y back, which would loop between the two boxes.
        private void txbXY_TextChanged(object sender, EventArgs e)
        {
            // Nothing to look up without a grid.
            if (m_syncingLocation || m_model == null)
            {
                return;
            }

            Cell c = null;
            if (double.TryParse(txbX.Text, out double x) && double.TryParse(txbY.Text, out double y))
            {
                c = m_model.Grid.Cell(x, y);
            }

            m_syncingLocation = true;
            txbI.Text = c?.Col.ToString() ?? "";
            txbJ.Text = c?.Row.ToString() ?? "";
            m_syncingLocation = false;
        }

        private void txbIJ_TextChanged(object sender, EventArgs e)
        {
            if (m_syncingLocation || m_model == null)
            {
                return;
            }

            // Waits until both indexes are whole numbers, so a half-typed pair changes nothing.
            if (!int.TryParse(txbI.Text, out int i) || !int.TryParse(txbJ.Text, out int j))
            {
                return;
            }

            EFDC.Cell c = m_model.Grid.Cell(i, j);
            // An I, J pair outside the grid leaves X and Y as they are.
            if (c == null)
            {
                return;
            }

            m_syncingLocation = true;
            txbX.Text = c.Xc.ToString(XYFormat);
            txbY.Text = c.Yc.ToString(XYFormat);
            m_syncingLocation = false;
        }

        /// <summary>
        /// Total Classes is only meaningful with a class list, so it disables the class
        /// combo rather than toggling a separate flag.
        /// </summary>
        private void chkTotalClasses_CheckedChanged(object sender, EventArgs e)
        {
            // Wired to the checkbox's Click event in the designer, so it follows user clicks.
            cbxClass.Enabled = !chkTotalClasses.Checked;
        }

        /// <summary>
        /// User changed the parameter - setup
        /// 		1. View options (class, sediment layer option )
        ///			2. Class index
        /// </summary>
        private void cbxParameters_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bloading)
            {
                return;
            }
            // Needs the model for layout and class lists, and a selection to work on.
            if (m_model == null || cbxParameters.SelectedItem == null)
            {
                return;
            }

            Parameter par = (Parameter)cbxParameters.SelectedValue;
            Parameters id = par.ID;
            // m_par must change before DisplayViewOption, because the handlers it triggers read
            // m_par.ID.
            m_par = par;
            // Layout comes first: it binds the class, option and layer lists that the three
            // restore calls below select from.
            DisplayViewOption(id);
            SetClassIdx(m_par.ID, m_station.ClsID);
            BindWQOpt();
            // Runs last, so the stored layer choice is applied to the option list this parameter
            // bound.
            SetLayerIdx(); // show or hide the proper widgets for this option
        }

        // Walks the group boxes down a column so the dialog can size itself to whichever
        // options are visible.
        private int GetHeightForm(GroupBox grp, GroupBox aboveGrp, int gap, int grpHeight = 0)
        {
            // With the designer sizes, a panel under grpGroup (Top 16, Height 81) and a gap of 5
            // gets Top 102. A panel of height 78 then returns 185.
            grp.Visible = true;
            if (grpHeight > 0)
            {
                // A positive grpHeight resizes the panel, which lets grpClass hide or show its
                // second row.
                grp.Height = grpHeight;
            }

            grp.Top = aboveGrp.Top + aboveGrp.Height + gap;

            return grp.Top + grp.Height + gap;
        }

        private void BindViewOption(EVRALIX.Common.Enums.Parameters parId)
        {
            // Re-enabled here because the total checkboxes may have disabled it for an earlier
            // parameter.
            cbxAlgClass.Enabled = true;
            if (m_model == null)
            {
                return;
            }

            switch (parId)
            {
                case Parameters.BLTHK:
                case Parameters.JL_Bottom_Dry_Density:
                case Parameters.Bed_Temperature:
                case Parameters.D50:
                case Parameters.Bed_Mass:
                case Parameters.SEDMAC:
                case Parameters.PBS:
                case Parameters.Bed_Frac:
                case Parameters.SND_Bed_Flux:
                case Parameters.SND_Bed_Mass:
                case Parameters.Bed_Toxics:
                    if (cbxToxOpt.Items.Count > 0)
                    {
                        // Restores the stored toxic phase when it lies within the list; otherwise
                        // the first phase is chosen.
                        cbxToxOpt.SelectedIndex = m_station.SubOpt >= 0 && m_station.SubOpt < cbxToxOpt.Items.Count
                            ? m_station.SubOpt
                            : 0;
                    }
                    // Bed parameters count layers up to the bed's KB rather than the grid's KC.
                    nudLayer.Maximum = m_model.KB;
                    if (m_model.NSXD > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes;
                    }

                    // Bed parameters offer only three layer choices. This replaces the water
                    // column list bound for the group, and GetLayerIdx then reads BedOption keys.
                    Dictionary<BedOption, string> pBedOpts = new Dictionary<BedOption, string>();
                    pBedOpts.Add(BedOption.Average, EnumHelper.GetDescription(BedOption.Average));
                    pBedOpts.Add(BedOption.Specify, EnumHelper.GetDescription(BedOption.Specify));
                    pBedOpts.Add(BedOption.TopLayer, EnumHelper.GetDescription(BedOption.TopLayer));
                    cbxLayerOpt.DataSource = new BindingSource(pBedOpts, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";

                    break;
                // Water quality parameters are matched by their position in the Parameters
                // enumeration from ROC to Secchi_Depth, except TAM, plus Chlorophyll. They keep
                // the group's water column list and only reset the spinner's upper limit.
                case Parameters p when (p >= Parameters.ROC && p <= Parameters.Secchi_Depth && p != Parameters.TAM)
                    || p == Parameters.Chlorophyll:
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;
                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    chkTolPhyto.Visible = false;
                    chkTolAttached.Visible = false;
                    grpClass.Visible = false;
                    // Growth factor and temperature-effect parameters use the biota panel without
                    // total checkboxes or the class panel.
                    grpBioOptions.Visible = true;
                    if(parId == Parameters.WQ_Growth_Factor)
                    {
                        lblWQUnitOpt.Text = "Option:";
                        // Moves the option row up into the space of the hidden checkboxes and
                        // sizes the panel to end below it.
                        lblWQUnitOpt.Top = chkTolPhyto.Top;
                        cbxWQUnitOpt.Top = chkTolPhyto.Top - 2;
                        label11.Visible = true;
                        cbxWQUnitOpt.Visible = true;
                        grpBioOptions.Height = label11.Top + label11.Height + 6;
                        // The option list depends on the selected class's actinobacteria flag.
                        // Selecting the first class in Bind_AlgClass then rebuilds the list
                        // through cbxAlgClass_SelectedIndexChanged.
                        bool iActi = GetActinobacteriaFlag();
                        BindWQBioGrowthFactorOptions(iActi);
                    }
                    else
                    {
                        label11.Visible = false;
                        cbxWQUnitOpt.Visible = false;
                        // The temperature-effect parameters have no option row, so the panel stops
                        // at the checkbox line.
                        grpBioOptions.Height = chkTolPhyto.Top;
                    }
                    Bind_AlgClass();
                    break;
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio:
                    chkTolPhyto.Visible = true;
                    chkTolAttached.Visible = true;
                    grpBioOptions.Visible = true;
                    grpClass.Visible = false;
                    lblWQUnitOpt.Text = "Unit Option:";
                    // The unit row goes below the total checkboxes, and the panel grows to end 6
                    // pixels under the unit combo.
                    lblWQUnitOpt.Top = chkTolPhyto.Top + chkTolPhyto.Height + 6;
                    cbxWQUnitOpt.Top = lblWQUnitOpt.Top - 2;
                    grpBioOptions.Height = cbxWQUnitOpt.Top + cbxWQUnitOpt.Height + 6;
                    // 0 for WQ_Bio and 1 for WQ_Bio_Density, matching BindWQUnitOpt's two option
                    // sets.
                    int iopt = parId == Parameters.WQ_Bio ? 0 : 1;
                    BindWQUnitOpt(iopt);
                    Bind_AlgClass();
                    break;
                case Parameters.WQ_Bio_Height:
                case Parameters.WQ_Bio_Layers:
                    chkTolPhyto.Visible = false;
                    chkTolAttached.Visible = true;
                    grpClass.Visible = false;
                    label11.Visible = false;
                    cbxWQUnitOpt.Visible = false;
                    grpBioOptions.Height = chkTolPhyto.Top + chkTolPhyto.Height + 6;
                    // Bio height and layer parameters list only classes whose mobility_flag is 0.
                    Bind_AlgClass(0);
                    break;
                case Parameters.WQ_Zoo:
                    nudLayer.Maximum = m_model.Grid.KC;
                    // Zooplankton classes are bound only when the model has zooplankton and the
                    // submodule exists; otherwise the class list keeps its previous source.
                    if (m_model.NZOOP > 0 && m_model.WQModule.SubModules.Zoop != null)
                    {
                        cbxClass.DataSource = m_model.WQModule.SubModules.Zoop.Classes.ClassList;
                    }
                    break;
                default:
                    {
                        // All other parameters get the six water column options again, replacing
                        // any bed list bound for an earlier parameter.
                        Dictionary<WCOption, string> pLayerOpts = new Dictionary<WCOption, string>();
                        pLayerOpts.Add(WCOption.Average, EnumHelper.GetDescription(WCOption.Average));
                        pLayerOpts.Add(WCOption.SurfaceAndBottom, EnumHelper.GetDescription(WCOption.SurfaceAndBottom));
                        pLayerOpts.Add(WCOption.Specify, EnumHelper.GetDescription(WCOption.Specify));
                        pLayerOpts.Add(WCOption.SpecifyDepth, EnumHelper.GetDescription(WCOption.SpecifyDepth));
                        pLayerOpts.Add(WCOption.SpecifyElevation, EnumHelper.GetDescription(WCOption.SpecifyElevation));
                        pLayerOpts.Add(WCOption.BoundaryConditions, EnumHelper.GetDescription(WCOption.BoundaryConditions));
                        cbxLayerOpt.DataSource = new BindingSource(pLayerOpts, null);
                        cbxLayerOpt.DisplayMember = "Value";
                        cbxLayerOpt.ValueMember = "Key";

                        nudLayer.Maximum = m_model.Grid.KC;
                        if (parId == Parameters.Toxics)
                        {
                            if (cbxToxOpt.Items.Count > 0)
                            {
                                cbxToxOpt.SelectedIndex = m_station.SubOpt >= 0 && m_station.SubOpt < cbxToxOpt.Items.Count
                                    ? m_station.SubOpt
                                    : 0;
                            }
                            if (m_model.ChemFate != null && m_model.ChemFate.ClassCount > 0)
                            {
                                cbxClass.DataSource = m_model.ChemFate.Classes.ClassList;
                            }
                        }
                        else if (parId == Parameters.Tracer)
                        {
                            if (m_model.TracerModule != null && m_model.TracerModule.ClassCount > 0)
                            {
                                cbxClass.DataSource = m_model.TracerModule.Classes.ClassList;
                            }
                        }
                        else if (parId == Parameters.SED)
                        {
                            if (m_model.NSXD > 0 && m_model.SedimentModule != null)
                            {
                                cbxClass.DataSource = m_model.SedimentModule.Classes;
                            }
                        }
                        else if (parId == Parameters.SND)
                        {
                            if (m_model.NSED > 0 && m_model.SedimentModule != null)
                            {
                                // SND lists the first NSED classes and TSS the classes after them.
                                // With NSED 2 and five classes, SND shows two and TSS three.
                                cbxClass.DataSource = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList();
                            }
                        }
                        else if (parId == Parameters.TSS)
                        {
                            if (m_model.NSND > 0 && m_model.SedimentModule != null)
                            {
                                cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList();
                            }
                        }
                        break;
                    }
            }
        }

        // -1 binds the full class list; otherwise only classes whose mobility_flag matches.
        private void Bind_AlgClass(int mobility_flag = -1)
        {
            // Without phytoplankton classes the combo keeps its previous contents.
            if (m_model.NALGAE > 0 && m_model.WQModule.SubModules.Phyto != null)
            {
                // Unbinding first lets the new dictionary replace the old one.
                cbxAlgClass.DataSource = null;
                Dictionary<int, string> pAlg = GetPhytoClasses(mobility_flag);
                if (pAlg != null && pAlg.Count > 0)
                {
                    cbxAlgClass.DataSource = new BindingSource(pAlg, null);
                    cbxAlgClass.DisplayMember = "Value";
                    cbxAlgClass.ValueMember = "Key";
                    // Selecting the first class raises cbxAlgClass_SelectedIndexChanged, which
                    // rebuilds the growth-factor options for that class.
                    cbxAlgClass.SelectedIndex = 0;//default to first
                }
            }
        }

        // Match the choice to the model's own class list rather than hardcoded defaults.
        private Dictionary<int, string> GetPhytoClasses(int mobility_flag = -1)
        {
            // Keys are positions in the model's full class list, not in the filtered result. With
            // mobility flags 1, 0, 0 and a filter of 0, the keys are 1 and 2.
            Dictionary<int, string> pClasses = new Dictionary<int, string>();
            int i = 0;
            foreach (Data.InputDataModels.Phytoplankton.PhytoplanktonClass phyto in m_model.WQModule.SubModules.Phyto.Classes)
            {
                if (mobility_flag >= 0 && phyto.mobility_flag == mobility_flag)
                {
                    pClasses.Add(i, phyto.Name);
                }
                else if (mobility_flag == -1)
                {
                    pClasses.Add(i, phyto.Name);    
                }
                i++;
            }
            return pClasses;
        }

        private void BindWQUnitOpt(int iOpt = 0)
        {
            // The options depend on the parameter and on which total box is checked. Total
            // phytoplankton takes precedence over total attached.
            Dictionary<WQBioUnitOptions, string> pLayerOpts = new Dictionary<WQBioUnitOptions, string>();

            if (chkTolPhyto.Checked)
            {
                if (iOpt == 0)
                {
                    // Total phytoplankton biomass offers Total and LimitingNutrient; the density
                    // form offers only silicon limitation.
                    pLayerOpts.Add(WQBioUnitOptions.Total, EnumHelper.GetDescription(WQBioUnitOptions.Total));
                    pLayerOpts.Add(WQBioUnitOptions.LimitingNutrient, EnumHelper.GetDescription(WQBioUnitOptions.LimitingNutrient));
                }
                else if (iOpt == 1) //biota SI
                {
                    pLayerOpts.Add(WQBioUnitOptions.SiliconLimitation, EnumHelper.GetDescription(WQBioUnitOptions.SiliconLimitation));
                }
            }
            else if (chkTolAttached.Checked)
            {
                if (iOpt == 0) //biota
                {
                    // Total attached biomass offers only Total; the density form offers silicon,
                    // iron and manganese limitation.
                    pLayerOpts.Add(WQBioUnitOptions.Total, EnumHelper.GetDescription(WQBioUnitOptions.Total));
                } 
                else if (iOpt == 1) //biota SI
                {
                    pLayerOpts.Add(WQBioUnitOptions.SiliconLimitation, EnumHelper.GetDescription(WQBioUnitOptions.SiliconLimitation));
                    pLayerOpts.Add(WQBioUnitOptions.IronLimitation, EnumHelper.GetDescription(WQBioUnitOptions.IronLimitation));
                    pLayerOpts.Add(WQBioUnitOptions.ManganeseLimitation, EnumHelper.GetDescription(WQBioUnitOptions.ManganeseLimitation));
                }
            }
            else
            {
                if(iOpt == 0) //biota
                {
                    pLayerOpts.Add(WQBioUnitOptions.Total, EnumHelper.GetDescription(WQBioUnitOptions.Total));
                    pLayerOpts.Add(WQBioUnitOptions.LimitingNutrient, EnumHelper.GetDescription(WQBioUnitOptions.LimitingNutrient));
                }
                else if (iOpt == 1) //biota SI
                {
                    pLayerOpts.Add(WQBioUnitOptions.IronLimitation, EnumHelper.GetDescription(WQBioUnitOptions.IronLimitation));
                    pLayerOpts.Add(WQBioUnitOptions.SiliconLimitation, EnumHelper.GetDescription(WQBioUnitOptions.SiliconLimitation));
                    pLayerOpts.Add(WQBioUnitOptions.ManganeseLimitation, EnumHelper.GetDescription(WQBioUnitOptions.ManganeseLimitation));
                }
            }

            // Rebinding resets the choice to the first entry. BindWQOpt, run after it by the
            // parameter handler, restores the stored option.
            cbxWQUnitOpt.DataSource = null;
            cbxWQUnitOpt.DataSource = new BindingSource(pLayerOpts, null);
            cbxWQUnitOpt.DisplayMember = "Value";
            cbxWQUnitOpt.ValueMember = "Key";
            cbxWQUnitOpt.SelectedIndex = 0; //default to the first option
        }

        //WQBioGrowthFactorOptions
        private void BindWQBioGrowthFactorOptions(bool actinobacteria_flag = false)
        {
            // Total and minimum light are always offered. Actinobacteria classes add the two light
            // options, and other classes the nutrient, temperature and stimulated growth options.
            Dictionary<WQBioGrowthFactorOptions, string> pLayerOpts = new Dictionary<WQBioGrowthFactorOptions, string>();

            pLayerOpts.Add(WQBioGrowthFactorOptions.Total, EnumHelper.GetDescription(WQBioGrowthFactorOptions.Total));
            pLayerOpts.Add(WQBioGrowthFactorOptions.MinimumLight, EnumHelper.GetDescription(WQBioGrowthFactorOptions.MinimumLight));
            if (actinobacteria_flag)
            {
                pLayerOpts.Add(WQBioGrowthFactorOptions.DailyMinimumLight, EnumHelper.GetDescription(WQBioGrowthFactorOptions.DailyMinimumLight));
                pLayerOpts.Add(WQBioGrowthFactorOptions.LightLimitationFunction, EnumHelper.GetDescription(WQBioGrowthFactorOptions.LightLimitationFunction));
            }
            else
            {
                pLayerOpts.Add(WQBioGrowthFactorOptions.DissolvedNutrient, EnumHelper.GetDescription(WQBioGrowthFactorOptions.DissolvedNutrient));
                pLayerOpts.Add(WQBioGrowthFactorOptions.InorganicNutrient, EnumHelper.GetDescription(WQBioGrowthFactorOptions.InorganicNutrient));
                pLayerOpts.Add(WQBioGrowthFactorOptions.TemperatureFunction, EnumHelper.GetDescription(WQBioGrowthFactorOptions.TemperatureFunction));
                pLayerOpts.Add(WQBioGrowthFactorOptions.StimulatedGrowth, EnumHelper.GetDescription(WQBioGrowthFactorOptions.StimulatedGrowth));
            }
            //add the options that depend on the selected algae class
            if (cbxAlgClass.SelectedIndex >= 0)
            {
                if(cbxAlgClass.SelectedIndex <= m_model.WQModule.SubModules.Phyto?.Classes?.Count)
                {
                    // Reads the class at the combo's position in the model's full list. Mobility
                    // flag 0 adds the macroalgae light option, and silica_active_flag 1 adds
                    // TotalSocPO4.
                    Data.InputDataModels.Phytoplankton.PhytoplanktonClass alg = m_model.WQModule.SubModules.Phyto.Classes[cbxAlgClass.SelectedIndex];
                    if (alg.mobility_flag == 0)
                    {
                        pLayerOpts.Add(WQBioGrowthFactorOptions.MacroalgaeLightLimitationFunction, EnumHelper.GetDescription(WQBioGrowthFactorOptions.MacroalgaeLightLimitationFunction));
                    }
                    if (alg.silica_active_flag == 1)
                    {
                        pLayerOpts.Add(WQBioGrowthFactorOptions.TotalSocPO4, EnumHelper.GetDescription(WQBioGrowthFactorOptions.TotalSocPO4));
                    }
                }
            }

            cbxWQUnitOpt.DataSource = null;
            cbxWQUnitOpt.DataSource = new BindingSource(pLayerOpts, null);
            cbxWQUnitOpt.DisplayMember = "Value";
            cbxWQUnitOpt.ValueMember = "Key";
            // The first entry is selected after each rebuild, so a class change resets the option
            // to Total.
            cbxWQUnitOpt.SelectedIndex = 0; //default to the first option
        }

        // Shows the option panels the parameter needs and sizes the dialog to them.
        private void DisplayViewOption(EVRALIX.Common.Enums.Parameters parId)
        {
            // Looks up the parameter so its name can be shown in the combo while the panels are
            // laid out.
            Parameter par = m_model.GetParameter(parId);
            int gap = 3;
            int moff = 5;   // left margin and spacing between option panels
            // The window's non-client height: a 600-pixel window with a 562-pixel client area
            // gives 38. It is added back at the end.
            int originalHeight = Height - ClientRectangle.Height;   // title bar and borders

            // Reset all height items.
            grpLayer.Visible = false;
            // Every option panel starts hidden; the switch below shows only the ones this
            // parameter needs.
            grpClass.Visible = false;
            groupDiagenesis.Visible = false;
            grpSEDZLJ.Visible = false;
            grpBioOptions.Visible = false;

            // reset;
            cbxParameters.Text = par.Name;
            cbxParameters.Enabled = true;

            // reset left.
            grpLayer.Left = moff;
            // Every panel goes to the same left margin, because they are stacked in one column.
            grpClass.Left = moff;
            grpDO.Left = moff;
            groupDiagenesis.Left = moff;
            grpSEDZLJ.Left = moff;
            grpBioOptions.Left = moff;

            // The depth box sits over the layer spinner; the layer handler shows one or the other.
            txtFixedDepth.Left = nudLayer.Left;
            txtFixedDepth.Top = nudLayer.Top;

            grpDO.Visible = false;
            grpIrrad.Visible = false;
            grpIrrad.Left = moff;
            
            //reset
            grpGroup.Left = moff;
            grpIceOption.Visible = false;
            grpIceOption.Left = moff;

            // The height with no option panels. With the designer sizes it is 16 + 81 + 5 = 102.
            int newHeight = grpGroup.Top + grpGroup.Height + moff;
            // Class panel heights. With the designer sizes, classOffset is 15 + 23 + 5 = 43, which
            // cuts the panel above the toxic options row. classOffsetSed is 46 + 23 + 5 = 74,
            // which keeps that row.
            int classOffset = cbxClass.Top + cbxClass.Height + moff;
            int classOffsetSed = lblToxOpt.Top + cbxClass.Height + moff;

            // Vertical profile and flux comparisons have no layer choice.
            bool isTimeLike = m_calitype != EVRALIX.EFDC.ComparisonType.VP
                && m_calitype != EVRALIX.EFDC.ComparisonType.FX;

            //change height depending on parameter selected
            switch (parId)
            {
                case Parameters.Elevation:
                case Parameters.Depth:
                case Parameters.Velocity:
                case Parameters.Velocity_U:
                case Parameters.Velocity_V:
                case Parameters.Velocity_W:
                case Parameters.Shear_Stress:
                    // Hydrodynamic parameters show only the ice panel, and only when the model has
                    // ice.
                    if (m_model.IsIceOn)
                    {
                        newHeight = GetHeightForm(grpIceOption, grpGroup, moff);
                    }
                    break;
                case Parameters.Salinity:
                case Parameters.Water_Temperature:
                case Parameters.Conductivity:
                case Parameters.Density:
                case Parameters.Dye:
                case Parameters.Tracer_Total:
                case Parameters.Inorganic_Matter:
                case Parameters.OrganicMatter:
                case Parameters.TSED:
                case Parameters.TSED2:
                case Parameters.BLTHK:
                case Parameters.JL_Bottom_Dry_Density:
                case Parameters.Bed_Temperature:
                case Parameters.D50:
                    if (isTimeLike)
                    {
                        // Vertical profile and flux comparisons skip the layer panel, so newHeight
                        // stays at the group panel's bottom.
                        newHeight = GetHeightForm(grpLayer, grpGroup, moff);
                    }
                    BindViewOption(parId);
                    break;
                case Parameters.Tracer:
                    if (isTimeLike)
                    {
                        newHeight = GetHeightForm(grpLayer, grpGroup, moff);
                        newHeight = GetHeightForm(grpClass, grpLayer, moff, classOffset);
                    }
                    else
                    {
                        newHeight = GetHeightForm(grpClass, grpGroup, moff, classOffset);
                    }
                    BindViewOption(parId);
                    break;
                case Parameters.SED:
                case Parameters.SND:
                case Parameters.TSS:
                    if (isTimeLike)
                    {
                        newHeight = GetHeightForm(grpLayer, grpGroup, moff);
                    }
                    // SED gets no class panel, which matches GetClassIdx always returning 0 for
                    // it.
                    if (parId != Parameters.SED)
                    {
                        newHeight = isTimeLike
                            ? GetHeightForm(grpClass, grpLayer, moff, classOffset)
                            : GetHeightForm(grpClass, grpGroup, moff, classOffset);
                    }
                    BindViewOption(parId);
                    break;
                case Parameters.Toxics:
                case Parameters.Bed_Toxics:
                    //enable all options
                    cbxToxOpt.Visible = true;
                    // Toxics use the taller class panel so the phase combo shows under the class
                    // combo.
                    lblToxOpt.Visible = true;

                    if (isTimeLike)
                    {
                        newHeight = GetHeightForm(grpLayer, grpGroup, moff);
                        newHeight = GetHeightForm(grpClass, grpLayer, moff, classOffsetSed);
                    }
                    else
                    {
                        newHeight = GetHeightForm(grpClass, grpGroup, moff, classOffsetSed);
                    }
                    BindViewOption(parId);
                    break;
                case Parameters.Bed_Mass:
                case Parameters.Bed_Frac:
                    //hide option that is not supported
                    cbxToxOpt.Visible = false;
                    // Bed mass and fraction have no phase, so the short class panel hides that
                    // row.
                    lblToxOpt.Visible = false;

                    if (isTimeLike)
                    {
                        newHeight = GetHeightForm(grpLayer, grpGroup, moff);
                        newHeight = GetHeightForm(grpClass, grpLayer, moff, classOffset);
                    }
                    else
                    {
                        newHeight = GetHeightForm(grpClass, grpGroup, moff, classOffset);
                    }
                    BindViewOption(parId);
                    break;
                case Parameters.Light_Extinction:
                    if (isTimeLike)
                    {
                        newHeight = GetHeightForm(grpLayer, grpGroup, moff);
                    }
                    break;
                case Parameters.Irradiance:
                    //Irradiance is one model-wide depth, not a per-station choice
                    newHeight = GetHeightForm(grpIrrad, grpGroup, moff);
                    // Shows the model's current depth; GetParam writes a positive edit back to the
                    // model.
                    txtIrradianceDepth.Text = m_model.IrradianceDepth.ToString();
                    break;
                case Parameters p when (p >= Parameters.ROC && p <= Parameters.Secchi_Depth)
                    || p == Parameters.Chlorophyll || p == Parameters.Total_Chlorophyll:
                    if (isTimeLike)
                    {
                        newHeight = GetHeightForm(grpLayer, grpGroup, moff);
                        // Oxygen stacks the DO panel under the layer panel. Without layers it goes
                        // straight under the group panel.
                        if (parId == Parameters.Oxygen)
                        {
                            newHeight = GetHeightForm(grpDO, grpLayer, moff);
                        }
                    }
                    else if (parId == Parameters.Oxygen)
                    {
                        newHeight = GetHeightForm(grpDO, grpGroup, moff);
                    }

                    BindViewOption(parId);
                    if (parId == Parameters.Oxygen)
                    {
                        BindWQOpt();
                    }
                    break;
                case Parameters.WQ_Zoo:
                    // Zooplankton places the class panel first and the layer panel under it.
                    newHeight = GetHeightForm(grpClass, grpGroup, moff, classOffset);
                    if (isTimeLike)
                    {
                        newHeight = GetHeightForm(grpLayer, grpClass, moff);
                    }
                    BindViewOption(parId);
                    break;
                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                case Parameters.WQ_Bio:
                    // Binding comes before BindWQOpt, so the unit or growth-factor list exists
                    // when the stored option is selected.
                    BindViewOption(parId);
                    BindWQOpt();
                    newHeight = GetHeightForm(grpBioOptions, grpGroup, moff);
                    // Biota density gets no layer panel.
                    if (par.ID != Parameters.WQ_Bio_Density && isTimeLike)
                    {
                        newHeight = GetHeightForm(grpLayer, grpBioOptions, moff);
                    }
                    break;
                case Parameters.SD_SMDFC:
                case Parameters.SD_SMDFN:
                case Parameters.SD_SMDFP:
                case Parameters.SD_SMPOC:
                case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                    lblSedSD.Text = "Sed Class:";
                    // Each diagenesis parameter gets its own list. GetLayerIdx stores the chosen
                    // position in K, so the order of these entries matters.
                    cbxSedSD.Items.Clear();
                    cbxSedSD.Items.Add("Total");
                    cbxSedSD.Items.Add("G-Class 1");
                    cbxSedSD.Items.Add("G-Class 2");
                    cbxSedSD.Items.Add("G-Class 3");
                    groupDiagenesis.Visible = true;
                    cbxSedSD.SelectedIndex = 0;
                    newHeight = GetHeightForm(groupDiagenesis, grpGroup, moff, 0);
                    break;
                case Parameters.SD_SM_NH4:
                case Parameters.SD_SM_NO3:
                case Parameters.SD_SM_PO4:
                case Parameters.SD_SM_H2S:
                    lblSedSD.Text = "Layer:";
                    cbxSedSD.Items.Clear();
                    cbxSedSD.Items.Add("Avg.");
                    cbxSedSD.Items.Add("Layer 1");
                    cbxSedSD.Items.Add("Layer 2");
                    groupDiagenesis.Visible = true;
                    cbxSedSD.SelectedIndex = 0;
                    newHeight = GetHeightForm(groupDiagenesis, grpGroup, moff, 0);
                    break;
                case Parameters.SD_SM_SI:
                    lblSedSD.Text = "Layer:";
                    cbxSedSD.Items.Clear();
                    cbxSedSD.Items.Add("P Bio Si");
                    cbxSedSD.Items.Add("Layer 1");
                    cbxSedSD.Items.Add("Layer 2");
                    groupDiagenesis.Visible = true;
                    cbxSedSD.SelectedIndex = 0;
                    newHeight = GetHeightForm(groupDiagenesis, grpGroup, moff, 0);
                    break;
                case Parameters.SD_SM_SOD:
                    lblSedSD.Text = "Oxygen Option:";
                    cbxSedSD.Items.Clear();
                    cbxSedSD.Items.Add("Total");
                    cbxSedSD.Items.Add("C Only");
                    cbxSedSD.Items.Add("N Only");
                    groupDiagenesis.Visible = true;
                    cbxSedSD.SelectedIndex = 0;
                    newHeight = GetHeightForm(groupDiagenesis, grpGroup, moff, 0);
                    break;
            }

            // The parameter frame ends one margin below the last panel; the frame's Top then
            // converts the height to form coordinates.
            grpParams.Height = newHeight + moff;
            newHeight = newHeight + grpParams.Top;

            // keep the dialog below the filter hint, or the multiplier for flux comparisons
            Control lowest = m_calitype != EVRALIX.EFDC.ComparisonType.FX ? lblFilterHint : txtMult;
            // The window is kept tall enough for the controls left of the frame. With the designer
            // layout the filter hint ends at 221, so the height is at least 226.
            if (newHeight <= lowest.Bottom + moff)
            {
                newHeight = lowest.Bottom + moff;
            }

            if (newHeight < 130)
            {
                // The floor applies only when every control above ends higher than this.
                newHeight = 130; // set minimum height
            }

            // original height plus new options
            newHeight = newHeight + panel2.Height;

            // add bottom panel height
            newHeight = newHeight + panel1.Height;

            // Adds both bottom panels, the non-client height and fixed margins of 3 × 5 + 2 × 3 =
            // 21 pixels.
            Height = originalHeight + newHeight + moff * 3 + gap * 2;
        }

        private void rdConcentration_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by all three DO radio buttons, so the cutoff shows only while anoxic volume
            // is chosen.
            DoControls();
        }

        private void DoControls()
        {
            // Only the anoxic-volume option uses the cutoff.
            lblDOCutoff.Visible = rdAnoxicVolume.Checked;
            txtDOCutoff.Visible = rdAnoxicVolume.Checked;
        }

        // Correlation, vertical profile and cruise plots do not smooth their series.
        private bool UsesFilter =>
            m_calitype != EVRALIX.EFDC.ComparisonType.CP
            && m_calitype != EVRALIX.EFDC.ComparisonType.VP
            && m_calitype != EVRALIX.EFDC.ComparisonType.CR;

        // Vertical profile and cruise plots draw each station on its own plot.
        private bool UsesGroup =>
            m_calitype != EVRALIX.EFDC.ComparisonType.VP
            && m_calitype != EVRALIX.EFDC.ComparisonType.CR;

        /// <summary>
        /// Opens the explanatory texts, for example "Vertical profile plots do not use the filter".
        /// </summary>
        private string PlotKind => m_calitype switch
        {
            EVRALIX.EFDC.ComparisonType.CP => "Correlation",
            EVRALIX.EFDC.ComparisonType.VP => "Vertical profile",
            EVRALIX.EFDC.ComparisonType.CR => "Cruise profile",
            _ => "These",
        };

        // Smallest time the filter can sensibly be given: one model output interval.
        private double OutputIntervalHours => (m_model?.JsonInputData.Linkages.Explorer.Interval ?? 0) / 60.0;
        #region Filter and Observed-or-Model Controls

        // Negative ravg is the low-pass filter, positive the moving average; the filter
        // type list spells that out instead of leaving it to the sign.
        private void SetFilterValue(float ravg)
        {
            // The sign picks the filter type: 6 selects Moving average and -15 selects Low-pass.
            cbxFilterType.SelectedIndex = ravg > 0 ? FilterMovingAverage
                : ravg < 0 ? FilterLowPass
                : FilterNone;
            // The box shows the magnitude only. -15 shows "15", and 0 leaves the box empty.
            txbFilter.Text = ravg == 0 ? "" : Math.Abs(ravg).ToString();
        }

        private float GetFilterValue()
        {
            // An empty or unparseable box saves no filter, whatever type is selected.
            if (!float.TryParse(txbFilter.Text, out float value))
            {
                return 0;
            }

            // The typed sign is dropped; the filter type sets it. Low-pass with "-15" typed saves
            // -15, and None saves 0 even with a number typed.
            value = Math.Abs(value);

            return cbxFilterType.SelectedIndex switch
            {
                FilterMovingAverage => value,
                FilterLowPass => -value,
                _ => 0,
            };
        }

        // The filter and group boxes say why they are off instead of just greying out.
        private void SetFilterAndGroupHelp()
        {
            // Controls are disabled, not hidden, and the help text below explains why.
            cbxFilterType.Enabled = UsesFilter;
            txtGroup.Enabled = UsesGroup;

            string why = PlotKind + " plots do not use the filter";

            if (UsesFilter)
            {
                why = "How the model and observed series are smoothed before plotting:\r\n" +
                      "Moving average: averages over a window of the given number of hours\r\n" +
                      "Low-pass (FFT): removes periods shorter than about twice the given number of hours\r\n" +
                      "(for example, 15 removes the tides)";
                // Time-series and HF comparisons add a note naming what the filter does not reach.
                if (m_calitype == EVRALIX.EFDC.ComparisonType.TS)
                {
                    why += "\r\n\r\nCorrelation plots and the Min-Avg-Max layer option are not filtered.";
                }
                else if (m_calitype == EVRALIX.EFDC.ComparisonType.HF)
                {
                    why += "\r\n\r\nThe Min-Avg-Max layer option is not filtered.";
                }
            }
            toolTip1.SetToolTip(label9, why);
            toolTip1.SetToolTip(cbxFilterType, why);

            string whyGroup = UsesGroup
                ? "Stations with the same group number are drawn together on one plot"
                : PlotKind + " plots draw each station on its own plot, so the group is not used";
            // The label and box share one tip, so hovering either explains the group number.
            toolTip1.SetToolTip(label8, whyGroup);
            toolTip1.SetToolTip(txtGroup, whyGroup);
        }

        // Updated as the filter type changes, so the field explains what the value does
        // and flags one too short for the output interval to act on.
        private void UpdateFilterHint()
        {
            int type = cbxFilterType.SelectedIndex;
            bool active = type == FilterMovingAverage || type == FilterLowPass;
            // The hours box is editable only when this comparison type filters and a filter type
            // is chosen.
            txbFilter.Enabled = UsesFilter && active;
            lblFilterHint.ForeColor = SystemColors.GrayText;
            lblFilterHint.Text = "";

            if (!UsesFilter)
            {
                // Comparisons that do not filter also say whether the group is unused.
                lblFilterHint.Text = PlotKind + " plots do not use the filter"
                    + (UsesGroup ? "" : " or group");
                return;
            }
            if (!active)
            {
                return;
            }

            toolTip1.SetToolTip(txbFilter, type == FilterMovingAverage
                ? $"Moving-average window, in hours. It must be at least the model output interval ({OutputIntervalHours:0.##} hr)."
                : "Low-pass setting, in hours. Periods shorter than about twice this are removed.");

            // A blank, unparseable or zero entry would save no filter, so it is flagged in red.
            if (!float.TryParse(txbFilter.Text, out float hours) || hours == 0)
            {
                lblFilterHint.Text = "Enter the number of hours; no filter is saved without one";
                lblFilterHint.ForeColor = Color.Firebrick;
                return;
            }
            if (hours < 0)
            {
                // A negative entry is saved as its magnitude with the type's sign, so the hint
                // explains that.
                lblFilterHint.Text = "The sign is ignored; the filter type sets the method";
                lblFilterHint.ForeColor = Color.Firebrick;
                return;
            }

            if (type == FilterLowPass)
            {
                // A low-pass value of 15 reads "Removes periods shorter than about 30 hr".
                lblFilterHint.Text = $"Removes periods shorter than about {2 * hours:0.##} hr";
                return;
            }
            // A moving average shorter than one output interval is flagged. With a 1-hour
            // interval, 0.5 triggers the warning.
            if (hours < OutputIntervalHours)
            {
                lblFilterHint.Text = $"Shorter than the {OutputIntervalHours:0.##}-hr output interval; the plot would be empty";
                lblFilterHint.ForeColor = Color.Firebrick;
                return;
            }

            lblFilterHint.Text = $"Averages over a {hours:0.##}-hr window";
        }

        private void cbxFilterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both the type and the hours feed the hint, so both handlers refresh it.
            UpdateFilterHint();
        }

        private void txbFilter_TextChanged(object sender, EventArgs e)
        {
            UpdateFilterHint();
        }

        #endregion

        /// <summary>
        /// Wired in the designer but does nothing; class changes are read only on OK.
        /// </summary>
        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void btnBrowseFLine_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts in the working folder, and unlike the data file browser it does not
                // update it.
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Import Flux Line";
                dlg.Filter = "P2D Files (*.p2d)|*.p2d";
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                DialogResult result = dlg.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    if (File.Exists(dlg.FileName))
                    {
                        txtFluxLine.Text = dlg.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box here, while the data file browser only logs
                // them.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void chkTolAttached_CheckedChanged(object sender, EventArgs e)
        {
            // Total attached makes the single class irrelevant. The unit list is rebuilt because
            // its entries depend on the checkbox.
            cbxAlgClass.Enabled = !chkTolAttached.Checked;
            int iOpt = m_par.ID == Parameters.WQ_Bio ? 0 : 1;
            BindWQUnitOpt(iOpt);
        }

        private void chkTolPhyto_CheckedChanged(object sender, EventArgs e)
        {
            // Same as the attached checkbox, for total phytoplankton.
            cbxAlgClass.Enabled = !chkTolPhyto.Checked;
            int iOpt = m_par.ID == Parameters.WQ_Bio ? 0 : 1;
            BindWQUnitOpt(iOpt);
        }

        private bool GetActinobacteriaFlag()
        {
            int i = cbxAlgClass.SelectedIndex;
            // The combo's position is read as a position in the model's phytoplankton list.
            // Out-of-range positions return false.
            if (i >= 0 && i < m_model.WQModule.SubModules.Phyto.Classes?.Count)
            {
                Data.InputDataModels.Phytoplankton.PhytoplanktonClass cls = m_model.WQModule.SubModules.Phyto.Classes[i];
                return cls != null && cls.actinobacteria_flag != 0;
            }
            return false;
        }

        // The growth-factor options depend on whether the selected class is actinobacteria.
        private void cbxAlgClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only growth factor options depend on the class, so other parameters skip the
            // rebuild.
            if (m_par.ID == Parameters.WQ_Growth_Factor)
            {
                if (cbxAlgClass.SelectedIndex >= 0 && cbxAlgClass.SelectedIndex <= m_model.WQModule.SubModules.Phyto?.Classes?.Count)
                {
                    bool iActi = GetActinobacteriaFlag();
                    BindWQBioGrowthFactorOptions(iActi);
                }
            }
        }
    }
}
