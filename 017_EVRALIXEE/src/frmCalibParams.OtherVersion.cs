/*
 * Edits one calibration station in place. The two-argument constructor stores the model, the
 * station and the comparison type, then calls SetControls to copy the station into the fields and
 * select its group and parameter. Selecting a group rebuilds the parameter list. Selecting a
 * parameter runs DisplayViewOption, SetClassIdx and BindWQOpt, which rebind the class, layer and
 * unit lists, stack the visible option group boxes and resize the form. When OK is pressed,
 * GetParam reads every control back into m_station, encoding the layer choice as K (with Z for
 * depth, elevation or boundary index), the class as ClsID and the unit or DO choice as SubOpt.
 * Most methods dereference m_model and m_station, so they depend on the two-argument constructor
 * having run.
 */
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;

namespace EVRALIX.EE
{
    public partial class frmCalibParams : frmBase

    {
        #region Properties
        /// <summary>
        /// The station being edited. GetParam, GetWQOpt and btnGetIJ_Click assign straight into
        /// this object rather than into a copy held by the form.
        /// </summary>
        private EVRALIX.EFDC.Station m_station;
        private EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// The parameter currently chosen. The constructor takes it from the station,
        /// cbxParameters_SelectedIndexChanged replaces it, and GetParam writes it back as both
        /// Parameter and VarID.
        /// </summary>
        private EVRALIX.EFDC.Parameter.Parameter m_par = null;

        /// <summary>
        /// Picks the layout. EFDC_Time_Variable_Flux shows the flux-line and multiplier fields,
        /// drops the Output group and asks for forcing parameters. Flux and EFDC_Vertical_Profile
        /// both hide the layer group in DisplayViewOption.
        /// </summary>
        EVRALIX.EFDC.ComparisonType m_calitype = EVRALIX.EFDC.ComparisonType.EFDC_Time_Variable;
        /// <summary>
        /// Exposes the same object that m_station holds, so a caller reads the edited values here
        /// after OK.
        /// </summary>
        public EVRALIX.EFDC.Station station { get { return m_station; } set { m_station = value; } }


        #endregion

        /// <summary>
        /// While true, cbxParameters_SelectedIndexChanged returns at once and leaves the option
        /// groups as they are.
        /// </summary>
        private bool bloading = false;
        #region Initialization

        public frmCalibParams()
        {
            InitializeComponent();
            // Uses the icon associated with the running executable, so the dialog matches the
            // application icon.
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// The fields must be set before SetControls, because SetControls and the selection
        /// handlers it triggers read m_station, m_model and m_calitype. When the station has no
        /// parameter, m_par starts as null and SetControls chooses a default.
        /// </summary>
        public frmCalibParams(EVRALIX.EFDC.Model model, EVRALIX.EFDC.Station station, EVRALIX.EFDC.ComparisonType CaliType)
            : this()
        {
            m_station = station;
            m_model = model;
            m_calitype = CaliType;
            m_par = m_station.Parameter;
            SetControls();
        }

        #endregion

        /// <summary>
        /// Returns the ice checkbox state only when the model has ice on and the parameter is water
        /// level or initial water level. In every other case it returns false, so GetParam clears
        /// UseIce for all other parameters.
        /// </summary>
        private bool InclueIceInWS()
        {
            bool bOK = false;
            if (m_model.IsIceOn)
            {
                if (m_par.ID == EVRALIX.EFDC.Parameters.WATERLEVEL || m_par.ID == EVRALIX.EFDC.Parameters.INITWATERLEVEL)
                {
                    bOK = chkIncludeIce.Checked;
                }
            }
            return bOK;
        }

        /// <summary>
        /// Loads the ice checkbox from station.UseIce under the same two conditions as the getter.
        /// When they don't hold, the checkbox keeps whatever state it had.
        /// </summary>
        private void InclueIceInWS(EVRALIX.EFDC.Station station)
        {
            if (m_model.IsIceOn)
            {
                if (m_par.ID == EVRALIX.EFDC.Parameters.WATERLEVEL || m_par.ID == EVRALIX.EFDC.Parameters.INITWATERLEVEL)
                {
                    chkIncludeIce.Checked = station.UseIce;
                }
            }
        }

        /// <summary>
        /// Returns early without a model. GetSelectedGroup later casts each item to
        /// KeyValuePair&lt;Group, string&gt;, so the source must yield such pairs; the list shows
        /// Value and stores Key.
        /// </summary>
        private void BindGroups()
        {
            if (m_model == null)
            { return; }


            var displaygroups = m_model.Parameters.QuantityGroupsTS(true);
            // Flux comparisons cannot use Output-group quantities, so that group is taken out
            // before binding. SetControls also skips selecting an Output parameter in this mode.
            if (m_calitype == EVRALIX.EFDC.ComparisonType.EFDC_Time_Variable_Flux)
            {
                displaygroups.Remove(EVRALIX.EFDC.Group.Output);
            }
            cbxGroups.DataSource = new System.Windows.Forms.BindingSource(displaygroups, null);
            cbxGroups.DisplayMember = "Value";
            cbxGroups.ValueMember = "Key";
        }

        /// <summary>
        /// Clears the list, then adds the flow and withdrawal-return group names; the stored Z
        /// index counts flow groups first.
        /// </summary>
        private void BindBCGroups()
        {
            // The list is cleared first because both SedLayerIdxWC and the Boundary_Group branch
            // of the layer handler call this each time. Example: two flow groups and three
            // withdrawal-return groups give indices 0–1 and 2–4, so a stored Z of 3 selects the
            // second withdrawal-return group.
            cbxBCGroups.Items.Clear();
            foreach (var bc in m_model.BcGroupFlow)
            {
                cbxBCGroups.Items.Add(bc.Name);
            }

            foreach (var bc in m_model.BcGroupWR)
            {
                cbxBCGroups.Items.Add(bc.Name);
            }
        }
        /// <summary>
        /// Does nothing; all setup happens in the constructor through SetControls, before the form
        /// loads.
        /// </summary>
        private void frm_Calibration_Params_Load(object sender, EventArgs e)
        {

        }

        private void BindWQOpt()
        {
            // Reads the parameter from the combo rather than m_par, though the two agree once
            // cbxParameters_SelectedIndexChanged has run.
            EVRALIX.EFDC.Parameter.Parameter par = (EVRALIX.EFDC.Parameter.Parameter)cbxParameters.SelectedItem;
            if (par != null && par.ID == EVRALIX.EFDC.Parameters.DO)
            {
                // The DO sub-option in SubOpt picks one of the three radio buttons. A value
                // matching none of them leaves the radios unchanged.
                if (m_station.SubOpt == (int)EVRALIX.EFDC.DOOption.Concentration)
                {
                    rdConcentration.Checked = true;
                }
                else if (m_station.SubOpt == (int)EVRALIX.EFDC.DOOption.Saturation)
                {
                    rdStaturation.Checked = true;
                }
                else if (m_station.SubOpt == (int)EVRALIX.EFDC.DOOption.AnoxicVolume)
                {
                    rdAnoxicVolume.Checked = true;
                    // The cutoff is restored only for anoxic volume. Checking that radio also runs
                    // DoControls, which makes the cutoff box visible.
                    txtDOCutoff.Text = m_station.DOCutoff.ToString();
                }
            }
            else if (par.ID == EVRALIX.EFDC.Parameters.DOC || par.ID == EVRALIX.EFDC.Parameters.POC)
            {
                // SubOpt is cast to the enum before it is assigned, because SelectedValue is
                // compared with the dictionary keys bound by BindWQUnitOpt, and a boxed int never
                // equals a boxed enum key.
                cbxWQUnitOpt.SelectedValue = (EVRALIX.EFDC.WQBioUnitOptions)m_station.SubOpt;
            }
            else if (par.ID == EVRALIX.EFDC.Parameters.PFOC)
            {
                // PFOC stores a growth-factor option in the same SubOpt field; BindViewOption has
                // already bound cbxWQUnitOpt with WQBioGrowthFactorOptions keys for this
                // parameter.
                cbxWQUnitOpt.SelectedValue = (EVRALIX.EFDC.WQBioGrowthFactorOptions)m_station.SubOpt;
            }
        }

        /// <summary>
        /// GetParam passes m_station.SubOpt and m_station.DOCutoff as the out arguments, so the
        /// zeros assigned here overwrite the earlier tox-option value. Water-quality parameters
        /// other than DO, DOC, POC and PFOC therefore always end with SubOpt 0 and cutoff 0.
        /// </summary>
        private void GetWQOpt(out int wqOpt, out float DoCutOff)
        {
            wqOpt = 0;
            DoCutOff = 0;
            EVRALIX.EFDC.Parameter.Parameter par = (EVRALIX.EFDC.Parameter.Parameter)cbxParameters.SelectedItem;
            if (par.ID == EVRALIX.EFDC.Parameters.DO)
            {
                // The checked radio decides the DO option. If none were checked, wqOpt would stay
                // 0.
                if (rdConcentration.Checked == true)
                {
                    wqOpt = (int)EVRALIX.EFDC.DOOption.Concentration;
                    m_station.SubOpt = wqOpt;
                }
                else if (rdStaturation.Checked == true)
                {
                    wqOpt = (int)EVRALIX.EFDC.DOOption.Saturation;
                    m_station.SubOpt = wqOpt;
                }
                else if (rdAnoxicVolume.Checked == true)
                {
                    wqOpt = (int)EVRALIX.EFDC.DOOption.AnoxicVolume;
                    m_station.SubOpt = wqOpt;
                    // TryParse leaves 0 on text it cannot read, so "abc" stores a cutoff of 0.
                    float.TryParse(txtDOCutoff.Text, out DoCutOff);
                }
            }
            // This branch tests m_par, while the DO branch tests the combo's selected item. DOC
            // and POC read a unit option; PFOC reads a growth-factor option.
            if (m_par.ID == EVRALIX.EFDC.Parameters.DOC || m_par.ID == EVRALIX.EFDC.Parameters.POC)
            {
                wqOpt = (int)this.GetSelectedUnitOption();
            }
            else if (m_par.ID == EVRALIX.EFDC.Parameters.PFOC)
            {
                wqOpt = (int)this.GetSelectedBioOption();
            }
        }

        /// <summary>
        /// Restores only the DO radio buttons from SubOpt; SetControls calls it after selecting the
        /// station's parameter. It returns without change when nothing is selected.
        /// </summary>
        private void SetWQOpt()
        {
            EVRALIX.EFDC.Parameter.Parameter par = (EVRALIX.EFDC.Parameter.Parameter)cbxParameters.SelectedItem;
            if (par == null)
            {
                return;
            }
            if (par.ID == EVRALIX.EFDC.Parameters.DO)
            {
                if (m_station.SubOpt == (int)EVRALIX.EFDC.DOOption.Concentration)
                {
                    rdConcentration.Checked = true;
                }
                else if (m_station.SubOpt == (int)EVRALIX.EFDC.DOOption.Saturation)
                {
                    rdStaturation.Checked = true;
                }
                else if (m_station.SubOpt == (int)EVRALIX.EFDC.DOOption.AnoxicVolume)
                {
                    rdAnoxicVolume.Checked = true;
                    txtDOCutoff.Text = m_station.DOCutoff.ToString();
                }
            }
        }

        private EVRALIX.EFDC.WQBioUnitOptions GetSelectedUnitOption()
        {
            try
            {
                // A hidden combo or an empty selection counts as Total, so parameters that hide
                // the unit combo still get a defined value.
                if (this.cbxWQUnitOpt.Visible == false || cbxWQUnitOpt.SelectedItem == null) { return EVRALIX.EFDC.WQBioUnitOptions.Total; }
                // The cast throws when the combo holds growth-factor pairs, as it does for PFOC;
                // the catch then returns Total.
                KeyValuePair<EVRALIX.EFDC.WQBioUnitOptions, string> kvp = (KeyValuePair<EVRALIX.EFDC.WQBioUnitOptions, string>)cbxWQUnitOpt.SelectedItem;
                return kvp.Key;
            }
            catch
            {
                return EVRALIX.EFDC.WQBioUnitOptions.Total;
            }
        }
        private EVRALIX.EFDC.WQBioGrowthFactorOptions GetSelectedBioOption()
        {
            try
            {
                // Mirrors GetSelectedUnitOption. PhHlim1 is the default and also the first entry
                // BindWQBioGrowthFactorOptions adds, so a hidden or empty combo gives the same
                // result as the initial selection.
                if (this.cbxWQUnitOpt.Visible == false || cbxWQUnitOpt.SelectedItem == null) { return EVRALIX.EFDC.WQBioGrowthFactorOptions.PhHlim1; }
                KeyValuePair<EVRALIX.EFDC.WQBioGrowthFactorOptions, string> kvp = (KeyValuePair<EVRALIX.EFDC.WQBioGrowthFactorOptions, string>)cbxWQUnitOpt.SelectedItem;
                return kvp.Key;
            }
            catch
            {
                return EVRALIX.EFDC.WQBioGrowthFactorOptions.PhHlim1;
            }
        }

        /// <summary>
        /// Encodes the class controls as ClsID. 0 means total or all, n ≥ 1 means the nth item of
        /// the relevant combo (SelectedIndex + 1), and -1 means attached for DOC/POC. SetClassIdx
        /// decodes the same values. A combo with no selection has SelectedIndex -1 and so also
        /// yields 0.
        /// </summary>
        private int GetClassIdx()
        {
            int ClassIdx = 0;
            EVRALIX.EFDC.Parameter.Parameter par;
            par = (EVRALIX.EFDC.Parameter.Parameter)cbxParameters.SelectedItem;
            if (par == null) { return 0; }
            switch (par.ID)
            {
                case EFDC.Parameters.CONTAM1:
                    ClassIdx = 0;
                    break;
                case EFDC.Parameters.CONTAM2:
                case EFDC.Parameters.CONTAM4:
                case EFDC.Parameters.TOXICS3:
                case EFDC.Parameters.TOXICS1:
                case EFDC.Parameters.TOXICS2:
                case EFDC.Parameters.TOXICS4:
                case EFDC.Parameters.TOX_TOTSED:
                case EFDC.Parameters.TOXICS_BED:
                case EFDC.Parameters.ZOOP:
                    // Example: Total unchecked and the third class selected (index 2) gives 3;
                    // Total checked gives 0 whatever the combo shows.
                    ClassIdx = chkTotalClasses.Checked ? 0 : cbxClass.SelectedIndex + 1;
                    break;
                case EFDC.Parameters.PFOC:
                case EFDC.Parameters.ALG1:
                case EFDC.Parameters.ALG2:
                    // PFOC and the algae parameters take the class from the algae combo and ignore
                    // any Total checkbox.
                    ClassIdx = cbxAlgClass.SelectedIndex + 1;
                    break;
                case EFDC.Parameters.POC:
                case EFDC.Parameters.DOC:
                    {
                        // Only attached checked gives -1, and only phytoplankton checked gives 0.
                        // Both checked or both clear fall to the else branch and use the algae
                        // combo.
                        if (chkTolPhyto.Checked == false && chkTolAttached.Checked == true)
                        {
                            ClassIdx = -1;//Attached.
                        }
                        else if (chkTolPhyto.Checked == true && chkTolAttached.Checked == false)
                        {
                            ClassIdx = 0;//All Resuspended
                        }
                        else
                        {
                            ClassIdx = cbxAlgClass.SelectedIndex + 1;//Algae Classes
                        }
                    }
                    break;
                case EFDC.Parameters.DYE:
                    // DYE ignores chkTotalClasses, which SetClassIdx hides for DYE, so a dye
                    // station always stores a specific class.
                    ClassIdx = cbxClass.SelectedIndex + 1;
                    break;
                case EFDC.Parameters.PO4T2TM1:
                case EFDC.Parameters.NH4T2TM1:
                case EFDC.Parameters.NO3T2TM1:
                case EFDC.Parameters.COD:
                    //OMWC and Inorganic Classes
                    ClassIdx = cbxClass.SelectedIndex + 1;
                    break;
                // Parameters without classes keep ClsID 0.
                default:
                    break;
            }




            return ClassIdx;
        }

        /// <summary>
        /// GetLayerIdx runs first because it sets K and may set Z. In flux mode Z is then
        /// overwritten by the multiplier. Example: fixed depth 3.5 and multiplier "2" store Z = 2.
        /// </summary>
        private void GetParam()
        {
            GetLayerIdx();
            m_station.ClsID = GetClassIdx();
            // Only TOXICS_BED and TOXICS3 keep the tox option index here. The water-quality step
            // below can replace the value for water-quality parameters.
            m_station.SubOpt = (m_par.ID == EFDC.Parameters.TOXICS_BED || m_par.ID == EFDC.Parameters.TOXICS3) ? cbxToxOpt.SelectedIndex : 0;
            if (m_par.Group == EVRALIX.EFDC.Group.WaterQuality)
            {
                // The out arguments write straight into the station's fields, so GetWQOpt's result
                // replaces the value set on the previous line.
                GetWQOpt(out m_station.SubOpt, out m_station.DOCutoff);
            }

            m_station.Name = txbID.Text;
            // Utilities.ParseDbl receives the station's current coordinate as its second argument
            // along with the edited text.
            m_station.X = Utilities.ParseDbl(txbX.Text.ToString(), m_station.X);
            m_station.Y = Utilities.ParseDbl(txbY.Text.ToString(), m_station.Y);
            if (m_calitype == EVRALIX.EFDC.ComparisonType.EFDC_Time_Variable_Flux)
            {
                m_station.Z = Utilities.ParseDbl(txtMult.Text, m_station.Z);
            }
            m_station.Parameter = m_par;
            // VarID is copied from the parameter just stored, so the two fields always agree after
            // OK.
            m_station.VarID = m_station.Parameter.ID;
            m_station.FileData = txbPathName.Text;
            m_station.IsUsed = chkUse.Checked;
            m_station.FXLine = txtFluxLine.Text;
            // The checkbox state is kept only for water-level parameters with ice on; otherwise
            // UseIce becomes false.
            m_station.UseIce = InclueIceInWS();
            float fltr = 0;
            // An empty or unreadable filter box stores Ravg 0, because TryParse outputs 0 on
            // failure.
            float.TryParse(txbFilter.Text, out fltr);
            m_station.Ravg = fltr;
            int Group = 0;
            // The same rule holds for the group box: text that isn't an integer stores GrpID 0.
            int.TryParse(txtGroup.Text, out Group);
            m_station.GrpID = Group;



        }


        /// <summary>
        /// Maps a layer-option index to a K code. 0 uses nudLayer, 1 gives surface 0, 2 gives
        /// bottom -6, 3 gives depth -2, 4 gives elevation -3 and 5 gives boundary -4. Example:
        /// index 3 with "2.5" stores Z = 2.5 and K = -2. Any other index leaves K at 0.
        /// </summary>
        private void GetLayerOpts(int Layer)
        {
            double fldepth = 0;
            int layeropts = 0;
            switch (Layer)
            {
                // Specified Layer
                case 0:
                    layeropts = (int)nudLayer.Value;
                    break;

                // Surface Layer
                case 1:
                    layeropts = 0;
                    break;

                //Bottom Layer
                case 2:
                    layeropts = -6;
                    break;

                //Specified Depth
                case 3:
                    // Depth and elevation share the same text box; unreadable text stores Z = 0.
                    double.TryParse(txtFixedDepth.Text, out fldepth);
                    m_station.Z = fldepth;
                    layeropts = -2;
                    break;

                //Specified Elevation
                case 4:
                    double.TryParse(txtFixedDepth.Text, out fldepth);
                    m_station.Z = fldepth;
                    layeropts = -3;
                    break;

                case 5:
                    layeropts = -4;
                    break;
            }
            m_station.K = layeropts;

        }

        /// <summary>
        /// Returns TotalSediment when the combo is hidden, nothing is selected, or the combo holds
        /// water-column pairs, which make the cast throw.
        /// </summary>
        private EVRALIX.EFDC.BedOption GetSelectedSEDOption()
        {
            try
            {
                if (this.cbxLayerOpt.Visible == false || cbxLayerOpt.SelectedItem == null)
                {
                    return EVRALIX.EFDC.BedOption.TotalSediment;
                }

                KeyValuePair<EVRALIX.EFDC.BedOption, string> kvp = (KeyValuePair<EVRALIX.EFDC.BedOption, string>)cbxLayerOpt.SelectedItem;
                return kvp.Key;
            }
            catch (Exception)
            {
                return EVRALIX.EFDC.BedOption.TotalSediment;
            }
        }

        /// <summary>
        /// Works out K (and sometimes Z) from the selected group and layer option. -999 is only the
        /// starting value; every branch below replaces it.
        /// </summary>
        private void GetLayerIdx()
        {
            int layeropts;
            float fldepth = 0;

            layeropts = -999;
            // Sets the branch below by group: Bed, then SedimentFlux or Diagenesis, then
            // everything else as water column.
            EVRALIX.EFDC.Group grp = this.GetSelectedGroup();
            EVRALIX.EFDC.Parameter.Parameter par = (EVRALIX.EFDC.Parameter.Parameter)cbxParameters.SelectedItem;


            //Sediment, Bed, DPMC and Diagenesis Groups
            if (grp == EVRALIX.EFDC.Group.Bed)
            {
                //Sediment Params
                EVRALIX.EFDC.BedOption option = GetSelectedSEDOption();
                // UserLayer takes the spinner value; any other bed option stores its own enum
                // value as K.
                layeropts = (int)option == (int)EVRALIX.EFDC.BedOption.UserLayer ? (int)nudLayer.Value : (int)option;

            }
            else
            {
                if (grp == EVRALIX.EFDC.Group.SedimentFlux || grp == EVRALIX.EFDC.Group.Diagenesis)
                { //Diagenesis 
                    // These diagenesis and SEDZLJ parameters store the cbxSedSD index in K, where
                    // 0 means the first entry DisplayViewOption added (Total, Avg. or P Bio Si).
                    // Other parameters in these groups store 0.
                    switch (m_par.ID)
                    {
                        case EVRALIX.EFDC.Parameters.SEDZLJ_CSEDTOTAL:
                        case EVRALIX.EFDC.Parameters.SEDZLJ_MDTOTALD:
                        case EVRALIX.EFDC.Parameters.SEDZLJ_MDTOTALO:
                        case EVRALIX.EFDC.Parameters.NH4AVAIL:
                        case EVRALIX.EFDC.Parameters.NH4AFLUX:
                        case EVRALIX.EFDC.Parameters.NO3AFLUX:
                        case EVRALIX.EFDC.Parameters.H2SS:
                        case EVRALIX.EFDC.Parameters.SO4W:
                        case EVRALIX.EFDC.Parameters.SO4S:
                        case EVRALIX.EFDC.Parameters.SEDZLJ_MDTOTALZ:
                        case EVRALIX.EFDC.Parameters.CH41:
                        case EVRALIX.EFDC.Parameters.CH42:
                            layeropts = cbxSedSD.SelectedIndex;
                            break;
                        default:
                            layeropts = 0;
                            break;
                    }
                }
                else
                {
                    EVRALIX.EFDC.WCOption option = GetSelectedWCOption();
                    // For water-column groups, UserLayer takes the spinner value and other options
                    // store their enum value.
                    layeropts = option == EVRALIX.EFDC.WCOption.UserLayer ? (int)nudLayer.Value : (int)option;
                    // BindViewOption binds bed options to this combo for bed and toxic parameters
                    // even outside the Bed group. In that case the bed choice replaces the
                    // water-column result, since GetSelectedWCOption has already fallen back to
                    // Surface.
                    if (cbxLayerOpt.Visible && cbxLayerOpt.SelectedValue is EVRALIX.EFDC.BedOption bedOpt)
                    {
                        layeropts = bedOpt == EVRALIX.EFDC.BedOption.UserLayer ? (int)nudLayer.Value : (int)bedOpt;
                    }
                    //load fixed layer depth from fields..
                    float.TryParse(txtFixedDepth.Text, out fldepth);
                    // Z changes only for fixed depth or elevation. With bed options bound, option
                    // is Surface, so the depth box is ignored.
                    if (option == EVRALIX.EFDC.WCOption.Fixed_Depth || option == EVRALIX.EFDC.WCOption.Fixed_Elevation)
                    {
                        m_station.Z = fldepth;
                    }
                    else
                    {
                        // A boundary choice keeps Z, because Z holds the boundary list index set
                        // below.
                        if (layeropts != (int)EVRALIX.EFDC.WCOption.Boundary_Group)
                        {
                            // For a parameter with at most one layer, Z is reset to 0 so that an
                            // old depth does not remain on a 2D quantity.
                            if (m_station.Parameter != null && m_station.Parameter.Layers <= 1)
                            { //if parameter is 2D, set depth to zero
                                m_station.Z = 0;
                            }
                        }
                    }
                }
            }

            m_station.K = layeropts;

            // -4 is the boundary code that SetLayerOpts and ConvertLayerOpts also use. Z takes the
            // index into cbxBCGroups and Info its name; with no boundary selected, Z becomes -1
            // and Info empty.
            if (layeropts == -4)
            {

                m_station.Info = cbxBCGroups.SelectedItem?.ToString() ?? "";
                m_station.Z = cbxBCGroups.SelectedIndex;

            }


        }

        /// <summary>
        /// Returns Surface when the combo is hidden, nothing is selected, or the combo holds bed
        /// pairs, which make the cast throw.
        /// </summary>
        private EVRALIX.EFDC.WCOption GetSelectedWCOption()
        {
            try
            {
                if (this.cbxLayerOpt.Visible == false || cbxLayerOpt.SelectedItem == null)
                {
                    return EVRALIX.EFDC.WCOption.Surface;
                }

                KeyValuePair<EVRALIX.EFDC.WCOption, string> kvp = (KeyValuePair<EVRALIX.EFDC.WCOption, string>)cbxLayerOpt.SelectedItem;
                return kvp.Key;
            }
            catch (Exception)
            {
                return EVRALIX.EFDC.WCOption.Surface;
            }
        }

        /// <summary>
        /// Turns K back into a position in the index-ordered layer list used by GetLayerOpts. The
        /// layer, depth and spinner controls are hidden first, and each case shows only what its
        /// option needs.
        /// </summary>
        private void SetLayerOpts()
        {

            lblLayer.Text = "Layer:";
            lblLayer.Visible = false;
            nudLayer.Visible = false;
            this.txtFixedDepth.Visible = false;

            //Layer = 0 is SURFLAYER, =-2 is OPTFIXED,  = -3 OPTFIXEL =-4 is Boundary
            switch (m_station.K)
            {
                case -1:
                    lblLayer.Visible = true;
                    lblLayer.Text = "Layer:";
                    nudLayer.Visible = true;
                    nudLayer.Value = m_station.K;
                    this.cbxLayerOpt.SelectedIndex = 0;
                    break;

                case 0:
                    //Surface
                    this.cbxLayerOpt.SelectedIndex = 1;
                    break;

                case -6:
                    //Bottom
                    this.cbxLayerOpt.SelectedIndex = 2;
                    break;

                // Depth uses the text box in the spinner's place; DisplayViewOption moves
                // txtFixedDepth onto the spinner's position.
                case -2:
                    //Specified Depth
                    lblLayer.Visible = true;
                    nudLayer.Visible = true;
                    lblLayer.Text = "Depth (m):";
                    this.txtFixedDepth.Visible = true;
                    nudLayer.Visible = false;
                    txtFixedDepth.Text = m_station.Z.ToString();
                    this.cbxLayerOpt.SelectedIndex = 3;
                    break;

                case -3:
                    //Specified Elevation
                    lblLayer.Text = "Elev. (m):";
                    this.txtFixedDepth.Visible = true;
                    nudLayer.Visible = false;
                    this.txtFixedDepth.Text = m_station.Z.ToString();
                    lblLayer.Visible = true;
                    this.cbxLayerOpt.SelectedIndex = 4;
                    break;

                // Boundary selects the sixth entry but doesn't bind or show the boundary list
                // here.
                case -4:
                    //WaterBoundary
                    this.cbxLayerOpt.SelectedIndex = 5;
                    break;

            }

            // A positive K within the grid's layer count selects the specified-layer entry.
            // Example: K = 3 with KC = 5 selects index 0 and shows 3. K = 7 with KC = 5 matches
            // nothing, so the selection stays.
            if (m_station.K > 0 && m_station.K <= m_model.Grid.KC)
            {
                lblLayer.Visible = true;
                nudLayer.Visible = true;
                this.cbxLayerOpt.SelectedIndex = 0;
                nudLayer.Value = (decimal)m_station.K;
            }
        }

        /// <summary>
        /// Does the same job as SetLayerOpts but selects by WCOption value, so it expects the
        /// water-column dictionary bound by BindWCOptions or BindViewOption. Controls are hidden
        /// first, and K decides which option and field to restore.
        /// </summary>
        private void SedLayerIdxWC()
        {

            nudLayer.Visible = false;
            lblLayer.Visible = false;
            this.txtFixedDepth.Visible = false;
            cbxBCGroups.Visible = false;

            if (m_station.K > 0)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Layer:";
                nudLayer.Visible = true;
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.WCOption.UserLayer;
                nudLayer.Value = m_station.K;
            }
            else if (m_station.K == 0)
            {
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.WCOption.Surface;
            }
            else if (m_station.K == -2)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Depth:";
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.WCOption.Fixed_Depth;
                // "F2" shows two decimals, so a depth of 2.456 appears as 2.46.
                this.txtFixedDepth.Text = m_station.Z.ToString("F2");
            }
            else if (m_station.K == -3)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Elevation: ";
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.WCOption.Fixed_Elevation;
                this.txtFixedDepth.Text = m_station.Z.ToString("F2");
            }
            else if (m_station.K == -4)
            {
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.WCOption.Boundary_Group;
                // The list is bound before SelectedIndex is set from Z, because an index needs the
                // items to exist.
                BindBCGroups();
                cbxBCGroups.Visible = true;
                lblLayer.Visible = true;
                lblLayer.Text = "Boundary:";
                // Z is a double, and the cast drops any fraction.
                cbxBCGroups.SelectedIndex = (int)m_station.Z;
            }
            else if (m_station.K == -6)
            {
                //Bottom
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.WCOption.Bottom_Layer;
            }
            // Runs the layer handler directly to recompute visibility from the group and the new
            // selection. The handler hides the controls again and shows only those for that
            // option, so its outcome decides the final visibility.
            cbxLayerOpt_SelectedIndexChanged(null, null);
            return;
        }

        /// <summary>
        /// Restores a bed selection from K by BedOption value. A positive K is a user layer;
        /// otherwise K is matched against the bed enum values in this order. TotalSediment is
        /// tested before 0, so if its value were 0 it would take priority over Active_Sublayer.
        /// </summary>
        private void SedLayerIdxBed()
        {
            nudLayer.Visible = false;
            lblLayer.Visible = false;
            this.txtFixedDepth.Visible = false;

            if (m_station.K > 0)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Layer:";
                nudLayer.Visible = true;
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.BedOption.UserLayer;
                nudLayer.Value = m_station.K;
            }
            else if (m_station.K == (int)EVRALIX.EFDC.BedOption.TotalSediment)
            {
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.BedOption.TotalSediment;
            }
            else if (m_station.K == 0)
            {
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.BedOption.Active_Sublayer;
            }
            else if (m_station.K == (int)EVRALIX.EFDC.BedOption.TotalActiveLayers)
            {
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.BedOption.TotalActiveLayers;
            }
            else if (m_station.K == (int)EVRALIX.EFDC.BedOption.Total_Bed_Layer)
            {
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.BedOption.Total_Bed_Layer;
            }
            else if (m_station.K == (int)EVRALIX.EFDC.BedOption.TotalBedLayer_IntersticialWater_Pore)
            {
                this.cbxLayerOpt.SelectedValue = EVRALIX.EFDC.BedOption.TotalBedLayer_IntersticialWater_Pore;
            }
        }

        /// <summary>
        /// Normalises a stored K. The bottom code -6 becomes -1, while -1, 0, -2, -3 and -4 stay
        /// the same. A positive K within the grid's layer count is kept, and anything else becomes
        /// 0. Example with KC = 10: 4 stays 4, 12 becomes 0 and -5 becomes 0.
        /// </summary>
        private int ConvertLayerOpts(int Layer)
        {
            switch (Layer)
            {
                case -1:
                    //speced Layer
                    return Layer;

                case 0:
                    //surface Layer
                    return 0;

                case -6:
                    //Bottom Layer
                    return -1;

                case -2:
                    //Specified Depth
                    return -2;

                case -3:
                    //Specified Elevation
                    return -3;

                case -4:
                    //WaterBoundary
                    return -4;

                //Unknown option, default to surface Layer
                default:
                    if (Layer > 0 && Layer <= m_model.Grid.KC)
                    {
                        return Layer;
                    }
                    else
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Decodes ClsID (as written by GetClassIdx) into the class checkboxes and combos, so the
        /// class lists must already be bound by BindViewOption. An index beyond the relevant
        /// combo's items leaves its selection unchanged.
        /// </summary>
        private void SetClassIdx(EVRALIX.EFDC.Parameters parId, int ClassIdx = 1)
        {
            switch (parId)
            {
                case EFDC.Parameters.DYE:
                case EFDC.Parameters.CONTAM1:
                case EFDC.Parameters.CONTAM2:
                case EFDC.Parameters.CONTAM4:
                case EFDC.Parameters.ZOOP:
                    if (parId == EVRALIX.EFDC.Parameters.DYE)
                    {
                        // DYE has no total option; the checkbox is hidden, and the visibility test
                        // below then keeps its Checked state unchanged.
                        chkTotalClasses.Visible = false;
                    }
                    else
                    {
                        chkTotalClasses.Visible = true;

                    }
                    if (chkTotalClasses.Visible == true)
                    {
                        chkTotalClasses.Checked = ClassIdx == 0;
                    }
                    if (ClassIdx > 0 && ClassIdx <= cbxClass.Items.Count)
                    {
                        cbxClass.SelectedIndex = ClassIdx - 1;
                    }
                    // The class combo is usable only when Total is clear;
                    // chkTotalClasses_CheckedChanged keeps the same rule after user clicks.
                    cbxClass.Enabled = !chkTotalClasses.Checked;
                    break;
                case EFDC.Parameters.PFOC:
                case EFDC.Parameters.ALG1:
                case EFDC.Parameters.ALG2:
                    // ClsID 0 marks Total; otherwise the class is picked from the algae list.
                    // Example: ClsID 2 with three algae classes selects index 1.
                    chkTotalClasses.Checked = ClassIdx == 0;
                    if (Utilities.IsBetween(ClassIdx, 1, cbxAlgClass.Items.Count))
                    {
                        cbxAlgClass.SelectedIndex = ClassIdx - 1; ;
                    }
                    break;
                case EFDC.Parameters.POC:
                case EFDC.Parameters.DOC:
                    // Setting these checkboxes raises their CheckedChanged handlers, which enable
                    // or disable the algae combo and rebind the unit list. ClsID 0 checks
                    // phytoplankton, -1 checks attached, and any other value clears both.
                    chkTolPhyto.Checked = ClassIdx == 0;
                    chkTolAttached.Checked = ClassIdx == -1;
                    bool isWQ = parId == EVRALIX.EFDC.Parameters.DOC ? true : false;
                    // DOC binds with 0 (Total/Dissolved family) and POC with 1 (sediment-bound
                    // family), matching the checkbox handlers.
                    BindWQUnitOpt(isWQ ? 0 : 1);
                    if (Utilities.IsBetween(ClassIdx, 1, cbxAlgClass.Items.Count))
                    {
                        cbxAlgClass.SelectedIndex = ClassIdx - 1;
                    }
                    break;
                case EFDC.Parameters.TOXICS3:
                case EFDC.Parameters.TOXICS1:
                case EFDC.Parameters.TOX_TOTSED:
                case EFDC.Parameters.TOXICS_BED:
                    chkTotalClasses.Checked = ClassIdx == 0;
                    // As in the other cases, an index beyond cbxClass's items leaves the current
                    // selection.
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
            // A station without a parameter defaults to FLOW for flux comparisons and to
            // WATERLEVEL otherwise, and m_par follows it.
            if (this.m_station.Parameter == null)
            {
                m_station.Parameter = (m_calitype == EVRALIX.EFDC.ComparisonType.EFDC_Time_Variable_Flux ? m_model.GetParameter(EVRALIX.EFDC.Parameters.FLOW) : m_model.GetParameter(EVRALIX.EFDC.Parameters.WATERLEVEL));
                this.m_par = m_station.Parameter;
            }
            lblFLine.Visible = false;
            txtFluxLine.Visible = false;
            btnBrowseFLine.Visible = false;
            lblMult.Visible = false;
            txtMult.Visible = false;
            // Flux mode grows the form by one button row plus 10 pixels and shows the flux-line
            // and multiplier fields. The multiplier text comes from Z, which GetParam writes back
            // in this mode.
            if (m_calitype == EVRALIX.EFDC.ComparisonType.EFDC_Time_Variable_Flux)
            {
                this.Height += (btnBrowseFLine.Height + 10);
                lblFLine.Visible = true;
                txtFluxLine.Visible = true;
                btnBrowseFLine.Visible = true;
                lblMult.Visible = true;
                txtMult.Visible = true;
                txtMult.Text = m_station.Z.ToString();
                txtFluxLine.Text = (m_station.FXLine);
            }

            this.BindGroups();

            if (m_station == null) { return; }
            this.txbFilter.Text = m_station.Ravg.ToString();
            this.txbID.Text = m_station.Name;
            // The format keeps two decimals, so 1234.5 shows as "1234.50".
            this.txbX.Text = m_station.X.ToString("########0.00");
            this.txbY.Text = m_station.Y.ToString("########0.00");
            this.txbPathName.Text = (m_station.FileData); ;
            this.chkUse.Checked = m_station.IsUsed;
            this.cbxParameters.Visible = true;
            label3.Visible = false;
            txtGroup.Text = m_station.GrpID.ToString();
            // In flux mode an Output-group parameter is not selected, since BindGroups removed
            // that group from the list.
            if (m_calitype != EVRALIX.EFDC.ComparisonType.EFDC_Time_Variable_Flux || m_station.Parameter.Group != EFDC.Group.Output)
            {
                // Changing SelectedValue changes the selection, so cbxGroups_SelectedIndexChanged
                // runs and rebuilds the parameter list before the next line picks the station's
                // parameter from it.
                cbxGroups.SelectedValue = m_station.Parameter.Group;
            }

            // The station's parameter is located in the newly bound list by equality. When found,
            // cbxParameters_SelectedIndexChanged lays out and fills the option groups.
            cbxParameters.SelectedItem = m_station.Parameter;
            SetWQOpt();
            InclueIceInWS(m_station);
            // A minimum height keeps the station fields and buttons visible when no option group
            // is shown.
            if (this.Height < 320)
            {
                this.Height = 320;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK carries DialogResult.OK, so the dialog closes after this copy-back. Nothing is
            // validated; unreadable numbers fall back as described in GetParam.
            GetParam();
        }
        /// <summary>
        /// Fills the parameter combo from the Parameter_Codes enum by numeric range, showing each
        /// member's Description attribute. idx 10 takes codes 11–19 and idx 900 takes 901–999. idx
        /// 800 takes 801–899, or 801–895 for constant comparisons. Any other idx leaves the combo
        /// empty.
        /// </summary>
        private void BindingcbxParamCodes(int idx)
        {


            List<EVRALIX.EFDC.Parameter_Codes> values = Enum.GetValues(typeof(EVRALIX.EFDC.Parameter_Codes)).Cast<EVRALIX.EFDC.Parameter_Codes>().ToList();

            // The old source is removed before the display members are changed and a new list is
            // assigned.
            this.cbxParameters.DataSource = null;
            this.cbxParameters.DisplayMember = "Description";
            this.cbxParameters.ValueMember = "Value";
            if (idx == 10)
            {
                this.cbxParameters.DataSource = values.Where(x => (int)x > 10 && (int)x < 20)
                    .Select(value => new { value, Description = (value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).FirstOrDefault() as System.ComponentModel.DescriptionAttribute).Description })
                    .OrderBy(item => item.value).ToList();

            }
            if (idx == 800)
            {
                if (m_calitype != EVRALIX.EFDC.ComparisonType.EFDC_Constant)
                {
                    this.cbxParameters.DataSource = values.Where(x => (int)x > 800 && (int)x < 900)
                        .Select(value => new { value, Description = (value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).FirstOrDefault() as System.ComponentModel.DescriptionAttribute).Description })
                        .OrderBy(item => item.value).ToList();

                }
                else
                {

                    this.cbxParameters.DataSource = values.Where(x => (int)x > 800 && (int)x < 896)
                        .Select(value => new { value, Description = (value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).FirstOrDefault() as System.ComponentModel.DescriptionAttribute).Description })
                        .OrderBy(item => item.value).ToList();
                }
            }

            if (idx == 900)
            {
                this.cbxParameters.DataSource = values.Where(x => (int)x > 900 && (int)x < 1000)
                                 .Select(value => new { value, Description = (value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).FirstOrDefault() as System.ComponentModel.DescriptionAttribute).Description })
                                 .OrderBy(item => item.value).ToList();

            }

        }

        /// <summary>
        /// HydroDynamics is the fallback when the group list is empty or has no selection. The cast
        /// relies on BindGroups' key/value items.
        /// </summary>
        private EVRALIX.EFDC.Group GetSelectedGroup()
        { EVRALIX.EFDC.Group grp = EVRALIX.EFDC.Group.HydroDynamics;
            if (cbxGroups.Items.Count > 0 && cbxGroups.SelectedItem != null)
            {
                return ((KeyValuePair<EVRALIX.EFDC.Group, string>)cbxGroups.SelectedItem).Key;
            }
            return grp;
        }
        /// <summary>
        /// Binds the six water-column options in a fixed order and selects the first (Surface) for
        /// influx, water-quality, vegetation, toxic and sediment groups; other groups keep whatever
        /// list is bound. Every group sets the spinner maximum to the grid's layer count.
        /// </summary>
        public void BindWCOptions(EVRALIX.EFDC.Group group)
        {
            switch (group)
            {
                case EVRALIX.EFDC.Group.Influx:
                case EVRALIX.EFDC.Group.WaterQuality:
                case EVRALIX.EFDC.Group.Vegetation:
                case EVRALIX.EFDC.Group.Toxic:
                case EVRALIX.EFDC.Group.Sediment:
                    {
                        Dictionary<EVRALIX.EFDC.WCOption, string> wc = new Dictionary<EVRALIX.EFDC.WCOption, string>();
                        wc.Add(EVRALIX.EFDC.WCOption.Surface, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.Surface));
                        wc.Add(EVRALIX.EFDC.WCOption.Bottom_Layer, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.Bottom_Layer));
                        wc.Add(EVRALIX.EFDC.WCOption.UserLayer, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.UserLayer));
                        wc.Add(EVRALIX.EFDC.WCOption.Fixed_Depth, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.Fixed_Depth));
                        wc.Add(EVRALIX.EFDC.WCOption.Fixed_Elevation, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.Fixed_Elevation));
                        wc.Add(EVRALIX.EFDC.WCOption.Boundary_Group, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.Boundary_Group));

                        cbxLayerOpt.DataSource = new System.Windows.Forms.BindingSource(wc, null);
                        cbxLayerOpt.DisplayMember = "Value";
                        cbxLayerOpt.ValueMember = "Key";
                        cbxLayerOpt.SelectedIndex = 0;
                    }
                    break;
                default:
                    {
                        break;
                    }//do nothing for other parameter groups..

            }
            nudLayer.Maximum = m_model.Grid.KC;
        }

        private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            EVRALIX.EFDC.Group group = GetSelectedGroup();

            if (cbxGroups.SelectedItem != null)
            {
                
                // The wait cursor covers the model query and rebinding, and is restored at the end
                // of the branch.
                this.Cursor = Cursors.WaitCursor;
                BindWCOptions(group);
                
                // The old list is dropped before the new one is assigned. The new list comes from
                // the model for this group's time-series view; flux mode asks for forcing
                // quantities, and COLIFORM is always excluded.
                this.cbxParameters.DataSource = null;
                 bool isForcing = m_calitype == EVRALIX.EFDC.ComparisonType.EFDC_Time_Variable_Flux;
                cbxParameters.Visible = true;
                var gparams = m_model.Parameters.GetQuatities(group , EVRALIX.EFDC.Parameter.Parameter.VIEW_TS, true, isForcing,false);
                this.cbxParameters.DataSource =  gparams.Where(q => q.ID != EVRALIX.EFDC.Parameters.COLIFORM).ToList();
                this.Cursor = Cursors.Default;
            }
            else
            {

                cbxParameters.DataSource = null;
            }
            cbxParameters.GetAbbrWidth(group == EVRALIX.EFDC.Group.WaterQuality);

        }

        /// <summary>
        /// Also wired to the combo's Click event, so it reruns when the list is clicked. It hides
        /// the spinner, depth box, boundary list and label, then shows only what the current option
        /// needs. Groups that neither test names, such as HydroDynamics, end with all of them
        /// hidden.
        /// </summary>
        private void cbxLayerOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            EVRALIX.EFDC.Group grp = this.GetSelectedGroup();
            nudLayer.Visible = false;
            lblLayer.Visible = false;
            this.txtFixedDepth.Visible = false;
            cbxBCGroups.Visible = false;

            // In the Bed group only a user layer shows the spinner; other bed options need no
            // extra field.
            if (grp == EVRALIX.EFDC.Group.Bed)
            {
                //Sediment Params
                if (this.cbxLayerOpt.SelectedValue is EVRALIX.EFDC.BedOption &&
                    (EVRALIX.EFDC.BedOption)this.cbxLayerOpt.SelectedValue == EVRALIX.EFDC.BedOption.UserLayer)
                {
                    lblLayer.Visible = true;
                    lblLayer.Text = "Layer:";
                    nudLayer.Visible = true;
                }
            }
            else if (grp == EVRALIX.EFDC.Group.Transect || grp == EVRALIX.EFDC.Group.Influx || grp == EVRALIX.EFDC.Group.Vegetation || grp == EVRALIX.EFDC.Group.Toxic || grp == EVRALIX.EFDC.Group.WaterQuality || grp == EVRALIX.EFDC.Group.Zooplankton)
            {
                //layer= 0 is SURFLAYER, =-2 is OPTFIXED,  = -3 OPTFIXEL =-6 is BotLayer
                if (this.cbxLayerOpt.SelectedValue is EVRALIX.EFDC.WCOption)
                {
                    EVRALIX.EFDC.WCOption opt = (EVRALIX.EFDC.WCOption)this.cbxLayerOpt.SelectedValue;

                    if (opt == EVRALIX.EFDC.WCOption.UserLayer)
                    {
                        lblLayer.Visible = true;
                        lblLayer.Text = "Layer:";
                        nudLayer.Visible = true;
                    }
                    else if (opt == EVRALIX.EFDC.WCOption.Fixed_Depth)
                    {
                        lblLayer.Visible = true;
                        lblLayer.Text = "Depth (m):";
                        this.txtFixedDepth.Visible = true;
                    }
                    else if (opt == EVRALIX.EFDC.WCOption.Fixed_Elevation)
                    {
                        lblLayer.Visible = true;
                        lblLayer.Text = "Elevation (m):";
                        this.txtFixedDepth.Visible = true;
                    }
                    else if (opt == EVRALIX.EFDC.WCOption.Boundary_Group)
                    {
                        // The boundary list is rebound each time this option is chosen, which
                        // clears any earlier selection.
                        BindBCGroups();
                        cbxBCGroups.Visible = true;
                        lblLayer.Visible = true;
                        lblLayer.Text = "Boundary:";

                        // Z holds a boundary index only for a boundary station, and only an index
                        // within the list is selected.
                        if (m_station.K == -4 && m_station.Z >= 0 && m_station.Z < cbxBCGroups.Items.Count)
                        {
                            cbxBCGroups.SelectedIndex = (int)m_station.Z;
                        }
                    }
                }
                else if (this.cbxLayerOpt.SelectedValue is EVRALIX.EFDC.BedOption)
                {
                    if ((EVRALIX.EFDC.BedOption)this.cbxLayerOpt.SelectedValue == EVRALIX.EFDC.BedOption.UserLayer)
                    {
                        lblLayer.Visible = true;
                        lblLayer.Text = "Layer:";
                        nudLayer.Visible = true;
                    }
                }
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlgOpen = new OpenFileDialog();
                dlgOpen.Title = "Import Data File";
                dlgOpen.Filter = ("Data Files (*.dat, *.out, *.txt, *.csv, *.wq)|*.dat;*.out;*.txt;*.csv;*.wq"
                            + "|All files|*.*");
                // Starts in the working folder, or in the folder of the station's current data
                // file when it has one.
                dlgOpen.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (m_station != null)
                {
                    if (m_station.FileData != "")
                    {
                        dlgOpen.InitialDirectory = Path.GetDirectoryName(m_station.FileData);
                    }

                }

                if ((dlgOpen.ShowDialog(this) == DialogResult.OK))
                {
                    // The path box changes only when the chosen file exists. The working folder
                    // moves to the chosen file's folder either way.
                    if (File.Exists(dlgOpen.FileName))
                    {
                        this.txbPathName.Text = dlgOpen.FileName;
                    }
                    //set working folder..
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgOpen.FileName));
                }

            }
            catch (Exception ex)
            {
                // Any failure while setting up or showing the dialog is only written to the
                // console, and the path box keeps its text.
                Console.WriteLine("Warning: " + ex.Message);
            }
        }

        /// <summary>
        /// Parses the X and Y boxes into the station at once, with unreadable text becoming 0, even
        /// if the dialog is later cancelled. It then reports the column (I) and row (J) of the grid
        /// cell that holds the point.
        /// </summary>
        private void btnGetIJ_Click(object sender, EventArgs e)
        {
            EVRALIX.EFDC.Cell outCell;
            double dbl = 0;

            double.TryParse(this.txbX.Text, out dbl);
            m_station.X = dbl;
            double.TryParse(this.txbY.Text, out dbl);
            m_station.Y = dbl;
            double X = m_station.X;
            double Y = m_station.Y;

            if (this.GetEFDCIndex(X, Y, out outCell) == true)
            {

                DialogService.Show($"X= {m_station.X}, Y= {m_station.Y} corresponds to the EFDC+ indices of I= {outCell.Col}, J= {outCell.Row}. This has been copied to clipboard.");

            }
            else
            {
                DialogService.Show($"X= {m_station.X},Y= {m_station.Y} could not found!");

            }

        }
        /// <summary>
        /// Scans the grid's cells in order and returns the first whose Contains test holds, so if
        /// several cells match, the earliest in Grid.Cells wins. With no match, outcell is null and
        /// the result is false.
        /// </summary>
        public bool GetEFDCIndex(double x, double y, out EVRALIX.EFDC.Cell outcell)
        {
            outcell = null;
            foreach (var obj in m_model.Grid.Cells)
            {
                if (obj.Contains(x, y, false))
                {
                    outcell = obj;
                    return true;
                }


            }
            return false;
        }

        private void chkTotalClasses_CheckedChanged(object sender, EventArgs e)
        {
            // Wired to the checkbox's Click event. It keeps the class combo disabled while Total
            // is checked, the same rule SetClassIdx applies.
            cbxClass.Enabled = !chkTotalClasses.Checked;
        }

        private void cbxParameters_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bloading) return;
            if (m_model == null || cbxParameters.SelectedItem == null) { return; }
            // No ValueMember is set for this list of Parameter objects, so SelectedValue returns
            // the selected item itself.
            EVRALIX.EFDC.Parameter.Parameter dpar = (EVRALIX.EFDC.Parameter.Parameter)this.cbxParameters.SelectedValue;


            EVRALIX.EFDC.Parameters parId = dpar.ID;
            // m_par is replaced before the layout and binding calls, because they and the checkbox
            // handlers they trigger read m_par.ID.
            m_par = dpar;

            // DisplayViewOption binds the class, algae and unit lists before SetClassIdx and
            // BindWQOpt select entries in them; reversing the order would select from stale lists.
            this.DisplayViewOption(parId);
            //Bind Class ID now..
            SetClassIdx(m_par.ID, m_station.ClsID);
            BindWQOpt();
            SetLayerIdx();
        }

        /// <summary>
        /// Shows grp, optionally resizes it, places it gap pixels below aboveGrp and returns the
        /// next free top. Example: aboveGrp at top 16 with height 81 and gap 5 puts grp at 102;
        /// with height 78 it returns 185.
        /// </summary>
        private int GetHeightForm(GroupBox grp, GroupBox aboveGrp, int gap, int grpHeight = 0)
        {
            grp.Visible = true;
            if (grpHeight > 0)
            {
                grp.Height = grpHeight;
            }

            grp.Top = aboveGrp.Top + aboveGrp.Height + gap;
            return grp.Top + grp.Height + gap;
        }

        private void BindViewOption(EVRALIX.EFDC.Parameters parId)
        {
            // The algae combo is re-enabled on every parameter change; the phytoplankton and
            // attached handlers may disable it again.
            cbxAlgClass.Enabled = true;

            if (m_model == null)
            {
                return;
            }
            switch (parId)
            {
                case EFDC.Parameters.CONTAM3:
                case EFDC.Parameters.BED_THICKNESS:
                case EFDC.Parameters.BED_POROSITY:
                case EFDC.Parameters.BED_MASS:
                case EFDC.Parameters.TOXICS1:
                case EFDC.Parameters.TOXICS2:
                case EFDC.Parameters.TOXICS4:
                case EFDC.Parameters.TOX_TOTSED:
                case EFDC.Parameters.BED_SHEAR:
                case EFDC.Parameters.BED_ELEVATION:
                case EFDC.Parameters.TOXICS_BED:
                    // The tox option is restored from SubOpt when it is within the list, otherwise
                    // the first entry is selected.
                    cbxToxOpt.SelectedIndex = (Utilities.IsBetween(m_station.SubOpt, 0, cbxToxOpt.Items.Count - 1) ? m_station.SubOpt : 0);
                    // Bed parameters count layers from the bed (KB), not the water column, and the
                    // layer combo gets three bed options in place of the water-column ones.
                    nudLayer.Maximum = m_model.KB;
                    if (m_model.NSXD > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes;
                    }
                    Dictionary<EVRALIX.EFDC.BedOption, string> beds = new Dictionary<EVRALIX.EFDC.BedOption, string>();
                    beds.Add(EVRALIX.EFDC.BedOption.Active_Sublayer, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.BedOption.Active_Sublayer));
                    beds.Add(EVRALIX.EFDC.BedOption.UserLayer, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.BedOption.UserLayer));
                    beds.Add(EVRALIX.EFDC.BedOption.TotalActiveLayers, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.BedOption.TotalActiveLayers));
                    cbxLayerOpt.DataSource = new System.Windows.Forms.BindingSource(beds, null);
                    this.cbxLayerOpt.DisplayMember = "Value";
                    this.cbxLayerOpt.ValueMember = "Key";
                    break;
                // The guard uses the enum's numeric order: any member between CHLA and TKN except
                // CO2, plus TN, only gets the water-column layer limit.
                case EVRALIX.EFDC.Parameters wqPar when (wqPar >= EFDC.Parameters.CHLA && wqPar <= EFDC.Parameters.TKN && wqPar != EFDC.Parameters.CO2) || wqPar == EFDC.Parameters.TN:
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;
                case EFDC.Parameters.PFOC:
                case EFDC.Parameters.ALG1:
                case EFDC.Parameters.ALG2:
                    chkTolPhyto.Visible = false;
                    chkTolAttached.Visible = false;
                    grpClass.Visible = false;
                    grpBioOptions.Visible = true;
                    // PFOC moves the option combo up to the checkbox row, relabels it "Option:"
                    // and binds growth factors. ALG1 and ALG2 hide it and shrink the group to the
                    // class row.
                    if (parId == EVRALIX.EFDC.Parameters.PFOC)
                    {
                        lblWQUnitOpt.Text = "Option:";
                        lblWQUnitOpt.Top = chkTolPhyto.Top;
                        cbxWQUnitOpt.Top = chkTolPhyto.Top - 2;
                        label11.Visible = true;
                        cbxWQUnitOpt.Visible = true;
                        grpBioOptions.Height = label11.Top + label11.Height + 6;
                        BindWQBioGrowthFactorOptions();
                    }
                    else
                    {
                        label11.Visible = false;
                        cbxWQUnitOpt.Visible = false;
                        grpBioOptions.Height = chkTolPhyto.Top;
                    }

                    // -1 lists every algae class with no mobility filter.
                    this.Bind_AlgClass(-1);
                    break;
                case EFDC.Parameters.POC:
                case EFDC.Parameters.DOC:
                    chkTolPhyto.Visible = true;
                    chkTolAttached.Visible = true;
                    grpBioOptions.Visible = true;
                    grpClass.Visible = false;
                    lblWQUnitOpt.Text = "Unit Option:";
                    // DOC and POC place the unit combo below the two checkboxes and size the group
                    // to end just under it.
                    lblWQUnitOpt.Top = chkTolPhyto.Top + chkTolPhyto.Height + 6;
                    cbxWQUnitOpt.Top = lblWQUnitOpt.Top - 2;
                    grpBioOptions.Height = cbxWQUnitOpt.Top + cbxWQUnitOpt.Height + 6;
                    bool isWQ = parId == EVRALIX.EFDC.Parameters.DOC ? true : false;
                    BindWQUnitOpt(isWQ ? 0 : 1);
                    this.Bind_AlgClass();
                    break;
                case EFDC.Parameters.TOXTOT_BURIAL:
                case EFDC.Parameters.TOC_BURIAL:
                    chkTolPhyto.Visible = false;
                    chkTolAttached.Visible = true;
                    grpClass.Visible = false;
                    label11.Visible = false;
                    cbxWQUnitOpt.Visible = false;
                    grpBioOptions.Height = chkTolPhyto.Top + chkTolPhyto.Height + 6;
                    // Burial quantities list only algae classes whose mobility flag is 0.
                    this.Bind_AlgClass(0);
                    break;
                case EFDC.Parameters.ZOOP:
                    nudLayer.Maximum = m_model.Grid.KC;
                    // Zooplankton classes are bound only when the model has some and the module
                    // exists; otherwise the class combo keeps its previous list.
                    if (m_model.NZOOP > 0 && m_model.ZoopModule != null)
                    {
                        cbxClass.DataSource = m_model.ZoopModule.Classes;
                    }
                    break;
                default:
                    Dictionary<EVRALIX.EFDC.WCOption, string> wc = new Dictionary<EVRALIX.EFDC.WCOption, string>();
                    wc.Add(EVRALIX.EFDC.WCOption.Surface, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.Surface));
                    wc.Add(EVRALIX.EFDC.WCOption.Bottom_Layer, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.Bottom_Layer));
                    wc.Add(EVRALIX.EFDC.WCOption.UserLayer, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.UserLayer));
                    wc.Add(EVRALIX.EFDC.WCOption.Fixed_Depth, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.Fixed_Depth));
                    wc.Add(EVRALIX.EFDC.WCOption.Fixed_Elevation, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.Fixed_Elevation));
                    wc.Add(EVRALIX.EFDC.WCOption.Boundary_Group, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WCOption.Boundary_Group));
                    cbxLayerOpt.DataSource = new System.Windows.Forms.BindingSource(wc, null);
                    this.cbxLayerOpt.DisplayMember = "Value";
                    this.cbxLayerOpt.ValueMember = "Key";
                    nudLayer.Maximum = m_model.Grid.KC;

                    if (parId == EVRALIX.EFDC.Parameters.TOXICS3)
                    {
                        cbxToxOpt.SelectedIndex = (Utilities.IsBetween(m_station.SubOpt, 0, cbxToxOpt.Items.Count - 1) ? m_station.SubOpt : 0);
                        if (m_model.NTOX > 0 && m_model.ToxicModule != null)
                        {
                            cbxClass.DataSource = m_model.ToxicModule.Classes;
                        }
                    }
                    else if (parId == EVRALIX.EFDC.Parameters.DYE)
                    {
                        if (m_model.NDYE > 0 && m_model.DyeModule != null)
                        {
                            cbxClass.DataSource = m_model.DyeModule.Classes;
                        }
                    }
                    else if (parId == EVRALIX.EFDC.Parameters.CONTAM1)
                    {
                        if (m_model.NSXD > 0 && m_model.SedimentModule != null)
                        {
                            cbxClass.DataSource = m_model.SedimentModule.Classes;
                        }
                    }
                    else if (parId == EVRALIX.EFDC.Parameters.CONTAM2)
                    {
                        if (m_model.NSED > 0 && m_model.SedimentModule != null)
                        {
                            // CONTAM2 uses the first NSED sediment classes and CONTAM4 the ones
                            // after them. Example: 2 NSED and 3 NSND classes give items 1–2 for
                            // CONTAM2 and 3–5 for CONTAM4.
                            cbxClass.DataSource = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList();
                        }
                    }
                    else if (parId == EVRALIX.EFDC.Parameters.CONTAM4)
                    {
                        if (m_model.NSND > 0 && m_model.SedimentModule != null)
                        {
                            cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList();
                        }
                    }
                    break;
            }
        }



        /// <summary>
        /// Rebinds the algae list only when the model has algae and a phytoplankton module. The
        /// source is cleared first; if the filter finds no class, the list stays empty. Otherwise
        /// the first class is selected.
        /// </summary>
        private void Bind_AlgClass(int mobility_flag = -1)
        {
            if (m_model.NALGAE > 0 && m_model.PhytoModule != null)
            {
                cbxAlgClass.DataSource = null;
                var cls = this.GetPhytoClasses(mobility_flag);
                if (cls != null && cls.Count > 0)
                {
                    cbxAlgClass.DataSource = new System.Windows.Forms.BindingSource(cls, null);
                    this.cbxAlgClass.DisplayMember = "Value";
                    this.cbxAlgClass.ValueMember = "Key";
                    cbxAlgClass.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Keys are positions in the full class list, counted even for skipped classes. A flag of 0
        /// or more keeps only matching classes, -1 keeps all, and any other negative gives an empty
        /// result. Example: flags [1,0,0] with filter 0 give keys 1 and 2.
        /// </summary>
        private Dictionary<int, string> GetPhytoClasses(int mobility_flag = -1)
        {
            Dictionary<int, string> bound = new Dictionary<int, string>();
            int idx = 0;
            foreach (var phyto in m_model.PhytoModule.Classes)
            {
                if (mobility_flag >= 0)
                {
                    if (phyto.mobility_flag == mobility_flag)
                    {
                        bound.Add(idx, phyto.Name);
                    }
                }
                else if (mobility_flag == -1)
                {
                    bound.Add(idx, phyto.Name);
                }
                idx++;
            }
            return bound;

        }
        /// <summary>
        /// Builds the unit choices from the checkboxes and iOpt (0 for DOC, 1 for POC), then
        /// selects the first. Phytoplankton total gives Total/Dissolved or SedimentBound. Attached
        /// gives Total, or SedimentBound/DOC/POC. Neither gives Total/Dissolved or
        /// DOC/SedimentBound/POC. Because the checkbox handlers call this, toggling one resets the
        /// choice to the first entry.
        /// </summary>
        private void BindWQUnitOpt(int iOpt = 0)
        {
            Dictionary<EVRALIX.EFDC.WQBioUnitOptions, string> lst = new Dictionary<EVRALIX.EFDC.WQBioUnitOptions, string>();
            if (chkTolPhyto.Checked == true)
            {
                if (iOpt == 0)
                {
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.Total, EVRALIX.Common.Utilities.GetDescription( EVRALIX.EFDC.WQBioUnitOptions.Total));
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.Dissolved, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.Dissolved));
                }
                else if (iOpt == 1)
                {
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.SedimentBound, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.SedimentBound));
                }
            }
            else if (chkTolAttached.Checked == true)
            {
                if (iOpt == 0)
                {
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.Total, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.Total));
                }
                else if (iOpt == 1)
                {
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.SedimentBound, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.SedimentBound));
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.DOC, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.DOC));
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.POC, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.POC));
                }

            }
            else
            {
                if (iOpt == 0)
                {
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.Total, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.Total));
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.Dissolved, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.Dissolved));
                }
                else if (iOpt == 1)
                {
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.DOC, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.DOC));
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.SedimentBound, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.SedimentBound));
                    lst.Add(EVRALIX.EFDC.WQBioUnitOptions.POC, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioUnitOptions.POC));
                }
            }
            // The old source is cleared before the new dictionary is bound and the display and
            // value members are reset.
            cbxWQUnitOpt.DataSource = null;
            cbxWQUnitOpt.DataSource = new System.Windows.Forms.BindingSource(lst, null);
            this.cbxWQUnitOpt.DisplayMember = "Value";
            this.cbxWQUnitOpt.ValueMember = "Key";
            cbxWQUnitOpt.SelectedIndex = 0;

        }

        /// <summary>
        /// Lists the seven growth-factor options with PhHlim1 first, matching the fallback of
        /// GetSelectedBioOption, and selects it.
        /// </summary>
        private void BindWQBioGrowthFactorOptions()
        {
            Dictionary<EVRALIX.EFDC.WQBioGrowthFactorOptions, string> lst = new Dictionary<EVRALIX.EFDC.WQBioGrowthFactorOptions, string>();

            lst.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.PhHlim1, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.PhHlim1));
            lst.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.PhHlim2, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.PhHlim2));
            lst.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.FExert1, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.FExert1));
            lst.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.FExert2, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.FExert2));
            lst.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.SALLim, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.SALLim));
            lst.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.NLim, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.NLim));
            lst.Add(EVRALIX.EFDC.WQBioGrowthFactorOptions.NLimPO4, EVRALIX.Common.Utilities.GetDescription(EVRALIX.EFDC.WQBioGrowthFactorOptions.NLimPO4));

            cbxWQUnitOpt.DataSource = null;
            cbxWQUnitOpt.DataSource = new System.Windows.Forms.BindingSource(lst, null);
            this.cbxWQUnitOpt.DisplayMember = "Value";
            this.cbxWQUnitOpt.ValueMember = "Key";
            cbxWQUnitOpt.SelectedIndex = 0;

        }

        /// <summary>
        /// Hides every option group, aligns them at the left gap, then stacks the groups the
        /// parameter needs under grpGroup using GetHeightForm. Finally it sizes grpParams and the
        /// form to the last group. Groups a case does not show stay hidden.
        /// </summary>
        private void DisplayViewOption(EVRALIX.EFDC.Parameters parId)
        {
            EVRALIX.EFDC.Parameter.Parameter par = m_model.GetParameter(parId);

            int sp = 3;
            int gap = 5;
            // The difference between outer and client height is the title bar and borders, added
            // back when the form height is set.
            int wH = this.Height - this.ClientRectangle.Height;

            //resize groupbox heights depending on shown or hidden..
            this.grpLayer.Visible = false;
            this.grpClass.Visible = false;
            groupDiagenesis.Visible = false;
            this.grpSEDZLJ.Visible = false;
            grpBioOptions.Visible = false;
            this.cbxParameters.Text = par.Name;
            this.cbxParameters.Enabled = true;
            grpLayer.Left = gap;
            grpClass.Left = gap;
            grpDO.Left = gap;
            groupDiagenesis.Left = gap;
            grpSEDZLJ.Left = gap;
            grpBioOptions.Left = gap;

            txtFixedDepth.Left = nudLayer.Left;
            txtFixedDepth.Top = nudLayer.Top;

            grpDO.Visible = false;
            this.grpIrrad.Visible = false;
            grpIrrad.Left = gap;

            grpGroup.Left = gap;
            grpIceOption.Visible = false;
            grpIceOption.Left = gap;
            int tp = this.grpGroup.Top + this.grpGroup.Height + gap;
            // hGap is the class group height with only the class row; hGap1 also covers the
            // options row. Example: class combo top 15, height 23, gap 5 gives 43; the options
            // label top 46 gives 74.
            int hGap = this.cbxClass.Top + this.cbxClass.Height + gap;
            int hGap1 = this.lblToxOpt.Top + this.cbxClass.Height + gap;

            // Flux and vertical-profile comparisons don't show the layer group, so isWQC is false
            // for them.
            bool isWQC = !(m_calitype == EVRALIX.EFDC.ComparisonType.EFDC_Time_Variable_Flux || m_calitype == EVRALIX.EFDC.ComparisonType.EFDC_Vertical_Profile);


            switch (parId)
            {
                case EVRALIX.EFDC.Parameters.WATERLEVEL:
                case EVRALIX.EFDC.Parameters.INITWATERLEVEL:
                case EVRALIX.EFDC.Parameters.WIND_SPEED:
                case EVRALIX.EFDC.Parameters.WIND_DIR:
                case EVRALIX.EFDC.Parameters.BARO_PRESSURE:
                case EVRALIX.EFDC.Parameters.AIR_TEMP:
                case EVRALIX.EFDC.Parameters.RAINFALL:
                    // The ice option group appears only when the model has ice on.
                    if (m_model.IsIceOn)
                    {
                        tp = GetHeightForm(this.grpIceOption, this.grpGroup, gap);
                    }
                    break;
                // Every parameter whose enum value lies between VELOCITY_U and FLOW_CUMULATIVE
                // gets the layer group, in station comparisons only.
                case EVRALIX.EFDC.Parameters flowPar when flowPar >= EVRALIX.EFDC.Parameters.VELOCITY_U && flowPar <= EVRALIX.EFDC.Parameters.FLOW_CUMULATIVE:
                    if (isWQC)
                    {
                        tp = GetHeightForm(this.grpLayer, this.grpGroup, gap);
                    }
                    BindViewOption(parId);
                    break;
                case EVRALIX.EFDC.Parameters.WATERSALINITY:
                case EVRALIX.EFDC.Parameters.WATERTEMP:
                case EVRALIX.EFDC.Parameters.CONTAM3:
                case EVRALIX.EFDC.Parameters.BED_THICKNESS:
                case EVRALIX.EFDC.Parameters.BED_POROSITY:
                case EVRALIX.EFDC.Parameters.BED_MASS:
                    if (isWQC)
                    {
                        tp = GetHeightForm(this.grpLayer, this.grpGroup, gap);
                    }
                    BindViewOption(parId);
                    break;
                case EVRALIX.EFDC.Parameters.DYE:
                    if (isWQC)
                    {
                        tp = GetHeightForm(this.grpLayer, this.grpGroup, gap);
                        tp = GetHeightForm(this.grpClass, this.grpLayer, gap, hGap);
                    }
                    else
                    {
                        tp = GetHeightForm(this.grpClass, this.grpGroup, gap, hGap);
                    }
                    BindViewOption(parId);
                    break;
                case EVRALIX.EFDC.Parameters.TOXICS1:
                case EVRALIX.EFDC.Parameters.TOX_TOTSED:
                    this.cbxToxOpt.Visible = false;
                    this.lblToxOpt.Visible = false;
                    if (isWQC)
                    {
                        tp = GetHeightForm(this.grpLayer, this.grpGroup, gap);
                        tp = GetHeightForm(this.grpClass, this.grpLayer, gap, hGap);
                    }
                    else
                    {
                        tp = GetHeightForm(this.grpClass, this.grpGroup, gap, hGap);
                    }
                    BindViewOption(parId);
                    break;
                case EVRALIX.EFDC.Parameters.CONTAM1:
                case EVRALIX.EFDC.Parameters.CONTAM2:
                case EVRALIX.EFDC.Parameters.CONTAM4:
                    if (isWQC)
                    {
                        tp = GetHeightForm(this.grpLayer, this.grpGroup, gap);
                    }
                    if (parId != EVRALIX.EFDC.Parameters.CONTAM1)
                    {
                        if (isWQC)
                        {
                            tp = GetHeightForm(this.grpClass, this.grpLayer, gap, hGap);
                        }
                        else
                        {
                            tp = GetHeightForm(this.grpClass, this.grpGroup, gap, hGap);
                        }
                    }
                    BindViewOption(parId);
                    break;
                case EVRALIX.EFDC.Parameters.TOXICS3:
                case EVRALIX.EFDC.Parameters.TOXICS_BED:
                    this.cbxToxOpt.Visible = true;
                    this.lblToxOpt.Visible = true;
                    if (isWQC)
                    {
                        tp = GetHeightForm(this.grpLayer, this.grpGroup, gap);
                        // TOXICS3 and TOXICS_BED show the tox options row, so the class group uses
                        // the taller hGap1 height.
                        tp = GetHeightForm(this.grpClass, this.grpLayer, gap, hGap1);
                    }
                    else
                    {
                        tp = GetHeightForm(this.grpClass, this.grpGroup, gap, hGap1);
                    }
                    BindViewOption(parId);
                    break;
                case EVRALIX.EFDC.Parameters.LIGHT_EXTINCTION:
                    if (isWQC)
                    {
                        tp = GetHeightForm(this.grpLayer, this.grpGroup, gap);
                    }
                    break;
                case EVRALIX.EFDC.Parameters.IRRADIANCE:
                case EVRALIX.EFDC.Parameters.SOLAR_RADIATION:
                    tp = GetHeightForm(this.grpIrrad, this.grpGroup, gap);
                    // The irradiance depth box shows the model's depth value and is not read back
                    // by GetParam.
                    txtIrradianceDepth.Text = this.m_model.IrradianceDepth.ToString();
                    break;
                case EVRALIX.EFDC.Parameters wqPar when (wqPar >= EVRALIX.EFDC.Parameters.CHLA && wqPar <= EVRALIX.EFDC.Parameters.TKN) || wqPar == EVRALIX.EFDC.Parameters.TN || wqPar == EVRALIX.EFDC.Parameters.TP:
                    if (isWQC)
                    {
                        tp = GetHeightForm(this.grpLayer, this.grpGroup, gap);
                        if (parId == EVRALIX.EFDC.Parameters.DO)
                        {
                            // DO stacks its radio group below the layer group, or directly below
                            // grpGroup when the layer group is hidden.
                            tp = GetHeightForm(this.grpDO, this.grpLayer, gap);
                        }
                    }
                    else if (parId == EVRALIX.EFDC.Parameters.DO)
                    {
                        tp = GetHeightForm(this.grpDO, this.grpGroup, gap);
                    }
                    BindViewOption(parId);
                    if (parId == EVRALIX.EFDC.Parameters.DO)
                    {
                        this.BindWQOpt();
                    }
                    break;
                case EVRALIX.EFDC.Parameters.ZOOP:
                    // Zooplankton places the class group first and the layer group under it, the
                    // reverse of dye and toxics.
                    tp = GetHeightForm(this.grpClass, this.grpGroup, gap, hGap);
                    if (isWQC)
                    {
                        tp = GetHeightForm(this.grpLayer, this.grpClass, gap);
                    }
                    BindViewOption(parId);
                    break;
                case EVRALIX.EFDC.Parameters.PFOC:
                case EVRALIX.EFDC.Parameters.POC:
                case EVRALIX.EFDC.Parameters.ALG1:
                case EVRALIX.EFDC.Parameters.ALG2:
                case EVRALIX.EFDC.Parameters.DOC:

                    // BindViewOption binds the unit list before BindWQOpt selects SubOpt in it.
                    // The layer group follows the bio group except for vertical profiles, POC and
                    // non-station comparisons.
                    BindViewOption(parId);
                    this.BindWQOpt();
                    tp = GetHeightForm(this.grpBioOptions, this.grpGroup, gap);

                    if (m_calitype != EVRALIX.EFDC.ComparisonType.EFDC_Vertical_Profile && par.ID != EFDC.Parameters.POC && isWQC)
                    {
                        tp = GetHeightForm(this.grpLayer, this.grpBioOptions, gap);
                    }
                    break;
                case EVRALIX.EFDC.Parameters.SO4S:

                    // SO4S reuses the diagenesis combo for oxygen options; GetLayerIdx stores the
                    // chosen index in K.
                    this.lblSedSD.Text = "Oxygen Option:";
                    this.cbxSedSD.Items.Clear();
                    this.cbxSedSD.Items.Add("Total");
                    this.cbxSedSD.Items.Add("C Only");
                    this.cbxSedSD.Items.Add("N Only");
                    groupDiagenesis.Visible = true;
                    this.cbxSedSD.SelectedIndex = 0;
                    tp = GetHeightForm(groupDiagenesis, grpGroup, gap);

                    break;
                case EVRALIX.EFDC.Parameters.NH4AVAIL:
                case EVRALIX.EFDC.Parameters.NH4AFLUX:
                case EVRALIX.EFDC.Parameters.NO3AFLUX:
                case EVRALIX.EFDC.Parameters.H2SS:

                    this.lblSedSD.Text = "Layer:";
                    this.cbxSedSD.Items.Clear();
                    this.cbxSedSD.Items.Add("Avg.");
                    this.cbxSedSD.Items.Add("Layer 1");
                    this.cbxSedSD.Items.Add("Layer 2");
                    groupDiagenesis.Visible = true;
                    this.cbxSedSD.SelectedIndex = 0;
                    tp = GetHeightForm(groupDiagenesis, grpGroup, gap);
                    break;
                case EVRALIX.EFDC.Parameters.SO4W:
                    this.lblSedSD.Text = "Layer:";
                    this.cbxSedSD.Items.Clear();
                    this.cbxSedSD.Items.Add("P Bio Si");
                    this.cbxSedSD.Items.Add("Layer 1");
                    this.cbxSedSD.Items.Add("Layer 2");
                    groupDiagenesis.Visible = true;
                    this.cbxSedSD.SelectedIndex = 0;
                    tp = GetHeightForm(groupDiagenesis, grpGroup, gap);
                    break;
                case EVRALIX.EFDC.Parameters.SEDZLJ_CSEDTOTAL:
                case EVRALIX.EFDC.Parameters.SEDZLJ_MDTOTALD:
                case EVRALIX.EFDC.Parameters.SEDZLJ_MDTOTALO:
                case EVRALIX.EFDC.Parameters.SEDZLJ_MDTOTALZ:
                case EVRALIX.EFDC.Parameters.CH41:
                case EVRALIX.EFDC.Parameters.CH42:

                    this.lblSedSD.Text = "Sed Class:";
                    this.cbxSedSD.Items.Clear();
                    this.cbxSedSD.Items.Add("Total");
                    this.cbxSedSD.Items.Add("G-Class 1");
                    this.cbxSedSD.Items.Add("G-Class 2");
                    this.cbxSedSD.Items.Add("G-Class 3");
                    groupDiagenesis.Visible = true;
                    this.cbxSedSD.SelectedIndex = 0;
                    tp = GetHeightForm(groupDiagenesis, this.grpGroup, gap);
                    break;
                default:
                    break;
            }
            // Sizes from the last group's bottom. Example: tp 185 gives grpParams height 190;
            // adding its top of 9 gives 194, which is above the filter row's floor of 132 and the
            // 130 minimum. Adding panels of 74 and 40 gives 308, so the form height becomes wH +
            // 308 + 15 + 6.
            this.grpParams.Height = tp + gap;
            tp = tp + this.grpParams.Top;
            if (this.txtMult.Visible)
            {
                // When the multiplier is visible, the form must reach below it; otherwise it must
                // reach below the filter box.
                if (tp <= this.txtMult.Top + this.txtMult.Height + gap)
                {
                    tp = this.txtMult.Top + this.txtMult.Height + gap;
                }
            }
            else
            {
                if (tp <= this.txbFilter.Top + this.txbFilter.Height + gap)
                {
                    tp = this.txbFilter.Top + this.txbFilter.Height + gap;
                }
            }
            if (tp < 130)
            {
                tp = 130;
            }
            tp = tp + this.panel2.Height;
            tp = tp + this.panel1.Height;
            this.Height = wH + tp + (3 * gap) + (sp * 2);


        }

        private void rdConcentration_CheckedChanged(object sender, EventArgs e)
        {
            // All three DO radio buttons share this handler, so any change re-evaluates the cutoff
            // visibility.
            DoControls();
        }

        private void DoControls()
        {
            // The cutoff label and box are shown only for anoxic volume, the only DO option whose
            // cutoff GetWQOpt reads.
            this.lblDOCutoff.Visible = rdAnoxicVolume.Checked;
            this.txtDOCutoff.Visible = rdAnoxicVolume.Checked;
        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void btnBrowseFLine_Click(object sender, EventArgs e)
        {


            try
            {
                OpenFileDialog dlgOpen = new OpenFileDialog();
                dlgOpen.Title = "Import Flux Line";
                // Only P2D files are offered. Unlike the data-file browse, this neither starts
                // from the current flux-line folder nor updates the working folder, and errors are
                // shown in a dialog.
                dlgOpen.Filter = ("P2D Files (*.p2d)|*.p2d");
                dlgOpen.InitialDirectory = FolderSettings.GetWorkingFolder();
                if ((dlgOpen.ShowDialog(this) == DialogResult.OK))
                {

                    if (File.Exists(dlgOpen.FileName))
                    {
                        this.txtFluxLine.Text = dlgOpen.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }

        private void chkTolAttached_CheckedChanged(object sender, EventArgs e)
        {
            // Each checkbox handler sets the algae combo's enabled state from its own box, so the
            // last one to change decides it. The unit list is rebuilt because its choices depend
            // on both boxes.
            cbxAlgClass.Enabled = !chkTolAttached.Checked;
            bool isWQ = m_par.ID == EVRALIX.EFDC.Parameters.DOC ? true : false;
            BindWQUnitOpt(isWQ ? 0 : 1);
        }

        private void chkTolPhyto_CheckedChanged(object sender, EventArgs e)
        {
            // Checking total phytoplankton disables class selection, matching GetClassIdx, which
            // then stores 0 when attached is clear.
            cbxAlgClass.Enabled = !chkTolPhyto.Checked;
            bool isWQ = m_par.ID == EVRALIX.EFDC.Parameters.DOC ? true : false;
            BindWQUnitOpt(isWQ ? 0 : 1);
        }
    }
}
