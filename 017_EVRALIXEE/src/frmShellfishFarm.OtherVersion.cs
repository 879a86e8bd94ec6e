/*
 * Edits the model's shellfish module in a six-page dialog: model settings, species parameters,
 * farming zones, farm cells with their initial individuals, harvest times, and a per-cell entry
 * into the harvest-rate editor. SetControls fills every grid from m_module and the working species
 * list through the Bind methods, each of which builds a DataTable whose column layout the Update
 * methods and btnOK_Click later read back by index. The count text boxes act on Enter: they resize
 * module lists and arrays and then rebind the grids that depend on them. OK writes back in a fixed
 * order: species values, harvest, the zone depth check and zones, then farm positions. Apart from
 * the species list, edits go straight into m_module, so several of them take effect before OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using static EVRALIX.Common.Utilities;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.Shellfish;

namespace EVRALIX.EE
{
    /// <summary>
    /// Form for managing shellfish farm modeling settings, species parameters, zones, harvest, and initial conditions.
    /// </summary>
    public class frmShellfishFarm : frmBase
    {
        #region Constructors
        /// <summary>
        /// Builds the designer controls and their tooltips only, so the grids stay empty until
        /// SetControls supplies a model.
        /// </summary>
        public frmShellfishFarm()
        {
            InitializeComponent();
            SetToolTips();
        }

        /// <summary>
        /// Chains to the default constructor first, so every control exists before SetControls
        /// binds data into it. The refresh handler is stored after binding.
        /// </summary>
        public frmShellfishFarm(Form parent, EventHandler OnRefreshEventHandler, Model model, MainMenuItems item) : this()
        {
            m_parent = parent;
            SetControls(model, item);
            OnRefreshData = OnRefreshEventHandler;
        }
        #endregion

        #region Public Memebers
        /// <summary>
        /// Setup controls of shellfish farm form
        /// </summary>
        /// <param name="model">EFDC Model data/properties</param>
        public void SetControls(EFDC.Model model, MainMenuItems item)
        {
            // A null model leaves m_model unset, so btnOK_Click then skips all writes and never
            // sets DialogResult.
            if (model == null) return;

            m_model = model;

            m_module = model.SFLModule;
            // m_NC starts at the module's species count and is changed afterwards only by
            // txtNC_KeyDown. Every binder sizes its per-species columns by it.
            m_NC = m_module.Classes.Count;
            // The dialog edits a deep copy of the species list, so Cancel leaves the model's
            // Classes untouched until OK writes the copy back. The module itself is edited
            // directly, so changes to counts and arrays made in the key handlers are not undone by
            // Cancel.
            m_Classes = m_module.Classes.DeepClone();

            txtNC.Text = m_NC.ToString(); //number of shellfish species
            // nudNum has a designer Minimum of 1, so it is only set when at least one species
            // exists.
            if (m_NC > 0) nudNum.Value = 1;

            // Any positive ISHFWQ shows as checked, and OK writes back 1 or 0, so a stored 2
            // becomes 1 after OK.
            chkInterWQ.Checked = (m_module.ISHFWQ > 0); //whether shellfish interact with water quality
            // The three counts are shown as text. txtCells is read-only and is refreshed only
            // here, in btnAssign_Click and in OK.
            txtNHarvest.Text = m_module.NHR.ToString(); //number of harvests
            txtCells.Text = m_module.NSFCELLS.ToString(); //number of shellfish cells
            txtNZones.Text = m_module.NsfZones.ToString(); //number of farming zone


            //shellfish species settings
            BindClassGrid();

            //farm settings
            BindZoneGrid();

            //initial conditions settings
            BindFarmPositionGrid();

            // The tab index values follow the designer order of the pages (Model Settings,
            // Species, Farm Settings, Initial Conditions, Harvest Times, Harvest Rates), not the
            // order of the menu items. Both IC menu items open page 3.
            switch (item)
            {
                // A menu item with no case here keeps the designer's SelectedIndex of 0, which is
                // the Model Settings page.
                case MainMenuItems.ShellfishFarmModelSetting:
                    tabControlShellfish.SelectedIndex = 0;
                    break;
                case MainMenuItems.ShellfishFarmSpecices:
                    tabControlShellfish.SelectedIndex = 1;
                    break;
                case MainMenuItems.ShellfishFarmSettings:
                    tabControlShellfish.SelectedIndex = 2;
                    break;
                // Harvesting opens index 4 (Harvest Times) and Position opens index 5 (Harvest
                // Rates), because the Initial Conditions page is added fourth.
                case MainMenuItems.ShellfishFarmHarvesting:
                    tabControlShellfish.SelectedIndex = 4;
                    break;
                case MainMenuItems.ShellfishFarmPosition:
                    tabControlShellfish.SelectedIndex = 5;
                    break;
                case MainMenuItems.ShellfishFarmIC: case MainMenuItems.ShellfishFarmInitialCondition:
                    tabControlShellfish.SelectedIndex = 3;
                    break;
            }

            //harvest settings
            BindHarvestTimeGrid();

            //special settings for harvest rates
            BindHarvestRateGrid();

            // Each grid is enabled only when the counts it depends on are positive. Harvest rates
            // need species, harvests and cells all to be non-zero.
            dgvClass.Enabled = m_NC > 0;
            dgvFarmPosition.Enabled = (m_NC > 0 && m_module.NSFCELLS > 0);
            dgvHarvTimes.Enabled = m_module.NHR > 0;
            dgvHarvRates.Enabled = (m_NC > 0 && m_module.NHR > 0 && m_module.NSFCELLS > 0);
            dgvZones.Enabled = m_module.NsfZones > 0;

            // Built after the grids because its entries read the names of the first m_NC species
            // in m_Classes.
            BindAssignOptions();
        }

        /// <summary>
        /// btnOK has no DialogResult in the designer, so the form closes through OK only when this
        /// handler reaches its last line. An exception or an early return leaves the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            int nIntVal = 0;

            if(m_model != null)
            {
                // The edited clones are assigned back to the model before the grid values are
                // copied into them. This works because m_Classes is the same list object, so the
                // writes below still reach the model.
                m_model.SFLModule.Classes = this.m_Classes;
                // A typed species count takes effect only when Enter is pressed in txtNC_KeyDown.
                // Text left without Enter is replaced here by m_NC.
                txtNC.Text = m_NC.ToString(); //number of shellfish species

                m_module.ISHFWQ = chkInterWQ.Checked ? 1 : 0; //whether shellfish interact with water quality

                // The parsed count does not last, because UpdateHarvest, run later in this
                // handler, sets NHR from the harvest grid's row count. For example, text 5 with
                // three harvest rows ends with NHR 3.
                if (Int32.TryParse(txtNHarvest.Text, out nIntVal)) m_module.NHR = nIntVal; //number of harvests

                // The NSFCELLS shown here is replaced by the farm-position row count when
                // UpdateFarmPosition runs.
                txtCells.Text = m_module.NSFCELLS.ToString(); //number of shellfish cells

                #region Get Shellfish Species Data
                // Each data column after column 0 maps to m_Classes[col - 1], so the grid must
                // have exactly m_NC value columns bound in species order. Each row index below is
                // tied to the row order produced by SpeciesTable, and inserting or reordering a
                // row there shifts every field read here.
                for (int col = 1; col < dgvClass.Columns.Count; col++)
                {
                    // For example, column 3 holds the third species, m_Classes[2]. dgvClass does
                    // not allow added rows, so every row index read below is a real parameter row.
                    int i = col - 1;

                    // The Name row is read with Convert.ToString, but every other row calls
                    // Value.ToString(), which throws if a cell is null. When a cell fails to
                    // parse, the current value of the field is passed in as the fallback so it is
                    // kept.
                    m_Classes[i].Name = Convert.ToString(dgvClass.Rows[0].Cells[col].Value); //Name

                    m_Classes[i].IC_Constant = Utilities.ParseFlt(dgvClass.Rows[1].Cells[col].Value.ToString(),
                        m_Classes[i].IC_Constant); //IC_Constant
                    m_Classes[i].dry_meat_carbon = Utilities.ParseFlt(dgvClass.Rows[2].Cells[col].Value.ToString(),
                        m_Classes[i].dry_meat_carbon); //dry_meat_carbon
                    m_Classes[i].stoichiometry.nitrogen_to_carbon_ratio = Utilities.ParseFlt(dgvClass.Rows[3].Cells[col].Value.ToString(),
                        m_Classes[i].stoichiometry.nitrogen_to_carbon_ratio); //n2c
                    m_Classes[i].dry_meat_caloric = Utilities.ParseFlt(dgvClass.Rows[4].Cells[col].Value.ToString(),
                        m_Classes[i].dry_meat_caloric); //dry_meat_caloric
                    m_Classes[i].length_weight_factor = Utilities.ParseFlt(dgvClass.Rows[5].Cells[col].Value.ToString(),
                        m_Classes[i].length_weight_factor); //LWF
                    m_Classes[i].length_weight_exponent = Utilities.ParseFlt(dgvClass.Rows[6].Cells[col].Value.ToString(),
                        m_Classes[i].length_weight_exponent); //LWExp

                    //filtration
                    m_Classes[i].filtration.max_filtration_opt = Utilities.ParseInt(dgvClass.Rows[7].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.max_filtration_opt); //MaxFiltrOpt
                    // Rows 7, 9, 12, 14 and 15 hold integer options and are read with ParseInt.
                    // The filtration rates and limits between them are floats, read with
                    // ParseFltSafe or ParseFlt.
                    m_Classes[i].filtration.max_filtration_rate = Utilities.ParseFltSafe(dgvClass.Rows[8].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.max_filtration_rate); //MaxFiltr

                    m_Classes[i].filtration.temperature_opt = Utilities.ParseInt(dgvClass.Rows[9].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.temperature_opt); //FiltrTempOpt
                    m_Classes[i].filtration.temperature_optimal = Utilities.ParseFltSafe(dgvClass.Rows[10].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.temperature_optimal);  //FiltrTempOpt
                    m_Classes[i].filtration.temperature_effect = Utilities.ParseFltSafe(dgvClass.Rows[11].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.temperature_effect);  //FiltrTempEffect

                    m_Classes[i].filtration.salinity_opt = Utilities.ParseInt(dgvClass.Rows[12].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.salinity_opt); //FiltrSaltOpt
                    m_Classes[i].filtration.halved_rate_salinity = Utilities.ParseFltSafe(dgvClass.Rows[13].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.halved_rate_salinity); //FiltrSaltEffect

                    m_Classes[i].filtration.sediment_opt = Utilities.ParseInt(dgvClass.Rows[14].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.sediment_opt); //FiltrTSSOpt

                    m_Classes[i].filtration.dissolved_oxygen_opt = Utilities.ParseInt(dgvClass.Rows[15].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.dissolved_oxygen_opt); //FiltrDOOpt
                    m_Classes[i].filtration.one_half_rate_DO = Utilities.ParseFlt(dgvClass.Rows[16].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.one_half_rate_DO); //FiltrHalfDO
                    m_Classes[i].filtration.one_fourth_rate_DO = Utilities.ParseFlt(dgvClass.Rows[17].Cells[col].Value.ToString(),
                        m_Classes[i].filtration.one_fourth_rate_DO); //FiltrQuatDO

                    //growth
                    m_Classes[i].growth.assimilation_of_POC = Utilities.ParseFlt(dgvClass.Rows[18].Cells[col].Value.ToString(),
                        m_Classes[i].growth.assimilation_of_POC); //PerAbsPOC
                    // Growth takes rows 18 to 20. Respiration then takes rows 21 to 27, with
                    // integer options at 21, 23 and 26.
                    m_Classes[i].growth.assimilation_efficiency = Utilities.ParseFlt(dgvClass.Rows[19].Cells[col].Value.ToString(),
                        m_Classes[i].growth.assimilation_efficiency); //AssmefPOC
                    m_Classes[i].growth.growth_efficiency = Utilities.ParseFlt(dgvClass.Rows[20].Cells[col].Value.ToString(),
                        m_Classes[i].growth.growth_efficiency); //GrowtheffPOC

                    //respiration
                    m_Classes[i].respiration.respiration_opt = Utilities.ParseInt(dgvClass.Rows[21].Cells[col].Value.ToString(),
                        m_Classes[i].respiration.respiration_opt); //RespirOpt
                    m_Classes[i].respiration.basal_metabolic_rate = Utilities.ParseFlt(dgvClass.Rows[22].Cells[col].Value.ToString(),
                        m_Classes[i].respiration.basal_metabolic_rate); //BMR

                    m_Classes[i].respiration.temperature_opt = Utilities.ParseInt(dgvClass.Rows[23].Cells[col].Value.ToString(),
                        m_Classes[i].respiration.temperature_opt); //RespirTempOpt
                    m_Classes[i].respiration.ref_temperature = Utilities.ParseFlt(dgvClass.Rows[24].Cells[col].Value.ToString(),
                        m_Classes[i].respiration.ref_temperature); //RespirRefTemp
                    m_Classes[i].respiration.temperature_coeff = Utilities.ParseFlt(dgvClass.Rows[25].Cells[col].Value.ToString(),
                        m_Classes[i].respiration.temperature_coeff); //ThetaResp

                    m_Classes[i].respiration.salinity_opt = Utilities.ParseInt(dgvClass.Rows[26].Cells[col].Value.ToString(),
                        m_Classes[i].respiration.salinity_opt); //RespirSaltOpt
                    m_Classes[i].respiration.energy_consumption = Utilities.ParseFlt(dgvClass.Rows[27].Cells[col].Value.ToString(),
                        m_Classes[i].respiration.energy_consumption); //EJOULES

                    //mortality
                    m_Classes[i].mortality.specific_rate = Utilities.ParseFlt(dgvClass.Rows[28].Cells[col].Value.ToString(),
                        m_Classes[i].mortality.specific_rate); //MortalityRateRate

                    // Mortality takes rows 28 to 31, with the integer temperature flag at 29.
                    // Spawning follows at rows 32 to 35, with an integer flag at 32.
                    m_Classes[i].mortality.temperature_dependent_flag = Utilities.ParseInt(dgvClass.Rows[29].Cells[col].Value.ToString(),
                        m_Classes[i].mortality.temperature_dependent_flag); //TMortOpt
                    m_Classes[i].mortality.ref_temperature = Utilities.ParseFlt(dgvClass.Rows[30].Cells[col].Value.ToString(),
                        m_Classes[i].mortality.ref_temperature); //TempDepMortRef
                    m_Classes[i].mortality.temperature_coeff = Utilities.ParseFlt(dgvClass.Rows[31].Cells[col].Value.ToString(),
                        m_Classes[i].mortality.temperature_coeff);  //TempDepMortMult


                    //spawning
                    m_Classes[i].spawning.spawning_flag = Utilities.ParseInt(dgvClass.Rows[32].Cells[col].Value.ToString(),
                        m_Classes[i].spawning.spawning_flag); //SpawningFlag
                    m_Classes[i].spawning.min_temperature = Utilities.ParseFlt(dgvClass.Rows[33].Cells[col].Value.ToString(),
                        m_Classes[i].spawning.min_temperature); //SpawningTMin
                    m_Classes[i].spawning.min_dry_weight = Utilities.ParseFlt(dgvClass.Rows[34].Cells[col].Value.ToString(),
                        m_Classes[i].spawning.min_dry_weight); //SpawningWMin
                    m_Classes[i].spawning.min_cumulative_reproductive_biomass = Utilities.ParseFlt(dgvClass.Rows[35].Cells[col].Value.ToString(),
                        m_Classes[i].spawning.min_cumulative_reproductive_biomass); //SpawningWReproCumuMin

                    //eggs
                    m_Classes[i].eggs.dry_weight = Utilities.ParseFlt(dgvClass.Rows[36].Cells[col].Value.ToString(),
                        m_Classes[i].eggs.dry_weight); //EggWgt
                    // Egg rows 36 and 37 are the last per-species scalars. Rows 38 to 52 are
                    // fractions sent to named carbon, silica, phosphorus and nitrogen pools.
                    m_Classes[i].eggs.caloric_content = Utilities.ParseFlt(dgvClass.Rows[37].Cells[col].Value.ToString(),
                        m_Classes[i].eggs.caloric_content); //EggCal

                    //dead shellfish
                    m_Classes[i].mortality.dead_shellfish.RPOC = Utilities.ParseFlt(dgvClass.Rows[38].Cells[col].Value.ToString(),
                        m_Classes[i].mortality.dead_shellfish.RPOC); //DeadShellfishTargets_RPOC
                    m_Classes[i].mortality.dead_shellfish.LPOC = Utilities.ParseFlt(dgvClass.Rows[39].Cells[col].Value.ToString(),
                        m_Classes[i].mortality.dead_shellfish.LPOC); //DeadShellfishTargets_LPOC
                    m_Classes[i].mortality.dead_shellfish.DOC = Utilities.ParseFlt(dgvClass.Rows[40].Cells[col].Value.ToString(),
                        m_Classes[i].mortality.dead_shellfish.DOC); //DeadShellfishTargets_DOC

                    //excretion
                    m_Classes[i].excretion.fraction_of_carbon.RPOC = Utilities.ParseFlt(dgvClass.Rows[41].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_carbon.RPOC); //ExcrFracCarbon_RPOC
                    // Excretion rows are carbon at 41 to 43, silica at 44, phosphorus at 45 to 48
                    // and nitrogen at 49 to 52, so the species table must have at least 53 rows.
                    m_Classes[i].excretion.fraction_of_carbon.LPOC = Utilities.ParseFlt(dgvClass.Rows[42].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_carbon.LPOC); //ExcrFracCarbon_LPOC
                    m_Classes[i].excretion.fraction_of_carbon.DOC = Utilities.ParseFlt(dgvClass.Rows[43].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_carbon.DOC); //ExcrFracCarbon_DOC
                    m_Classes[i].excretion.fraction_of_silica.SU = Utilities.ParseFlt(dgvClass.Rows[44].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_silica.SU); //ExcrFracSilica_SU
                    m_Classes[i].excretion.fraction_of_phosphorus.RPOP = Utilities.ParseFlt(dgvClass.Rows[45].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_phosphorus.RPOP); //ExcrFracPhosphorus_RPOP
                    m_Classes[i].excretion.fraction_of_phosphorus.LPOP = Utilities.ParseFlt(dgvClass.Rows[46].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_phosphorus.LPOP); //ExcrFracPhosphorus_LPOP
                    m_Classes[i].excretion.fraction_of_phosphorus.DOP = Utilities.ParseFlt(dgvClass.Rows[47].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_phosphorus.DOP); //ExcrFracPhosphorus_DOP
                    m_Classes[i].excretion.fraction_of_phosphorus.PO4 = Utilities.ParseFlt(dgvClass.Rows[48].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_phosphorus.PO4); //ExcrFracPhosphorus_PO4
                    m_Classes[i].excretion.fraction_of_nitrogen.RPON = Utilities.ParseFlt(dgvClass.Rows[49].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_nitrogen.RPON); //ExcrFracNitrogen_RPON
                    m_Classes[i].excretion.fraction_of_nitrogen.LPON = Utilities.ParseFlt(dgvClass.Rows[50].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_nitrogen.LPON); //ExcrFracNitrogen_LPON
                    m_Classes[i].excretion.fraction_of_nitrogen.DON = Utilities.ParseFlt(dgvClass.Rows[51].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_nitrogen.DON); //ExcrFracNitrogen_DON
                    m_Classes[i].excretion.fraction_of_nitrogen.NH4 = Utilities.ParseFlt(dgvClass.Rows[52].Cells[col].Value.ToString(),
                        m_Classes[i].excretion.fraction_of_nitrogen.NH4); //ExcrFracNitrogen_NH4
                }
                #endregion



                #region Harvest
                // Harvest is written before zones are validated. If zone validation fails and OK
                // returns early, the harvest edits are already in m_module, and the dialog stays
                // open.
                UpdateHarvest();
                #endregion

                #region Farm Zone
                // A zero depth stops the save here, so zones and farm positions are not updated
                // and DialogResult is not set.
                if(!ValidateZoneData())
                {
                    return;
                }

                // UpdateZone runs only after the depth check has passed for the zone grid.
                UpdateZone();
                #endregion

                #region Initial Conditions
                // Farm positions are saved after zones, so the zone-range check inside
                // UpdateFarmPosition compares against the NsfZones value UpdateZone has just
                // written.
                UpdateFarmPosition();
                #endregion

                // OK closes the dialog even if UpdateFarmPosition reported invalid zone numbers.
                // Those messages are informational only and do not block the save.
                this.DialogResult = DialogResult.OK;
            }
        }

       
        #endregion

        #region Event Handlers

        #region Model Settings
        /// <summary>
        /// Update the number of species when the input has changed.
        /// </summary>
        private void txtNC_KeyDown(object sender, KeyEventArgs e)
        {
            // Any other key passes through untouched, so the species count changes only when Enter
            // is pressed.
            if (e.KeyCode != Keys.Enter) return;

            int nVal = 0;
            
            if (Int32.TryParse(txtNC.Text, out nVal))
            {
                // Zero, negative values and the current count are ignored, so the species count
                // can never be set below 1 here.
                if (nVal > 0 && nVal != m_NC)
                {
                    // DialogService.Show returns the pressed button. Any answer other than Yes
                    // puts the current count back in the box.
                    if (DialogService.Show("If you want to change the number of shellfish species,\nyou will need to update the initial conditions of shellfish weights and shellfish individuals as well.\nDo you want to change it?", "Number of shellfish species change",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        txtNC.Text = m_NC.ToString();
                        return;
                    }

                    // The limit is checked only after the user confirms. Declining the change
                    // resets the text box, but exceeding 100 leaves the rejected number in the
                    // box.
                    if (nVal > 100)
                    {
                        DialogService.Show("Number of Shellfish Species must not exceed 100", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    
                    //update arrays
                    m_NC = nVal;
                    // The list is trimmed from the end or extended with new classes numbered from
                    // Count + 1. For example, going from 2 to 4 adds "Species 3" and "Species 4",
                    // and the existing entries keep their data.
                    m_Classes = m_Classes ?? new List<ShellfishClass>();
                    int i = m_Classes.Count;
                    // remove some
                    while (i > m_NC) m_Classes.RemoveAt(--i);
                    // add more
                    while (i < m_NC) m_Classes.Add(new ShellfishClass(++i, m_model.NALGAE) { Name = $"Species {i}" });
                    
                    // NSF must match m_NC before ResizeArrays, because the zone, cell and harvest
                    // binders index per-species arrays by NSF or m_NC.
                    m_module.NSF = m_NC;
                    // ResizeArrays runs on the module after NSF holds the new count and before any
                    // grid is rebound from the module's arrays.
                    m_module.ResizeArrays();

                    //update grids
                    BindClassGrid();
                    // Each of these grids has one column per species, so all of them are rebuilt
                    // for the new count.
                    BindZoneGrid();
                    BindFarmPositionGrid();
                    BindHarvestTimeGrid();
                    BindHarvestRateGrid();

                    // The value is clamped before Maximum is lowered, because NumericUpDown throws
                    // when Maximum is set below the current Value.
                    if (nudNum.Value > m_NC) nudNum.Value = m_NC;
                    nudNum.Maximum = m_NC;
                    nudNum.Enabled = m_NC > 0;
                    if (nudNum.Value < 1 && m_NC > 0) nudNum.Value = 1;

                    // btnEdit follows nudNum, which the lines above keep between 1 and m_NC.
                    btnEdit.Enabled = nudNum.Value > 0;
                    dgvClass.Enabled = m_NC > 0;
                    // Enabled is refreshed only for these two grids. The zone and harvest grids
                    // keep the state they were given earlier.
                    dgvFarmPosition.Enabled = m_NC > 0;
                    // Rebuilding the options adds or drops IC entries to match the new species
                    // list and resets the selection to the zone entry.
                    BindAssignOptions();
                }
            }            
        }

        /// <summary>
        /// Option index 0 is the zone number, and option k (k ≥ 1) is the IC for species k - 1.
        /// btnAssign_Click relies on this offset.
        /// </summary>
        public void BindAssignOptions()
        {
            // Selecting index 0 is always valid, because the zone entry is added before any
            // species entry.
            cbxAssignOpt.Items.Clear();
            cbxAssignOpt.Items.Add("Farm Zone Number");
            for (int i = 0; i < m_NC; i++)
            {
                cbxAssignOpt.Items.Add($"IC for {m_Classes[i].Name}");
            }
            cbxAssignOpt.SelectedIndex = 0;
        }
       
        /// <summary>
        /// Copies the farm-position grid into m_module.Cells. It assumes Cells already holds at
        /// least as many entries as there are non-new rows.
        /// </summary>
        private void UpdateFarmPosition()
        {
            string sMsg = "";
            int val, I, J, L;
            float fval;

            // The zone count is read once before the loop. btnOK_Click calls UpdateZone first, so
            // this count reflects the zone grid's rows.
            int nZone = m_module.NsfZones;

            // RowCount includes the new-row placeholder at the bottom, hence the - 1. Rows added
            // in the grid raise the count without adding entries to Cells.
            m_module.NSFCELLS = dgvFarmPosition.RowCount - 1;

            for (int i = 0; i < m_module.NSFCELLS; i++)
            {
                // Grid row i is paired with Cells[i] by position, so rows must keep the order
                // BindFarmPositionGrid gave them.
                ShellfishCell c = m_module.Cells[i];

                int.TryParse(dgvFarmPosition.Rows[i].Cells[0].Value.ToString(), out L);
                int.TryParse(dgvFarmPosition.Rows[i].Cells[1].Value.ToString(), out I);
                int.TryParse(dgvFarmPosition.Rows[i].Cells[2].Value.ToString(), out J);

                // When the I, J pair resolves to a grid cell, the L stored is the cell's 0-based
                // ID plus 1, and the L typed in the grid is used only if no cell matches.
                Cell cell = m_model.Grid.Cell(I, J);
                c.address.L = cell != null ? cell.ID + 1 : L;
                c.address.I = I;
                c.address.J = J;

                // A zone that does not parse keeps the cell's previous zone, which is then
                // range-checked like any other.
                if (Int32.TryParse(dgvFarmPosition.Rows[i].Cells[3].Value.ToString(), out val))
                    c.zone = val;
                
                // Column j + 4 holds the IC for species j, after the L, I, J and Zone columns.
                for (int j = 0; j < m_module.NSF; j++)
                    if (float.TryParse(dgvFarmPosition.Rows[i].Cells[j + 4].Value.ToString(), out fval))
                        c.initial_conditions.individuals[j] = fval;

                // Zone numbers are 1-based and must lie in 1..NsfZones. Offending rows are
                // collected into one message, numbered from 1.
                if (c.zone < 1 || c.zone > nZone)
                {
                    // For example, zone 0 in the third row adds "Invalid zone number 0 in data row
                    // 3!".
                    sMsg += string.Format("Invalid zone number {0} in data row {1}!\n", c.zone, i + 1);
                }
            }

            //validation of shellfish farm grid cells
            if (!String.IsNullOrEmpty(sMsg))
            {
                // All invalid rows are reported in one dialog, after every row has already been
                // written.
                DialogService.Show(sMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Bind shellfish species grid
        /// </summary>
        private void BindClassGrid()
        {
            // Any failure while building or formatting the grid is caught and shown as a message
            // instead of reaching the caller.
            try
            {
                // Row order in this table defines the row indexes that btnOK_Click reads back.
                DataTable dt = m_module.SpeciesTable(m_Classes) as DataTable;
                // RowHeaderSelect lets the user select a whole parameter row by its header, as
                // well as single cells.
                dgvClass.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                dgvClass.DataSource = dt;
                int size = 70;
                // Column 0 holds the parameter labels, and species columns start at index 1.
                for (int i = 0; i < m_NC; i++)
                {
                    // Column i + 1 must exist for each species, so the table from SpeciesTable
                    // needs one label column plus m_NC value columns.
                    dgvClass.Columns[i + 1].Width = size;
                    dgvClass.Columns[i + 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }

                dgvClass.Columns[0].ReadOnly = true;
                dgvClass.Columns[0].Width = 260;

                // Sorting is turned off because a header click would reorder dgvClass.Rows, and
                // btnOK_Click would then write each value into the wrong field.
                dgvClass.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
            }
            catch (Exception e)
            {
                DialogService.Show("Could not bind data. " + e.Message);
            }
        }

        #endregion

        #region Harvest Settings

        /// <summary>
        /// Called by btnOK_Click and again before the harvest-rate editor opens. Each call writes
        /// into m_module, so Cancel does not undo harvest edits saved this way.
        /// </summary>
        private void UpdateHarvest()
        {
            // The new-row placeholder is excluded, so NHR becomes the count of real rows, not the
            // txtNHarvest value.
            m_module.NHR = dgvHarvTimes.RowCount - 1;

            // Both arrays are sized to the new NHR before the loop writes indexes 0 to NHR - 1.
            ArrayResize.Resize1D(ref m_module.Harvest.mid_days, m_module.NHR);
            // min_sizes is sized species by harvest here and indexed [species][harvest].
            // BindHarvestTimeGrid reads it with the same [species][harvest] layout.
            ArrayResize.Resize2D(ref m_module.Harvest.min_sizes, m_NC, m_module.NHR);

            for (int i = 0; i < m_module.NHR; i++)
            {
                // A failed float.TryParse writes 0 into the array slot rather than keeping the
                // previous value.
                float.TryParse(dgvHarvTimes.Rows[i].Cells[0].Value.ToString(), out m_module.Harvest.mid_days[i]);

                for (int j = 0; j < m_NC; j++)
                {
                    // Column j + 1 holds species j, after the mid-day column. For example, species
                    // 0's minimum weight is in column 1.
                    float.TryParse(dgvHarvTimes.Rows[i].Cells[j + 1].Value.ToString(), out m_module.Harvest.min_sizes[j][i]);
                }
            }
        }

        #endregion

        #region Farm Zone

        /// <summary>
        /// Scans the rows from top to bottom, leaving out the new-row placeholder, and returns
        /// false at the first zero depth it finds.
        /// </summary>
        private bool ValidateZoneData()
        {
            // Commits a pending cell edit so the depth being typed is included in the check.
            dgvZones.CommitEdit(DataGridViewDataErrorContexts.Formatting);

            // With no zone list nothing is checked, and the save goes on.
            if (m_module.Zones != null)
            {
                for (int i = 0; i < dgvZones.RowCount - 1; i++)
                {
                    float val;
                    if (Single.TryParse(dgvZones.Rows[i].Cells[2].Value.ToString(), out val))
                    {
                        // Only an exact zero is rejected; negative depths and text that does not
                        // parse pass. The offending cell is selected so the user can correct it.
                        if (val == 0)
                        {
                            DialogService.Show("Depth should be greater than 0", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            dgvZones.ClearSelection();
                            dgvZones.Rows[i].Cells[2].Selected = true;
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private void UpdateZone()
        {
            // NsfZones is set from the grid, excluding the new-row placeholder, and the loop below
            // walks that many rows, growing or trimming Zones to match.
            m_module.NsfZones = dgvZones.RowCount - 1;

            if (m_module.Zones != null)
            {
                // RowCount includes the placeholder row. With zero real rows the loop does nothing
                // and the trim below empties Zones.
                if (dgvZones.RowCount > 0)
                {
                    for (int i = 0; i < m_module.NsfZones; i++)
                    {
                        ShellfishFarm zone = i < m_module.Zones.Count ? m_module.Zones[i] : null;
                        // A missing zone is created with NSF so death_rate has one slot per
                        // species. It is stored back into the list at the end of the iteration.
                        if (zone == null) zone = new ShellfishFarm(m_module.NSF);

                        // The name is taken as text even when blank, so an empty cell gives an
                        // empty name instead of keeping the old one.
                        zone.Name = dgvZones.Rows[i].Cells[0].Value.ToString();

                        int val;
                        // Type and depth keep their previous values when their text does not
                        // parse.
                        if (Int32.TryParse(dgvZones.Rows[i].Cells[1].Value.ToString(), out val))
                            zone.Type = val;

                        float fval;
                        if (float.TryParse(dgvZones.Rows[i].Cells[2].Value.ToString(), out fval))
                            zone.installed_depth = fval;

                        // Columns 0–2 are Name, Type and Depth, and the death rate for species j
                        // is in column j + 3.
                        for (int j = 0; j < m_module.NSF; j++)
                        {
                            if (float.TryParse(dgvZones.Rows[i].Cells[j + 3].Value.ToString(), out fval))
                                zone.death_rate[j] = fval;
                        }

                        // Existing positions are replaced in place, so grid row i keeps matching
                        // Zones[i].
                        if (i < m_module.Zones.Count) m_module.Zones[i] = zone;
                        else m_module.Zones.Add(zone);
                    }
                    while (m_module.Zones.Count > m_module.NsfZones) m_module.Zones.RemoveAt(m_module.Zones.Count - 1);
                }
            }
        }


        /// <summary>
        /// Rebuilds the zone grid from m_module.Zones. Any exception is swallowed, so a failed bind
        /// leaves the previous grid showing with no message.
        /// </summary>
        private void BindZoneGrid()
        {
            // With no zone list the grid keeps whatever it showed before.
            if (m_module.Zones == null) return;

            try
            {
                DataTable dt = new DataTable("farmingzone");
                dt.Columns.Add("Name");
                dt.Columns.Add("Type");
                dt.Columns.Add("Depth (m)");
                for (int i = 0; i < m_NC; i++)
                {
                    // Each death-rate header joins the fixed label and the species name with a
                    // line break. The designer's AutoSize header height lets it grow to two lines.
                    string s = "Death Rate (1/day)\n" + m_Classes[i].Name;
                    dt.Columns.Add(s);
                }

                DataRow dr = null;
                // Rows are added first and filled afterwards, so a null zone still gets an empty
                // row and row indexes stay aligned with Zones.
                for (int j = 0; j < m_module.Zones.Count; j++)
                {
                    dr = dt.NewRow();
                    dt.Rows.Add(dr);
                }

                for (int i = 0; i < m_module.Zones.Count; i++)
                {
                    ShellfishFarm zone = m_module.Zones[i] as ShellfishFarm;
                    if (zone != null)
                    {
                        dt.Rows[i][0] = zone.Name;
                        dt.Rows[i][1] = zone.Type;
                        dt.Rows[i][2] = zone.installed_depth;
                        for (int j = 0; j < m_module.NSF; j++) dt.Rows[i][j + 3] = zone.death_rate[j];
                    }
                }

                // The grid generates its columns from the table when it is bound, which is why
                // widths can be set only after this line.
                dgvZones.DataSource = dt;

                // Widths cover the 3 fixed columns plus one per species, using NSF, which
                // SetControls does not set but txtNC_KeyDown does.
                for (int i = 0; i < m_module.NSF + 3; i++)
                {
                    dgvZones.Columns[i].Width = 80;
                }                
            }
            catch { }
        }

        #endregion

        #region Initial Conditions

        /// <summary>
        /// Bind data grid with farm positions and initial individuals.
        /// </summary>
        private void BindFarmPositionGrid()
        {
            // The L, I, J and Zone columns come before one IC column per species.
            // UpdateFarmPosition reads them back at the same positions.
            DataTable dt = new DataTable("farmingposition");
            dt.Columns.Add("L");
            dt.Columns.Add("I");
            dt.Columns.Add("J");
            dt.Columns.Add("Zone");

            for (int i = 0; i < m_NC; i++)
            {
                string s = "IC #\n" + m_Classes[i].Name;
                dt.Columns.Add(s);
            }

            DataRow dr = null;
            // One row is added per NSFCELLS, and each row is tied to Cells[i] by position.
            for (int i = 0; i < m_module.NSFCELLS; i++)
            {
                dr = dt.NewRow();
                dt.Rows.Add(dr);
            }


            for (int i = 0; i < m_module.NSFCELLS; i++)
            {
                var c = m_module.Cells[i];

                int id = c.address.L;
                dt.Rows[i][0] = id.ToString(); // display as 1-based

                Cell cell = m_model.Grid.Cell(id - 1); // convert back to 0-based for lookup
                if (cell != null)
                {
                    dt.Rows[i][1] = cell.Col.ToString();
                    dt.Rows[i][2] = cell.Row.ToString();
                }
                dt.Rows[i][3] = c.zone.ToString();

                // With no individuals array, the IC columns stay blank for that row.
                if (c.initial_conditions.individuals != null)
                    for (int j = 0; j < m_NC; j++) dt.Rows[i][j + 4] = c.initial_conditions.individuals[j];
            }

            // Columns are cleared before rebinding so columns from a previous species count do not
            // remain.
            dgvFarmPosition.Columns.Clear();
            // The BindingSource wraps the new table. Because the columns were cleared first, the
            // grid builds them again from this table.
            BindingSource src = new BindingSource(dt, null);
            dgvFarmPosition.DataSource = src;

            // Only the four fixed columns get set widths. The IC columns use the grid's
            // DisplayedCells auto-sizing.
            dgvFarmPosition.Columns[0].Width = 50;
            dgvFarmPosition.Columns[1].Width = 50;
            dgvFarmPosition.Columns[2].Width = 50;
            dgvFarmPosition.Columns[3].Width = 80;
        }

        #endregion

        

        #region Harvest Time
        /// <summary>
        /// Bind harvest time grid
        /// </summary>       
        private void BindHarvestTimeGrid()
        {
            // One mid-day column is followed by one minimum-weight column per species, which is
            // the layout UpdateHarvest reads by index.
            DataTable dt = new DataTable("harvest");
            dt.Columns.Add("Day of Mid-harvest");
            for (int i = 0; i < m_NC; i++)
            {
                string s = "Min. Weight\n" + m_Classes[i].Name;
                dt.Columns.Add(s);
            }

            DataRow dr = null;
            for (int i = 0; i < m_module.NHR; i++)
            {
                dr = dt.NewRow();
                dt.Rows.Add(dr);
            }

            for (int i = 0; i < m_module.NHR; i++)
            {
                // The mid_days array can be shorter than NHR when NHR was changed without
                // resizing, so the loop stops at its end.
                if (i >= m_module.Harvest.mid_days.Length) break;
                dt.Rows[i][0] = m_module.Harvest.mid_days[i];
                for (int j = 0; j < m_NC; j++)
                {
                    // The inner break leaves the remaining species cells blank when min_sizes has
                    // fewer species or harvests than the grid.
                    if (j >= m_module.Harvest.min_sizes.Length || i >= m_module.Harvest.min_sizes[j].Length) break;
                    dt.Rows[i][j + 1] = m_module.Harvest.min_sizes[j][i];
                }
            }

            dgvHarvTimes.DataSource = dt;
            dgvHarvTimes.Columns[0].Width = 100;
        }

        #endregion

        #region Harvest Rate

        /// <summary>
        /// Bind harvest grid.
        /// </summary>
        private void BindHarvestRateGrid()
        {
            DataTable dt = new DataTable("harvestrates");
            DataColumn dc1 = dt.Columns.Add("L");
            DataColumn dc2 = dt.Columns.Add("I");
            DataColumn dc3 = dt.Columns.Add("J");
            DataRow dr = null;
            for (int i = 0; i < m_module.NSFCELLS; i++)
            {
                dr = dt.NewRow();
                dt.Rows.Add(dr);

                int id = m_module.Cells[i].address.L;
                dt.Rows[i][0] = id.ToString();
                Cell cell = m_model.Grid.Cell(id - 1); // convert back to 0-based for lookup
                if (cell != null)
                {
                    dt.Rows[i][1] = cell.Col.ToString();
                    dt.Rows[i][2] = cell.Row.ToString();
                }
            }

            // Clearing first removes the Edit button column added by the previous call, which
            // would otherwise appear twice.
            dgvHarvRates.Columns.Clear();
            BindingSource src = new BindingSource(dt, null);
            dgvHarvRates.DataSource = src;

            dgvHarvRates.Columns[0].Width = 50;
            dgvHarvRates.Columns[1].Width = 50;
            dgvHarvRates.Columns[2].Width = 50;

            DataGridViewButtonColumn btn1 = new DataGridViewButtonColumn();
            btn1.Name = "btnAQHR";
            btn1.HeaderText = "Harvest Rate";
            btn1.Text = "Edit";
            btn1.UseColumnTextForButtonValue = true;
            dgvHarvRates.Columns.Add(btn1);

            dc1.ReadOnly = true; dc2.ReadOnly = true; dc3.ReadOnly = true;
        }

        #endregion

        #endregion

        /// <summary>
        /// Bulk-assigns the zone number or a species IC to grid cells chosen in frmAssignCells. NaN
        /// values mark cells to skip.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            // Index 0 targets the zone number. Any higher index targets that species' initial
            // individuals.
            string caption = "Shellfish Farm Zone";
            int index = cbxAssignOpt.SelectedIndex;

            // The combo index minus 1 selects the species, matching the order built in
            // BindAssignOptions.
            if (index > 0)
                caption = $"Initial Individuals for {m_Classes[index - 1].Name}";

            ShellfishCell sfc = null;

            // frmAssignCells receives 0 as the default value shown with the caption.
            frmAssignCells frm = new frmAssignCells(m_model, "Shellfish Farm Assignments", $"Default {caption}", 0.0f);

            if (frm.ShowDialog() == DialogResult.OK)
            {
                bool bOverwrite = frm.IsOverwrite;
                float[] values = frm.Values;

                // values must hold one entry per model grid cell, in the order of
                // m_model.Grid.Cells.
                var cellsCount = m_model.Grid.Cells.Count;

                // Values are applied only when there is one per grid cell. Otherwise nothing
                // changes, but the message below still reports success.
                if (values != null && values.Length == cellsCount)
                {
                    // Overwrite removes every existing shellfish cell, including those not in the
                    // new selection.
                    if (bOverwrite) m_module.Cells.Clear();

                    for (int i = 0; i < cellsCount; i++)
                    {
                        Cell cell = m_model.Grid.Cells[i];

                        // For example, a zone value of 2.7 is cast to zone 2, while IC values are
                        // stored unchanged as floats.
                        if (float.IsNaN(values[i])) continue;

                        ShellfishCell existingCell = m_module.Cells.Where(c => c.address.I == cell.Col && c.address.J == cell.Row).FirstOrDefault();

                        if (existingCell == null)
                        {
                            // A grid cell that is not yet in the farm gets a new shellfish cell
                            // from the module, so assigning can grow the cell list.
                            sfc = m_module.AddCell(cell);
                        }
                        else
                        {
                            sfc = existingCell;
                        }
                        //farm zone number
                        if (index == 0)
                            sfc.zone = (int)values[i];
                        //individuals
                        else if (sfc.initial_conditions.individuals != null)
                            sfc.initial_conditions.individuals[index - 1] = values[i];
                    }

                    // The cell count is recomputed from the list, because overwrite may have
                    // cleared it and new cells may have been added.
                    m_module.NSFCELLS = m_module.Cells.Count;
                    txtCells.Text = m_module.NSFCELLS.ToString();
                    // Both grids that list farm cells are rebound so that their rows match Cells
                    // again.
                    BindFarmPositionGrid();
                    BindHarvestRateGrid();
                }

                DialogService.Show(caption + " of " + frm.Value + " has been applied successfully to " + frm.Count + " grid cells.",
                    caption, MessageBoxButtons.OK, MessageBoxIcon.None);
            }
        }

        #region unused events
        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rdbKobayashi_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rdbCernoNoel_CheckedChanged(object sender, EventArgs e)
        {

        }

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
        #endregion


        #region Additional items
        
      

        /// <summary>
        /// Key handling for all five grids goes through DataGrid.dgvData_KeyDown, with the target
        /// grid passed in.
        /// </summary>
        private void dgvClass_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvClass);
        }

        private void txtNHarvest_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;

            int nVal = 0;
            // If the text does not parse, NHR is kept but arrays are still resized and the grids
            // are rebound. The Enabled state then uses nVal, which is 0.
            if (Int32.TryParse(txtNHarvest.Text, out nVal)) m_module.NHR = nVal;

            // ResizeArrays runs after NHR is updated, so the module is resized with the new count
            // before both harvest grids are rebuilt from it.
            m_module.ResizeArrays();

            BindHarvestTimeGrid();

            BindHarvestRateGrid();

            dgvHarvTimes.Enabled = (nVal > 0);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // nudNum counts species from 1, so a value of 1 edits m_Classes[0].
            int nSpecies = (int)nudNum.Value;
            if (nSpecies < 1 || nSpecies > m_Classes.Count) return;

            // frmShellfish receives the entry from the working list m_Classes, not from the
            // model's list, and this form's grids are rebuilt afterwards to show its values.
            frmShellfish frm = new frmShellfish(m_model, m_Classes[nSpecies - 1]);
            Utilities.SetControlCenter(this, frm);

            // The grids are rebound only when the species dialog returns OK.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                //update grids
                BindClassGrid();
                // The zone grid is rebound because its death-rate column headers include the
                // species names.
                BindZoneGrid();
            }
        }

        private void txtNZones_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;

            int nVal = 0;
            // Zero is accepted: it empties the zone list and disables the grid. For example, going
            // from 4 to 2 removes the last two zones.
            if (Int32.TryParse(txtNZones.Text, out nVal))
            {
                m_module.NsfZones = nVal;
                // Zones are trimmed from the end or extended with "Farm Group n", numbered from
                // Count + 1. Existing zones keep their data.
                m_module.Zones = m_module.Zones ?? new List<ShellfishFarm>();
                int i = m_module.Zones.Count;
                // remove some
                while (i > nVal) m_module.Zones.RemoveAt(--i);
                // add more
                while (i < nVal) m_module.Zones.Add(new ShellfishFarm(++i) { Name = $"Farm Group {i}" });
                // The grid is rebuilt from the resized list, so new zones appear with the values
                // they were created with.
                BindZoneGrid();

                dgvZones.Enabled = (nVal > 0);
            }
        }

        private void dgvFarmPosition_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Shares the button handler with the harvest-rate grid. The farm-position grid has no
            // button column, so this handler does nothing there.
            dgvHarvRates_CellContentClick(sender, e);
        }

        private void dgvHarvRates_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            // RowIndex >= 0 excludes clicks on the header row, and clicks in any column other than
            // a button column are ignored.
            if (dgv.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
            {
                int L = -1;
                // The L text in column 0 must parse as an integer. A blank cell fails and shows
                // the message below.
                if (Int32.TryParse(dgv.Rows[e.RowIndex].Cells[0].Value.ToString(), out L))
                {
                    // Harvest arrays are saved from the grid first so the rate dialog sees the
                    // current harvest count and days.
                    UpdateHarvest();
                    // frmShellfishAQHR finds the first cell with this L and resizes its rate
                    // arrays to the species count and NHR. On its OK it writes the rates directly
                    // into that cell, so they remain even if this form is cancelled. If no cell
                    // has that L, the editor shows no rows.
                    frmShellfishAQHR aqhr = new frmShellfishAQHR(this, m_model, L);
                    Utilities.SetControlCenter(this, aqhr);
                    // The result is not checked, since this grid shows no rate values that would
                    // need refreshing.
                    aqhr.ShowDialog();
                }
                else
                {
                    DialogService.Show("L is invalid", EE_Config.ApplicationName());
                }
            }
        }
        #endregion

        #region Private methods
        private void dgvZones_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvZones);
        }

        private void dgvHarvestTime_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvHarvTimes);
        }

        private void dgvHarvestRate_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvHarvRates);
        }

        private void dgvFarmPosition_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvFarmPosition);
        }

        /// <summary>
        /// Keeps L and I/J consistent as the user edits. L is 1-based, so the lookup uses id - 1,
        /// and an unmatched value clears the other field(s).
        /// </summary>
        private void dgvFarmPosition_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            int id, I, J;
            DataGridViewRow dgvr = dgvFarmPosition.Rows[e.RowIndex];
            switch (e.ColumnIndex)
            {
                case 0:
                    // EditedFormattedValue is used because the cell's Value is not committed yet
                    // when the cell is left.
                    if (Int32.TryParse(dgvr.Cells[0].EditedFormattedValue.ToString(), out id))
                    {
                        Cell cell = m_model.Grid.Cell(id - 1); // convert back to 0-based for lookup
                        if (cell != null)
                        {
                            dgvr.Cells[1].Value = cell.Col.ToString();
                            dgvr.Cells[2].Value = cell.Row.ToString();
                        }
                        else
                        {
                            dgvr.Cells[1].Value = "";
                            dgvr.Cells[2].Value = "";
                        }
                    }
                    break;

                case 1:
                case 2:
                    if (Int32.TryParse(dgvr.Cells[1].EditedFormattedValue.ToString(), out I)
                        && Int32.TryParse(dgvr.Cells[2].EditedFormattedValue.ToString(), out J))
                    {
                        Cell cell = m_model.Grid.Cell(I, J);
                        if (cell != null)
                        {
                            // For example, I 5 and J 7 that resolve to cell ID 41 show L 42.
                            dgvr.Cells[0].Value = (cell.ID + 1).ToString();
                        }
                        else
                        {
                            dgvr.Cells[0].Value = "";
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// All five grids share this handler through the RowPostPaint events wired in the designer.
        /// </summary>
        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            CustomDraw.DataGridViewRowID(sender as DataGridView, e);
        }

        private void SetToolTips()
        {
            // A separate ToolTip is created here, in addition to the designer's toolTip1, which
            // sets its own texts for txtNC, txtNZones, txtCells and label4.
            ToolTip tt = new ToolTip();

            tt.SetToolTip(this.txtNC, "Number of Shellfish Species");
            tt.SetToolTip(this.chkInterWQ, "Toggle Shellfish Interaction with Water Quality");

            tt.SetToolTip(this.txtNHarvest, "Number of Shellfish Harvests");
            tt.SetToolTip(this.txtCells, "Number of Model Grid Cells with Shellfish");
            

            tt.SetToolTip(this.txtNZones, "Number of Zones for Shellfish Growth");
           

            tt.SetToolTip(this.nudNum, "The Number of the Current Shellfish Species");
            tt.SetToolTip(this.btnEdit, "Edit the Current Shellfish Species");
            tt.SetToolTip(this.dgvClass, "Data for the Shellfish Species");
            tt.SetToolTip(this.dgvZones, "Data for Shellfish Zones");

            tt.SetToolTip(dgvFarmPosition, "Locations of Shellfish Farms and Initial Individuals");

            tt.SetToolTip(this.dgvHarvTimes, "The Day of Mid-Harvest and Min. Weight for Shellfish Harvesting");
            tt.SetToolTip(this.dgvHarvRates, "The Rates of Shellfish Harvests");
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnCancel carries DialogResult Cancel and closes directly, while btnOK carries none and
        /// closes only through btnOK_Click. Only dgvClass turns off added rows, so the other four
        /// grids show a new-row placeholder that the Update methods leave out.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmShellfishFarm));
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
            this.chkInterWQ.Text = "Interact with Water Quality Module";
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
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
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
        #endregion

        #region Member Data
        /// <summary>
        /// Parent form
        /// </summary>
        protected Form m_parent;

        /// <summary>
        /// Model to use
        /// </summary>
        protected Model m_model;

        /// <summary>
        /// Number of classes
        /// </summary>
        private int m_NC;

        /// <summary>
        /// The model's shellfish module. The count handlers, the assignment and each Update method
        /// write to it directly.
        /// </summary>
        private ShellfishModule m_module;

        /// <summary>
        /// Species list that the grids and option boxes read. After OK assigns it to the model's
        /// module, edits made through this field reach that list too.
        /// </summary>
        private List<ShellfishClass> m_Classes;

        /// <summary>
        /// Stored by the constructor that takes a model.
        /// </summary>
        EventHandler OnRefreshData;
        #endregion
    }
}
