/*
 * A Windows Forms dialog for editing a model's water quality settings, working on copies of the
 * water quality, phytoplankton and zooplankton modules rather than on the model's own modules.
 * SetControls builds those copies once, picks a tab for the menu item that opened the dialog, then
 * fills the controls and the initial-condition grid. BindGrid and BindGridAVG list the 19 base
 * water quality classes, then active algae classes, then active zooplankton classes. BindGrid also
 * copies their constant initial conditions into wq.IC0. KineticGetControls writes the kinetic
 * controls back to the copy and spreads algae parameters across zones when zoning is switched on.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EE
{
	public partial class frmWQ : frmBase
	{
		protected Form m_parent;

        protected Model m_model;
		/// <summary>
		/// Entries from index 9 onward describe the 19 base water quality classes, so grid row i
		/// uses m_params[i + 9].
		/// </summary>
		protected EEParameter[] m_params;
		protected int nWCParams;
		protected int nWQVars;
		/// <summary>
		/// Working copy built in SetControls and detached from the mediator; it is created only
		/// while null, so repeated SetControls calls keep earlier edits.
		/// </summary>
		protected WaterQualityModule wq;
		protected PhytoplanktonModule phyto;
		protected ZooplanktonModule zooph;
        /// <summary>
        /// Same collection as phyto.Classes, so edits through either reference are shared.
        /// </summary>
        protected EntityRepository<PhytoplanktonClass> MPhytoEntities;
		protected EntityRepository<ZooplanktonClass> MZooEntities;
		private EventHandler OnRefreshData;
		public bool refreshMainMenu;
		protected RPEMModule RPEM;
		private SedimentDiagenesisModule SD;
		protected bool isloading;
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
		private CheckBox cbxOutputRestartFile;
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
		private EVRALIX.Controls.GridViewCheckBoxColumn gridViewCheckBoxColumn1;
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
		/// <summary>
		/// Reads through wq, so it is usable only after SetControls has created wq.
		/// </summary>
		private TracerModule genCon
		{
			get
			{
				return this.wq.Model.TracerModule;
			}
		}
		/// <summary>
		/// Starts at 21, and SetControls replaces it with wq.NWQV when IsWQ102 is set and with 19
		/// otherwise.
		/// </summary>
		protected int m_NWQV = 21;

        /// <summary>
        /// Builds the controls only; no model is attached until SetControls runs.
        /// </summary>
        public frmWQ()
		{
			InitializeComponent();
			Icons.ApplyDialogIcon(this);
		}

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before SetControls fills
        /// them. With a null model, SetControls returns at once and wq stays null.
        /// </summary>
        public frmWQ(Form parent, EventHandler OnRefreshEventHandler, Model model, MainMenuItems item)
                : this()
		{
            m_parent = parent;           
            SetControls(model, item);
            this.OnRefreshData = OnRefreshEventHandler;
		}

        private void ResizeDataGridColumn()
        {
            this.dgvWQ.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Rows go in class order, and the third column is checked when a class's Icflag is 0. IC0
        /// is indexed by class position, not row position, so skipping an inactive algae class
        /// leaves a gap in the IC0 indices but not in the rows.
        /// </summary>
        public void BindGrid()
		{
			this.dgvWQ.Rows.Clear();
			this.dgvWQ.Columns[1].HeaderText = "Constant Value";
			string text;
			// Expects at least 19 entries in wq.Classes and at least 28 in m_params.
			for (int i = 0; i < 19; i++)
			{
				WaterQualityClass water_Quality_Class = this.wq.Classes[i];
				text = this.m_params[i + 9].NameWithUnits();
                this.dgvWQ.Rows.Add(new object[]
				{
					text,
					water_Quality_Class.InitialConditions.IcConstant.ToString(),
                    water_Quality_Class.InitialConditions.Icflag == 0
				});
				this.wq.IC0[i] = water_Quality_Class.InitialConditions.IcConstant;
			}
			if (this.MPhytoEntities != null)
			{
				for (int j = 0; j < this.MPhytoEntities.Count; j++)
				{
					if (this.MPhytoEntities[j].IsActive)
					{
						PhytoplanktonClass phyto = this.MPhytoEntities[j];
						this.dgvWQ.Rows.Add(new object[]
						{
							phyto.NameWithUnits(),
							phyto.InitialConditions.IcConstant.ToString(),
							phyto.InitialConditions.Icflag == 0
						});
                        // j counts every algae class, active or not, so algae class 2 writes
                        // IC0[21]. Writes that would fall past the end of IC0 are skipped.
                        if (j + 19 < wq.IC0.Length) wq.IC0[j + 19] = phyto.InitialConditions.IcConstant;
					}
				}
			}
			// The zooplankton block in IC0 begins after all algae classes. For example, with 3
			// algae classes, zooplankton class 1 writes IC0[23]; the bounds test computes the same
			// index as num + j.
			if (this.zooph != null)
			{
				int num = 19;
				num += this.MPhytoEntities.Count;
				for (int j = 0; j < this.MZooEntities.Count; j++)
				{
					if (this.MZooEntities[j].IsActive)
					{
                        ZooplanktonClass zoo = this.MZooEntities[j];
						this.dgvWQ.Rows.Add(new object[]
						{
							zoo.NameWithUnits(),
							zoo.InitialConditions.IcConstant.ToString(),
							zoo.InitialConditions.Icflag == 0
						});
						if (j + 19 + this.MPhytoEntities.Count < wq.IC0.Length) wq.IC0[j + num] = zoo.InitialConditions.IcConstant;
					}
				}
			}
			// Only the value column is editable, so constants can be typed in directly.
			this.dgvWQ.Columns[0].ReadOnly = true;
			this.dgvWQ.Columns[1].ReadOnly = false;
		}

		/// <summary>
		/// Each AVG entry is an array, and only its first element is shown. Base rows take their
		/// label and number format from m_params, while biota rows use NameWithUnits and a fixed
		/// three-decimal format.
		/// </summary>
		public void BindGridAVG(float[][] AVG)
		{
            this.dgvWQ.Rows.Clear();

            string desc;
            string format;
            int mphyto = 0;
            WaterQualityClass wc;
            int num;

            dgvWQ.Columns[1].HeaderText = "Average Value";
            num = 19;
            for (int i = 0; i < num; i++)
            {
                wc = this.wq.Classes[i];
                desc = this.m_params[i + 9].Desc;
                format = this.m_params[i + 9].Format;
                this.dgvWQ.Rows.Add(new object[]
                {
                        desc,
                        AVG[i][0].ToString(format),
                        wc.InitialConditions.Icflag == 0
                    });
            }
            if (this.MPhytoEntities != null)
            {
                // Inactive algae classes still occupy an AVG slot, so algae class 1 reads AVG[20]
                // whether or not class 0 is active.
                mphyto = 19;
                for (int i = 0; i < this.MPhytoEntities.Count; i++)
                {
                    if (this.MPhytoEntities[i].IsActive)
                    {
                        PhytoplanktonClass phyto = this.MPhytoEntities[i];
                        format = "F3";
                        this.dgvWQ.Rows.Add(new object[]
                        {
                                phyto.NameWithUnits(),
                                AVG[i + mphyto][0].ToString(format),
                                phyto.InitialConditions.Icflag == 0
                        });
                    }
                }
            }
            if (this.zooph != null)
            {
                // Zooplankton averages start right after the algae block, which starts at 19.
                // For example, with 3 algae classes, zooplankton class 0 reads AVG[22].
                // Algae averages always start at 19.
                mphyto = 19;
                mphyto += this.MPhytoEntities.Count;
                for (int i = 0; i < this.MZooEntities.Count; i++)
                {
                    if (this.MZooEntities[i].IsActive)
                    {
                        ZooplanktonClass zoop = this.MZooEntities[i];
                        format = "F3";
                        this.dgvWQ.Rows.Add(new object[]
                        {
                                zoop.NameWithUnits(),
                                AVG[i + mphyto][0].ToString(format),
                                zoop.InitialConditions.Icflag == 0
                        });
                    }
                }
            }
            this.dgvWQ.Columns[0].ReadOnly = true;
            // Averages are display-only, unlike the constants shown by BindGrid.
            this.dgvWQ.Columns[1].ReadOnly = true;
		}

		/// <summary>
		/// Nothing is changed when model is null.
		/// </summary>
		public void SetControls(Model model, MainMenuItems item)
		{
            if (model == null) return;

            m_model = model;
			if (this.wq == null)
			{
				// Each copy is released from the mediator before GetDataFrom loads it from the
				// model's module, so it is not tied to the model's live module.
				this.wq = new WaterQualityModule(m_model);
				wq.ReleaseFromMediator();
				wq.GetDataFrom(m_model.WQModule);

				this.zooph = new ZooplanktonModule(m_model);
				zooph.ReleaseFromMediator();
				zooph.GetDataFrom(m_model.WQModule.SubModules.Zoop);
				MZooEntities = zooph.Classes;

				this.phyto = new PhytoplanktonModule(m_model);
				phyto.ReleaseFromMediator();
				phyto.GetDataFrom(m_model.WQModule.SubModules.Phyto);
				MPhytoEntities = phyto.Classes;

				// Links the algae and zooplankton copies into the water quality copy, so code
				// working through wq.SubModules sees the edited copies.
				wq.SubModules.Phyto = phyto;
				wq.SubModules.Zoop = zooph;

				this.m_NWQV = wq.IsWQ102 ? wq.NWQV : 19;
			}

            // Menu items not listed here leave the tab selection unchanged.
            switch (item)
			{
				case MainMenuItems.WaterQualityIC:
					this.tabControlWQ.SelectedIndex = 3;
					break;
				case MainMenuItems.Biota:
					this.tabControlWQ.SelectedIndex = 2;
					break;
				case MainMenuItems.Kinetics:
					this.tabControlWQ.SelectedIndex = 0;
					break;
                case MainMenuItems.SedimentFluxes:
					this.tabControlWQ.SelectedIndex = 5;
					break;
				default:
					break;
			}
            this.InititizeData(true);
			// BindGrid and KineticSetControls read wq, so they must run after the copies exist.
			this.BindGrid();
			this.KineticSetControls();
			this.NutrientSetControls();
			this.AlgaeSetControls();
            this.BenthicSetControl();

			// All three buttons stay disabled while the first initial-condition option is
			// selected.
			this.btnInitialConditions_Varying.Enabled = (this.cboInitialConditions.SelectedIndex != 0);
			this.btnInitialConditions_Init.Enabled = (this.cboInitialConditions.SelectedIndex != 0);
			this.btnImportICFiles.Enabled = (this.cboInitialConditions.SelectedIndex != 0);
			
			this.CloneData();
            this.chkZooplankton.Checked = m_model.IsZooplanktonOn;
            this.chkShellfish.Checked = m_model.SFLModule.FarmEnabled;
            // Each button follows its checkbox as loaded from the model.
            this.btnZooplankton.Enabled = this.chkZooplankton.Checked;
			this.btnShellfish.Enabled = this.chkShellfish.Checked;
		}

		/// <summary>
		/// IWQNC maps onto two checkboxes: 1 checks only the output box, while 2 or more checks
		/// both the output box and the zeroing box.
		/// </summary>
		private void KineticSetControls()
		{
			// The parameter button is enabled only when a kinetic option past the first entry is
			// selected.
			this.btnKineticOption_Param.Enabled = (this.cboKineticOption.SelectedIndex > 0);
			this.txtKineticOption_TimeStep.Text = wq.WQKDPT.ToString();
            
            this.txtKineticNumZones.Text = this.wq.NWQZ.ToString();
			this.chkKineticZone.Checked = (this.wq.IWQZONES == 1);
			this.cbxOutputRestartFile.Checked = (this.wq.IWQRST == 1);
			this.cbxOutputNegativeConc.Checked = (this.wq.IWQNC > 0);
			this.cbxZeroNegativeConcenstration.Checked = (this.wq.IWQNC > 1);
		}

		/// <summary>
		/// Zone arrays are rewritten only when zoning changes from off to on. If the flag is
		/// unchanged, existing per-zone values stay as they are.
		/// </summary>
		private void KineticGetControls()
		{
			if (this.wq.IWQZONES == 0 && this.chkKineticZone.Checked)
			{
				// Each zone starts with the class's global value, so all zones match until they
				// are edited. Every zone array needs at least NWQZ slots.
				for (int i = 0; i < this.phyto.Classes.Count; i++)
				{
					for (int j = 0; j < wq.NWQZ; j++)
					{
						this.phyto.Classes[i].max_growth_zone[j] = this.phyto.Classes[i].growth.max_growth_rate;
						this.phyto.Classes[i].max_metabolism_zone[j] = this.phyto.Classes[i].metabolism.reference_rate;
						this.phyto.Classes[i].max_predation_zone[j] = this.phyto.Classes[i].predation.predation_rate;
						this.phyto.Classes[i].optimal_depth_zone[j] = this.phyto.Classes[i].growth.optimal_depth;
						this.phyto.Classes[i].settling_zone[j] = this.phyto.Classes[i].settling_velocity;
						this.phyto.Classes[i].initial_biomass_zone[j] = this.phyto.Classes[i].InitialConditions.IcConstant;
						this.phyto.Classes[i].minimum_biomass_zone[j] = this.phyto.Classes[i].growth.minimum_biomass;
						this.phyto.Classes[i].KDCalgm_zone[j] = this.phyto.Classes[i].growth.minimum_biomass;
						this.phyto.Classes[i].KHRa_zone[j] = this.phyto.Classes[i].metabolism.half_sat_DOC_excretion;
                        this.phyto.Classes[i].burial_rate_zone[j] = this.phyto.Classes[i].burial_rate;
                        this.phyto.Classes[i].plant_density_zone[j] = this.phyto.Classes[i].growth.plant_density_half_saturation_factor;

                        // Index 0 is the half-saturation velocity, 1 is the minimum velocity, and
                        // 2 to 6 hold lf_param_a through lf_param_e.
                        this.phyto.Classes[i].velocity_limitation_zone[0, j] = this.phyto.Classes[i].vel_lim.half_saturation_velocity;
						this.phyto.Classes[i].velocity_limitation_zone[1, j] = this.phyto.Classes[i].vel_lim.mininum_velocity;
						this.phyto.Classes[i].velocity_limitation_zone[2, j] = this.phyto.Classes[i].vel_lim.lf_param_a;
						this.phyto.Classes[i].velocity_limitation_zone[3, j] = this.phyto.Classes[i].vel_lim.lf_param_b;
						this.phyto.Classes[i].velocity_limitation_zone[4, j] = this.phyto.Classes[i].vel_lim.lf_param_c;
						this.phyto.Classes[i].velocity_limitation_zone[5, j] = this.phyto.Classes[i].vel_lim.lf_param_d;
						this.phyto.Classes[i].velocity_limitation_zone[6, j] = this.phyto.Classes[i].vel_lim.lf_param_e;
					}
				}
				this.wq.IWQZONES = 1;
			}
			else if (this.wq.IWQZONES == 1 && !this.chkKineticZone.Checked)
			{
				// Turning zoning off also resets the zone count to 1.
				this.wq.IWQZONES = 0;
				this.wq.NWQZ = 1;
			}
			this.wq.IWQLVL = this.cboKineticOption.SelectedIndex;
			// If the text does not parse, TryParse sets WQKDPT to 0.
			float.TryParse(this.txtKineticOption_TimeStep.Text, out this.wq.WQKDPT);
		}
	}
}
