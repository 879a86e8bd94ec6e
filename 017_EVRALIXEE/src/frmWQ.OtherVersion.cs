/*
 * Loads a Model's water-quality, phytoplankton and zooplankton settings into working module
 * objects, shows them on the dialog's tabs and grid, and writes edits back into those working
 * objects. SetControls builds the working modules on its first call, picks a tab from the menu
 * item, then fills the grid and the kinetic, nutrient, algae and benthic controls. GetControls
 * reads the kinetic, nutrient and grid parts back. The grid holds 19 fixed water-quality rows,
 * then one row per active phytoplankton class, then one per active zooplankton class. wq.IC0 is
 * indexed by class position instead, so row and array indices differ whenever a class is inactive.
 * BindGridAVG reuses the same grid layout to show read-only averages.
 */
using EVRALIX.Common;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;


namespace EVRALIX.EE
{
    public partial class frmWQ : frmBase
    {
        protected Form m_parent;
        protected Model m_model;
        /// <summary>
        /// Parameter descriptors read from index 9 onward: entries 9 through 27 give the label,
        /// format and units of the 19 fixed water-quality rows. The array must hold at least 28
        /// entries before BindGrid, BindGridAVG or GetControls runs.
        /// </summary>
        protected EEParameter[] m_params;
        protected int nWCParams;
        protected int nWQVars;
        /// <summary>
        /// Working module built in SetControls from the model's WQModule. The getters write
        /// kinetic, nutrient and initial-condition edits into this object rather than into
        /// m_model.WQModule.
        /// </summary>
        protected WaterQualityModule wq;
        protected PhytoplanktonModule phyto;
        protected ZooplanktonModule zooph;
        /// <summary>
        /// Assigned from phyto.Classes in SetControls. BindGrid and GetControls walk it in order
        /// and skip inactive classes.
        /// </summary>
        protected List<PhytoplanktonClass> m_phytoClasses;
        protected List<ZooplanktonClass> m_ZooClasses;
        /// <summary>
        /// Set by the parameterized constructor only after SetControls has run, so it is still null
        /// during that first load.
        /// </summary>
        private EventHandler OnRefreshData;
        public bool refreshMainMenu = false;
        protected RPEMModule RPEM;
        /// <summary>
        /// This default is replaced on the first SetControls call: wq.NWQV when IsWQ102 is set,
        /// otherwise 19.
        /// </summary>
        protected int m_NWQV = 21;
        private SedimentDiagenesisModule SD;
        protected bool isloading = false;

        private IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private TabControl tabControlWQ;
        private TabPage tabPage1;
        private GroupBox groupBox1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private TextBox txtKineticOption_TimeStep;
        private Label label1;
        private Label label3;
        private Button btnKineticOption_Param;
        private TextBox txtKineticOption_Simulate;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private Button btnNutrients_ModifyParameters;
        private RadioButton rdNutrients_Conhensive;
        private RadioButton rdNutrients_Total;
        private RadioButton rdNutrients_None;
        private Button btnNutrients_COD;
        private Button btnNutrients_Phosphorus;
        private Button btnNutrients_Nitrogen;
        private Button btnNutrients_Carbon;
        private GroupBox groupBox5;
        private GroupBox groupBox6;
        private Button btnInitialConditions_Init;
        private Button btnInitialConditions_Varying;
        private ComboBox cboInitialConditions;
        private GroupBox groupBox9;
        private TextBox txtWQTimeSerieNumML;
        private Label label2;
        private Button btnWQTimeSerie;
        private GroupBox groupBox8;
        private Button btnBoundaryConditions_Dry;
        private Button btnBoundaryConditions_West;
        private GroupBox groupBox7;
        private ComboBox cboBoundaryCondition;
        private Button btnAppendSeries;
        private GroupBox groupBox10;
        private TextBox txtDiagensisZoneTotal;
        private Label label5;
        private TextBox txtComputeMethod;
        private Label label4;
        private Button btnModifyParam;
        private GroupBox groupBox12;
        private Label label8;
        private CheckBox chkKineticZone;
        private TextBox txtKineticNumZones;
        private Button btnKineticZoneModify;
        private ComboBox cboKineticOption;
        private Label label10;
        private Label label11;
        private Label label12;
        private GroupBox groupBox13;
        private TextBox txtFracSR;
        private Label label14;
        private TextBox txtDailyAvg;
        private Label label15;
        private Label label13;
        private ComboBox cboSource;
        private Button btnModifyData;
        private Button btnFecalColiformDecay;
        private Button btnDefineZone;
        private Button btnOverrideSeries;
        private GroupBox groupBox14;
        private Button btnInitWQParamFromFile;
        private CheckBox cbxZeroNegativeConcenstration;
        private CheckBox cbxOutputNegativeConc;
        private ToolTip toolTipWQ;
        private ErrorProvider errorProviderWQ;
        private GroupBox grbWQIC;
        private DataGridView dgvWQ;
        private GroupBox grbAlgaeClasses;
        private Button btnEdit;
        private TextBox txtNC;
        private Label label17;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private GridViewCheckBoxColumn gridViewCheckBoxColumn1;
        private GroupBox groupBox11;
        private CheckBox chkRPEM;
        private Button btnModify;
        private GroupBox groupBox17;
        private CheckBox chkZooplankton;
        private Button btnZooplankton;
        private GroupBox groupBox15;
        private CheckBox chkShellfish;
        private Button btnShellfish;
        private DataGridViewTextBoxColumn colID;
        private DataGridViewTextBoxColumn colIC;
        private Button btnImportICFiles;
        private GroupBox groupBox16;
        private Button btnLightExtinction;
        private Button btnTemperature;
        private TextBox txtNCShf;
        private Label label7;
        private TextBox txtNCZoo;
        private Label label6;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private GroupBox groupBox4;
        private Label label9;
        private ComboBox cbxReaerationOpt;
        private TextBox txtKRO;
        private Label label16;
        private TextBox txtReadAdj;
        private Label label18;
        private GroupBox groupBox18;
        private Label label20;
        private Label label19;
        private ComboBox cbxDOSelev;
        private ComboBox cbxDOSfrom;
        private TextBox txtElevOffset;
        private Label label21;
        private TextBox txtWQTimeSerieNumConc;
        private Label label22;
        private Button btnWQTimeSerieConc;
        private Button btnConvertConctoML;
        private Button btnConvertMLtoConc;
        private Button btnImportConcFile;
        private Button btnImportMLFile;

        public frmWQ()
        {
            InitializeComponent();
        }

        public frmWQ(Form parent, EventHandler OnRefreshEventHandler, Model model, MainMenuItems item)
            : this()
        {
            m_parent = parent;
            // The full load (module creation, tab choice, grid binding) runs here, before
            // OnRefreshData is assigned on the next line.
            SetControls(model, item); 
            this.OnRefreshData = OnRefreshEventHandler;
        }


        private void ResizeDataGridColumn()
        {
            // Fill mode stretches the columns to span the grid width instead of sizing them to
            // their content.
            dgvWQ.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Rebuilds the grid from the working modules and also refreshes wq.IC0 from each class's
        /// IC_Constant, so IC0 matches the grid after every call. The third cell of each row is
        /// checked when that class's ICFLAG is 0.
        /// </summary>
        public void BindGrid()
        {
            dgvWQ.Rows.Clear();
            dgvWQ.Columns[1].HeaderText = "Initial Const.";

            // If MS_WQ102 is on, then this 19 number should really be higher, but we don't have a way to know that until
            // phytoplankton are added - so the 19 should be deprecated and just use wq.Classes.Length.

            for (int i = 0, iEnd = 19; i < iEnd; i++)
            {
                // Rows 0 to 18 map one-to-one onto wq.Classes[0..18] and m_params[9..27].
                WaterQualityClass wqClass = wq.Classes[i];
                string sDesc = m_params[i + 9].NameWithUnits();
                string sFormat = m_params[i + 9].Format;
                dgvWQ.Rows.Add(new object[] { 
                        sDesc, 
                        wqClass.IC_Constant.ToString(), (wqClass.ICFLAG == 0)});
                wq.IC0[i] = wqClass.IC_Constant;
            }

            if (m_phytoClasses != null)
            {
                for (int i = 0; i < m_phytoClasses.Count; i++)
                {
                    if (m_phytoClasses[i].IsActive)
                    {
                        PhytoplanktonClass phytoClass = m_phytoClasses[i];
                        dgvWQ.Rows.Add(new object[] { 
                            phytoClass.NameWithUnits(),
                            phytoClass.IC_Constant.ToString(), (phytoClass.ICFLAG == 0) });
                        // IC0 is indexed by class position i, not by row. If class 0 is inactive
                        // and class 1 active, class 1 fills grid row 19 but IC0[20]. Classes whose
                        // index falls past the end of IC0 get a row but no IC0 entry.
                        if ((i + 19) < wq.IC0.Length)
                        {
                            wq.IC0[i + 19] = phytoClass.IC_Constant;
                        }
                    }
                }
            }
            if (zooph != null)
            {
                int zoopIndexStart = 19;
                // Zooplankton IC0 entries start after every algae class, active or not. With 3
                // algae classes, zooplankton class 0 maps to IC0[22].
                zoopIndexStart += m_phytoClasses.Count;
                for (int i = 0; i < m_ZooClasses.Count; i++)
                {
                    if (m_ZooClasses[i].IsActive)
                    {
                        ZooplanktonClass zooClass = m_ZooClasses[i];
                        dgvWQ.Rows.Add(new object[] {
                            zooClass.NameWithUnits(),
                            zooClass.IC_Constant.ToString(), (zooClass.ICFLAG == 0) });

                        if ((i + 19 + m_phytoClasses.Count) < wq.IC0.Length)
                        {
                            wq.IC0[i + zoopIndexStart] = zooClass.IC_Constant;
                        }
                    }
                }
            }
            // Names stay fixed while the value column stays editable; GetControls later parses
            // column 1 back into the classes.
            dgvWQ.Columns[0].ReadOnly = true;
            dgvWQ.Columns[1].ReadOnly = false;
        }

        /// <summary>
        /// Shows averages in the same row layout, reading only element [0] of each AVG entry. AVG
        /// is indexed by class position like IC0, so an inactive class still takes up an AVG slot
        /// even though it gets no grid row.
        /// </summary>
        public void BindGridAVG(float[][] AVG) // should be like - AVG = {{11},{22},{33},{44},{55}}
        {
            dgvWQ.Rows.Clear();
            string sDesc;
            string sFormat;
            int avgOffset = 0;

            dgvWQ.Columns[1].HeaderText = "Average Value";
            for (int i = 0, iEnd = 19; i < iEnd; i++)
            {
                WaterQualityClass wqClass = wq.Classes[i];
                sDesc = m_params[i + 9].Desc;
                sFormat = m_params[i + 9].Format;
                dgvWQ.Rows.Add(new object[] { 
                    sDesc,
                    AVG[i][0].ToString(sFormat),
                    (wqClass.ICFLAG == 0)});
            }
            if (m_phytoClasses != null)
            {
                avgOffset = 19;
                for (int i = 0; i < m_phytoClasses.Count; i++)
                {
                    if (m_phytoClasses[i].IsActive)
                    {
                        PhytoplanktonClass phytoClass = m_phytoClasses[i];

                        sFormat = "F3";
                        dgvWQ.Rows.Add(new object[] { 
                            phytoClass.NameWithUnits(),
                            AVG[i + avgOffset][0].ToString(sFormat),
                            (phytoClass.ICFLAG == 0) });
                    }
                }
            }
            if (zooph != null)
            {
                // Zooplankton averages start at 22 when IsWQ102 is set and at 19 otherwise, plus
                // the algae class count. With IsWQ102 and 3 algae classes, zooplankton class 0
                // reads AVG[25]; without it, AVG[22].
                avgOffset = wq.IsWQ102 ? 22 : 19;
                avgOffset += m_phytoClasses.Count;
                for (int i = 0; i < m_ZooClasses.Count; i++)
                {
                    if (m_ZooClasses[i].IsActive)
                    {
                        ZooplanktonClass zooClass = m_ZooClasses[i];

                        sFormat = "F3";
                        dgvWQ.Rows.Add(new object[] {
                            zooClass.NameWithUnits(),
                            AVG[i + avgOffset][0].ToString(sFormat),
                            (zooClass.ICFLAG == 0) });
                    }
                }
            }
            dgvWQ.Columns[0].ReadOnly = true;
            // Unlike BindGrid, both columns are locked, so averages cannot be edited in the grid.
            dgvWQ.Columns[1].ReadOnly = true;
        }
        /// <summary>
        /// Entry point for loading. It does nothing when model is null, so m_model and the working
        /// modules stay unset in that case.
        /// </summary>
        public void SetControls(Model model, MainMenuItems item)
        {
            if (model == null) return;
            m_model = model;
            // The modules are built only on the first call. Later calls keep the existing working
            // objects, so edits already applied to them are kept when SetControls runs again.
            if (wq == null)
            {
                wq = new WaterQualityModule(model);
                wq.GetDataFrom(m_model.WQModule);

                zooph = new ZooplanktonModule(model);
                zooph.GetDataFrom(m_model.ZoopModule);
                m_ZooClasses = zooph.Classes;

                phyto = new PhytoplanktonModule(model);
                phyto.GetDataFrom(m_model.PhytoModule);
                m_phytoClasses = phyto.Classes;

                // With IsWQ102 the count comes from the module. Otherwise it is fixed at the 19
                // base variables.
                m_NWQV = wq.IsWQ102 ? wq.NWQV : 19;  // When using MS_WQ102 Phyto and Zoop are included in the NWQV
            }

            // Menu items not listed here leave the tab control on its current page.
            switch (item)
            {
                case MainMenuItems.WaterQualityIC:
                    tabControlWQ.SelectedIndex = 3;
                    break;
                case MainMenuItems.Biota:
                    tabControlWQ.SelectedIndex = 2;
                    break;
                case MainMenuItems.Kinetics:
                    tabControlWQ.SelectedIndex = 0;
                    break;
                case MainMenuItems.SedimentFluxes:
                    tabControlWQ.SelectedIndex = 5;
                    break;
            }

            this.InititizeData(true);

            // The grid and each control setter read the working modules created above, so they
            // must run after that block.
            this.BindGrid();
            KineticSetControls();
            NutrientSetControls();
            AlgaeSetControls();
            BenthicSetControl();

            // enable/disable buttons according to the current setting.
            btnInitialConditions_Varying.Enabled = (cboInitialConditions.SelectedIndex != 0);
            btnInitialConditions_Init.Enabled = (cboInitialConditions.SelectedIndex != 0);
            btnImportICFiles.Enabled = (cboInitialConditions.SelectedIndex != 0);
            CloneData();
            // The check boxes take their state from the model's flags, and each matching button is
            // enabled only when its box is checked.
            chkZooplankton.Checked = m_model.IsZooplanktonOn;
            chkShellfish.Checked = m_model.IsShellfishFarmOn;
            btnZooplankton.Enabled = chkZooplankton.Checked;
            btnShellfish.Enabled = chkShellfish.Checked;
        }

        private void KineticSetControls()
        {
            // The parameter button is usable only when the kinetic option index is above 0.
            btnKineticOption_Param.Enabled = cboKineticOption.SelectedIndex > 0;

            txtKineticOption_TimeStep.Text = wq.WQKDPT.ToString();

            // kinetic zone option
            txtKineticNumZones.Text = wq.NWQZ.ToString();
            chkKineticZone.Checked = wq.IWQZONES == 1 ? true : false;
            // IWQNC maps onto two check boxes. A value of 0 checks neither, 1 checks only the
            // output box, and 2 or more checks both.
            cbxOutputNegativeConc.Checked = wq.IWQNC > 0 ? true : false;
            cbxZeroNegativeConcenstration.Checked = wq.IWQNC > 1 ? true : false;
        }
        /// <summary>
        /// Writes the kinetics tab back into wq. It compares the stored IWQZONES with the check box
        /// so that per-zone data is seeded only when zones are switched on.
        /// </summary>
        private void KineticGetControls()
        {
            if ((wq.IWQZONES == 0) && (chkKineticZone.Checked)) // If turning kinetic zones on, assigns the current model constant to all zones.
            {
                // The zone count is wq.NWQZ as it stands, so each per-zone array must hold at
                // least that many entries. Rows 0 to 6 of velocity_limitation_zone take the seven
                // velocity-limitation parameters in the order listed.
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    for (int j = 0; j < wq.NWQZ; j++)
                    {
                        phyto.Classes[i].max_growth_zone[j] = (float)phyto.Classes[i].growth.max_growth_rate;
                        phyto.Classes[i].max_metabolism_zone[j] = (float)phyto.Classes[i].metabolism.reference_rate;
                        phyto.Classes[i].max_predation_zone[j] = (float)phyto.Classes[i].predation.predation_rate;
                        phyto.Classes[i].optimal_depth_zone[j] = (float)phyto.Classes[i].growth.optimal_depth;
                        phyto.Classes[i].settling_zone[j] = (float)phyto.Classes[i].settling_velocity;
                        phyto.Classes[i].initial_biomass_zone[j] = (float)phyto.Classes[i].IC_Constant;
                        phyto.Classes[i].minimum_biomass_zone[j] = (float)phyto.Classes[i].growth.minimum_biomass;
                        phyto.Classes[i].KDCalgm_zone[j] = (float)phyto.Classes[i].growth.minimum_biomass;
                        phyto.Classes[i].KHRa_zone[j] = (float)phyto.Classes[i].metabolism.half_sat_DOC_excretion;
                        phyto.Classes[i].plant_density_zone[j] = (float)phyto.Classes[i].growth.plant_density_half_saturation_factor;
                        phyto.Classes[i].velocity_limitation_zone[0, j] = phyto.Classes[i].vel_lim.half_saturation_velocity;
                        phyto.Classes[i].velocity_limitation_zone[1, j] = phyto.Classes[i].vel_lim.mininum_velocity;
                        phyto.Classes[i].velocity_limitation_zone[2, j] = phyto.Classes[i].vel_lim.lf_param_a;
                        phyto.Classes[i].velocity_limitation_zone[3, j] = phyto.Classes[i].vel_lim.lf_param_b;
                        phyto.Classes[i].velocity_limitation_zone[4, j] = phyto.Classes[i].vel_lim.lf_param_c;
                        phyto.Classes[i].velocity_limitation_zone[5, j] = phyto.Classes[i].vel_lim.lf_param_d;
                        phyto.Classes[i].velocity_limitation_zone[6, j] = phyto.Classes[i].vel_lim.lf_param_e;
                    }
                }
                wq.IWQZONES = 1;
            }
            else if ((wq.IWQZONES == 1) && (!chkKineticZone.Checked)) // Turning kinetic zones off
            {
                // Switching zones off resets the count to 1 but leaves the per-zone arrays as they
                // are.
                wq.IWQZONES = 0;
                wq.NWQZ = 1;
            }


            wq.IWQLVL = cboKineticOption.SelectedIndex;
            // When the text does not parse, TryParse writes 0 to WQKDPT, so a blank or invalid
            // time step is stored as 0.
            Single.TryParse(txtKineticOption_TimeStep.Text, out wq.WQKDPT);
        }
        /// <summary>
        /// Reads the dialog back into the working modules and the model's flags. It does nothing
        /// until SetControls has stored a model.
        /// </summary>
        public void GetControls()
        {
            if (m_model != null)
            {
                // set kinetic options
                KineticGetControls();
                NutrientGetControls();
                // The initial-condition option is the combo box's selected index, stored as is.
                wq.IWQICI = cboInitialConditions.SelectedIndex;
                int k = 0;

                for (int i = 0, iEnd = 19; i < iEnd; i++)
                {
                    WaterQualityClass wqClass = wq.Classes[i];
                    // Name, abbreviation and units are copied again from m_params[9..27] on every
                    // save, along with the parsed value.
                    wqClass.Name = m_params[i + 9].Desc;
                    wqClass.Abbr = m_params[i + 9].Name;
                    wqClass.UnitLabel = m_params[i + 9].Units;
                    // The existing IC_Constant is passed as the fallback for cell text that cannot
                    // be parsed. IC0[i] is then kept equal to the class value.
                    wqClass.IC_Constant = Utilities.ParseFltSafe(dgvWQ.Rows[i].Cells[1].Value.ToString(), wqClass.IC_Constant, "");
                    wq.IC0[i] = wqClass.IC_Constant;
                }
                if (m_phytoClasses != null)
                {
                    // k counts active algae rows. After this loop it equals the number of active
                    // algae and marks where the zooplankton rows begin.
                    k = 0;
                    for (int i = 0; i < m_phytoClasses.Count; i++)
                    {
                        if (m_phytoClasses[i].IsActive)
                        {
                            PhytoplanktonClass phytoClass = m_phytoClasses[i];
                            phytoClass.IC_Constant = Utilities.ParseFlt(dgvWQ.Rows[k + 19].Cells[1].Value.ToString(),
                                                                        phytoClass.IC_Constant);
                            if ((i + 19) < wq.IC0.Length)
                            {
                                wq.IC0[i + 19] = phytoClass.IC_Constant;
                            }
                            k++;
                        }
                    }
                }
                if (zooph != null)
                {
                    int zoopStartIndex = 19;
                    // The zooplankton IC0 block starts after all algae classes counted by NALGAE, not
                    // only the active ones. The grid rows start after the active algae rows only.
                    zoopStartIndex += phyto.NALGAE;
                    // Example: with NALGAE 3 and 2 active algae, zooplankton rows start at grid
                    // row 21 but their IC0 entries start at index 22.
                    int zoopRowStart = 19 + k;
                    k = 0;
                    for (int i = 0; i < m_ZooClasses.Count; i++)
                    {
                        // This check stops reads beyond the last grid row when the grid holds
                        // fewer zooplankton rows than the class list.
                        if ((k + zoopRowStart) < dgvWQ.RowCount) // index for dgvWQ row offset
                        {
                            if (m_ZooClasses[i].IsActive)
                            {
                                ZooplanktonClass zooClass = m_ZooClasses[i];
                                // As with the algae, k advances only for active classes. The row
                                // is therefore k + zoopRowStart, while IC0 uses the class
                                // position i.
                                zooClass.IC_Constant = Utilities.ParseFlt(dgvWQ.Rows[k + zoopRowStart].Cells[1].Value.ToString(),
                                                                          zooClass.IC_Constant);
                                if ((i + 19 + phyto.NALGAE) < wq.IC0.Length) // index for wq.IC0 array
                                {
                                    wq.IC0[i + zoopStartIndex] = zooClass.IC_Constant;
                                }
                                k++;
                            }
                        }
                    }
                }
                // Copies RPEM settings into the working module only when an RPEM object has been
                // set on this form.
                if (RPEM != null)
                {
                    wq.RPEM.GetDataFrom(RPEM);
                }

                m_model.IsZooplanktonOn = chkZooplankton.Checked;
                // The old flag is tested before it is overwritten below, so the shellfish input is
                // read only when the box changes from off to on. Progress from the read goes to
                // the form's status strip and progress bar.
                if (chkShellfish.Checked && !m_model.IsShellfishFarmOn) // read shellfish file and create the variable
                {
                    string fileName = "";
                    IODiagnostic diag = new IODiagnostic(statusStrip1, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar,
                      "");

                    m_model.ReadInputShellfish(m_model.WorkPath, fileName, diag);
                }
                m_model.IsShellfishFarmOn = chkShellfish.Checked;

            }
        }

        /// <summary>
        /// IWQSRP values other than 0, 1 or 2 leave the radio buttons as they were. Each combo box
        /// assignment sits in an empty catch because ComboBox throws when SelectedIndex is outside
        /// its items; in that case the combo keeps its previous selection.
        /// </summary>
        private void NutrientSetControls()
        {
            if (wq.IWQSRP == 0) { rdNutrients_None.Checked = true; }
            if (wq.IWQSRP == 1) { rdNutrients_Total.Checked = true; }
            if (wq.IWQSRP == 2) { rdNutrients_Conhensive.Checked = true; }
            try
            {
                cbxReaerationOpt.SelectedIndex = wq.IWQKA;
            }
            catch { }
            try
            {
                cbxDOSfrom.SelectedIndex = wq.IDOSFRM;
            }
            catch { }
            try
            {
                cbxDOSelev.SelectedIndex = wq.IDOSELE;
            }
            catch { }
            txtElevOffset.Text = wq.DOELEV.ToString();
            txtKRO.Text = wq.KRO.ToString();
            txtReadAdj.Text = wq.ReaAdj.ToString();
        }
        /// <summary>
        /// If no radio button is checked, IWQSRP keeps its old value. A combo box with no selection
        /// gives SelectedIndex -1, which is stored as is, and text that fails TryParse stores 0.
        /// </summary>
        private void NutrientGetControls()
        {
            if (rdNutrients_None.Checked) { wq.IWQSRP = (int)WaterQualityModule.SuspSedPo4.kSSNONE; }
            if (rdNutrients_Total.Checked) { wq.IWQSRP = (int)WaterQualityModule.SuspSedPo4.kSSTOTAL_SP; }
            if (rdNutrients_Conhensive.Checked) { wq.IWQSRP = (int)WaterQualityModule.SuspSedPo4.kSSCOMPREHENSIVE_SP; }

            wq.IWQKA = cbxReaerationOpt.SelectedIndex;

            wq.IDOSFRM = cbxDOSfrom.SelectedIndex;
            wq.IDOSELE = cbxDOSelev.SelectedIndex;
            Single.TryParse(txtElevOffset.Text, out wq.DOELEV);
            Single.TryParse(txtKRO.Text, out wq.KRO);
            Single.TryParse(txtReadAdj.Text, out wq.ReaAdj);

            // Set zero kinetic zone values
            wq.KineticZones[0, 0] = wq.IWQKA;
            wq.KineticZones[1, 0] = wq.KRO;
            wq.KineticZones[3, 0] = wq.ReaAdj;
        }
    }
}
