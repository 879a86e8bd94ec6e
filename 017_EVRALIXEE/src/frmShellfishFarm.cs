using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Shellfish;
using EVRALIX.EFDC;
namespace EVRALIX.EE;
/// <summary>
/// Dialog for the shellfish module: species parameters, farming zones, farm cells with initial
/// individuals, harvest times and per-cell harvest rates.
/// </summary>
public class frmShellfishFarm : frmBase
{
    // Constructor for the form
    public frmShellfishFarm()
    {
        InitializeComponent();
        Icons.ApplyDialogIcon(this);
        // Set the tooltips for the controls
        SetToolTips();
    }

    // Constructor with additional parameters for the form
    public frmShellfishFarm(Form parent, EventHandler OnRefreshEventHandler, Model model, MainMenuItems item) : this()
    {
        this.m_parent = parent; // Set the parent form
        // SetControls returns at once for a null model, leaving the designer defaults and no
        // module.
        this.SetControls(model, item); // Set the initial values of the controls
        this.OnRefreshData = OnRefreshEventHandler; // Set the event handler for refreshing data
    }
    // Protected member variables
    protected Form m_parent;
    protected Model m_model;
    // Private member variables
    private int m_NC;
    private ShellfishModule m_module;
    private EntityRepository<ShellfishClass> _mEntities;
    private EventHandler OnRefreshData;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtNC;
    private System.Windows.Forms.DataGridView dgvClass;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.TabControl tabControlShellfish;
    private System.Windows.Forms.TabPage tabPage2;
    private System.Windows.Forms.TabPage tabPage1;
    private System.Windows.Forms.CheckBox chkInterWQ;
    private System.Windows.Forms.TabPage tabPage3;
    private System.Windows.Forms.TextBox txtNZones;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TabPage tabPage4;
    private System.Windows.Forms.TextBox txtNHarvest;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Button btnEdit;
    private System.Windows.Forms.NumericUpDown nudNum;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.DataGridView dgvZones;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.DataGridView dgvHarvTimes;
    private System.Windows.Forms.TabPage tabPage5;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.DataGridView dgvFarmPosition;
    private System.Windows.Forms.Button btnAssign;
    private System.Windows.Forms.TextBox txtCells;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TabPage tabPage6;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.DataGridView dgvHarvRates;
    private System.Windows.Forms.ComboBox cbxAssignOpt;
    private System.Windows.Forms.ToolTip toolTip1;

    // This method sets the initial values of the controls based on the model and the menu item
    public void SetControls(Model model, MainMenuItems item)
    {
        if (model == null)
        {
            return;
        }

        // Get the shellfish data from the model
        this.m_model = model;
        this.m_module = model.SFLModule;
        this.m_NC = this.m_module.Classes.Count;
        // Species edits go into the list returned by Classes.Clone(). That list is put back on the
        // module only in btnOK_Click, so closing with Cancel leaves Classes as it was.
        this._mEntities = this.m_module.Classes.Clone();
        // Update the text boxes with the data values
        this.txtNC.Text = this.m_NC.ToString();
        if (this.m_NC > 0)
        {
            nudNum.Value = 1;
        }

        // Any positive ISHFWQ shows as checked. btnOK_Click writes it back as 1 or 0.
        this.chkInterWQ.Checked = this.m_module.ISHFWQ > 0;
        this.txtNHarvest.Text = this.m_module.NHR.ToString();
        this.txtCells.Text = this.m_module.NSFCELLS.ToString();
        this.txtNZones.Text = this.m_module.NsfZones.ToString();
        // Update the data grids with the data values
        this.BindClassGrid();
        this.BindZoneGrid();
        this.BindFarmPositionGrid();
        // SelectedIndex follows the order pages are added in InitializeComponent, not the tabPage
        // names. 3 is tabPage5 (Initial Conditions), 4 is tabPage4 (Harvest Times) and 5 is
        // tabPage6 (Harvest Rates). Menu items not listed leave the tab unchanged.
        switch(item)
        {
            case MainMenuItems.ShellfishFarmModelSetting:
                this.tabControlShellfish.SelectedIndex = 0;
                break;
            case MainMenuItems.ShellfishFarmSpecices:
                this.tabControlShellfish.SelectedIndex = 1;
                break;
            case MainMenuItems.ShellfishFarmSettings:
                this.tabControlShellfish.SelectedIndex = 2;
                break;
            case MainMenuItems.ShellfishFarmHarvesting:
                this.tabControlShellfish.SelectedIndex = 4;
                break;
            case MainMenuItems.ShellfishFarmPosition:
                this.tabControlShellfish.SelectedIndex = 5;
                break;
            case MainMenuItems.ShellfishFarmIC:
            case MainMenuItems.ShellfishFarmInitialCondition:
                this.tabControlShellfish.SelectedIndex = 3;
                break;
        }
        this.BindHarvestTimeGrid();
        this.BindHarvestRateGrid();

        // Update the controls based on the data values
        this.dgvClass.Enabled = m_NC > 0;
        // Farm positions need species and cells. Harvest rates need species, harvests and cells.
        this.dgvFarmPosition.Enabled = m_NC > 0 && m_module.NSFCELLS > 0;
        this.dgvHarvTimes.Enabled = m_module.NHR > 0;
        this.dgvHarvRates.Enabled = m_NC > 0 && m_module.NHR > 0 && m_module.NSFCELLS > 0;
        this.dgvZones.Enabled = m_module.NsfZones > 0;
        // Update the combo box with the assignment options
        this.BindAssignOptions();
    }

    /// <summary>
    /// Writes species values, harvest data, zones and farm cells into the module in that order. It
    /// returns early, leaving the dialog open, only when a zone depth is zero.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
        int nc;
        // This method validates and applies the user input for
        // the shellfish model settings and returns a dialog result

        if (m_model != null)
        {
            // Apply the changes to the module object
            m_model.SFLModule.Classes = _mEntities;
            txtNC.Text = m_NC.ToString();
            m_module.ISHFWQ = this.chkInterWQ.Checked ? 1 : 0;
            // The NHR set here is replaced by UpdateHarvest below, which takes the count from the
            // harvest time grid rows instead.
            if (int.TryParse(this.txtNHarvest.Text, out nc))
            {
                m_module.NHR = nc;
            }

            this.txtCells.Text = m_module.NSFCELLS.ToString();
            // Get the shellfish data from the grid
            for (int i = 1; i < dgvClass.Columns.Count; i++)
            {
                // Column 0 holds the read-only row labels and species start at column 1. Each row
                // index below is tied to one property, so reordering the rows from SpeciesTable
                // means changing these indexes as well.
                int curCol = i - 1;
                // First row is the name
                _mEntities[curCol].Name = Convert.ToString(this.dgvClass.Rows[0].Cells[i].Value);
                _mEntities[curCol].InitialConditions.IcConstant = Parse.ParseFlt(this.dgvClass.Rows[1].Cells[i].Value.ToString(), _mEntities[curCol].InitialConditions.IcConstant);
                _mEntities[curCol].dry_meat_carbon = Parse.ParseFlt(this.dgvClass.Rows[2].Cells[i].Value.ToString(), _mEntities[curCol].dry_meat_carbon);
                _mEntities[curCol].stoichiometry.nitrogen_to_carbon_ratio =
                    Parse.ParseFlt(this.dgvClass.Rows[3].Cells[i].Value.ToString(), _mEntities[curCol].stoichiometry.nitrogen_to_carbon_ratio);
                _mEntities[curCol].dry_meat_caloric = Parse.ParseFlt(this.dgvClass.Rows[4].Cells[i].Value.ToString(), _mEntities[curCol].dry_meat_caloric);
                _mEntities[curCol].length_weight_factor = Parse.ParseFlt(this.dgvClass.Rows[5].Cells[i].Value.ToString(), _mEntities[curCol].length_weight_factor);
                _mEntities[curCol].length_weight_exponent = Parse.ParseFlt(this.dgvClass.Rows[6].Cells[i].Value.ToString(), _mEntities[curCol].length_weight_exponent);
                _mEntities[curCol].filtration.max_filtration_opt = Parse.ParseInt(this.dgvClass.Rows[7].Cells[i].Value.ToString(), _mEntities[curCol].filtration.max_filtration_opt, "");
                _mEntities[curCol].filtration.max_filtration_rate = Parse.ParseFltSafe(this.dgvClass.Rows[8].Cells[i].Value.ToString(), _mEntities[curCol].filtration.max_filtration_rate, "");
                _mEntities[curCol].filtration.temperature_opt = Parse.ParseInt(this.dgvClass.Rows[9].Cells[i].Value.ToString(), _mEntities[curCol].filtration.temperature_opt, "");
                _mEntities[curCol].filtration.temperature_optimal = Parse.ParseFltSafe(this.dgvClass.Rows[10].Cells[i].Value.ToString(), _mEntities[curCol].filtration.temperature_optimal, "");
                _mEntities[curCol].filtration.temperature_effect = Parse.ParseFltSafe(this.dgvClass.Rows[11].Cells[i].Value.ToString(), _mEntities[curCol].filtration.temperature_effect, "");
                _mEntities[curCol].filtration.salinity_opt = Parse.ParseInt(this.dgvClass.Rows[12].Cells[i].Value.ToString(), _mEntities[curCol].filtration.salinity_opt, "");
                _mEntities[curCol].filtration.halved_rate_salinity = Parse.ParseFltSafe(this.dgvClass.Rows[13].Cells[i].Value.ToString(), _mEntities[curCol].filtration.halved_rate_salinity, "");
                _mEntities[curCol].filtration.sediment_opt = Parse.ParseInt(this.dgvClass.Rows[14].Cells[i].Value.ToString(), _mEntities[curCol].filtration.sediment_opt, "");
                _mEntities[curCol].filtration.dissolved_oxygen_opt = Parse.ParseInt(this.dgvClass.Rows[15].Cells[i].Value.ToString(), _mEntities[curCol].filtration.dissolved_oxygen_opt, "");
                _mEntities[curCol].filtration.one_half_rate_DO = Parse.ParseFlt(this.dgvClass.Rows[16].Cells[i].Value.ToString(), _mEntities[curCol].filtration.one_half_rate_DO);
                _mEntities[curCol].filtration.one_fourth_rate_DO = Parse.ParseFlt(this.dgvClass.Rows[17].Cells[i].Value.ToString(), _mEntities[curCol].filtration.one_fourth_rate_DO);
                _mEntities[curCol].growth.assimilation_of_POC = Parse.ParseFlt(this.dgvClass.Rows[18].Cells[i].Value.ToString(), _mEntities[curCol].growth.assimilation_of_POC);
                _mEntities[curCol].growth.assimilation_efficiency = Parse.ParseFlt(this.dgvClass.Rows[19].Cells[i].Value.ToString(), _mEntities[curCol].growth.assimilation_efficiency);
                _mEntities[curCol].growth.growth_efficiency = Parse.ParseFlt(this.dgvClass.Rows[20].Cells[i].Value.ToString(), _mEntities[curCol].growth.growth_efficiency);
                _mEntities[curCol].respiration.respiration_opt = Parse.ParseInt(this.dgvClass.Rows[21].Cells[i].Value.ToString(), _mEntities[curCol].respiration.respiration_opt, "");
                _mEntities[curCol].respiration.basal_metabolic_rate = Parse.ParseFlt(this.dgvClass.Rows[22].Cells[i].Value.ToString(), _mEntities[curCol].respiration.basal_metabolic_rate);
                _mEntities[curCol].respiration.temperature_opt = Parse.ParseInt(this.dgvClass.Rows[23].Cells[i].Value.ToString(), _mEntities[curCol].respiration.temperature_opt, "");
                _mEntities[curCol].respiration.ref_temperature = Parse.ParseFlt(this.dgvClass.Rows[24].Cells[i].Value.ToString(), _mEntities[curCol].respiration.ref_temperature);
                _mEntities[curCol].respiration.temperature_coeff = Parse.ParseFlt(this.dgvClass.Rows[25].Cells[i].Value.ToString(), _mEntities[curCol].respiration.temperature_coeff);
                _mEntities[curCol].respiration.salinity_opt = Parse.ParseInt(this.dgvClass.Rows[26].Cells[i].Value.ToString(), _mEntities[curCol].respiration.salinity_opt, "");
                _mEntities[curCol].respiration.energy_consumption = Parse.ParseFlt(this.dgvClass.Rows[27].Cells[i].Value.ToString(), _mEntities[curCol].respiration.energy_consumption);
                _mEntities[curCol].mortality.specific_rate = Parse.ParseFlt(this.dgvClass.Rows[28].Cells[i].Value.ToString(), _mEntities[curCol].mortality.specific_rate);
                _mEntities[curCol].mortality.temperature_dependent_flag = Parse.ParseInt(this.dgvClass.Rows[29].Cells[i].Value.ToString(), _mEntities[curCol].mortality.temperature_dependent_flag, "");
                _mEntities[curCol].mortality.ref_temperature = Parse.ParseFlt(this.dgvClass.Rows[30].Cells[i].Value.ToString(), _mEntities[curCol].mortality.ref_temperature);
                _mEntities[curCol].mortality.temperature_coeff = Parse.ParseFlt(this.dgvClass.Rows[31].Cells[i].Value.ToString(), _mEntities[curCol].mortality.temperature_coeff);
                _mEntities[curCol].spawning.spawning_flag = Parse.ParseInt(this.dgvClass.Rows[32].Cells[i].Value.ToString(), _mEntities[curCol].spawning.spawning_flag, "");
                _mEntities[curCol].spawning.min_temperature = Parse.ParseFlt(this.dgvClass.Rows[33].Cells[i].Value.ToString(), _mEntities[curCol].spawning.min_temperature);
                _mEntities[curCol].spawning.min_dry_weight = Parse.ParseFlt(this.dgvClass.Rows[34].Cells[i].Value.ToString(), _mEntities[curCol].spawning.min_dry_weight);
                _mEntities[curCol].spawning.min_cumulative_reproductive_biomass = Parse.ParseFlt(this.dgvClass.Rows[35].Cells[i].Value.ToString(), _mEntities[curCol].spawning.min_cumulative_reproductive_biomass);
                _mEntities[curCol].eggs.dry_weight = Parse.ParseFlt(this.dgvClass.Rows[36].Cells[i].Value.ToString(), _mEntities[curCol].eggs.dry_weight);
                _mEntities[curCol].eggs.caloric_content = Parse.ParseFlt(this.dgvClass.Rows[37].Cells[i].Value.ToString(), _mEntities[curCol].eggs.caloric_content);
                _mEntities[curCol].mortality.dead_shellfish.RPOC = Parse.ParseFlt(this.dgvClass.Rows[38].Cells[i].Value.ToString(), _mEntities[curCol].mortality.dead_shellfish.RPOC);
                _mEntities[curCol].mortality.dead_shellfish.LPOC = Parse.ParseFlt(this.dgvClass.Rows[39].Cells[i].Value.ToString(), _mEntities[curCol].mortality.dead_shellfish.LPOC);
                _mEntities[curCol].mortality.dead_shellfish.DOC = Parse.ParseFlt(this.dgvClass.Rows[40].Cells[i].Value.ToString(), _mEntities[curCol].mortality.dead_shellfish.DOC);
                _mEntities[curCol].excretion.fraction_of_carbon.RPOC = Parse.ParseFlt(this.dgvClass.Rows[41].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_carbon.RPOC);
                _mEntities[curCol].excretion.fraction_of_carbon.LPOC = Parse.ParseFlt(this.dgvClass.Rows[42].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_carbon.LPOC);
                _mEntities[curCol].excretion.fraction_of_carbon.DOC = Parse.ParseFlt(this.dgvClass.Rows[43].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_carbon.DOC);
                _mEntities[curCol].excretion.fraction_of_silica.SU = Parse.ParseFlt(this.dgvClass.Rows[44].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_silica.SU);
                _mEntities[curCol].excretion.fraction_of_phosphorus.RPOP = Parse.ParseFlt(this.dgvClass.Rows[45].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_phosphorus.RPOP);
                _mEntities[curCol].excretion.fraction_of_phosphorus.LPOP = Parse.ParseFlt(this.dgvClass.Rows[46].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_phosphorus.LPOP);
                _mEntities[curCol].excretion.fraction_of_phosphorus.DOP = Parse.ParseFlt(this.dgvClass.Rows[47].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_phosphorus.DOP);
                _mEntities[curCol].excretion.fraction_of_phosphorus.PO4 = Parse.ParseFlt(this.dgvClass.Rows[48].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_phosphorus.PO4);
                _mEntities[curCol].excretion.fraction_of_nitrogen.RPON = Parse.ParseFlt(this.dgvClass.Rows[49].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_nitrogen.RPON);
                _mEntities[curCol].excretion.fraction_of_nitrogen.LPON = Parse.ParseFlt(this.dgvClass.Rows[50].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_nitrogen.LPON);
                _mEntities[curCol].excretion.fraction_of_nitrogen.DON = Parse.ParseFlt(this.dgvClass.Rows[51].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_nitrogen.DON);
                _mEntities[curCol].excretion.fraction_of_nitrogen.NH4 = Parse.ParseFlt(this.dgvClass.Rows[52].Cells[i].Value.ToString(), _mEntities[curCol].excretion.fraction_of_nitrogen.NH4);
            }

            // Get the harvesting data from the grid
            this.UpdateHarvest();
            // A zero depth keeps the dialog open. By this point the species values have already
            // been written and UpdateHarvest has already run.
            if (this.ValidateZoneData())
            {
                this.UpdateZone();
            }
            else
            {
                return;
            }

            // This runs after UpdateZone, so the zone range check in UpdateFarmPosition uses the
            // NsfZones just taken from the zone grid, not the count the dialog opened with.
            this.UpdateFarmPosition();

            // Set the dialog result
            this.DialogResult = DialogResult.OK;
        }
    }

    private void txtNC_KeyDown(object sender, KeyEventArgs e)
    {
        // This method handles the key press event for the txtNC text box
        // It changes the number of shellfish classes and updates the UI accordingly

        // Check if the key pressed is the enter key and the text box value is a valid integer
        int speciesCount;
        // Only Enter commits. Text that doesn't parse, zero, negative or unchanged counts are
        // ignored.
        if (e.KeyCode == Keys.Enter && int.TryParse(this.txtNC.Text, out speciesCount))
        {
            // Check if the number of shellfish classes has changed
            if (speciesCount != m_NC && speciesCount > 0)
            {
                // Ask the user if they want to proceed with the change
                // If the user cancels, reset the text box value to the previous one
                // If the user confirms, proceed with the change
                if (EVRALIX.Common.SystemHelpers.DialogService.Show("If you want to change the number of shellfish species,\nyou will need to update the initial conditions of shellfish weights and shellfish individuals as well.\nDo you want to change it?",
                    "Number of shellfish species change", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    this.txtNC.Text = this.m_NC.ToString();
                    return;
                }
                // The limit is checked after the confirmation. A count above 100 leaves the typed
                // text in place and changes nothing.
                if (speciesCount > 100)
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show( "Number of Shellfish Species must not exceed 100", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // Update the shellfish classes array
                this.m_NC = speciesCount;
                _mEntities = _mEntities ?? new EntityRepository<ShellfishClass>();
                // Species are trimmed from the end, then appended, so existing species keep their
                // data. Going from 3 to 5 adds ids 4 and 5 named "Species 4" and "Species 5".
                // Going from 5 to 2 removes the last three.
                for (int i = _mEntities.Count; i > this.m_NC; i--)
                {
                    _mEntities.RemoveAt(i - 1);
                }
                for (int i = _mEntities.Count; i < this.m_NC; i++)
                {
                    _mEntities.Add(new ShellfishClass(i + 1, m_model.NALGAE) { Name = string.Format("Species {0}", i + 1) });

                }
                // Update the module with the new shellfish classes
                this.m_module.NSF = this.m_NC;
                // The binders below read per-species arrays up to NSF or m_NC, so they run only
                // after NSF is set and the arrays are resized.
                this.m_module.ResizeArrays();
                // Update the data grids with the new values
                this.BindClassGrid();
                this.BindZoneGrid();
                this.BindFarmPositionGrid();
                this.BindHarvestTimeGrid();
                this.BindHarvestRateGrid();
                // speciesCount is at least 1 here and nudNum's Minimum is 1, so the spinner ends up within
                // 1 to m_NC.
                if (this.nudNum.Value > this.m_NC)
                {
                    this.nudNum.Value = this.m_NC;
                }
                this.nudNum.Maximum = this.m_NC;
                this.nudNum.Enabled = this.m_NC > 0;
                if (this.nudNum.Value < 1 && this.m_NC > 0)
                {
                    this.nudNum.Value = 1;
                }
                this.btnEdit.Enabled = this.nudNum.Value > 0;
                // Update the enabled state of the data grids with the new values
                this.dgvClass.Enabled = this.m_NC > 0;
                this.dgvFarmPosition.Enabled = this.m_NC > 0;

                // Update the combo box with the assignment options
                this.BindAssignOptions();
            }
        }
    }

    // This method binds the assignment options to the combo box
    public void BindAssignOptions()
    {
        // Clear the combo box items
        this.cbxAssignOpt.Items.Clear();
        // Add the farm zone number option
        this.cbxAssignOpt.Items.Add("Farm Zone Number");
        // Add the initial individuals options for each shellfish class
        for (int i = 0; i < m_NC; i++)
        {
            // Item k+1 corresponds to species k. btnAssign_Click relies on this offset by
            // subtracting one from the selected index, and item 0 is always the zone option.
            this.cbxAssignOpt.Items.Add("IC for " + _mEntities[i].Name);
        }
        // Set the default selected index to the first option
        this.cbxAssignOpt.SelectedIndex = 0;
    }

    private void UpdateFarmPosition()
    {
        float val;
        int cellID, cellI, cellJ, zone;
        string errors = "";
        int zoneCount = m_module.NsfZones;



        // The grid allows added rows, so its last row is the new-row placeholder and not a farm
        // cell. For example, 4 filled rows give a RowCount of 5 and NSFCELLS becomes 4.
        m_module.NSFCELLS = this.dgvFarmPosition.RowCount - 1;
        for (int i = 0; i < m_module.NSFCELLS; i++)
        {
            var farmCell = m_module.Cells[i];
            int.TryParse(this.dgvFarmPosition.Rows[i].Cells[0].Value.ToString(), out cellID);
            int.TryParse(this.dgvFarmPosition.Rows[i].Cells[1].Value.ToString(), out cellI);
            int.TryParse(this.dgvFarmPosition.Rows[i].Cells[2].Value.ToString(), out cellJ);
            Cell realC = m_model.Grid.Cell(cellI,cellJ);
            farmCell.address.L = realC != null ? realC.ID + 1 : cellID;
            farmCell.address.I = cellI;
            farmCell.address.J = cellJ;
            if (int.TryParse(this.dgvFarmPosition.Rows[i].Cells[3].Value.ToString(), out zone))
            {
                farmCell.zone = zone;
            }

            for (int j = 0; j < this.m_module.NSF; j++)
            {
                if (float.TryParse(this.dgvFarmPosition.Rows[i].Cells[j + 4].Value.ToString(), out val))
                {
                    farmCell.initial_conditions.individuals[j] = val;
                }
                // the species' initial weight, which the farm file reader takes back from the cells
                farmCell.initial_conditions.weights[j] = _mEntities[j].InitialConditions.IcConstant;
            }

            // Zones are numbered 1 to NsfZones. Errors from all rows are gathered into one
            // message. The method returns nothing, so the caller continues after the message.
            if (farmCell.zone < 1 || farmCell.zone > zoneCount)
            {
                errors += $"Invalid zone number {farmCell.zone} in data row {i + 1}!\n";
            }
        }

        if (!string.IsNullOrEmpty(errors))
        {
            EVRALIX.Common.SystemHelpers.DialogService.Show(errors, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    private void BindClassGrid()
    {
        try
        {
            DataTable ds = m_module.SpeciesTable(_mEntities);

            dgvClass.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            dgvClass.DataSource = ds;
            int width = 70;

            /*Some of the auto-generated alignment styles were messing up the text formatting and hiding parts of the text.
                Override this by forcing a middle alignment on all the cells*/
            for (int i = 0; i < m_NC; i++)
            {
                dgvClass.Columns[i + 1].Width = width;
                dgvClass.Columns[i + 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }

            dgvClass.Columns[0].ReadOnly = true;
            dgvClass.Columns[0].Width = 260;
            // Sorting is turned off on every column because btnOK_Click reads each species
            // property from a fixed row index. A sorted view would shift values into the wrong
            // properties.
            dgvClass.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
        }
        catch (Exception ex)
        {
            EVRALIX.Common.SystemHelpers.DialogService.Show("Could not bind data. " + ex.Message);
        }

    }

    // This method updates the harvest arrays in the module from the data grid
    private void UpdateHarvest()
    {
        // Set the number of harvests in the module to the number of rows in the data grid
        this.m_module.NHR = this.dgvHarvTimes.RowCount - 1;
        // Resize the harvest arrays in the module to match the new number of harvests
        ArrayResize.Resize1D<float>(ref this.m_module.Harvest.mid_days, this.m_module.NHR);
        // min_sizes is laid out as [species][harvest], and the loop below writes min_sizes[j][i]
        // with j the species and i the harvest row. float.TryParse writes 0 into the element when
        // the text doesn't parse, so a blank cell becomes 0 rather than keeping the old value.
        ArrayResize.Resize2D<float>(ref this.m_module.Harvest.min_sizes, this.m_NC, this.m_module.NHR);
        // Loop through each row in the data grid
        for (int i = 0; i < this.m_module.NHR; i++)
        {
            // Get the mid-day value from the first cell of the row and parse it as a float
            float.TryParse(this.dgvHarvTimes.Rows[i].Cells[0].Value.ToString(), out this.m_module.Harvest.mid_days[i]);
            // Loop through each column in the data grid
            for (int j = 0; j < this.m_NC; j++)
            {
                // Get the minimum size value from the cell of the new column and parse it as a float
                float.TryParse(this.dgvHarvTimes.Rows[i].Cells[j + 1].Value.ToString(), out this.m_module.Harvest.min_sizes[j][i]);
            }
        }
    }

    // This method validates the zone data from the data grid
    // It returns true if the data is valid, and false otherwise
    private bool ValidateZoneData()
    {
        // Commits the cell being edited so the depth check sees what was just typed.
        this.dgvZones.CommitEdit(DataGridViewDataErrorContexts.Formatting);
        // Check if the module has any zones
        if (this.m_module.Zones != null)
        {
            // Loop through each row in the data grid
            for (int i = 0; i < this.dgvZones.RowCount - 1; i++)
            {
                float depth;
                // Get the depth value from the index 2 and parse it as a float
                if (float.TryParse(this.dgvZones.Rows[i].Cells[2].Value.ToString(), out depth))
                {
                    // Check if the depth is zero
                    if (depth == 0)
                    {
                        // Show an error message to the user
                        EVRALIX.Common.SystemHelpers.DialogService.Show("Depth should be greater than 0", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Clear the selection in the data grid and select the invalid cell
                        this.dgvZones.ClearSelection();
                        // Selects the offending depth cell so the user can see which row failed.
                        this.dgvZones.Rows[i].Cells[2].Selected = true;
                        // Return false to indicate that the data is invalid
                        return false;
                    }
                }
            }
        }

        // Return true to indicate that the data is valid
        return true;
    }

    private void UpdateZone()
    {
        this.m_module.NsfZones = this.dgvZones.RowCount - 1;
        // Check if the module has any zones
        if (this.m_module.Zones != null && this.dgvZones.RowCount > 0)
        {
            // Loop through each row in the data grid
            for (int i = 0; i < this.dgvZones.RowCount - 1; i++)
            {
                var zoneValue = this.m_module.Zones[i];
                zoneValue = zoneValue ?? new ShellfishFarm(m_module.NSF);
                // Get the zone name from index 0
                zoneValue.Name = this.dgvZones.Rows[i].Cells[0].Value.ToString();
                // Type, depth and death rates are overwritten only when their cell parses, so a
                // blank or bad cell keeps the zone's current value. The name is always taken as
                // typed.
                int zoneType;
                // Get the zone type from the index of 1 and parse it as an integer
                if (int.TryParse(this.dgvZones.Rows[i].Cells[1].Value.ToString(), out zoneType))
                {
                    zoneValue.Type = zoneType;
                }
                float cellValue;
                // Get the installed depth from the index of 2 and parse it as a float
                if (float.TryParse(this.dgvZones.Rows[i].Cells[2].Value.ToString(), out cellValue))
                {
                    zoneValue.installed_depth = cellValue;
                }
                // Loop through each shellfish class in the module
                for (int j = 0; j < this.m_module.NSF; j++)
                {
                    // Get the death rate value from the index of j + 3 and parse it as a float
                    if (float.TryParse(this.dgvZones.Rows[i].Cells[j + 3].Value.ToString(), out cellValue))
                    {
                        zoneValue.death_rate[j] = cellValue;
                    }
                }
                // Written back so that a zone created for a null slot above ends up in the list.
                this.m_module.Zones[i] = zoneValue;
            }
            // Zones of rows deleted in the grid are dropped, also when there are no farm cells.
            while (this.m_module.Zones.Count > this.dgvZones.RowCount - 1)
            {
                this.m_module.Zones.RemoveAt(this.m_module.Zones.Count - 1);
            }
        }
    }

    private void BindZoneGrid()
    {
        if (this.m_module.Zones == null)
        {
            return;
        }


        // Any exception while building or binding is swallowed, which leaves the grid with its
        // previous data source.
        try
        {
            // Columns are Name, Type and Depth, then one death-rate column per species, so species
            // j sits at column j + 3.
            DataTable zoneData = new DataTable("farmingzone");
            zoneData.Columns.Add("Name");
            zoneData.Columns.Add("Type");
            zoneData.Columns.Add("Depth (m)");
            for (int i = 0; i < m_NC; i++)
            {
                string text = "Death Rate (1/day)\n" + _mEntities[i].Name;
                zoneData.Columns.Add(text);
            }

            DataRow row = null;
            for (int i = 0; i < this.m_module.Zones.Count; i++)
            {
                row = zoneData.NewRow();
                zoneData.Rows.Add(row);
            }

            for (int i = 0; i < this.m_module.Zones.Count; i++)
            {
                var zoneValue = this.m_module.Zones[i];
                if (zoneValue != null)
                {
                    zoneData.Rows[i][0] = zoneValue.Name;
                    zoneData.Rows[i][1] = zoneValue.Type;
                    zoneData.Rows[i][2] = zoneValue.installed_depth;
                    for (int j = 0; j < this.m_module.NSF; j++)
                    {
                        zoneData.Rows[i][j + 3] = zoneValue.death_rate[j];
                    }
                }

            }
            // Mono's grid throws autosizing columns while a data source adds them: the mode is set again once bound.
            this.dgvZones.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            this.dgvZones.DataSource = zoneData;
            this.dgvZones.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            // Widths cover the three fixed columns plus one per species.
            for (int i = 0; i < this.m_module.NSF + 3; i++)
            {
                this.dgvZones.Columns[i].Width = 80;
            }
        }
        catch { }
    }

    private void BindFarmPositionGrid()
    {
        DataTable farmPosition = new DataTable("farmingposition");
        // Columns are L, I, J and Zone, then one initial-individuals column per species at k + 4.
        // UpdateFarmPosition reads them at the same offsets.
        farmPosition.Columns.Add("L");
        farmPosition.Columns.Add("I");
        farmPosition.Columns.Add("J");
        farmPosition.Columns.Add("Zone");
        for (int i = 0; i < m_NC; i++)
        {
            string text = "IC #\n" + _mEntities[i].Name;
            farmPosition.Columns.Add(text);
        }

        DataRow row = null;
        for (int j = 0; j < this.m_module.NSFCELLS; j++)
        {
            row = farmPosition.NewRow();
            farmPosition.Rows.Add(row);
        }

        for (int j = 0; j < this.m_module.NSFCELLS; j++)
        {
            ShellfishCell FishCell = this.m_module.Cells[j];
            int lVal = (FishCell.address.L);
            farmPosition.Rows[j][0] = lVal.ToString();
            Cell c = m_model.Grid.Cell(lVal-1);
            if(c != null)
            {
                farmPosition.Rows[j][1] = c.Col.ToString();
                farmPosition.Rows[j][2] = c.Row.ToString();

            }
            farmPosition.Rows[j][3] = FishCell.zone.ToString();
            // Without an individuals array, the per-species columns of that row stay blank.
            if (FishCell.initial_conditions.individuals != null)
            {
                for (int k = 0; k < m_NC; k++)
                {
                    farmPosition.Rows[j][k + 4] = FishCell.initial_conditions.individuals[k];
                }
            }
        }

        dgvFarmPosition.Columns.Clear();
        var bs = new BindingSource(farmPosition, null);
        dgvFarmPosition.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        dgvFarmPosition.DataSource = bs;
        dgvFarmPosition.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
        dgvFarmPosition.Columns[0].Width = 50;
        dgvFarmPosition.Columns[1].Width = 50;
        dgvFarmPosition.Columns[2].Width = 50;
        dgvFarmPosition.Columns[3].Width = 80;



    }

    private void BindHarvestTimeGrid()
    {
        // Create a new data table for the harvest times
        DataTable dtH = new DataTable("harvest");
        // Add a column for the mid-day of each harvest
        dtH.Columns.Add("Day of Mid-harvest");
        // Add a column for each shellfish class, with its minimum harvest size
        for (int i = 0; i < this.m_NC; i++)
        {
            // Get the shellfish class name
            string text = "Min. Weight\n" + _mEntities[i].Name;
            // Add the column name from the class name
            dtH.Columns.Add(text);
        }

        // Rows are created for all NHR harvests even when the arrays are shorter. The length
        // checks below leave those cells blank instead of throwing.
        DataRow dataRow = null;
        // Loop through each row in the data table
        for (int i = 0; i < this.m_module.NHR; i++)
        {
            dataRow = dtH.NewRow();
            dtH.Rows.Add(dataRow);
        }

        // Loop through each row in the data table
        for (int j = 0; j < this.m_module.NHR; j++)
        {
            // Check if the mid-day array in the module is not empty and has enough elements
            if (j < this.m_module.Harvest.mid_days.Length)
            {
                dtH.Rows[j][0] = this.m_module.Harvest.mid_days[j];
                // Check if the size array in the module is not empty and has enough elements
                if (this.m_module.Harvest.min_sizes != null)
                {
                    // Loop through each class
                    for (int k = 0; k < this.m_NC; k++)
                    {
                        // min_sizes is laid out as [species][harvest], as UpdateHarvest writes it
                        if (k < this.m_module.Harvest.min_sizes.Length && j < this.m_module.Harvest.min_sizes[k].Length)
                        {
                            // Set the cell value to the size value
                            dtH.Rows[j][k + 1] = this.m_module.Harvest.min_sizes[k][j];
                        }
                    }
                }

            }
        }

        this.dgvHarvTimes.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        this.dgvHarvTimes.DataSource = dtH;
        this.dgvHarvTimes.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
        this.dgvHarvTimes.Columns[0].Width = 100;
    }

    private void BindHarvestRateGrid()
    {
        // Create a new data table for the harvest rates
        DataTable harvestRates = new DataTable("harvestrates");
        // Add columns for L, I and J
        DataColumn dataColumn = harvestRates.Columns.Add("L");
        DataColumn dataColumn2 = harvestRates.Columns.Add("I");
        DataColumn dataColumn3 = harvestRates.Columns.Add("J");
        DataRow dataRow = null;
        // Loop through each shellfish cell in the module
        for (int i = 0; i < this.m_module.NSFCELLS; i++)
        {
            dataRow = harvestRates.NewRow();
            harvestRates.Rows.Add(dataRow);
            ShellfishCell FishCell = this.m_module.Cells[i];
            int lVal = FishCell.address.L;
            harvestRates.Rows[i][0] = lVal.ToString();
            Cell c = m_model.Grid.Cell(lVal - 1);
            if (c != null)
            {
                harvestRates.Rows[i][1] = c.Col.ToString();
                harvestRates.Rows[i][2] = c.Row.ToString();

            }
        }

        // Bind the data table to the data grid view
        this.dgvHarvRates.Columns.Clear();
        // The previous Columns.Clear also removes the "Edit" button column added at the end of
        // this method. Without it, each rebind would add another button column.
        var bs = new BindingSource(harvestRates, null);
        this.dgvHarvRates.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        this.dgvHarvRates.DataSource = bs;
        // Set the column widths
        this.dgvHarvRates.Columns[0].Width = 50;
        this.dgvHarvRates.Columns[1].Width = 50;
        this.dgvHarvRates.Columns[2].Width = 50;
        // Add a button column for AQHR editing
        DataGridViewButtonColumn dataGridViewButtonColumn = new DataGridViewButtonColumn
        {
            Name = "btnAQHR",
            HeaderText = "Harvest Rate",
            Text = "Edit",
            UseColumnTextForButtonValue = true
        };
        this.dgvHarvRates.Columns.Add(dataGridViewButtonColumn);
        this.dgvHarvRates.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
        // Make the L, I and J columns read-only
        dataColumn.ReadOnly = true;
        dataColumn2.ReadOnly = true;
        dataColumn3.ReadOnly = true;
    }

    private void btnAssign_Click(object sender, EventArgs e)
    {
        // This method assigns the selected value to the selected cells of the grid

        // Get the selected assignment option from the combo box
        string caption = "Shellfish Farm Zone";
        int selectedIndex = this.cbxAssignOpt.SelectedIndex;
        // Check if the selected index is greater than 0 (second option)
        if (selectedIndex > 0)
        {
            // Update the caption to the second option
            caption = "Initial Individuals for " + m_module.Classes[selectedIndex - 1].Name;
        }

        ShellfishCell _ShellfishCell = null;
        // Create a form for assigning cells with the caption and default value
        frmAssignCells frmAssignCells = new frmAssignCells(m_model, "Shellfish Farm Assignments", "Default " + caption, 0f);
        // Show the form as a dialog and get the result
        if (frmAssignCells.ShowDialog() == DialogResult.OK)
        {
            // Get the values from the form
            bool overwrite = frmAssignCells.IsOverwrite;
            // Values holds one entry per grid cell in Grid.Cells order, and NaN marks a cell that
            // gets no value. A null array or a length other than the grid cell count changes no
            // cell.
            float[] v = frmAssignCells.Values;
            int j = m_model.Grid.Cells.Count;
            if (v != null && v.Length == j)
            {
                // Clear the existing cells if overwrite is checked
                if (overwrite)
                {
                    // With overwrite, every shellfish cell is dropped first. Afterwards only grid
                    // cells with a non-NaN value remain, whichever option is selected.
                    m_module.Cells.Clear();
                }

                // Loop through each grid cell
                for (int i = 0; i < j; i++)
                {
                    Cell cell = m_model.Grid.Cells[i];
                    // Check if the value of the cell is valid
                    if (!float.IsNaN(v[i]))
                    {
                        // Find the shellfish cell with the same row and column as the grid cell
                        ShellfishCell _matchCells = (from c in m_module.Cells where c.address.I == cell.Col && c.address.J == cell.Row select c).FirstOrDefault();
                        // Use the existing cell if found, otherwise add a new one
                        if (_matchCells == null)
                        {
                            // Matching is by I == Col and J == Row, so a grid cell already in the
                            // list is updated instead of added twice.
                            _ShellfishCell = m_module.AddCell(cell);
                        }
                        else
                        {
                            _ShellfishCell = _matchCells;
                        }

                        // Check if the selected index is 0 (first option)
                        if (selectedIndex == 0)
                        {
                            // The value is truncated to an int, so 2.9 assigns zone 2.
                            _ShellfishCell.zone = (int)v[i];
                        }
                        else if (_ShellfishCell.initial_conditions.individuals != null)
                        {
                            // Use the correct option index from the combo box.
                            _ShellfishCell.initial_conditions.individuals[selectedIndex - 1] = v[i];
                        }

                    }
                }
            }

            // Show a message box with the assignment summary
            EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("{0} of {1} has been applied successfully to {2} grid cells.", caption, frmAssignCells.Value, frmAssignCells.Count), caption, MessageBoxButtons.OK, MessageBoxIcon.None);
            // The grids show the module's cells, which UpdateFarmPosition reads back on OK.
            this.txtCells.Text = m_module.NSFCELLS.ToString();
            this.BindFarmPositionGrid();
            this.BindHarvestRateGrid();
            this.dgvFarmPosition.Enabled = m_NC > 0 && m_module.NSFCELLS > 0;
        }
    }

    private void radioButton3_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void rdbKobayashi_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void rdbCernoNoel_CheckedChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// chkInterWQ's CheckedChanged is wired here. Its state is read only in btnOK_Click.
    /// </summary>
    private void chkFiltrTemp_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void chkFiltrSalt_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void chkFiltrTSS_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void chkFiltrDO_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void dgvClass_KeyDown(object sender, KeyEventArgs e)
    {
        // This method handles the user pasting data into the data grid view
        EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvClass);
    }

    private void txtNHarvest_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            // When the text doesn't parse, NHR keeps its value but val stays 0, so the harvest
            // time grid is disabled.
            int val = 0;
            if (int.TryParse(txtNHarvest.Text, out val))
            {
                m_module.NHR = val;
            }
            m_module.ResizeArrays();
            BindHarvestTimeGrid();
            BindHarvestRateGrid();
            this.dgvHarvTimes.Enabled = val > 0;
        }
    }

    /// <summary>
    /// Edits the species entry in the dialog's working list, not the module's list. The index is
    /// checked against that list first.
    /// </summary>
    private void btnEdit_Click(object sender, EventArgs e)
    {
        // Get the shellfish number from the nudNum control
        int speciesNum = (int)this.nudNum.Value;
        // Check if the shellfish number is valid
        if (speciesNum > 0 && speciesNum <= _mEntities.Count)
        {
            // Create a new frmShellfish form with the shellfish data at the index
            frmShellfish frmShellfish = new frmShellfish(m_model, _mEntities[speciesNum - 1]);
            // Set the control center of the form to the parent
            Utilities.SetControlCenter(this, frmShellfish);
            // Show the form as a dialog and get the result
            if (frmShellfish.ShowDialog() == DialogResult.OK)
            {
                // Rebind the data grids with the updated values
                this.BindClassGrid();
                // The zone grid is rebound too because its death-rate column headers include the
                // species names.
                this.BindZoneGrid();
            }
        }
    }

    private void txtNZones_KeyDown(object sender, KeyEventArgs e)
    {
        int zoneCount;
        // Check if the key pressed is the enter key
        if (e.KeyCode == Keys.Enter && int.TryParse(txtNZones.Text, out zoneCount))
        {
            // Set the number of zones in the module to the parsed value
            m_module.NsfZones = zoneCount;
            // Create a new array of shellfish farm objects for the zones
            m_module.Zones = m_module.Zones ?? new List<ShellfishFarm>();
            // Zones are trimmed from the end and new ones appended, so existing zones keep their
            // data. Going from 2 to 4 adds "Farm Group 3" and "Farm Group 4", and 0 empties the
            // list.
            for (int i = m_module.Zones.Count; i > zoneCount; i--)
            {
                m_module.Zones.RemoveAt(i - 1);
            }
            for (int i = m_module.Zones.Count; i < zoneCount; i++)
            {
                m_module.Zones.Add(new ShellfishFarm(m_module.NSF) { Name = string.Format("Farm Group {0}", i + 1) });

            }
            this.BindZoneGrid();
            this.dgvZones.Enabled = zoneCount > 0;
        }
    }

    /// <summary>
    /// Forwards to the harvest rate handler, which acts only on button columns. Clicks on this
    /// grid's text columns therefore do nothing.
    /// </summary>
    private void dgvFarmPosition_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        // This method handles the cell content click event for the dgvFarmPosition data grid view
        // It checks if the clicked cell is a button cell and opens the frmShellfishAQHR form
        dgvHarvRates_CellContentClick(sender, e);
    }

    /// <summary>
    /// Acts only on button-column clicks. A RowIndex of -1 is the header row and is ignored.
    /// </summary>
    private void dgvHarvRates_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        // Get the data grid view object
        DataGridView dataGridView = (DataGridView)sender;
        // Check if the clicked cell is a button cell
        if (dataGridView.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
        {
            // Get the I index from the second cell of the row
            int fickCellI;
            if (int.TryParse(dataGridView.Rows[e.RowIndex].Cells[0].Value.ToString(), out fickCellI))
            {
                // Update the harvest data from the grid
                this.UpdateHarvest();
                // Create the frmShellfishAQHR form with the model and the index
                frmShellfishAQHR frmShellfishAQHR = new frmShellfishAQHR(this, m_model, fickCellI);
                // Set the control center of the form to the parent
                Utilities.SetControlCenter(this, frmShellfishAQHR);
                // Show the form as a dialog
                frmShellfishAQHR.ShowDialog();
            }
            else
                DialogService.Show("L is invalid", EE_Config.ApplicationName());
        }
    }
    private void dgvZones_KeyDown(object sender, KeyEventArgs e)
    {
        EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvZones);
    }

    private void dgvHarvestTime_KeyDown(object sender, KeyEventArgs e)
    {
        // This method handles the user pasting data into the data grid view
        EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvHarvTimes);
    }

    private void dgvHarvestRate_KeyDown(object sender, KeyEventArgs e)
    {
        // This method handles the user pasting data into the data grid view
        EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvHarvRates);
    }

    private void dgvFarmPosition_KeyDown(object sender, KeyEventArgs e)
    {
        EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvFarmPosition);
    }

    /// <summary>
    /// Keeps the L column and the I/J columns pointing at the same grid cell. EditedFormattedValue
    /// is read because the typed text is not yet committed to Value when the cell is left.
    /// </summary>
    private void dgvFarmPosition_CellLeave(object sender, DataGridViewCellEventArgs e)
    {
        // Get the row from data grid.
        DataGridViewRow row = dgvFarmPosition.Rows[e.RowIndex];
        // Get the column index of the current editing cell.
        int columnIndex = e.ColumnIndex;
        int cellID, cellI, cellJ;
        // Check if the cell's column index is 0.
        switch (columnIndex)
        {
            case 0: // If column index is 0, then:

                // Try to parse the value in this cell as an integer.
                if (int.TryParse(row.Cells[0].EditedFormattedValue.ToString(), out cellID))
                {
                    // Check if the cell with this ID exists in the grid.
                    Cell realC = m_model.Grid.Cell(cellID - 1);
                    if (realC != null)
                    {
                        // Set the values in the columns.
                        row.Cells[1].Value = realC.Col.ToString();
                        row.Cells[2].Value = realC.Row.ToString();
                    }
                    else
                    {
                        // Clear the values in these columns.
                        row.Cells[1].Value = "";
                        row.Cells[2].Value = "";
                    }
                }
                break;
            case 1:
            case 2: // If column index is 1 or 2, then:
                // Get the values for i and j from the row.
                if (int.TryParse(row.Cells[1].EditedFormattedValue.ToString(), out cellI) && int.TryParse(row.Cells[2].EditedFormattedValue.ToString(), out cellJ))
                {
                    // Check if the cell at (i,j) exists in the grid.
                    Cell realC = m_model.Grid.Cell(cellI, cellJ);
                    if (realC != null)
                    {
                        // Remember 0 based indexes.
                        // Set the value in the ID column to match.
                        row.Cells[0].Value = (realC.ID + 1).ToString();
                    }
                    else
                    {
                        // Clear the value in this column.
                        row.Cells[0].Value = "";
                    }
                }
                break;
        }
    }

    private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
    {
        // Get the data grid view object from the sender parameter
        DataGridView dgView = sender as DataGridView;
        // Call the static method from the CustomDraw class to draw the row id with a custom style
        CustomDraw.DataGridViewRowID(dgView, e);
    }

    private void SetToolTips()
    {
        // Create a new ToolTip object
        ToolTip toolTip = new ToolTip();
        // Set a tooltip for the txtNC text box
        toolTip.SetToolTip(this.txtNC, "Number of Shellfish Species");
        // Set a tooltip for the chkInterWQ check box
        toolTip.SetToolTip(this.chkInterWQ, "Toggle Shellfish Interaction with Eutrophication");
        // Set a tooltip for the txtNHarvest text box
        toolTip.SetToolTip(this.txtNHarvest, "Number of Shellfish Harvests");
        // Set a tooltip for the txtCells text box
        toolTip.SetToolTip(this.txtCells, "Number of Model Grid Cells with Shellfish");
        // Set a tooltip for the txtNZones text box
        toolTip.SetToolTip(this.txtNZones, "Number of Zones for Shellfish Growth");
        // Set a tooltip for the nudNum control
        toolTip.SetToolTip(nudNum, "The Number of the Current Shellfish Species");
        // Set a tooltip for the btnEdit button
        toolTip.SetToolTip(this.btnEdit, "Edit the Current Shellfish Species");
        // Set a tooltip for the dgvClass data grid view
        toolTip.SetToolTip(this.dgvClass, "Data for the Shellfish Species");
        // Set a tooltip for the dgvZones data grid view
        toolTip.SetToolTip(this.dgvZones, "Data for Shellfish Zones");
        // Set a tooltip for the dgvFarmPosition data grid view
        toolTip.SetToolTip(this.dgvFarmPosition, "Locations of Shellfish Farms and Initial Individuals");
        // Set a tooltip for the dgvHarvTimes data grid view
        toolTip.SetToolTip(this.dgvHarvTimes, "The Day of Mid-Harvest and Min. Weight for Shellfish Harvesting");
        // Set a tooltip for the dgvHarvRates data grid view
        toolTip.SetToolTip(this.dgvHarvRates, "The Rates of Shellfish Harvests");
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.dgvClass = new System.Windows.Forms.DataGridView();
        this.btnCancel = new System.Windows.Forms.Button();
        this.btnOK = new System.Windows.Forms.Button();
        this.label1 = new System.Windows.Forms.Label();
        this.txtNC = new System.Windows.Forms.TextBox();
        this.panel1 = new System.Windows.Forms.Panel();
        this.btnEdit = new System.Windows.Forms.Button();
        this.nudNum = new System.Windows.Forms.NumericUpDown();
        this.panel2 = new System.Windows.Forms.Panel();
        this.tabControlShellfish = new System.Windows.Forms.TabControl();
        this.tabPage1 = new System.Windows.Forms.TabPage();
        this.chkInterWQ = new System.Windows.Forms.CheckBox();
        this.tabPage2 = new System.Windows.Forms.TabPage();
        this.tabPage3 = new System.Windows.Forms.TabPage();
        this.groupBox2 = new System.Windows.Forms.GroupBox();
        this.dgvZones = new System.Windows.Forms.DataGridView();
        this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtNZones = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.tabPage5 = new System.Windows.Forms.TabPage();
        this.cbxAssignOpt = new System.Windows.Forms.ComboBox();
        this.btnAssign = new System.Windows.Forms.Button();
        this.txtCells = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.groupBox4 = new System.Windows.Forms.GroupBox();
        this.dgvFarmPosition = new System.Windows.Forms.DataGridView();
        this.tabPage4 = new System.Windows.Forms.TabPage();
        this.groupBox3 = new System.Windows.Forms.GroupBox();
        this.dgvHarvTimes = new System.Windows.Forms.DataGridView();
        this.txtNHarvest = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.tabPage6 = new System.Windows.Forms.TabPage();
        this.groupBox5 = new System.Windows.Forms.GroupBox();
        this.dgvHarvRates = new System.Windows.Forms.DataGridView();
        this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
        this.groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvClass)).BeginInit();
        this.panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nudNum)).BeginInit();
        this.panel2.SuspendLayout();
        this.tabControlShellfish.SuspendLayout();
        this.tabPage1.SuspendLayout();
        this.tabPage2.SuspendLayout();
        this.tabPage3.SuspendLayout();
        this.groupBox2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvZones)).BeginInit();
        this.tabPage5.SuspendLayout();
        this.groupBox4.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvFarmPosition)).BeginInit();
        this.tabPage4.SuspendLayout();
        this.groupBox3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvHarvTimes)).BeginInit();
        this.tabPage6.SuspendLayout();
        this.groupBox5.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvHarvRates)).BeginInit();
        this.SuspendLayout();
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.dgvClass);
        this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.groupBox1.Location = new System.Drawing.Point(2, 2);
        this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.groupBox1.Size = new System.Drawing.Size(574, 364);
        this.groupBox1.TabIndex = 32;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Shellfish Species";
        // 
        // dgvClass
        // 
        this.dgvClass.AllowUserToAddRows = false;
        this.dgvClass.AllowUserToDeleteRows = false;
        this.dgvClass.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
        this.dgvClass.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dgvClass.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dgvClass.Location = new System.Drawing.Point(4, 19);
        this.dgvClass.Margin = new System.Windows.Forms.Padding(2);
        this.dgvClass.Name = "dgvClass";
        this.dgvClass.RowHeadersWidth = 51;
        this.dgvClass.Size = new System.Drawing.Size(566, 342);
        this.dgvClass.TabIndex = 0;
        this.dgvClass.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
        this.dgvClass.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvClass_KeyDown);
        // 
        // btnCancel
        // 
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Location = new System.Drawing.Point(485, 10);
        this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(88, 27);
        this.btnCancel.TabIndex = 34;
        this.btnCancel.Text = "&Cancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        // 
        // btnOK
        // 
        this.btnOK.Location = new System.Drawing.Point(335, 10);
        this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new System.Drawing.Size(88, 27);
        this.btnOK.TabIndex = 33;
        this.btnOK.Text = "&OK";
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
        // 
        // label1
        // 
        this.label1.Location = new System.Drawing.Point(13, 12);
        this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(205, 23);
        this.label1.TabIndex = 35;
        this.label1.Text = "Number of Shellfish Species:";
        this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // txtNC
        // 
        this.txtNC.Location = new System.Drawing.Point(223, 12);
        this.txtNC.Margin = new System.Windows.Forms.Padding(2);
        this.txtNC.Name = "txtNC";
        this.txtNC.Size = new System.Drawing.Size(70, 23);
        this.txtNC.TabIndex = 36;
        this.toolTip1.SetToolTip(this.txtNC, "Number of Shellfish Species");
        this.txtNC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNC_KeyDown);
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.btnEdit);
        this.panel1.Controls.Add(this.nudNum);
        this.panel1.Controls.Add(this.txtNC);
        this.panel1.Controls.Add(this.label1);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Margin = new System.Windows.Forms.Padding(2);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(586, 45);
        this.panel1.TabIndex = 0;
        // 
        // btnEdit
        // 
        this.btnEdit.Location = new System.Drawing.Point(380, 10);
        this.btnEdit.Margin = new System.Windows.Forms.Padding(2);
        this.btnEdit.Name = "btnEdit";
        this.btnEdit.Size = new System.Drawing.Size(88, 27);
        this.btnEdit.TabIndex = 38;
        this.btnEdit.Text = "Edit Species";
        this.btnEdit.UseVisualStyleBackColor = true;
        this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
        // 
        // nudNum
        // 
        this.nudNum.Location = new System.Drawing.Point(299, 12);
        this.nudNum.Margin = new System.Windows.Forms.Padding(2);
        this.nudNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.nudNum.Name = "nudNum";
        this.nudNum.Size = new System.Drawing.Size(59, 23);
        this.nudNum.TabIndex = 37;
        this.nudNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        // 
        // panel2
        // 
        this.panel2.Controls.Add(this.btnOK);
        this.panel2.Controls.Add(this.btnCancel);
        this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panel2.Location = new System.Drawing.Point(0, 441);
        this.panel2.Margin = new System.Windows.Forms.Padding(2);
        this.panel2.Name = "panel2";
        this.panel2.Size = new System.Drawing.Size(586, 45);
        this.panel2.TabIndex = 40;
        // 
        // tabControlShellfish
        // 
        this.tabControlShellfish.Controls.Add(this.tabPage1);
        this.tabControlShellfish.Controls.Add(this.tabPage2);
        this.tabControlShellfish.Controls.Add(this.tabPage3);
        this.tabControlShellfish.Controls.Add(this.tabPage5);
        this.tabControlShellfish.Controls.Add(this.tabPage4);
        this.tabControlShellfish.Controls.Add(this.tabPage6);
        this.tabControlShellfish.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabControlShellfish.Location = new System.Drawing.Point(0, 45);
        this.tabControlShellfish.Margin = new System.Windows.Forms.Padding(2);
        this.tabControlShellfish.Name = "tabControlShellfish";
        this.tabControlShellfish.SelectedIndex = 0;
        this.tabControlShellfish.Size = new System.Drawing.Size(586, 396);
        this.tabControlShellfish.TabIndex = 39;
        // 
        // tabPage1
        // 
        this.tabPage1.Controls.Add(this.chkInterWQ);
        this.tabPage1.Location = new System.Drawing.Point(4, 24);
        this.tabPage1.Margin = new System.Windows.Forms.Padding(2);
        this.tabPage1.Name = "tabPage1";
        this.tabPage1.Padding = new System.Windows.Forms.Padding(2);
        this.tabPage1.Size = new System.Drawing.Size(578, 368);
        this.tabPage1.TabIndex = 1;
        this.tabPage1.Text = "Model Settings";
        this.tabPage1.UseVisualStyleBackColor = true;
        // 
        // chkInterWQ
        // 
        this.chkInterWQ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chkInterWQ.AutoSize = true;
        this.chkInterWQ.Location = new System.Drawing.Point(54, 21);
        this.chkInterWQ.Margin = new System.Windows.Forms.Padding(2);
        this.chkInterWQ.Name = "chkInterWQ";
        this.chkInterWQ.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.chkInterWQ.Size = new System.Drawing.Size(211, 19);
        this.chkInterWQ.TabIndex = 2;
        this.chkInterWQ.Text = "Interact with Eutrophication Module";
        this.chkInterWQ.UseVisualStyleBackColor = true;
        this.chkInterWQ.CheckedChanged += new System.EventHandler(this.chkFiltrTemp_CheckedChanged);
        // 
        // tabPage2
        // 
        this.tabPage2.Controls.Add(this.groupBox1);
        this.tabPage2.Location = new System.Drawing.Point(4, 24);
        this.tabPage2.Margin = new System.Windows.Forms.Padding(2);
        this.tabPage2.Name = "tabPage2";
        this.tabPage2.Padding = new System.Windows.Forms.Padding(2);
        this.tabPage2.Size = new System.Drawing.Size(578, 368);
        this.tabPage2.TabIndex = 0;
        this.tabPage2.Text = "Shellfish Species";
        this.tabPage2.UseVisualStyleBackColor = true;
        // 
        // tabPage3
        // 
        this.tabPage3.Controls.Add(this.groupBox2);
        this.tabPage3.Controls.Add(this.txtNZones);
        this.tabPage3.Controls.Add(this.label2);
        this.tabPage3.Location = new System.Drawing.Point(4, 24);
        this.tabPage3.Margin = new System.Windows.Forms.Padding(2);
        this.tabPage3.Name = "tabPage3";
        this.tabPage3.Padding = new System.Windows.Forms.Padding(2);
        this.tabPage3.Size = new System.Drawing.Size(578, 368);
        this.tabPage3.TabIndex = 2;
        this.tabPage3.Text = "Farm Settings";
        this.tabPage3.UseVisualStyleBackColor = true;
        // 
        // groupBox2
        // 
        this.groupBox2.Controls.Add(this.dgvZones);
        this.groupBox2.Location = new System.Drawing.Point(5, 37);
        this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
        this.groupBox2.Size = new System.Drawing.Size(569, 317);
        this.groupBox2.TabIndex = 14;
        this.groupBox2.TabStop = false;
        this.groupBox2.Text = "Shellfish Farming Zones";
        // 
        // dgvZones
        // 
        this.dgvZones.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
        this.dgvZones.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dgvZones.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dgvZones.Location = new System.Drawing.Point(2, 18);
        this.dgvZones.Margin = new System.Windows.Forms.Padding(2);
        this.dgvZones.Name = "dgvZones";
        this.dgvZones.RowHeadersWidth = 51;
        this.dgvZones.Size = new System.Drawing.Size(565, 297);
        this.dgvZones.TabIndex = 0;
        this.dgvZones.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
        this.dgvZones.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvZones_KeyDown);
        // 
        // dataGridViewTextBoxColumn1
        // 
        this.dataGridViewTextBoxColumn1.HeaderText = "Name";
        this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
        this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        this.dataGridViewTextBoxColumn1.Width = 150;
        // 
        // dataGridViewTextBoxColumn2
        // 
        this.dataGridViewTextBoxColumn2.HeaderText = "Type";
        this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
        this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
        this.dataGridViewTextBoxColumn2.Width = 125;
        // 
        // dataGridViewTextBoxColumn3
        // 
        this.dataGridViewTextBoxColumn3.HeaderText = "Depth (m)";
        this.dataGridViewTextBoxColumn3.MinimumWidth = 6;
        this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
        this.dataGridViewTextBoxColumn3.Width = 125;
        // 
        // dataGridViewTextBoxColumn4
        // 
        this.dataGridViewTextBoxColumn4.HeaderText = "K Death";
        this.dataGridViewTextBoxColumn4.MinimumWidth = 6;
        this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
        this.dataGridViewTextBoxColumn4.Width = 125;
        // 
        // txtNZones
        // 
        this.txtNZones.Location = new System.Drawing.Point(218, 9);
        this.txtNZones.Margin = new System.Windows.Forms.Padding(2);
        this.txtNZones.Name = "txtNZones";
        this.txtNZones.Size = new System.Drawing.Size(70, 23);
        this.txtNZones.TabIndex = 8;
        this.toolTip1.SetToolTip(this.txtNZones, "Number of Farming Zones");
        this.txtNZones.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNZones_KeyDown);
        // 
        // label2
        // 
        this.label2.Location = new System.Drawing.Point(8, 9);
        this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(205, 23);
        this.label2.TabIndex = 5;
        this.label2.Text = "Number of Farming Zones:";
        this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // tabPage5
        // 
        this.tabPage5.Controls.Add(this.cbxAssignOpt);
        this.tabPage5.Controls.Add(this.btnAssign);
        this.tabPage5.Controls.Add(this.txtCells);
        this.tabPage5.Controls.Add(this.label6);
        this.tabPage5.Controls.Add(this.groupBox4);
        this.tabPage5.Location = new System.Drawing.Point(4, 24);
        this.tabPage5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.tabPage5.Name = "tabPage5";
        this.tabPage5.Size = new System.Drawing.Size(578, 368);
        this.tabPage5.TabIndex = 4;
        this.tabPage5.Text = "Initial Conditions";
        this.tabPage5.UseVisualStyleBackColor = true;
        // 
        // cbxAssignOpt
        // 
        this.cbxAssignOpt.FormattingEnabled = true;
        this.cbxAssignOpt.Location = new System.Drawing.Point(304, 14);
        this.cbxAssignOpt.Margin = new System.Windows.Forms.Padding(2);
        this.cbxAssignOpt.Name = "cbxAssignOpt";
        this.cbxAssignOpt.Size = new System.Drawing.Size(151, 23);
        this.cbxAssignOpt.TabIndex = 20;
        // 
        // btnAssign
        // 
        this.btnAssign.Location = new System.Drawing.Point(460, 13);
        this.btnAssign.Margin = new System.Windows.Forms.Padding(2);
        this.btnAssign.Name = "btnAssign";
        this.btnAssign.Size = new System.Drawing.Size(65, 25);
        this.btnAssign.TabIndex = 19;
        this.btnAssign.Text = "Assign";
        this.btnAssign.UseVisualStyleBackColor = true;
        this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
        // 
        // txtCells
        // 
        this.txtCells.Location = new System.Drawing.Point(217, 14);
        this.txtCells.Margin = new System.Windows.Forms.Padding(2);
        this.txtCells.Name = "txtCells";
        this.txtCells.ReadOnly = true;
        this.txtCells.Size = new System.Drawing.Size(72, 23);
        this.txtCells.TabIndex = 18;
        this.toolTip1.SetToolTip(this.txtCells, "Number of Shellfish Cells");
        // 
        // label6
        // 
        this.label6.Location = new System.Drawing.Point(8, 14);
        this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(205, 23);
        this.label6.TabIndex = 17;
        this.label6.Text = "Number of Shellfish Cells:";
        this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // groupBox4
        // 
        this.groupBox4.Controls.Add(this.dgvFarmPosition);
        this.groupBox4.Location = new System.Drawing.Point(12, 42);
        this.groupBox4.Margin = new System.Windows.Forms.Padding(2);
        this.groupBox4.Name = "groupBox4";
        this.groupBox4.Padding = new System.Windows.Forms.Padding(2);
        this.groupBox4.Size = new System.Drawing.Size(560, 314);
        this.groupBox4.TabIndex = 16;
        this.groupBox4.TabStop = false;
        this.groupBox4.Text = "Initial Individuals";
        // 
        // dgvFarmPosition
        // 
        this.dgvFarmPosition.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
        this.dgvFarmPosition.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dgvFarmPosition.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dgvFarmPosition.Location = new System.Drawing.Point(2, 18);
        this.dgvFarmPosition.Margin = new System.Windows.Forms.Padding(2);
        this.dgvFarmPosition.Name = "dgvFarmPosition";
        this.dgvFarmPosition.RowHeadersWidth = 51;
        this.dgvFarmPosition.Size = new System.Drawing.Size(556, 294);
        this.dgvFarmPosition.TabIndex = 0;
        this.dgvFarmPosition.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFarmPosition_CellContentClick);
        this.dgvFarmPosition.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFarmPosition_CellLeave);
        this.dgvFarmPosition.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
        this.dgvFarmPosition.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvFarmPosition_KeyDown);
        // 
        // tabPage4
        // 
        this.tabPage4.Controls.Add(this.groupBox3);
        this.tabPage4.Controls.Add(this.txtNHarvest);
        this.tabPage4.Controls.Add(this.label4);
        this.tabPage4.Location = new System.Drawing.Point(4, 24);
        this.tabPage4.Margin = new System.Windows.Forms.Padding(2);
        this.tabPage4.Name = "tabPage4";
        this.tabPage4.Padding = new System.Windows.Forms.Padding(2);
        this.tabPage4.Size = new System.Drawing.Size(578, 368);
        this.tabPage4.TabIndex = 3;
        this.tabPage4.Text = "Harvest Times";
        this.tabPage4.UseVisualStyleBackColor = true;
        // 
        // groupBox3
        // 
        this.groupBox3.Controls.Add(this.dgvHarvTimes);
        this.groupBox3.Location = new System.Drawing.Point(8, 37);
        this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
        this.groupBox3.Name = "groupBox3";
        this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
        this.groupBox3.Size = new System.Drawing.Size(564, 315);
        this.groupBox3.TabIndex = 15;
        this.groupBox3.TabStop = false;
        this.groupBox3.Text = "Harvest Settings";
        // 
        // dgvHarvTimes
        // 
        this.dgvHarvTimes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
        this.dgvHarvTimes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dgvHarvTimes.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dgvHarvTimes.Location = new System.Drawing.Point(2, 18);
        this.dgvHarvTimes.Margin = new System.Windows.Forms.Padding(2);
        this.dgvHarvTimes.Name = "dgvHarvTimes";
        this.dgvHarvTimes.RowHeadersWidth = 51;
        this.dgvHarvTimes.Size = new System.Drawing.Size(560, 295);
        this.dgvHarvTimes.TabIndex = 0;
        this.dgvHarvTimes.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
        this.dgvHarvTimes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvHarvestTime_KeyDown);
        // 
        // txtNHarvest
        // 
        this.txtNHarvest.Location = new System.Drawing.Point(218, 14);
        this.txtNHarvest.Margin = new System.Windows.Forms.Padding(2);
        this.txtNHarvest.Name = "txtNHarvest";
        this.txtNHarvest.Size = new System.Drawing.Size(70, 23);
        this.txtNHarvest.TabIndex = 10;
        this.txtNHarvest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNHarvest_KeyDown);
        // 
        // label4
        // 
        this.label4.Location = new System.Drawing.Point(8, 14);
        this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(205, 23);
        this.label4.TabIndex = 9;
        this.label4.Text = "Number of Harvests:";
        this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.toolTip1.SetToolTip(this.label4, "Number of Harvests");
        // 
        // tabPage6
        // 
        this.tabPage6.Controls.Add(this.groupBox5);
        this.tabPage6.Location = new System.Drawing.Point(4, 24);
        this.tabPage6.Margin = new System.Windows.Forms.Padding(2);
        this.tabPage6.Name = "tabPage6";
        this.tabPage6.Padding = new System.Windows.Forms.Padding(2);
        this.tabPage6.Size = new System.Drawing.Size(578, 368);
        this.tabPage6.TabIndex = 5;
        this.tabPage6.Text = "Harvest Rates";
        this.tabPage6.UseVisualStyleBackColor = true;
        // 
        // groupBox5
        // 
        this.groupBox5.Controls.Add(this.dgvHarvRates);
        this.groupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
        this.groupBox5.Location = new System.Drawing.Point(2, 2);
        this.groupBox5.Margin = new System.Windows.Forms.Padding(2);
        this.groupBox5.Name = "groupBox5";
        this.groupBox5.Padding = new System.Windows.Forms.Padding(2);
        this.groupBox5.Size = new System.Drawing.Size(574, 364);
        this.groupBox5.TabIndex = 17;
        this.groupBox5.TabStop = false;
        this.groupBox5.Text = "Harvest Rates";
        // 
        // dgvHarvRates
        // 
        this.dgvHarvRates.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
        this.dgvHarvRates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dgvHarvRates.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dgvHarvRates.Location = new System.Drawing.Point(2, 18);
        this.dgvHarvRates.Margin = new System.Windows.Forms.Padding(2);
        this.dgvHarvRates.Name = "dgvHarvRates";
        this.dgvHarvRates.RowHeadersWidth = 51;
        this.dgvHarvRates.Size = new System.Drawing.Size(570, 344);
        this.dgvHarvRates.TabIndex = 0;
        this.dgvHarvRates.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvHarvRates_CellContentClick);
        this.dgvHarvRates.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
        this.dgvHarvRates.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvHarvestRate_KeyDown);
        // 
        // frmShellfishFarm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(586, 486);
        this.Controls.Add(this.tabControlShellfish);
        this.Controls.Add(this.panel2);
        this.Controls.Add(this.panel1);
        this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
        this.Name = "frmShellfishFarm";
        this.Text = "Shellfish Farm";
        this.groupBox1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.dgvClass)).EndInit();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nudNum)).EndInit();
        this.panel2.ResumeLayout(false);
        this.tabControlShellfish.ResumeLayout(false);
        this.tabPage1.ResumeLayout(false);
        this.tabPage1.PerformLayout();
        this.tabPage2.ResumeLayout(false);
        this.tabPage3.ResumeLayout(false);
        this.tabPage3.PerformLayout();
        this.groupBox2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.dgvZones)).EndInit();
        this.tabPage5.ResumeLayout(false);
        this.tabPage5.PerformLayout();
        this.groupBox4.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.dgvFarmPosition)).EndInit();
        this.tabPage4.ResumeLayout(false);
        this.tabPage4.PerformLayout();
        this.groupBox3.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.dgvHarvTimes)).EndInit();
        this.tabPage6.ResumeLayout(false);
        this.groupBox5.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.dgvHarvRates)).EndInit();
        this.ResumeLayout(false);
    }
}
