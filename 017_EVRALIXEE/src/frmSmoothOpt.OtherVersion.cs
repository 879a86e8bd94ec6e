/*
 * Smooths model values over the cells in the current selection. Each new value is a blend of the
 * cell's own value and the mean of its north, south, east and west neighbours that exist, computed
 * as (1 - w) * own + w * mean. Choosing a group in cbxGroups fills cbxParameter with that group's
 * parameters. Choosing a parameter sets m_par and enables the class and layer controls that apply
 * to it. Assign checks the weight, then calls ModifySelection once per pass; ModifySelection
 * switches on m_par.ID and either writes cell properties directly or calls an UpdateIC overload on
 * an array indexed by cell.ID - 1. Views are redrawn after every pass, and OnDataUpdated is raised
 * once after the last pass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Properties;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    public partial class frmSmoothOpt : Form
    {
        /// <summary>
        /// Sentinel returned by the GetSmoothValue overloads when a cell has no neighbours or the
        /// parameter is not handled. Every caller checks for it and leaves that cell unchanged.
        /// </summary>
        private const float DATA_MISSING = -999f;

        /// <summary>
        /// Model that owns the cells and the IC arrays being smoothed. Every method below reads it
        /// without a null check, except the Bind helpers.
        /// </summary>
        private Model m_model = null;
        /// <summary>
        /// Collection of selected objects. Only entries that are Cell are processed; any other
        /// entry is skipped by the "obj is Cell" or "as Cell" tests.
        /// </summary>
        private EE_Selection m_selection = null;

        public event EventHandler OnDataUpdated;    // update data in frmMain
        /// <summary>
        /// Optional main window. Redraw uses it to reach the MDI child views, so it does nothing
        /// when the first constructor is used and this stays null.
        /// </summary>
        private frmMain m_frmMain = null;           // main form of the application

        /// <summary>
        /// When not null, this must be a boxed Parameters value, because BindGroup,
        /// BindParameterList and cbxGroups_SelectedIndexChanged cast it directly to Parameters. It
        /// preselects both the group and the parameter.
        /// </summary>
        private object m_parameter = null;          // initial parameter to be selected

        /// <summary>
        /// Group picked in cbxGroups. GetSelectedParameter reads it to decide whether the parameter
        /// comes from the combo box or is fixed to RADSAL.
        /// </summary>
        protected Group m_group;
        /// <summary>
        /// Parameter picked in cbxParameter. It drives the switch statements in the selection
        /// handler, GetSmoothValue and ModifySelection, and its ValueInRange method filters every
        /// value that UpdateIC stores.
        /// </summary>
        protected EFDC.Parameter.Parameter m_par;

        /// <summary>
        /// InitializeComponent must run first so that cbxGroups exists before BindGroup binds it.
        /// This overload leaves m_frmMain null, so Redraw will not refresh any view.
        /// </summary>
        public frmSmoothOpt(Model model, EE_Selection selection, object parameter)
        {
            InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);

            m_model = model;
            m_selection = selection;
            m_parameter = parameter;

            BindGroup(model);
        }

        /// <summary>
        /// Same setup as the other constructor, but it also stores the main form so that each pass
        /// can refresh the open 2D and 3D views.
        /// </summary>
        public frmSmoothOpt(Model model, EE_Selection selection, object parameter, frmMain frmMain)
        {
            InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);

            m_model = model;
            m_selection = selection;
            m_parameter = parameter;
            m_frmMain = frmMain;

            BindGroup(model);
        }

        /// <summary>
        /// Nothing is done on load, because the constructor has already bound the groups through
        /// BindGroup.
        /// </summary>
        private void frm_frmSmoothOpt_Load(object sender, EventArgs e)
        {

        }

        #region Bind Parameter List
        /// <summary>
        /// Binds the editable 2DH groups to cbxGroups through a BindingSource. Each dictionary
        /// entry is a KeyValuePair, so the Value string is shown and the Group key becomes
        /// SelectedValue.
        /// </summary>
        private void BindGroup(Model model)
        {
            Dictionary<Group, string> dict = model.Parameters.QuantityGroupsEdiable2DH();

            this.cbxGroups.DataSource = new BindingSource(dict, null);
            this.cbxGroups.DisplayMember = "Value";
            this.cbxGroups.ValueMember = "Key";

            // Selects the group that owns the preselected parameter. When this changes the index,
            // SelectedIndexChanged fires and cbxGroups_SelectedIndexChanged rebinds cbxParameter.
            if (m_parameter != null)
            {
                this.cbxGroups.SelectedValue = model.GetParameter((Parameters)m_parameter).Group;
            }
        }

        /// <summary>
        /// Fills cbxParameter with ComboboxItem entries pairing a label with a Parameters id. Z,
        /// ZBR, H, WSEL and CEL are always added; the other entries are added only when the
        /// matching model option is on. Afterwards it selects the preselected parameter if it is in
        /// the list, and otherwise the first entry.
        /// </summary>
        public void BindParameterList(Model model)
        {
            cbxParameter.Items.Clear();

            // The list is cleared before this check, so a null model leaves the combo box empty.
            if (model == null) return;

            cbxParameter.Items.Add(new ComboboxItem("Bottom Elevation", Parameters.Z));
            cbxParameter.Items.Add(new ComboboxItem("Bottom Roughness", Parameters.ZBR));

            // Bottom Active Layer is offered only when IGRIDV equals 1.
            if (model.Grid.IGRIDV == 1)
            {
                cbxParameter.Items.Add(new ComboboxItem("Bottom Active Layer", Parameters.KLSMOOTH));
            }

            cbxParameter.Items.Add(new ComboboxItem("Initial Water Depth", Parameters.H));
            cbxParameter.Items.Add(new ComboboxItem("Initial Water Surface Elevation", Parameters.WSEL));

            if (model.IsSalinityOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Initial Salinity", Parameters.SAL));
            }

            if (model.IsTemperatureOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Initial Temperature", Parameters.TEM));
            }

            if (model.IsDyeOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Initial Dye Concentration", Parameters.DYE));
            }

            if (model.IsShellfishOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Initial Shellfish Larvae", Parameters.SFL));
            }

            if (model.IsSedimentOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Initial Sediment", Parameters.SED));
            }

            if (model.IsToxicsOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Initial Chemical Fate and Transport", Parameters.TOX));
            }

            if (model.IsWaterQualityOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Initial Water Quality", Parameters.WQ));
                cbxParameter.Items.Add(new ComboboxItem("Initial RPEM", Parameters.RPEM));
                cbxParameter.Items.Add(new ComboboxItem("Initial Sediment Diagenesis", Parameters.SDIAG));
            }

            cbxParameter.Items.Add(new ComboboxItem("Initial Hydrodynamics", Parameters.CEL));

            // The wind factors are offered only when there is more than one wind series, and the
            // atmospheric factors below only when there is more than one atmospheric series.
            if (model.NWSER > 1)
            {
                cbxParameter.Items.Add(new ComboboxItem("Wind Sheltering Factor", Parameters.WNDSHLT));
                cbxParameter.Items.Add(new ComboboxItem("Wind Weighting Factor", Parameters.WNDWET));
            }

            if (model.NASER > 1)
            {
                cbxParameter.Items.Add(new ComboboxItem("Solar Shading Factor", Parameters.PSHADE));
                cbxParameter.Items.Add(new ComboboxItem("Atmospheric Weighting Factor", Parameters.ATMWET));
            }

            if (model.IsWaveOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Wave Cells", Parameters.IWV));
            }

            if (model.IsVegetationOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Vegetation Cells", Parameters.VEG));
            }

            // Index 0 is always valid here because Z and ZBR are added unconditionally. The loop
            // below replaces this choice when m_parameter matches one of the items.
            cbxParameter.SelectedIndex = 0;

            if (m_parameter != null)
            {
                foreach (ComboboxItem item in cbxParameter.Items)
                {
                    if ((Parameters)item.Value == (Parameters)m_parameter)
                    {
                        cbxParameter.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills cbxClass with the classes of the chosen parameter. WQ lists the water-quality
        /// variables; SED, TOX and DYE list numbered classes using the model's counts; RPEM, SDIAG
        /// and CEL bind the 2DH quantities of a group. Any other id leaves cbxClass as it is.
        /// </summary>
        private void BindDataToCbxClass(EFDC.Parameter.Parameter param)
        {
            switch (param.ID)
            {
                case Parameters.WQ:
                    BindWaterQualityClasses();
                    break;
                case Parameters.SED:
                    BindConcentrationClasses(m_model.NSXD);
                    break;
                case Parameters.TOX:
                    BindConcentrationClasses(m_model.NTOX);
                    break;
                case Parameters.DYE:
                    BindConcentrationClasses(m_model.NDYE);
                    break;
                case Parameters.RPEM:
                    BindClasses(Group.PEM);
                    break;
                case Parameters.SDIAG:
                    BindClasses(Group.SDIAG);
                    break;
                case Parameters.CEL:
                    BindClasses(Group.VEG);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Replaces the items of cbxClass by setting DataSource to the list of 2DH quantities for
        /// the group. It returns without binding when the model or its WQModule is null, and that
        /// check applies even for the VEG group.
        /// </summary>
        private void BindClasses(Group group)
        {
            if (m_model == null || m_model.WQModule == null) return;

            cbxClass.DataSource = m_model.Parameters.GetQuatities(group, EFDC.Parameter.Parameter.VIEW_2DH, false, false, false);
        }

        /// <summary>
        /// Lists the first NWQV water-quality parameters, taken in order from WC1 onward. Each
        /// item's value is its 1-based position, so WC1 is 1 and WC3 is 3.
        /// </summary>
        private void BindWaterQualityClasses()
        {
            if (m_model == null || m_model.WQModule == null) return;

            cbxClass.Items.Clear();

            for (int i = 0; i < m_model.WQModule.NWQV; i++)
            {
                EFDC.Parameter.Parameter p = m_model.Parameters[Parameters.WC1 + i];

                // The label comes from the parameter's Desc, and the value i + 1 keeps the
                // numbering 1-based.
                cbxClass.Items.Add(new ComboboxItem(p.Desc, i + 1));
            }

            cbxClass.SelectedIndex = 0;
        }

        /// <summary>
        /// Adds count items labelled "Class 1" through "Class count", each valued 1 through count.
        /// With count 0 the list stays empty, and the guard below avoids selecting an index that
        /// does not exist.
        /// </summary>
        private void BindConcentrationClasses(int count)
        {
            if (m_model == null) return;

            cbxClass.Items.Clear();

            for (int i = 0; i < count; i++)
            {
                cbxClass.Items.Add(new ComboboxItem(string.Format("Class {0}", i + 1), i + 1));
            }

            if (cbxClass.Items.Count > 0)
                cbxClass.SelectedIndex = 0;
        }

        /// <summary>
        /// Enables the class and layer group boxes for the chosen parameter, sets nudLayer.Maximum
        /// to its layer count, and fills cbxClass where classes apply. ModifySelection later relies
        /// on these Enabled states, so this handler must have run for the current m_par before
        /// Assign is pressed.
        /// </summary>
        private void cbxParameter_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_par = GetSelectedParameter();

            // With no selection there is nothing to configure, and the controls keep their
            // previous state.
            if (m_par == null) return;

            // The labels are reset before the switch so that the station wording set for WNDWET or
            // ATMWET does not carry over to the next parameter. The Enabled flags are not reset,
            // so a parameter id that none of the cases covers keeps the previous enable state.
            grpClass.Text = "Class to Modify";
            rdbAllClasses.Text = "All Classes";
            rdbOneClass.Text = "Specify Class:";

            switch (m_par.ID)
            {
                case Parameters.Z:
                case Parameters.ZBR:
                case Parameters.IWV:
                case Parameters.VEG:
                    grpClass.Enabled = false;
                    grpLayer.Enabled = false;
                    break;
                case Parameters.SedIC_Wdens:
                case Parameters.SedIC_Porous:
                case Parameters.SedIC_LayerH:
                case Parameters.ToxBedIC:
                    // Bed parameters use the bed layer count KB as their upper layer limit,
                    // whereas the water-column cases below use Grid.KC.
                    nudLayer.Maximum = m_model.KB;
                    grpClass.Enabled = false;
                    grpLayer.Enabled = true;
                    break;
                case Parameters.WSEL:
                case Parameters.H:
                case Parameters.VEL:
                    grpClass.Enabled = false;
                    grpLayer.Enabled = false;
                    break;
                case Parameters.WNDWET:
                case Parameters.ATMWET:
                    grpClass.Text = "Station to Modify";
                    rdbAllClasses.Text = "All Stations";
                    rdbOneClass.Text = "Specify Station:";
                    grpClass.Enabled = true;
                    grpLayer.Enabled = false;
                    break;
                case Parameters.AHO:
                case Parameters.AHD:
                case Parameters.AVO:
                case Parameters.ABO:
                case Parameters.AVMX:
                case Parameters.ABMX:
                    grpClass.Enabled = false;
                    grpLayer.Enabled = false;
                    break;
                case Parameters.WNDSHLT:
                case Parameters.PSHADE:
                    grpClass.Enabled = false;
                    grpLayer.Enabled = false;
                    break;
                case Parameters.SAL:
                case Parameters.TEM:
                case Parameters.SFL:
                    // Single-constituent water-column parameters let the user choose a layer but
                    // not a class.
                    nudLayer.Maximum = m_model.Grid.KC;
                    grpClass.Enabled = false;
                    grpLayer.Enabled = true;
                    break;
                case Parameters.DYE:
                case Parameters.SED:
                case Parameters.TOX:
                    nudLayer.Maximum = m_model.Grid.KC;
                    BindDataToCbxClass(m_par);

                    grpClass.Enabled = true;
                    grpLayer.Enabled = true;
                    break;
                // Relational patterns compare the enum's underlying values, so every member that
                // lies numerically inside either range takes this branch, including WQ itself.
                case >= Parameters.WQ and <= Parameters.WC21:
                case >= Parameters.WC23 and <= Parameters.WC65:
                case Parameters.RPTOT:
                case Parameters.WQTOT:
                    grpClass.Enabled = false;
                    grpLayer.Enabled = true;
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;
                case Parameters.RPOS:
                case Parameters.RPRT:
                case Parameters.RPLF:
                case Parameters.RPSED:
                    grpClass.Enabled = false;
                    grpLayer.Enabled = false;
                    break;
                case Parameters.SedDiaIC_aH:
                case Parameters.SedDiaIC_bH:
                case Parameters.SedDiaIC_aN:
                case Parameters.SedDiaIC_alph0:
                case Parameters.SedDiaIC_alphRT:
                case Parameters.SedDiaIC_betaRT:
                    grpClass.Enabled = true;
                    grpLayer.Enabled = false;

                    // Three fixed class entries are added here. In the sediment diagenesis case of
                    // ModifySelection, entry i selects slot PosIC + i of SD.SD.
                    cbxClass.Items.Clear();
                    for (int i = 0; i < 3; i++)
                    {
                        cbxClass.Items.Add(string.Format("G-Class {0}", i + 1));
                    }
                    cbxClass.SelectedIndex = 0;
                    break;
                case Parameters.SedDiaIC_bN:
                case Parameters.SedDiaIC_aP:
                case Parameters.SedDiaIC_bP:
                case Parameters.SedDiaIC_aSi:
                case Parameters.SedDiaIC_bSi:
                    grpClass.Enabled = false;
                    grpLayer.Enabled = true;
                    // These diagenesis parameters have two layers. In ModifySelection, layer n
                    // selects slot PosIC + n - 1.
                    nudLayer.Maximum = 2;
                    break;
                case Parameters.SedDiaIC_LgTFC:
                    grpClass.Enabled = true;
                    grpLayer.Enabled = false;
                    // Two fixed entries are added, and the diagenesis case of ModifySelection
                    // reaches them as slots PosIC and PosIC + 1.
                    cbxClass.Items.Clear();
                    cbxClass.Items.Add(string.Format("C Only"));
                    cbxClass.Items.Add(string.Format("N Only"));
                    cbxClass.SelectedIndex = 0;
                    break;
                case Parameters.SedDiaIC_ALGTO:
                case Parameters.SedDiaIC_Ls:
                case Parameters.SedDiaIC_TORT:
                case Parameters.SedDiaIC_TORT1:
                case Parameters.SedDiaIC_TORT2:
                case Parameters.SedDiaIC_CLDTOC:
                case Parameters.SedDiaIC_RRTMP:
                case Parameters.SedDiaIC_RPTMP:
                    grpClass.Enabled = false;
                    grpLayer.Enabled = false;
                    break;
            }
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Reads the smoothing factor and the pass count, runs ModifySelection once per pass, and
        /// then notifies listeners once. Later passes read the values written by earlier ones, so
        /// each pass compounds the smoothing.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            if (cbxParameter.SelectedItem == null || m_selection == null) return;

            float weight = 0f;

            // When parsing fails, TryParse sets weight to 0. The 0 passes the range check, and
            // each blend then reduces to the cell's own value.
            float.TryParse(txtWeight.Text, out weight);

            // Both ends of the range are allowed. A weight of 0 keeps the current value and a
            // weight of 1 replaces it with the neighbour mean.
            if (weight < 0 || weight > 1)
            {
                DialogService.Show("The weighting must be between 0 and 1!");
                return;
            }

            int n_passes = (int)nudPasses.Value;
            if (n_passes < 0)
            {
                DialogService.Show("Invalid number of passes!");
            }

            // Only the last pass sets showMsg, so the count message appears once and reports the
            // last pass's count. With 3 passes, passes 1 and 2 run silently.
            for(int i = 0; i < n_passes; i++) 
                ModifySelection(weight, (i == n_passes-1 ? true : false));

            // Raised after all passes, so frmMain is told about the change once rather than once
            // per pass.
            if (OnDataUpdated != null)
            {
                OnDataUpdated(sender, e);
            }
        }

        /// <summary>
        /// Casts the selected item to ComboboxItem to read its Parameters id, looks that parameter
        /// up in the model and calls its IsRangeValid with the second argument set to true.
        /// </summary>
        private bool IsRangeValid(float value)
        {
            Parameters id = (Parameters)((ComboboxItem)cbxParameter.SelectedItem).Value;
            return m_model.GetParameter(id).IsRangeValid(value, true);
        }

        /// <summary>
        /// Smooths one cell property chosen by m_par.ID. It averages that property over the
        /// existing edge neighbours and blends the average with the cell's own value. For example,
        /// own 10, neighbours 12, 14 and 16, and weight 0.05 give a mean of 14 and a result of 0.95
        /// * 10 + 0.05 * 14 = 10.2.
        /// </summary>
        private float GetSmoothValue(Cell cell, float weight)
        {
            float value = 0f;

            // Only the four edge neighbours that are not null are counted, so a cell on a border
            // or corner averages over two or three cells instead of four.
            List<Cell> nList = new List<Cell>();
            if (cell.North != null)
                nList.Add(cell.North);
            if (cell.South != null)
                nList.Add(cell.South);
            if (cell.East != null)
                nList.Add(cell.East);
            if (cell.West != null)
                nList.Add(cell.West);

            // A cell with no neighbours cannot be averaged, so the sentinel tells the caller to
            // skip it.
            if (nList.Count == 0) return DATA_MISSING;

            switch (m_par.ID)                        // Parameters
            {
                case Parameters.Z:                        // elevtaion view 
                    for (int i = 0; i < nList.Count; i++)
                    {
                        value += nList[i].BELV;
                    }
                    value /= nList.Count;

                    // The cell's own BELV is weighted (1 - weight) and the neighbour mean is
                    // weighted weight.
                    return (1 - weight) * cell.BELV + weight * value;
                case Parameters.KLSMOOTH:                        // bottom active layer 
                    for (int i = 0; i < nList.Count; i++)
                    {
                        value += nList[i].KL;
                    }
                    value /= nList.Count;

                    return (1 - weight) * cell.KL + weight * value;
                case Parameters.ZBR:                      // roughness view 
                    for (int i = 0; i < nList.Count; i++)
                    {
                        value += nList[i].Rough;
                    }
                    value /= nList.Count;

                    return (1 - weight) * cell.Rough + weight * value;
                case Parameters.WSEL:
                    for (int i = 0; i < nList.Count; i++)
                    {
                        value += (nList[i].BELV + nList[i].Depth);
                    }
                    value /= nList.Count;

                    // Smooths the surface level BELV + Depth rather than the depth itself.
                    // ModifySelection then turns the result back into a depth while keeping the
                    // bottom unchanged.
                    return (1 - weight) * (cell.BELV + cell.Depth) + weight * value;
                case Parameters.H:
                    for (int i = 0; i < nList.Count; i++)
                    {
                        value += nList[i].Depth;
                    }
                    value /= nList.Count;

                    return (1 - weight) * cell.Depth + weight * value;
                case Parameters.VEG:                   // vegetation
                    for (int i = 0; i < nList.Count; i++)
                    {
                        value += nList[i].Veg;
                    }
                    value /= nList.Count;

                    return (1 - weight) * cell.Veg + weight * value;
                // K1 uses the same Rough property as ZBR.
                case Parameters.K1:
                    for (int i = 0; i < nList.Count; i++)
                    {
                        value += nList[i].Rough;
                    }
                    value /= nList.Count;

                    return (1 - weight) * cell.Rough + weight * value;
            }

            // Any parameter id without a case gives the sentinel, so ModifySelection changes
            // nothing for it.
            return DATA_MISSING;
        }

        /// <summary>
        /// Integer-array version of the blend. Entries are indexed by cell.ID - 1 and summed as
        /// floats, so the result can be fractional until the caller casts it back to int.
        /// </summary>
        private float GetSmoothValue(int[] IC, Cell cell, float weight)
        {
            float value = 0f;

            List<Cell> nList = new List<Cell>();
            if (cell.North != null)
                nList.Add(cell.North);
            if (cell.South != null)
                nList.Add(cell.South);
            if (cell.East != null)
                nList.Add(cell.East);
            if (cell.West != null)
                nList.Add(cell.West);

            if (nList.Count == 0) return DATA_MISSING;

            int cellid;

            for (int i = 0; i < nList.Count; i++)
            {
                // Cell IDs are 1-based, and subtracting 1 gives the array slot.
                cellid = nList[i].ID - 1;
                value += IC[cellid];
            }
            value /= nList.Count;

            cellid = cell.ID - 1;
            return (1 - weight) * IC[cellid] + weight * value;
        }

        /// <summary>
        /// Single-value-per-cell version. IC[cell.ID - 1] holds the value of each cell.
        /// </summary>
        private float GetSmoothValue(float[] IC, Cell cell, float weight)
        {
            float value = 0f;

            List<Cell> nList = new List<Cell>();
            if (cell.North != null)
                nList.Add(cell.North);
            if (cell.South != null)
                nList.Add(cell.South);
            if (cell.East != null)
                nList.Add(cell.East);
            if (cell.West != null)
                nList.Add(cell.West);

            if (nList.Count == 0) return DATA_MISSING;

            int cellid;

            for (int i = 0; i < nList.Count; i++)
            {
                cellid = nList[i].ID - 1;
                value += IC[cellid];
            }
            value /= nList.Count;

            cellid = cell.ID - 1;
            return (1 - weight) * IC[cellid] + weight * value;
        }

        /// <summary>
        /// Per-layer version. IC is indexed [cell][layer], and only layer lyrId is averaged and
        /// blended.
        /// </summary>
        private float GetSmoothValue(float[][] IC, int lyrId, Cell cell, float weight)
        {
            float value = 0f;

            List<Cell> nList = new List<Cell>();
            if (cell.North != null)
                nList.Add(cell.North);
            if (cell.South != null)
                nList.Add(cell.South);
            if (cell.East != null)
                nList.Add(cell.East);
            if (cell.West != null)
                nList.Add(cell.West);

            if (nList.Count == 0) return DATA_MISSING;

            int cellid;

            for (int i = 0; i < nList.Count; i++)
            {
                cellid = nList[i].ID - 1;
                value += IC[cellid][lyrId];
            }
            value /= nList.Count;

            cellid = cell.ID - 1;
            return (1 - weight) * IC[cellid][lyrId] + weight * value;
        }

        /// <summary>
        /// Per-class, per-layer version. IC is indexed [class][cell][layer], so the class index
        /// comes first and then the cell.
        /// </summary>
        private float GetSmoothValue(float[][][] IC, int clsId, int lyrId, Cell cell, float weight)
        {
            float value = 0f;

            List<Cell> nList = new List<Cell>();
            if (cell.North != null)
                nList.Add(cell.North);
            if (cell.South != null)
                nList.Add(cell.South);
            if (cell.East != null)
                nList.Add(cell.East);
            if (cell.West != null)
                nList.Add(cell.West);

            if (nList.Count == 0) return DATA_MISSING;

            int cellid;

            for (int i = 0; i < nList.Count; i++)
            {
                cellid = nList[i].ID - 1;
                value += IC[clsId][cellid][lyrId];
            }
            value /= nList.Count;

            cellid = cell.ID - 1;
            return (1 - weight) * IC[clsId][cellid][lyrId] + weight * value;
        }

        /// <summary>
        /// Applies one smoothing pass to the selected cells for m_par.ID. The blended value is
        /// written back at once, so a selected cell that is processed later averages over
        /// neighbours that may already be smoothed, and the result depends on the order of the
        /// selection. It redraws the views after every pass.
        /// </summary>
        private void ModifySelection(float weight, bool showMsg)
        {
            if (cbxParameter.SelectedItem == null || m_selection == null) return;

            Cell cell;
            int cellid;

            // nudLayer is 1-based, so layer 1 becomes index 0.
            int lyrId = (int)nudLayer.Value - 1;
            // The class index is the position in cbxClass, and it is -1 when nothing is selected.
            int clsId = cbxClass.SelectedIndex;

            SedimentModule sdModule = m_model.SedimentModule;

            float val;              // value for the modified cell
            int n_updated = 0;

            int ind;
            switch (m_par.ID)                        // Parameters
            {
                case Parameters.Z:                        // elevtaion view 
                    foreach (object obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;
                            val = GetSmoothValue(cell, weight);
                            // Cells whose result is the sentinel keep their bottom and depth and
                            // are not counted.
                            if (val != DATA_MISSING)
                            {
                                cell.UpdateBottomDepth(val, cell.Depth, m_model.HOFF);
                                n_updated++;
                            }
                        }
                    }
                    break;
                case Parameters.KLSMOOTH:                        // bottom active layer 
                    foreach (object obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;
                            val = GetSmoothValue(cell, weight);
                            if (val != DATA_MISSING)
                            {
                                // The cast truncates toward zero. KL 3 with a neighbour mean of
                                // 5.5 and weight 0.5 gives 4.25, which is stored as 4.
                                cell.KL = (int)val;
                                n_updated++;
                            }
                        }
                    }
                    break;
                case Parameters.ZBR:                      // roughness view 
                    foreach (object obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;
                            val = GetSmoothValue(cell, weight);
                            if (val != DATA_MISSING)
                            {
                                cell.Rough = val;
                                n_updated++;
                            }
                        }
                    }
                    break;
                case Parameters.WSEL:
                    foreach (object obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;
                            val = GetSmoothValue(cell, weight);
                            if (val != DATA_MISSING)
                            {
                                // The smoothed surface minus the unchanged BELV becomes the new
                                // depth. With BELV 10 and depth 2, a neighbour surface mean of 14
                                // and weight 0.25 give 0.75 * 12 + 0.25 * 14 = 12.5, which becomes
                                // depth 2.5.
                                cell.UpdateBottomDepth(cell.BELV, val-cell.BELV, m_model.HOFF);
                                n_updated++;
                            }
                        }
                    }
                    break;
                case Parameters.H:
                    foreach (object obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;
                            val = GetSmoothValue(cell, weight);
                            if (val != DATA_MISSING)
                            {
                                // Depth is set directly and is also passed to UpdateBottomDepth
                                // with BELV left unchanged.
                                cell.Depth = val;
                                cell.UpdateBottomDepth(cell.BELV, val, m_model.HOFF);
                                n_updated++;
                            }
                        }
                    }
                    break;
                case Parameters.WNDSHLT:
                    // The count returned by UpdateIC is not kept, so n_updated stays 0 and no
                    // message is shown for this case or for PSHADE.
                    this.UpdateIC(m_model.WindModule.Sheltering, weight);
                    break;
                case Parameters.WNDWET:
                    DialogService.Show("Not implemented yet!");
                    break;
                case Parameters.PSHADE:
                    this.UpdateIC(m_model.AtmModule.PShade, weight);
                    break;
                case Parameters.ATMWET:
                    DialogService.Show("Not implemented yet!");
                    break;
                case Parameters.IWV:
                    foreach (object obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;
                        }
                    }
                    break;
                case Parameters.VEG:                   // vegetation
                    foreach (object obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;
                            val = GetSmoothValue(cell, weight);
                            if (val != DATA_MISSING)
                            {
                                cell.Veg = (int)val;
                            }
                        }
                    }
                    break;
                case Parameters.K1:
                    foreach (object obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;
                            val = GetSmoothValue(cell, weight);
                            if (val != DATA_MISSING)
                            {
                                cell.Rough = val;
                            }
                        }
                    }
                    break;
                case Parameters.AHD:
                    // A non-negative scalar coefficient is multiplied by the weight instead of
                    // being averaged over cells. For example, 0.2 with weight 0.05 becomes 0.01,
                    // and each extra pass multiplies by the weight again. Otherwise only the
                    // selected cells for which isHMD is true are smoothed in MapAHD. The same
                    // pattern is used for AHO, ABO and AVO below.
                    if (m_model.HydroModule.AHD >= 0.0)
                    {
                        m_model.HydroModule.AHD *= weight;
                    }
                    else
                    {
                        foreach (object obj in m_selection)
                        {
                            if (obj is Cell)
                            {
                                cell = (Cell)obj;
                                cellid = cell.ID - 1;
                                // Only cells for which isHMD returns true are changed in the map,
                                // and none of these map updates add to n_updated.
                                if (m_model.HydroModule.isHMD(cellid))
                                {
                                    val = GetSmoothValue(m_model.HydroModule.MapAHD, cell, weight);
                                    if (val != DATA_MISSING)
                                    {
                                        m_model.HydroModule.MapAHD[cellid] = val;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Parameters.AHO:
                    if (m_model.HydroModule.AHO >= 0.0)
                    {
                        m_model.HydroModule.AHO *= weight;
                    }
                    else
                    {
                        foreach (object obj in m_selection)
                        {
                            if (obj is Cell)
                            {
                                cell = (Cell)obj;
                                cellid = cell.ID - 1;
                                if (m_model.HydroModule.isHMD(cellid))
                                {
                                    val = GetSmoothValue(m_model.HydroModule.MapAHO, cell, weight);
                                    if (val != DATA_MISSING)
                                    {
                                        m_model.HydroModule.MapAHO[cellid] = val;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Parameters.ABO:
                    if (m_model.HydroModule.ABO >= 0.0)
                    {
                        m_model.HydroModule.ABO *= weight;
                    }
                    else
                    {
                        foreach (object obj in m_selection)
                        {
                            if (obj is Cell)
                            {
                                cell = (Cell)obj;
                                cellid = cell.ID - 1;
                                if (m_model.HydroModule.isHMD(cellid))
                                {
                                    val = GetSmoothValue(m_model.HydroModule.MapABO, cell, weight);
                                    if (val != DATA_MISSING)
                                    {
                                        m_model.HydroModule.MapABO[cellid] = val;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Parameters.AVO:
                    if (m_model.HydroModule.AVO >= 0.0)
                    {
                        m_model.HydroModule.AVO *= weight;
                    }
                    else
                    {
                        foreach (object obj in m_selection)
                        {
                            if (obj is Cell)
                            {
                                cell = (Cell)obj;
                                cellid = cell.ID - 1;
                                if (m_model.HydroModule.isHMD(cellid))
                                {
                                    val = GetSmoothValue(m_model.HydroModule.MapAVO, cell, weight);
                                    if (val != DATA_MISSING)
                                    {
                                        m_model.HydroModule.MapAVO[cellid] = val;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Parameters.SAL:
                    // Only the first entry of the salinity IC is smoothed over Grid.KC layers, and
                    // the flag set afterwards is written only after the array has been changed.
                    n_updated = UpdateIC(m_model.SaltModule.IC[0], m_model.Grid.KC, lyrId, weight);
                    m_model.ISTOPT[1] = 1;          //SALINITY = 1;
                    break;
                case Parameters.TEM:
                    n_updated = UpdateIC(m_model.TempModule.IC[0], m_model.Grid.KC, lyrId, weight);
                    m_model.ISTOPT[2] = 1;          //TEMP = 1;
                    break;
                case Parameters.DYE:
                    // Dye uses the class-by-layer overload, with NDYE classes and the class picked
                    // in cbxClass.
                    n_updated = UpdateIC(m_model.DyeModule.IC, m_model.NDYE, m_model.Grid.KC, clsId, lyrId, weight);
                    m_model.ISTOPT[3] = 1;          //DYE = 1;
                    break;
                case Parameters.SFL:
                    n_updated = UpdateIC(m_model.SFLModule.IC[0], m_model.Grid.KC, lyrId, weight);
                    m_model.ISTOPT[4] = 1;          //SFL = 1;
                    break;
                case Parameters.SED:
                case Parameters.SandIC:
                case Parameters.SiltIC:
                    n_updated = UpdateIC(sdModule.IC, m_model.NSXD, m_model.Grid.KC, clsId, lyrId, weight);
                    break;
                // WC4 through WC21 map in order to IC[0] through IC[17], and WC23 follows as
                // IC[18]. For example, WC10 maps to IC[6].
                case Parameters.WC4:
                 n_updated = UpdateIC(m_model.WQModule.IC[0], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC5:
                    n_updated = UpdateIC(m_model.WQModule.IC[1], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC6:
                    n_updated = UpdateIC(m_model.WQModule.IC[2], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC7:
                    n_updated = UpdateIC(m_model.WQModule.IC[3], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC8:
                    n_updated = UpdateIC(m_model.WQModule.IC[4], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC9:
                    n_updated = UpdateIC(m_model.WQModule.IC[5], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC10:
                    n_updated = UpdateIC(m_model.WQModule.IC[6], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC11:
                    n_updated = UpdateIC(m_model.WQModule.IC[7], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC12:
                    n_updated = UpdateIC(m_model.WQModule.IC[8], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC13:
                    n_updated = UpdateIC(m_model.WQModule.IC[9], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC14:
                    n_updated = UpdateIC(m_model.WQModule.IC[10], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC15:
                    n_updated = UpdateIC(m_model.WQModule.IC[11], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC16:
                    n_updated = UpdateIC(m_model.WQModule.IC[12], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC17:
                    n_updated = UpdateIC(m_model.WQModule.IC[13], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC18:
                    n_updated = UpdateIC(m_model.WQModule.IC[14], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC19:
                    n_updated = UpdateIC(m_model.WQModule.IC[15], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC20:
                    n_updated = UpdateIC(m_model.WQModule.IC[16], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC21:
                    n_updated = UpdateIC(m_model.WQModule.IC[17], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.WC23:
                    n_updated = UpdateIC(m_model.WQModule.IC[18], m_model.Grid.KC, lyrId, weight);
                    break;
                case Parameters.RPOS:
                    n_updated = UpdateIC(m_model.WQModule.RPEM.RP_Shoot, weight);
                    break;
                case Parameters.RPRT:
                    n_updated = UpdateIC(m_model.WQModule.RPEM.RP_Root, weight);
                    break;
                case Parameters.RPLF:
                    n_updated = UpdateIC(m_model.WQModule.RPEM.RP_Epiphyte, weight);
                    break;
                case Parameters.RPSED:
                    n_updated = UpdateIC(m_model.WQModule.RPEM.RP_Detritus, weight);
                    break;
                case Parameters.SedDiaIC_aH:
                case Parameters.SedDiaIC_bH:
                case Parameters.SedDiaIC_aN:
                case Parameters.SedDiaIC_bN:
                case Parameters.SedDiaIC_aP:
                case Parameters.SedDiaIC_bP:
                case Parameters.SedDiaIC_aSi:
                case Parameters.SedDiaIC_bSi:
                case Parameters.SedDiaIC_ALGTO:
                case Parameters.SedDiaIC_Ls:
                case Parameters.SedDiaIC_LgTFC:
                case Parameters.SedDiaIC_alph0:
                case Parameters.SedDiaIC_alphRT:
                case Parameters.SedDiaIC_betaRT:
                case Parameters.SedDiaIC_TORT:
                case Parameters.SedDiaIC_TORT1:
                case Parameters.SedDiaIC_TORT2:
                case Parameters.SedDiaIC_CLDTOC:
                case Parameters.SedDiaIC_RRTMP:
                case Parameters.SedDiaIC_RPTMP:
                    // PosIC is the base slot of this parameter in SD.SD. Class or layer choices
                    // are added as offsets from it, and the base stays 0 when m_par is not a
                    // SedimentDiagenesis.
                    ind = 0;
                    if (m_par is SedimentDiagenesis)
                    {
                        ind = ((SedimentDiagenesis)m_par).PosIC;
                    }
                    foreach (object obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;
                            cellid = cell.ID - 1;
                            // Which slots are smoothed depends on which group boxes the parameter
                            // handler enabled. With both disabled, only the base slot is used;
                            // with layer only, the layer selects the offset; with class enabled,
                            // the class selects it.
                            if (!grpLayer.Enabled && !grpClass.Enabled)
                            {
                                val = GetSmoothValue(m_model.WQModule.SD.SD[ind], 0, cell, weight);
                                if (val != DATA_MISSING)
                                {
                                    m_model.WQModule.SD.SD[ind][cellid][0] = val;
                                    n_updated++;
                                }
                            }
                            else if (grpLayer.Enabled && !grpClass.Enabled)
                            {
                                // All Layers smooths both layer slots, ind and ind + 1, but only
                                // the first one adds to n_updated.
                                if (rdbAllLayers.Checked)
                                {
                                    val = GetSmoothValue(m_model.WQModule.SD.SD[ind], 0, cell, weight);
                                    if (val != DATA_MISSING)
                                    {
                                        m_model.WQModule.SD.SD[ind][cellid][0] = val;
                                        n_updated++;
                                    }

                                    val = GetSmoothValue(m_model.WQModule.SD.SD[ind + 1], 0, cell, weight);
                                    if (val != DATA_MISSING)
                                    {
                                        m_model.WQModule.SD.SD[ind + 1][cellid][0] = val;
                                    }
                                }
                                else
                                {
                                    // The layer offset is read from nudLayer again. Layer 2
                                    // selects slot ind + 1.
                                    lyrId = (int)nudLayer.Value - 1;

                                    val = GetSmoothValue(m_model.WQModule.SD.SD[ind + lyrId], 0, cell, weight);
                                    if (val != DATA_MISSING)
                                    {
                                        m_model.WQModule.SD.SD[ind + lyrId][cellid][0] = val;
                                        n_updated++;
                                    }
                                }
                            }
                            else if (grpClass.Enabled)
                            {
                                if (rdbAllClasses.Checked)
                                {
                                    // Every class slot listed in cbxClass is smoothed. n_updated
                                    // grows by up to one per class for each cell here, so the
                                    // message counts slot updates, not distinct cells.
                                    for (int i = 0; i < cbxClass.Items.Count; i++)
                                    {
                                        val = GetSmoothValue(m_model.WQModule.SD.SD[ind + i], 0, cell, weight);
                                        if (val != DATA_MISSING)
                                        {
                                            m_model.WQModule.SD.SD[ind + i][cellid][0] = val;
                                            n_updated++;
                                        }
                                    }
                                }
                                else
                                {
                                    // A specific class selects slot ind + clsId. For example,
                                    // "G-Class 2" has index 1 and selects PosIC + 1.
                                    val = GetSmoothValue(m_model.WQModule.SD.SD[ind + clsId], 0, cell, weight);
                                    if (val != DATA_MISSING)
                                    {
                                        m_model.WQModule.SD.SD[ind + clsId][cellid][0] = val;
                                        n_updated++;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Parameters.SedDiaIC_TOXICZn:
                    n_updated = UpdateIC(m_model.WQModule.SD.WQSedZn, weight);
                    break;
                case Parameters.TOX:
                    n_updated = UpdateIC(m_model.ToxicModule.ToxWC, m_model.NTOX, m_model.Grid.KC, clsId, lyrId, weight);
                    break;
                case Parameters.ToxBedIC:
                    // Bed toxics use KB layers instead of Grid.KC.
                    n_updated = UpdateIC(m_model.ToxicModule.BedToxicIC, m_model.NTOX, m_model.KB, clsId, lyrId, weight);
                    break;
                case Parameters.SedIC_TopLayer:
                    n_updated = UpdateIC(m_model.SedimentModule.TopLayerIC, weight);
                    break;
                case Parameters.SedIC_LayerH:
                    // Sediment bed initial conditions are smoothed per layer over KB layers, using
                    // the layer chosen in nudLayer.
                    n_updated = UpdateIC(m_model.SedimentModule.ThicknessIC, m_model.KB, lyrId, weight);
                    break;
                case Parameters.SedIC_Porous:
                    n_updated = UpdateIC(m_model.SedimentModule.PorosityIC, m_model.KB, lyrId, weight);
                    break;
                case Parameters.SedIC_Wdens:
                    n_updated = UpdateIC(m_model.SedimentModule.WetDensityIC, m_model.KB, lyrId, weight);
                    break;
                case Parameters.BedMap:
                    n_updated = UpdateIC(m_model.SedimentBed.BedMap, weight);
                    break;
                case Parameters.LCORENO:       //Sediment Core Layer Number
                    n_updated = UpdateIC(m_model.SedZLJ.LCORENO, weight);
                    break;
                case Parameters.TBEDIC:
                    n_updated = UpdateIC(m_model.AtmModule.TBedThk, weight);
                    break;
                default:
                    break;
            }

            // The message is shown only on the final pass and only when something changed. Its
            // count depends on the case: cells for the UpdateIC cases, and class slots for some
            // diagenesis choices.
            if (showMsg && n_updated > 0)
            {
                DialogService.Show(string.Format("Modified {0} cells!", n_updated));
            }

            // Redraw runs on every pass, even when nothing was modified.
            Redraw();
        }

        /// <summary>
        /// Smooths IC[class][cell][layer] for each selected cell, according to the class and layer
        /// radio buttons. All Classes loops over nClass and ignores clsId; Bottom Layer uses index
        /// KL - 1 of each cell. Every stored value passes through m_par.ValueInRange first. The
        /// return value counts cells that had at least one slot changed, not the number of slots.
        /// </summary>
        private int UpdateIC(float[][][] IC, int nClass, int nLayer, int clsId, int lyrId, float weight)
        {
            Cell cell;
            int cellid, i, j;
            float val;

            int n_updated = 0;

            bool modified;
            foreach (object obj in m_selection)
            {
                cell = obj as Cell;
                if (cell != null)
                {
                    cellid = cell.ID - 1;

                    modified = false;
                    // Every combination tests the layer radio buttons in the order all, one,
                    // bottom. If none of them is checked, the cell is left unchanged.
                    if (rdbAllClasses.Checked)
                    {
                        if (rdbAllLayers.Checked)
                        {
                            for (i = 0; i < nClass; i++)
                            {
                                for (j = 0; j < nLayer; j++)
                                {
                                    val = GetSmoothValue(IC, i, j, cell, weight);
                                    if (val != DATA_MISSING)
                                    {
                                        IC[i][cellid][j] = m_par.ValueInRange(val, false);
                                        modified = true;
                                    }
                                }
                            }
                        }
                        else if (rdbOneLayer.Checked)
                        {
                            for (i = 0; i < nClass; i++)
                            {
                                val = GetSmoothValue(IC, i, lyrId, cell, weight);
                                if (val != DATA_MISSING)
                                {
                                    IC[i][cellid][lyrId] = m_par.ValueInRange(val, false);
                                    modified = true;
                                }
                            }
                        }
                        else if (rdbBottomLayer.Checked)
                        {
                            for (i = 0; i < nClass; i++)
                            {
                                // The bottom layer varies per cell. A cell with KL 3 uses layer
                                // index 2.
                                val = GetSmoothValue(IC, i, cell.KL - 1, cell, weight);
                                if (val != DATA_MISSING)
                                {
                                    IC[i][cellid][cell.KL - 1] = m_par.ValueInRange(val, false);
                                    modified = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (rdbAllLayers.Checked)
                        {
                            for (j = 0; j < nLayer; j++)
                            {
                                val = GetSmoothValue(IC, clsId, j, cell, weight);
                                if (val != DATA_MISSING)
                                {
                                    IC[clsId][cellid][j] = m_par.ValueInRange(val, false);
                                    modified = true;
                                }
                            }
                        }
                        else if (rdbOneLayer.Checked)
                        {
                            val = GetSmoothValue(IC, clsId, lyrId, cell, weight);
                            if (val != DATA_MISSING)
                            {
                                IC[clsId][cellid][lyrId] = m_par.ValueInRange(val, false);
                                modified = true;
                            }
                        }
                        else if (rdbBottomLayer.Checked)
                        {
                            val = GetSmoothValue(IC, clsId, cell.KL - 1, cell, weight);
                            if (val != DATA_MISSING)
                            {
                                IC[clsId][cellid][cell.KL - 1] = m_par.ValueInRange(val, false);
                                modified = true;
                            }
                        }
                    }

                    // A cell is counted once no matter how many class or layer slots were changed.
                    // For example, 2 classes times 3 layers still adds 1.
                    if (modified)
                    {
                        n_updated++;
                    }
                }
            }

            return n_updated;
        }

        /// <summary>
        /// Smooths IC[cell][layer] for the selected cells, using all layers, the layer chosen in
        /// nudLayer, or each cell's KL - 1. Values are filtered by m_par.ValueInRange, and the
        /// return value is the number of cells changed.
        /// </summary>
        private int UpdateIC(float[][] IC, int nLayer, int lyrId, float weight)
        {
            Cell cell;
            int cellid, i;
            float val;

            int n_updated = 0;

            bool modified;
            foreach (object obj in m_selection)
            {
                cell = obj as Cell;
                if (cell != null)
                {
                    cellid = cell.ID - 1;

                    modified = false;
                    // These radio buttons are read even when grpLayer is disabled. Their Checked
                    // state from an earlier parameter still decides the layers, and All Layers is
                    // checked by default.
                    if (rdbAllLayers.Checked)
                    {
                        for (i = 0; i < nLayer; i++)
                        {
                            val = GetSmoothValue(IC, i, cell, weight);
                            if (val != DATA_MISSING)
                            {
                                IC[cellid][i] = m_par.ValueInRange(val, false);
                                modified = true;
                            }
                        }
                    }
                    else if (rdbOneLayer.Checked)
                    {
                        val = GetSmoothValue(IC, lyrId, cell, weight);
                        if (val != DATA_MISSING)
                        {
                            IC[cellid][lyrId] = m_par.ValueInRange(val, false);
                            modified = true;
                        }
                    }
                    else if (rdbBottomLayer.Checked)
                    {
                        val = GetSmoothValue(IC, cell.KL - 1, cell, weight);
                        if (val != DATA_MISSING)
                        {
                            IC[cellid][cell.KL - 1] = m_par.ValueInRange(val, false);
                            modified = true;
                        }
                    }

                    if (modified)
                    {
                        n_updated++;
                    }
                }
            }

            return n_updated;
        }

        /// <summary>
        /// Smooths a single value per cell, IC[cell.ID - 1], for each selected cell. It returns the
        /// number of cells whose value was replaced.
        /// </summary>
        private int UpdateIC(float[] IC, float weight)
        {
            float val;
            int cellid;
            int n_updated = 0;

            foreach (object obj in m_selection)
            {
                if (obj is Cell)
                {
                    Cell cell = (Cell)obj;
                    cellid = cell.ID - 1;

                    val = GetSmoothValue(IC, cell, weight);
                    if (val != DATA_MISSING)
                    {
                        IC[cellid] = m_par.ValueInRange(val, false);
                        n_updated++;
                    }
                }
            }

            return n_updated;
        }

    /// <summary>
    /// Integer version of the single-value update. The blend is computed in float and converted
    /// back to int.
    /// </summary>
    private int UpdateIC(int[] IC, float weight)
    {
      float val;
      int cellid;
      int n_updated = 0;

      foreach (object obj in m_selection)
      {
        if (obj is Cell)
        {
          Cell cell = (Cell)obj;
          cellid = cell.ID - 1;

          val = this.GetSmoothValue(IC, cell, weight);
          if (val != DATA_MISSING)
          {
            // The float-to-int cast truncates toward zero, so 2.7 becomes 2 and -1.5 becomes -1.
            IC[cellid] = (int)(m_par.ValueInRange(val, false));
            n_updated++;
          }
          }
      }

      return n_updated;
    }

        /// <summary>
        /// Refreshes every open MDI child that is a frmView2D or a frmView3D by calling UpdateTime
        /// with the model's DateBase, so the views show the edited values. Other child forms are
        /// left as they are.
        /// </summary>
        private void Redraw()
        {
            if (m_frmMain == null) return;

            foreach (Form child in m_frmMain.MdiChildren)
            {
                if (child is frmView2D)
                {
                    (child as frmView2D).UpdateTime(true, m_model.Timing.DateBase, false);
                }
                else if (child is frmView3D)
                {
                    (child as frmView3D).UpdateTime(true, m_model.Timing.DateBase, false);
                }
            }
        }

        #endregion

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Unboxes the KeyValuePair bound by BindGroup. This throws if no item is selected, which
        /// is why the caller checks SelectedItem before calling it.
        /// </summary>
        private Group GetSelectedGroup()
        {
            return ((KeyValuePair<Group, string>)cbxGroups.SelectedItem).Key;
        }

        /// <summary>
        /// Rebinds cbxParameter for the selected group, then selects the preselected parameter and
        /// sets m_par. When the selection is cleared, the parameter list is unbound instead.
        /// </summary>
        private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxGroups.SelectedItem != null)
            {
                this.Cursor = Cursors.WaitCursor;

                m_group = GetSelectedGroup();

                // The results group binds the output arrays, but GetSelectedParameter then always
                // returns RADSAL, whatever item is shown.
                if (m_group == Group.RESULTS)
                {
                    cbxParameter.DataSource = m_model.Results.OutputArray.ListArray;
                }
                else if (m_group == Group.RPEM)
                {
                    // The last argument to GetQuatities differs from the one used in BindClasses.
                    List<EFDC.Parameter.Parameter> parList = m_model.Parameters.GetQuatities(m_group, EFDC.Parameter.Parameter.VIEW_2DH, false, false, true);
                    cbxParameter.DataSource = parList;
                    // FindIndex returns -1 when CDETRITTM is not in the list, and index -1 leaves
                    // the combo box with no selection.
                    cbxParameter.SelectedIndex = parList.FindIndex(a => a.ID == Parameters.CDETRITTM);
                }
                else
                {
                    List<EFDC.Parameter.Parameter> parList = m_model.Parameters.GetQuatities(m_group, EFDC.Parameter.Parameter.VIEW_2DH, false, false, true);
                    cbxParameter.DataSource = parList;

                    // The handler is called directly so that the class and layer controls match
                    // the newly bound list.
                    cbxParameter_SelectedIndexChanged(sender, e);
                }

                // This finds the Parameter object through the model, so it is selected only if
                // that same object is in the bound list.
                if (m_parameter != null)
                {
                    cbxParameter.SelectedItem = m_model.GetParameter((Parameters)m_parameter);
                }

                // m_par is read again here because the selection may have changed after the
                // handler last ran.
                m_par = GetSelectedParameter();

                this.Cursor = Cursors.Default;
            }
            else
            {
                cbxParameter.DataSource = null;
            }
        }

        /// <summary>
        /// For the results group, the parameter is always RADSAL. Otherwise the selected item is
        /// cast to Parameter, which fits the lists bound in cbxGroups_SelectedIndexChanged, and the
        /// result is null when nothing is selected.
        /// </summary>
        private EFDC.Parameter.Parameter GetSelectedParameter()
        {
            if (m_group == Group.RESULTS)
            {
                return m_model.GetParameter(Parameters.RADSAL);
            }
            else
            {
                return (EFDC.Parameter.Parameter)cbxParameter.SelectedItem;
            }
        }

        /// <summary>
        /// Shared by all three layer radio buttons. The layer number can be edited only while
        /// Specific Layer is checked, and checking All or Bottom greys it out.
        /// </summary>
        private void rdbOneLayer_CheckedChanged(object sender, EventArgs e)
        {
            nudLayer.Enabled = rdbOneLayer.Checked;
        }
    }
}
