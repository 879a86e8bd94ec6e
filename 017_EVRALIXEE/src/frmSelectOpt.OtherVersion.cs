/*
 * Applies one arithmetic operation (add, subtract, multiply, divide or assign) to a chosen model
 * parameter on every cell in a selection. The constructor stores the model, selection, an optional
 * preselected parameter and the parent form, then fills the group combo; choosing a group fills
 * the parameter combo and sets m_par, and choosing a parameter enables or disables the class and
 * layer boxes and sets their limits. Each button turns the typed value into a scale and offset
 * pair and calls ModifySelection, which dispatches on m_par.ID to cell properties, module scalars
 * or one of the UpdateIC overloads. These compute old * scale + offset for the selected cells, and
 * the form then refreshes the parent's 2D and 3D views and raises OnDataUpdated. The radio buttons
 * and enabled states are read only when ModifySelection runs, so the state set by the parameter
 * handler governs which slots get written.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Parameter = EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
    public partial class frmSelectOpt : System.Windows.Forms.Form
    {
        /// <summary>
        /// Model whose arrays and modules are read and written by every operation.
        /// </summary>
        private Model m_model;
        /// <summary>
        /// Objects to modify; only the Cell instances in it are touched, anything else is skipped.
        /// </summary>
        private EE_Selection m_selection;
        private Form m_parent;
        /// <summary>
        /// Optional preselected parameter, held as a boxed Parameters value and cast back wherever
        /// it is compared or looked up.
        /// </summary>
        private object m_parameter;
        /// <summary>
        /// Group picked in cbxGroups; set by the group handler and read by GetSelectedParameter and
        /// by Assign to decide whether sediment beds are rebuilt.
        /// </summary>
        protected Group m_group;
        /// <summary>
        /// Parameter whose ID drives the enable rules and the ModifySelection dispatch; its
        /// ValueInRange clamps every value that UpdateIC writes.
        /// </summary>
        protected Parameter.Parameter m_par;

        /// <summary>
        /// Raised after each button operation that passes its checks, with the button's own sender
        /// and event args.
        /// </summary>
        public event EventHandler OnDataUpdated;

        /// <summary>
        /// The fields are assigned before BindGroup because binding the group combo can raise its
        /// change handler, which reads m_model and m_parameter.
        /// </summary>
        public frmSelectOpt(Model model, EE_Selection selection, object parameter, Form parent)
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_model = model;
            m_selection = selection;
            m_parameter = parameter;
            m_parent = parent;

            BindGroup(model);

            // Runs after InitializeComponent so that resized images replace the designer's button
            // images wherever a resource is found.
            LoadIcons();
        }

        /// <summary>
        /// Each id names the image resource for its button; LoadIcon keeps the designer image when
        /// nothing is found under that id.
        /// </summary>
        private void LoadIcons()
        {
            LoadIcon(51, btnAdd);
            LoadIcon(50, btnSubtract);
            LoadIcon(54, btnMult);
            LoadIcon(53, btnDivide);
            LoadIcon(52, btnAssign);            
        }

        private void LoadIcon(int id, Button ctrl)
        {
            // The id becomes the resource name, so 51 looks up "51" in LoadImage.
            Bitmap image = LoadImage(id.ToString());
            if (image != null)
            {
                ctrl.Image = image;
            }
        }

        /// <summary>
        /// Wired to the Load event in the designer; setup is done in the constructor and the combo
        /// handlers, so nothing runs here.
        /// </summary>
        private void frm_SelectOp_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the group combo and, when a parameter was passed in, selects that parameter's
        /// group so the group handler can fill the parameter list.
        /// </summary>
        private void BindGroup(Model model)
        {
            var items = model.Parameters.QuantityGroupsEdiable2DH();
            // Display shows each item's Value and the bound value is its Key, so the source has to
            // yield KeyValuePair<Group, string> items; GetSelectedGroup casts to that type.
            cbxGroups.DataSource = new BindingSource(items, null);
            cbxGroups.DisplayMember = "Value";
            cbxGroups.ValueMember = "Key";

            if (m_parameter != null)
            {
                cbxGroups.SelectedValue = m_model.GetParameter((Parameters)m_parameter).Group;
            }
        }        

        /// <summary>
        /// Builds a fixed list of labelled ComboboxItem entries that pair display text with a
        /// Parameters value, adding optional entries only for the modules or settings the model has
        /// turned on.
        /// </summary>
        public void BindParameterList(Model model)
        {
            cbxParameter.Items.Clear();

            // A null model leaves the list empty after the clear.
            if (model == null)
                return;

            cbxParameter.Items.Add(new ComboboxItem("Bottom Elevation", Parameters.BELV));
            cbxParameter.Items.Add(new ComboboxItem("Bottom Roughness", Parameters.RCBOT));
            // Active layer editing is offered only when IGRIDV equals 1.
            if (model.Grid.IGRIDV == 1)
                cbxParameter.Items.Add(new ComboboxItem("Bottom Active Layer", Parameters.ACTIVE_LAYER)); 
            cbxParameter.Items.Add(new ComboboxItem("Initial Water Depth", Parameters.DEPIC));
            cbxParameter.Items.Add(new ComboboxItem("Initial Water Surface Elevation", Parameters.PSAL));
            if (model.IsSalinityOn)
                cbxParameter.Items.Add(new ComboboxItem("Initial Salinity", Parameters.SALIC));

            if (model.IsTemperatureOn)
                cbxParameter.Items.Add(new ComboboxItem("Initial Temperature", Parameters.TEMIC));

            if (model.IsDyeOn)
                cbxParameter.Items.Add(new ComboboxItem("Initial Dye Concentration", Parameters.DYEIC));

            if (model.IsShellfishOn)
                cbxParameter.Items.Add(new ComboboxItem("Initial Shellfish Larvae", Parameters.SFLIC));

            if (model.IsSedimentOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Initial Sediment", Parameters.SSEDIC));
            }

            if (model.IsToxicsOn)
                cbxParameter.Items.Add(new ComboboxItem("Initial Chemical Fate and Transport",Parameters.TOXIC));

            if (model.IsWaterQualityOn)
            {
                cbxParameter.Items.Add(new ComboboxItem("Initial Water Quality", Parameters.WQV));
                cbxParameter.Items.Add(new ComboboxItem("Initial RPEM", Parameters.RPEM));
                cbxParameter.Items.Add(new ComboboxItem("Initial Sediment Diagenesis", Parameters.WQSS));
            }

            
            cbxParameter.Items.Add(new ComboboxItem("Initial Hydrodynamics", Parameters.KJHZ));

            // Wind factors are listed only when there is more than one wind series; the
            // atmospheric pair below follows the same rule with NASER.
            if (model.NWSER > 1)
            {
                cbxParameter.Items.Add(new ComboboxItem("Wind Sheltering Factor", Parameters.WSEL));
                cbxParameter.Items.Add(new ComboboxItem("Wind Weighting Factor", Parameters.WSPD) );
            }

            if (model.NASER > 1)
            {
                cbxParameter.Items.Add(new ComboboxItem("Solar Shading Factor", Parameters.TSHADE));
                cbxParameter.Items.Add(new ComboboxItem("Atmospheric Weighting Factor", Parameters.SOLSWRT) );
            }

            if (model.IsWaveOn)
                cbxParameter.Items.Add(new ComboboxItem("Wave Cells", Parameters.WAVEMP));

            if (model.IsVegetationOn)
                cbxParameter.Items.Add(new ComboboxItem("Vegetation Cells", Parameters.VEGTY));

            //bind data 
            cbxParameter.SelectedIndex = 0;

            // Replaces the default first entry with the entry whose enum value equals the
            // preselected parameter; with no match the first entry stays selected.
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
        /// Picks the class list for a parameter: counted classes get "Class n" names, water quality
        /// gets variable descriptions, and RPEM, diagenesis and hydrodynamics get the quantities of
        /// their group. Any other ID leaves cbxClass as it was.
        /// </summary>
        private void BindDataToCbxClass(Parameter.Parameter param)
        {
            switch (param.ID)
            {
                case Parameters.WQV:
                    BindWaterQualityClasses();
                    break;

                case Parameters.SSEDIC:
                    BindConcentrationClasses(m_model.NSXD);
                    break;

                case Parameters.BEROS:
                    BindConcentrationClasses(m_model.NSED);
                    break;

                case Parameters.BEDMAP:
                    BindConcentrationClasses(m_model.NSND);
                    break;

                case Parameters.TOXIC:
                    BindConcentrationClasses(m_model.NTOX);
                    break;

                case Parameters.DYEIC:
                    BindConcentrationClasses(m_model.NDYE);
                    break;

                case Parameters.RPEM:
                    BindClasses(Group.RPEM);
                    break;

                case Parameters.WQSS:
                    BindClasses(Group.SD);
                    break;
                case Parameters.KJHZ:
                    BindClasses( Group.HDM);
                    break;

            }
        }

        /// <summary>
        /// Returns with cbxClass unchanged when the model or its water quality module is null;
        /// otherwise binds the group's 2DH quantities as the data source.
        /// </summary>
        private void BindClasses(Group group)
        {
            if (m_model == null || m_model.WQModule == null)
                return;

            cbxClass.DataSource = m_model.Parameters.GetQuatities(group, Parameter.Parameter.VIEW_2DH, editableOnly: false, xlsOnly: false);

        }

        /// <summary>
        /// Adds one entry per water quality variable, with text taken from parameter WQV1 + i and a
        /// 1-based value; for NWQV = 3 the entries come from WQV1 to WQV1 + 2 with values 1, 2 and
        /// 3.
        /// </summary>
        private void BindWaterQualityClasses()
        {
            if (m_model == null || m_model.WQModule == null)
                return;

            cbxClass.Items.Clear();
            for (int i = 0; i < m_model.WQModule.NWQV; i++)
            {
                var p = m_model.Parameters[Parameters.WQV1 + i];
                cbxClass.Items.Add(new ComboboxItem(p.Desc, i + 1));
            }
            //bind data 
            cbxClass.SelectedIndex = 0;
        }

        /// <summary>
        /// For count = 3 this adds "Class 1" to "Class 3" with values 1 to 3. ModifySelection uses
        /// the 0-based SelectedIndex, not these values; a count of 0 leaves the list empty and
        /// nothing selected.
        /// </summary>
        private void BindConcentrationClasses(int count)
        {
            if (m_model == null)
                return;

            cbxClass.Items.Clear();
            for (int i = 0; i < count; i++)
            {
                cbxClass.Items.Add(new ComboboxItem(string.Format("Class {0}", i + 1), i + 1));
            }
            //bind data 
            if (cbxClass.Items.Count > 0)
                cbxClass.SelectedIndex = 0;

        }

        private void cbxParameter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reads m_par through GetSelectedParameter so that the output group and combo items
            // that are not parameters are handled in one place; a null result leaves all controls
            // as they were.
            m_par = GetSelectedParameter();

            if (m_par == null)
                return;

            // The labels are reset each time so that the station wording set for the weighting
            // factors does not stay on after another parameter is picked.
            grpClass.Text = "Class to Modify";
            rdbAllClasses.Text = "All Classes";
            rdbOneClass.Text = "Specify Class:";
            // IDs not listed below keep the previous enabled state and layer maximum.
            switch (m_par.ID)
            {
                case Parameters.BELV:
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;
                case Parameters.RCBOT:
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;
                case Parameters.DEPIC:
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;
                case Parameters.PSAL:
                // Handled the same way as PSAL, with neither class nor layer choice.
                case Parameters.DEPIC + 1:
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;

                case Parameters.WSEL: //Wind Sheltering Srength
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;

                // These two reuse the class box to pick stations, so only its labels change and it
                // is enabled.
                case Parameters.WSPD: //Wind Weighting Factor
                case Parameters.SOLSWRT: //Atmospheric Weighting Factor
                    {
                        rdbAllClasses.Text = "All Stations";//override and changed the ouputs message 
                        rdbOneClass.Text = "Specify Station:";

                        grpClass.Text = "Station to Modify";

                        grpClass.Enabled = true;
                        grpLayer.Enabled = false;
                    }
                    break;
                case Parameters.VEGTY: //Vegetaion
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;

                case Parameters.AHO:
                case Parameters.AHD:
                case Parameters.AVO:
                case Parameters.ABO:
                case Parameters.ABO + 1:
                case Parameters.ABO + 2:
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;

                case Parameters.TSHADE: //Solar Shading
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;

                case Parameters.WAVEMP: //Wave Cells
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;

                case Parameters.SALIC: //Initial Salinity
                case Parameters.TEMIC: //Initial Temperature
                case Parameters.SFLIC: //Shellfish
                    {
                        // The layer spinner is 1-based and ModifySelection subtracts 1, so with KC
                        // = 5 the user picks 1 to 5 and indices 0 to 4 are written.
                        nudLayer.Maximum = m_model.Grid.KC;
                        grpClass.Enabled = false;
                        grpLayer.Enabled = true;
                    }
                    break;
                case Parameters.DYEIC: //Dye                
                case Parameters.SSEDIC: //Sediment
                case Parameters.BEROS: //Cohesive Sediment 
                case Parameters.BEDMAP: //Noncohesive Sediment
                    {
                        nudLayer.Maximum = m_model.Grid.KC;
                        // The class list is filled before the box is enabled, so cbxClass matches
                        // the new parameter when the user sees it.
                        BindDataToCbxClass(m_par);

                        grpClass.Enabled = true;
                        grpLayer.Enabled = true;
                    }
                    break;

                // Relational patterns on the enum match whole blocks of water quality IDs: these
                // get a layer choice up to KC but no class choice.
                case >= Parameters.WQV and <= Parameters.WQV + 21:
                case >= Parameters.WQV + 23 and <= Parameters.WQV + 65:
                case Parameters.WQV + 130:
                case Parameters.WQV + 150:
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = true;
                        nudLayer.Maximum = m_model.Grid.KC;
                    }
                    break;

                case Parameters.RP_Shoot: //RPEM
                case Parameters.RP_Root:
                case Parameters.RP_Epiphyte:
                case Parameters.RP_Detritus:
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;

                // These diagenesis entries have three G-classes stored in consecutive SD slots;
                // ModifySelection adds the class index to the slot found from PosIC.
                case Parameters.WQSS + 1: //Sediment Diagenesis
                case Parameters.WQSS + 5:
                case Parameters.WQSS + 9:
                case Parameters.WQSS + 34:
                case Parameters.WQSS + 35:
                case Parameters.WQSS + 36:
                    {
                        grpClass.Enabled = true;
                        grpLayer.Enabled = false;

                        cbxClass.Items.Clear();
                        for (int i = 0; i < 3; i++)
                            cbxClass.Items.Add(string.Format("G-Class {0}", i + 1));
                        cbxClass.SelectedIndex = 0;
                    }
                    break;

                // These entries have two layers stored as two consecutive SD slots, so the maximum
                // is 2 and layer n writes slot PosIC + n - 1.
                case Parameters.WQSS + 13:
                case Parameters.WQSS + 16:
                case Parameters.WQSS + 19:
                case Parameters.WQSS + 22:
                case Parameters.WQSS + 25:
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = true;
                        nudLayer.Maximum = 2;
                    }
                    break;

                // The two carbon and nitrogen choices map to slot offsets 0 and 1 in
                // ModifySelection.
                case Parameters.WQSS + 31:
                    {
                        grpClass.Enabled = true;
                        grpLayer.Enabled = false;

                        cbxClass.Items.Clear();
                        cbxClass.Items.Add("C Only");
                        cbxClass.Items.Add("N Only");
                        cbxClass.SelectedIndex = 0;
                    }
                    break;

                // Neither box is enabled, so ModifySelection writes the base slot only.
                case Parameters.WQSS + 29:
                case Parameters.WQSS + 30:
                case >= Parameters.WQSS + 37 and <= Parameters.WQSS + 42:
                    {
                        grpClass.Enabled = false;
                        grpLayer.Enabled = false;
                    }
                    break;

                case Parameters.TOXIC: //Toxic
                    {
                        nudLayer.Maximum = m_model.Grid.KC;
                        BindDataToCbxClass(m_par);

                        grpClass.Enabled = true;
                        grpLayer.Enabled = true;
                    }
                    break;
                // Bed parameters use KB, the bed layer count, instead of the water column count
                // KC.
                case Parameters.TBEDIT: //Toxic
                    {
                        nudLayer.Maximum = m_model.KB;
                        grpClass.Enabled = false;
                        grpLayer.Enabled = true;
                    }
                    break;
                case Parameters.SEDTR:
                    {
                        nudLayer.Maximum = m_model.KB;
                        grpClass.Enabled = false;
                        grpLayer.Enabled = true;
                    }
                    break;
                case Parameters.RHOS:
                    {
                        nudLayer.Maximum = m_model.KB;
                        grpClass.Enabled = false;
                        grpLayer.Enabled = true;
                    }
                    break;
                case Parameters.POR:
                    {
                        nudLayer.Maximum = m_model.KB;
                        grpClass.Enabled = false;
                        grpLayer.Enabled = true;
                    }
                    break;

            }
        }

        /// <summary>
        /// float.TryParse sets the value to 0 when parsing fails, so bad text adds nothing. With
        /// scale 1 and offset equal to the value, 2.5 plus 3 gives 5.5.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (cbxParameter.SelectedItem == null || m_selection == null)
                return;

            float value = 0;
            float.TryParse(txtValue.Text, out value);

            ModifySelection(1, value);

            if (OnDataUpdated != null)
                OnDataUpdated(sender, e);
        }

        /// <summary>
        /// The offset is the negated value, so 2.5 minus 3 gives -0.5 before UpdateIC clamps it to
        /// the parameter's range.
        /// </summary>
        private void btnSubtract_Click(object sender, EventArgs e)
        {
            if (cbxParameter.SelectedItem == null || m_selection == null)
                return;

            float value = 0;
            float.TryParse(txtValue.Text, out value);

            ModifySelection(1, -value);

            if (OnDataUpdated != null)
                OnDataUpdated(sender, e);
        }

        private void btnMult_Click(object sender, EventArgs e)
        {
            if (cbxParameter.SelectedItem == null || m_selection == null)
                return;

            // The initial 1 is overwritten by TryParse; text that fails to parse returns before
            // any change, and 4 times 2.5 gives 10 as the scale with zero offset.
            float value = 1;
            if (!float.TryParse(txtValue.Text, out value))
                return;

            ModifySelection(value, 0);

            if (OnDataUpdated != null)
                OnDataUpdated(sender, e);
        }

        private void btnDivide_Click(object sender, EventArgs e)
        {
            if (cbxParameter.SelectedItem == null || m_selection == null)
                return;

            float value = 1;
            // Zero is rejected so the reciprocal below stays finite; dividing by 4 becomes a scale
            // of 0.25, which turns 8 into 2.
            if (!float.TryParse(txtValue.Text, out value) || value == 0)
                return;

            ModifySelection((float)1 / value, 0);

            if (OnDataUpdated != null)
                OnDataUpdated(sender, e);
        }

        /// <summary>
        /// A scale of 0 gives old * 0 + value = value, so every targeted slot gets the typed
        /// number; a value outside m_par's range stops the operation before anything is written.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            if (cbxParameter.SelectedItem == null || m_selection == null)
                return;

            float value = 0;
            float.TryParse(txtValue.Text, out value);

            if (!m_par.IsRangeValid(value))
                return;

            ModifySelection(0, value);


            // Sediment bed data is rebuilt after an assignment in the sediment bed group, and only
            // while the sediment module is on.
            if (m_group == Group.SEDBED && m_model.IsSedimentOn)
                m_model.SedimentBed.UpdateSedimentBeds();

            if (OnDataUpdated != null)
                OnDataUpdated(sender, e);
        }

        /// <summary>
        /// Looks up the model parameter for the selected ComboboxItem's enum value and checks the
        /// value against its range, with the second argument set to true.
        /// </summary>
        private bool IsRangeValid(float value)
        {
            Parameters param_id = (Parameters)((ComboboxItem)cbxParameter.SelectedItem).Value;
            return m_model.GetParameter(param_id).IsRangeValid(value, true);
        }

        /// <summary>
        /// Turns each selected cell into writes of old * scale + offset on the arrays or properties
        /// that belong to m_par. Cell IDs are 1-based, so array index is ID - 1, and three-level
        /// arrays are indexed [class][cell][layer].
        /// </summary>
        private void ModifySelection(float scale, float offset)
        {
            if (cbxParameter.SelectedItem == null || m_selection == null)
                return;

            Cell cell;
            int id;

            // The spinner shows 1-based layers; spinner value 1 becomes index 0.
            int layer = (int)nudLayer.Value - 1;
            // SelectedIndex is 0-based and is -1 when no class is selected.
            int cls = cbxClass.SelectedIndex;


            SedimentModule sedimentMod = m_model.SedimentModule;

            float[][][] IC;
            float[][][] IC1;
            int i;

            switch (m_par.ID)
            {
                case Parameters.BELV: //BELV-cell bottom elevation(m)
                    foreach (var obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = obj as Cell;
                            // Only the bottom elevation changes here; the cell's current depth and
                            // the model's HOFF are passed along so the cell can update its related
                            // values.
                            cell.UpdateBottomDepth(cell.BELV * scale + offset, cell.Depth, m_model.HOFF);
                        }
                    }
                    break;
                case Parameters.ACTIVE_LAYER: //SGZ-active layer thickness
                    foreach (var obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = obj as Cell;
                            // The result is cast to int, so it is truncated: KL 3 with an offset
                            // of 1.5 gives 4.5, stored as 4.
                            cell.KL = (int)(cell.KL * scale + offset);

                            // Bottom-fitting grids recompute the layer thickness set from the
                            // grid's KC after KL changes.
                            if (m_model.Grid.IGRIDV <= 1) //bottom fitting
                                cell.SetSGZ(m_model.Grid.KC);
                        }
                    }
                    break;
                case Parameters.RCBOT: //RCBOT-cell bottom equivalent sand grain roughness height(no units)
                    foreach (var obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = obj as Cell;
                            cell.Rough = cell.Rough * scale + offset;
                        }
                    }
                    break;
                case Parameters.PSAL: //initial water surface elevation
                    foreach (var obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;

                            // The water surface level is scaled, not the depth: BELV -2 with Depth
                            // 3 gives level 1, adding 0.5 gives 1.5, so the new depth is 3.5 and
                            // the bottom stays put.
                            float wl = cell.BELV + cell.Depth;
                            wl = wl * scale + offset;
                            cell.UpdateBottomDepth(cell.BELV, wl - cell.BELV, m_model.HOFF);
                        }
                    }
                    break;

                case Parameters.DEPIC: //initial water depth
                    foreach (var obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = (Cell)obj;

                            // Depth is written first so that UpdateBottomDepth receives the new
                            // depth together with the unchanged bottom.
                            cell.Depth = cell.Depth * scale + offset;
                            cell.UpdateBottomDepth(cell.BELV, cell.Depth, m_model.HOFF);
                        }
                    }
                    break;

                case Parameters.WSEL:
                    UpdateIC(m_model.WindModule.Sheltering, scale, offset);
                    break;
                case Parameters.WSPD:
                    // Only a message is shown here, so no data changes, though Redraw still runs
                    // afterwards.
                    DialogService.Show("Not implemented yet!");
                    break;

                case Parameters.TSHADE:
                    UpdateIC(m_model.AtmModule.PShade, scale, offset);
                    break;
                case Parameters.SOLSWRT:
                    DialogService.Show("Not implemented yet!");
                    break;

                case Parameters.VEGTY:
                    foreach (var obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = obj as Cell;
                            // Vegetation type is stored as an int, so the scaled result is
                            // truncated.
                            cell.Veg = (int)(cell.Veg * scale + offset);
                        }
                    }
                    break;

                case Parameters.HYDCEL:
                    foreach (var obj in m_selection)
                    {
                        if (obj is Cell)
                        {
                            cell = obj as Cell;
                            cell.Rough = (int)(cell.Rough * scale + offset);
                        }
                    }
                    break;

                case Parameters.AHD:

                    // A non-negative AHD is one value for the whole model, scaled once however
                    // many cells are selected; otherwise the per-cell map is edited, but only for
                    // cells that isHMD accepts.
                    if (m_model.HydroModule.AHD >= 0)
                    {
                        m_model.HydroModule.AHD = m_model.HydroModule.AHD * scale + offset;
                    }
                    else
                    {
                        foreach (var obj in m_selection)
                        {
                            if (obj is Cell)
                            {
                                Cell _cell = obj as Cell;
                                int _id = _cell.ID - 1;
                                if (m_model.HydroModule.isHMD(_id))
                                    m_model.HydroModule.MapAHD[_id] = m_model.HydroModule.MapAHD[_id] * scale + offset;
                            }
                        }
                    }
                    break;

                case Parameters.AHO:
                    // The choice between the single AHO value and the per-cell map is made by the
                    // sign of AHD, the same test used in the AHD case.
                    if (m_model.HydroModule.AHD >= 0)
                    {
                        m_model.HydroModule.AHO = m_model.HydroModule.AHO * scale + offset;
                    }
                    else
                    {
                        foreach (var obj in m_selection)
                        {
                            if (obj is Cell)
                            {
                                Cell _cell = obj as Cell;
                                int _id = _cell.ID - 1;
                                if (m_model.HydroModule.isHMD(_id))
                                    m_model.HydroModule.MapAHO[_id] = m_model.HydroModule.MapAHO[_id] * scale + offset;
                            }
                        }
                    }

                    break;

                case Parameters.ABO:
                    // ABO uses its own sign to choose, and its map branch writes every selected
                    // cell with no isHMD check; AVO below follows the same pattern.
                    if (m_model.HydroModule.ABO >= 0)
                    {
                        m_model.HydroModule.ABO = m_model.HydroModule.ABO * scale + offset;
                    }
                    else
                    {
                        foreach (var obj in m_selection)
                        {
                            if (obj is Cell)
                            {
                                Cell _cell = obj as Cell;
                                int _id = _cell.ID - 1;
                                m_model.HydroModule.MapABO[_id] = m_model.HydroModule.MapABO[_id] * scale + offset;
                            }
                        }
                    }
                    break;

                case Parameters.AVO:
                    {
                        if (m_model.HydroModule.AVO >= 0)
                        {
                            m_model.HydroModule.AVO = m_model.HydroModule.AVO * scale + offset;
                        }
                        else
                        {
                            foreach (var obj in m_selection)
                            {
                                if (obj is Cell)
                                {
                                    Cell _cell = obj as Cell;
                                    int _id = _cell.ID - 1;
                                    m_model.HydroModule.MapAVO[_id] = m_model.HydroModule.MapAVO[_id] * scale + offset;
                                }
                            }
                        }
                    }
                    break;

                case Parameters.SALIC:
                    // Salinity uses the first array of its module, indexed [cell][layer], and then
                    // sets element 1 of ISTOPT to 1; temperature, dye and shellfish set elements
                    // 2, 3 and 4.
                    UpdateIC(m_model.SaltModule.IC[0], m_model.Grid.KC, layer, scale, offset);
                    m_model.ISTOPT[1] = 1;
                    break;
                case Parameters.TEMIC:
                    UpdateIC(m_model.TempModule.IC[0], m_model.Grid.KC, layer, scale, offset);
                    m_model.ISTOPT[2] = 1;
                    break;
                case Parameters.DYEIC:
                    UpdateIC(m_model.DyeModule.IC, m_model.NDYE, m_model.Grid.KC, cls, layer, scale, offset);
                    m_model.ISTOPT[3] = 1;
                    break;
                case Parameters.SFLIC:
                    UpdateIC(m_model.SFLModule.IC[0], m_model.Grid.KC, layer, scale, offset);
                    m_model.ISTOPT[4] = 1;
                    break;
                case Parameters.SSEDIC: //SED?IC
                    // All NSXD classes of the sediment initial conditions are open to the class
                    // choice.
                    UpdateIC(sedimentMod.IC, m_model.NSXD, m_model.Grid.KC, cls, layer, scale, offset);
                    break;
                case Parameters.BEROS: //SED?IC(?=1, NSED)
                    {
                        // The new outer array holds references to the first NSED inner arrays, so
                        // writes through IC1 change sedimentMod.IC directly.
                        IC1 = new float[m_model.NSED][][];
                        for (int j = 0; j < m_model.NSED; j++)
                        {
                            IC1[j] = sedimentMod.IC[j];
                        }

                        UpdateIC(IC1, m_model.NSED, m_model.Grid.KC, cls, layer, scale, offset);
                    }
                    break;

                case Parameters.BEDMAP: //SNDIC(?=NSED+1, NSED + NSND)
                    {
                        // The noncohesive classes follow the cohesive ones: with NSED 2 and NSND
                        // 3, class indices 0 to 2 here refer to sediment slots 2 to 4.
                        IC = new float[m_model.NSND][][];
                        for (int j = 0; j < m_model.NSND; j++)
                            IC[j] = sedimentMod.IC[m_model.NSED + j];

                        UpdateIC(IC, m_model.NSND, m_model.Grid.KC, cls, layer, scale, offset);
                    }
                    break;

                // WQV + 4 to WQV + 21 map to water quality arrays 0 to 17 (ID minus 4), and WQV +
                // 23 maps to array 18.
                case Parameters.WQV + 4:
                    UpdateIC(m_model.WQModule.IC[0], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 5:
                    UpdateIC(m_model.WQModule.IC[1], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 6:
                    UpdateIC(m_model.WQModule.IC[2], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 7:
                    UpdateIC(m_model.WQModule.IC[3], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 8:
                    UpdateIC(m_model.WQModule.IC[4], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 9:
                    UpdateIC(m_model.WQModule.IC[5], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 10:
                    UpdateIC(m_model.WQModule.IC[6], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 11:
                    UpdateIC(m_model.WQModule.IC[7], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 12:
                    UpdateIC(m_model.WQModule.IC[8], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 13:
                    UpdateIC(m_model.WQModule.IC[9], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 14:
                    UpdateIC(m_model.WQModule.IC[10], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 15:
                    UpdateIC(m_model.WQModule.IC[11], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 16:
                    UpdateIC(m_model.WQModule.IC[12], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 17:
                    UpdateIC(m_model.WQModule.IC[13], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 18:
                    UpdateIC(m_model.WQModule.IC[14], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 19:
                    UpdateIC(m_model.WQModule.IC[15], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 20:
                    UpdateIC(m_model.WQModule.IC[16], m_model.Grid.KC, layer, scale, offset);
                    break;
                case Parameters.WQV + 21:
                    UpdateIC(m_model.WQModule.IC[17], m_model.Grid.KC, layer, scale, offset);
                    break;    
                case Parameters.WQV + 23:
                    UpdateIC(m_model.WQModule.IC[18], m_model.Grid.KC, layer, scale, offset);
                    break;

                // Rooted plant pools are per-cell arrays with no layer or class, so only the
                // selected cells' single values change.
                case Parameters.RP_Shoot:
                    UpdateIC(m_model.WQModule.RPEM.RP_Shoot, scale, offset);
                    break;
                case Parameters.RP_Root:
                    UpdateIC(m_model.WQModule.RPEM.RP_Root, scale, offset);
                    break;
                case Parameters.RP_Epiphyte:
                    UpdateIC(m_model.WQModule.RPEM.RP_Epiphyte, scale, offset);
                    break;
                case Parameters.RP_Detritus:
                    UpdateIC(m_model.WQModule.RPEM.RP_Detritus, scale, offset);
                    break;

                case Parameters.WQSS + 1: //Sediment Diagenesis
                case Parameters.WQSS + 5:
                case Parameters.WQSS + 9:
                case Parameters.WQSS + 13:
                case Parameters.WQSS + 16:
                case Parameters.WQSS + 19:
                case Parameters.WQSS + 22:
                case Parameters.WQSS + 25:
                case Parameters.WQSS + 29:
                case Parameters.WQSS + 30:
                case Parameters.WQSS + 31:
                case >= Parameters.WQSS + 34 and <= Parameters.WQSS + 42:
                    {
                        // The base SD slot comes from PosIC when m_par is a sediment diagenesis
                        // parameter; any other parameter type uses slot 0.
                        i = 0;
                        if (m_par is Parameter.SedimentDiagenesis)
                            i = (m_par as Parameter.SedimentDiagenesis).PosIC;

                        foreach (var obj in m_selection)
                        {
                            if (obj is Cell)
                            {
                                // SD is indexed [slot][cell][0]; the enabled states set when the
                                // parameter was picked decide which slots follow from the base
                                // slot.
                                id = ((Cell)obj).ID - 1;

                                // With neither box enabled only the base slot is scaled.
                                if (!grpLayer.Enabled && !grpClass.Enabled)
                                {
                                    m_model.WQModule.SD.SD[i][id][0] = m_model.WQModule.SD.SD[i][id][0] * scale + offset;
                                }
                                else if (grpLayer.Enabled && !grpClass.Enabled)
                                {
                                    // "All layers" covers the two slots i and i + 1; any other
                                    // layer choice uses the spinner, so layer 2 gives layer = 1
                                    // and slot i + 1.
                                    if (rdbAllLayers.Checked)
                                    {
                                        m_model.WQModule.SD.SD[i][id][0] = m_model.WQModule.SD.SD[i][id][0] * scale + offset;
                                        m_model.WQModule.SD.SD[i + 1][id][0] = m_model.WQModule.SD.SD[i + 1][id][0] * scale + offset;
                                    }
                                    else
                                    {
                                        m_model.WQModule.SD.SD[i + layer][id][0] = m_model.WQModule.SD.SD[i + layer][id][0] * scale + offset;
                                    }
                                }
                                else if (grpClass.Enabled)
                                {
                                    // All classes touches one slot per entry in the class list,
                                    // starting at slot i.
                                    if (rdbAllClasses.Checked)
                                    {
                                        for (int k = 0; k < cbxClass.Items.Count; k++)
                                            m_model.WQModule.SD.SD[i + k][id][0] = m_model.WQModule.SD.SD[i + k][id][0] * scale + offset;
                                    }
                                    else
                                    {
                                        // A single class is offset by its 0-based position in the
                                        // list, so "N Only" at index 1 writes slot i + 1.
                                        m_model.WQModule.SD.SD[i + cls][id][0] = m_model.WQModule.SD.SD[i + cls][id][0] * scale + offset;
                                    }
                                }
                            }
                        }
                    }
                    break;

                case Parameters.WQSS + 43: // Zinc Sediment
                    UpdateIC(m_model.WQModule.SD.WQSedZn, scale, offset);
                    break;

                case Parameters.TOXIC: //floats --active layer
                    // Water column toxics run over NTOX classes and KC layers, while the bed
                    // values below run over NTOX classes and KB bed layers.
                    UpdateIC(m_model.ToxicModule.ToxWC, m_model.NTOX, m_model.Grid.KC, cls, layer, scale, offset);
                    break;
                case Parameters.TBEDIT: //TBEDIT -- 2d
                    UpdateIC(m_model.ToxicModule.BedToxicIC, m_model.NTOX, m_model.KB, cls, layer, scale, offset);
                    break;
                case Parameters.TOXSOL:
                    UpdateIC(m_model.SedimentModule.TopLayerIC, scale, offset);
                    break;
                case Parameters.SEDTR:
                    // Bed thickness, porosity and wet density are per cell and per bed layer, with
                    // the layer chosen up to KB.
                    UpdateIC(m_model.SedimentModule.ThicknessIC, m_model.KB, layer, scale, offset);
                    break;
                case Parameters.POR: //POR(3x3xKB)
                    UpdateIC(m_model.SedimentModule.PorosityIC, m_model.KB, layer, scale, offset);
                    break;
                case Parameters.RHOS:
                    UpdateIC(m_model.SedimentModule.WetDensityIC, m_model.KB, layer, scale, offset);
                    break;
                case Parameters.TBEDIT + 1: //BEDMAP
                    UpdateIC(m_model.SedimentBed.BedMap, scale, offset);
                    break;
                case Parameters.BEDMAP_Thickness:
                    UpdateIC(m_model.SedZLJ.LCORENO, scale, offset);
                    break;
                case Parameters.BEC: //BEC
                    UpdateIC(m_model.AtmModule.TBedThk, scale, offset);
                    break;
            }


            // Runs after every dispatch, even for IDs that matched no case, so the open views show
            // the current data.
            Redraw();

        }

        /// <summary>
        /// Applies old * scale + offset to [class][cell][layer] for each selected cell and clamps
        /// each result with m_par.ValueInRange. The radio buttons are read here whether or not
        /// their group box is enabled, so with "All Classes" and "All Layers", nClass 2 and nLayer
        /// 3, each cell gets six writes.
        /// </summary>
        private void UpdateIC(float[][][] IC, int nClass, int nLayer, int clsId, int lyrId, float scale, float offset)
        {
            int j, c;
            float value;

            foreach (var obj in m_selection)
            {
                Cell _cell = obj as Cell;
                if (_cell != null)
                {
                    int cellId = ((Cell)obj).ID - 1;

                    if (rdbAllClasses.Checked)
                    {
                        if (rdbAllLayers.Checked)
                        {
                            for (c = 0; c < nClass; c++)
                                for (j = 0; j < nLayer; j++)
                                {
                                    //reset value 
                                    value = IC[c][cellId][j] * scale + offset;
                                    IC[c][cellId][j] = m_par.ValueInRange(value);
                                }
                        }
                        else if (rdbOneLayer.Checked)
                        {
                            for (c = 0; c < nClass; c++)
                            {
                                value = IC[c][cellId][lyrId] * scale + offset;
                                IC[c][cellId][lyrId] = m_par.ValueInRange(value);
                            }
                        }
                        else if (rdbBottomLayer.Checked)
                        {
                            for (c = 0; c < nClass; c++)
                            {
                                // KL is 1-based, so KL - 1 is the cell's bottom active layer
                                // index: KL 1 writes index 0.
                                value = IC[c][cellId][_cell.KL - 1] * scale + offset;
                                IC[c][cellId][_cell.KL - 1] = m_par.ValueInRange(value);
                            }
                        }

                    }
                    else //one class
                    {
                        if (rdbAllLayers.Checked)
                        {
                            for (j = 0; j < nLayer; j++)
                            {
                                value = IC[clsId][cellId][j] * scale + offset;
                                IC[clsId][cellId][j] = m_par.ValueInRange(value);
                            }
                        }
                        else if (rdbOneLayer.Checked)
                        {
                            value = IC[clsId][cellId][lyrId] * scale + offset;
                            IC[clsId][cellId][lyrId] = m_par.ValueInRange(value);
                        }
                        else if (rdbBottomLayer.Checked)
                        {
                            value = IC[clsId][cellId][_cell.KL - 1] * scale + offset;
                            IC[clsId][cellId][_cell.KL - 1] = m_par.ValueInRange(value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same layer rules as the three-level overload but with no class dimension; the array is
        /// indexed [cell][layer].
        /// </summary>
        private void UpdateIC(float[][] IC, int nLayer, int lyrId, float scale, float offset)
        {
            int j;
            float value;

            foreach (var obj in m_selection)
            {
                Cell _cell = obj as Cell;
                if (_cell != null)
                {
                    int cellId = ((Cell)obj).ID - 1;

                    {
                        if (rdbAllLayers.Checked)
                        {
                            for (j = 0; j < nLayer; j++)
                            {
                                //reset value 
                                value = IC[cellId][j] * scale + offset;
                                IC[cellId][j] = m_par.ValueInRange(value);
                            }
                        }
                        else if (rdbOneLayer.Checked)
                        {

                            value = IC[cellId][lyrId] * scale + offset;
                            IC[cellId][lyrId] = m_par.ValueInRange(value);

                        }
                        else if (rdbBottomLayer.Checked)
                        {

                            value = IC[cellId][_cell.KL - 1] * scale + offset;
                            IC[cellId][_cell.KL - 1] = m_par.ValueInRange(value);

                        }

                    }

                }
            }
        }

        /// <summary>
        /// One value per cell, with no class or layer choice; the result is still clamped to the
        /// parameter's range.
        /// </summary>
        private void UpdateIC(float[] IC, float scale, float offset)
        {
            int cellId;
            float value;
            foreach (var obj in m_selection)
            {
                if ((obj as Cell) != null)
                {
                    cellId = ((Cell)obj).ID - 1;

                    //reset value 
                    value = IC[cellId] * scale + offset;
                    IC[cellId] = m_par.ValueInRange(value);
                }
            }
        }

        private void UpdateIC(int[] IC, float scale, float offset)
        {
            int cellId;
            float value;
            foreach (var obj in m_selection)
            {
                if ((obj as Cell) != null)
                {
                    cellId = ((Cell)obj).ID - 1;

                    //reset value 
                    value = IC[cellId] * scale + offset;
                    // The clamped value is cast to int, which truncates toward zero, so 2.7 is
                    // stored as 2.
                    IC[cellId] = (int)m_par.ValueInRange(value);
                }
            }
        }

        /// <summary>
        /// Only a frmMain parent is searched; each MDI child that is a 2D or 3D view is asked to
        /// refresh at the model's base date, and other children are left alone.
        /// </summary>
        private void Redraw()
        {
            var mainForm = m_parent as frmMain;
            if (mainForm != null)
            {
                foreach (var child in mainForm.MdiChildren)
                {
                    if (child is frmView2D)
                    {
                        (child as frmView2D).UpdateTime(true, m_model.Timing.DateBase);
                    }
                    else if (child is frmView3D)
                    {
                        (child as frmView3D).UpdateTime(true, m_model.Timing.DateBase);
                    }
                }
            }
        }

        /// <summary>
        /// Wired to the Close button.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private Group GetSelectedGroup()
        {
            // Callers check SelectedItem for null first, because unboxing null to this pair type
            // would throw.
            return ((KeyValuePair<Group, string>)cbxGroups.SelectedItem).Key;
        }

        private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxGroups.SelectedItem != null)
            {
                // The wait cursor covers rebinding the parameter list, which can be slow for large
                // groups; it is put back at the end of this branch.
                this.Cursor = Cursors.WaitCursor;
                m_group = GetSelectedGroup();

                if (m_group == Group.OUTPUT)
                {
                    //binding output 
                    cbxParameter.DataSource = m_model.Results.OutputArray.ListArray;
                }
                else if (m_group == Group.WQC)
                {
                    // Water quality quantities are bound and WQV + 19 is selected; FindIndex gives
                    // -1 when it is missing, which leaves nothing selected.
                    List<Parameter.Parameter> pars = m_model.Parameters.GetQuatities(m_group, Parameter.Parameter.VIEW_2DH, editableOnly: false, xlsOnly: false, hydroOnly: true);
                    cbxParameter.DataSource = pars;
                    cbxParameter.SelectedIndex = pars.FindIndex(a => a.ID == Parameters.WQV + 19);
                }
                else
                {
                    List<Parameter.Parameter> pars = m_model.Parameters.GetQuatities(m_group, Parameter.Parameter.VIEW_2DH, editableOnly: false, xlsOnly: false, hydroOnly: true);
                    cbxParameter.DataSource = pars;
                    // The parameter handler is called directly so that m_par and the enabled
                    // states follow the new list even if the binding raised no change event.
                    cbxParameter_SelectedIndexChanged(sender, e);
                }

                // Restores the preselected parameter by selecting the object the model returns for
                // it, which works only if an equal item is in the bound list.
                if (m_parameter != null)
                    cbxParameter.SelectedItem = m_model.GetParameter((Parameters)m_parameter);


                // m_par is read again after all rebinding so that it matches the final selection.
                m_par = GetSelectedParameter();
                this.Cursor = Cursors.Default;
            }
            else
            {
                // With no group selected the parameter list is unbound, leaving it empty.
                cbxParameter.DataSource = null;
            }
        }

        private Parameter.Parameter GetSelectedParameter()
        {
            // In the output group the selected item is ignored and the bed depth parameter is
            // always returned; elsewhere a selected item that is not a Parameter yields null.
            if (m_group == Group.OUTPUT)
            {
                return m_model.GetParameter(Parameters.BED_Depth);
            }
            else
            {
                return cbxParameter.SelectedItem as Parameter.Parameter;
            }
        }

        //utils
        public Bitmap LoadImage(string name)
        {
            // The name becomes an embedded resource path such as "EVRALIX.EE.Resources.51.png".
            string resourceName = string.Format("EVRALIX.EE.Resources.{0}.png", name);
            var assembly = Assembly.GetExecutingAssembly();
            var resourceStream = assembly.GetManifestResourceStream(resourceName);
            // Images are scaled to a square 1.3 times the font height, truncated: a FontHeight of
            // 15 gives 19 by 19 pixels.
            int size = (int)(FontHeight * 1.3);
            if (resourceStream != null)
            {
                return new Bitmap(new Bitmap(resourceStream), new Size(size, size));
            }
            else
            {
                // When no embedded PNG exists, the project's resource manager is tried under the
                // same name; only a Bitmap result is used, otherwise null is returned.
                object obj = Properties.Resources.ResourceManager.GetObject(name);
                if (obj != null && obj is Bitmap)
                {
                    return new Bitmap((Bitmap)obj, new Size(size, size));
                }
            }

            return null;
        }


        /// <summary>
        /// The designer wires all three layer radios here, so the spinner is enabled exactly while
        /// "Specific Layer" is checked.
        /// </summary>
        private void rdbOneLayer_CheckedChanged(object sender, EventArgs e)
        {
            nudLayer.Enabled = rdbOneLayer.Checked;
        }
        
    }
}
