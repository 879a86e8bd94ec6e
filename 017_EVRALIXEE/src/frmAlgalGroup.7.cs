using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using GridPlus;

namespace EVRALIX.EE
{
    public partial class frmAlgalGroup
        : System.Windows.Forms.Form
    {
        private const int MAX_BIOTA_TYPE = 4;
        private const string TYPE_NOT_SPECIFIED = "(Not specified)";

        /// <summary>
        /// This is the group being edited. It is set only by the single-group constructor.
        /// </summary>
        protected PhytoplanktonClass m_grp;
        protected int m_nzoop;
        /// <summary>
        /// These are working copies of the phytoplankton classes. They are bound to cbxAlgae in the
        /// multi-group constructor.
        /// </summary>
        protected List<PhytoplanktonClass> tmp_classes;
        private List<PhytoplanktonClass> m_biotaTypes;

        private WaterQualityModule m_wq;
        protected WaterQualityModule tmp_wq;
        private PhytoplanktonModule m_phyto;
        private ZooplanktonModule m_zoo;
        /// <summary>
        /// When isLoading is true, controls are being set from code, and change handlers use it to
        /// tell these updates apart from user input.
        /// </summary>
        private bool isLoading = false, ischanged;
        WQData data;

        private IContainer components;
        private Panel panel1;
        private TextBox txtName;
        private Label label1;
        private Panel panel2;
        private Button btnCancel;
        private Button btnOK;
        private TabControl tabControlBiota;
        private TabPage tabPage1;
        private GroupBox groupBox12;
        private TabPage tabPage2;
        private TextBox txtCTZ;
        private Label label22;
        private TextBox txtKHCZ;
        private Label label21;
        private GroupBox groupBox5;
        private TextBox txtTMZG1;
        private Label label50;
        private Label label52;
        private TextBox txtKTGZ2;
        private TextBox txtKTGZ1;
        private TextBox txtTMZG2;
        private Label label51;
        private Label label53;
        private GroupBox groupBox3;
        private TextBox txtGrowthRate;
        private Label label56;
        private Label label17;
        private TextBox txtNHalfSat;
        private Label label8;
        private TextBox txtGrowthO22_2_C;
        private Label label18;
        private TextBox txtOptimalDepth;
        private TextBox txtPHalfSat;
        private Label label16;
        private TabPage tabPage4;
        private GroupBox groupBox9;
        private TextBox txtTRZB;
        private TextBox txtBMRZ;
        private Label label12;
        private TextBox txtKTB;
        private Label label11;
        private Label label10;
        private TabPage tabPage5;
        private GroupBox groupBox2;
        private TextBox txtTRZP;
        private Label label13;
        private GroupBox groupBox7;
        private TextBox txtFSAP;
        private TextBox txtFPIP;
        private TextBox txtFNIP;
        private Label label23;
        private Label label32;
        private Label label28;
        private Label lblAssimPOC;
        private TextBox txtFSPP;
        private TextBox txtFPDP;
        private Label label20;
        private TextBox txtFNDP;
        private Label label31;
        private Label label19;
        private TextBox txtFPRP;
        private TextBox txtFNRP;
        private Label label30;
        private Label label9;
        private TextBox txtFPLP;
        private Label label29;
        private TextBox txtFNLP;
        private Label label7;
        private TextBox txtFCDP;
        private Label label6;
        private TextBox txtFCRP;
        private Label label5;
        private TextBox txtFCLP;
        private CheckBox chkMobility;
        private GroupBox groupBox4;
        private TextBox txtFSAR;
        private TextBox txtFPIR;
        private TextBox txtFNIR;
        private Label label45;
        private Label label54;
        private Label label57;
        private Label label58;
        private TextBox txtFSPR;
        private TextBox txtFPDR;
        private Label label59;
        private TextBox txtFNDR;
        private Label label60;
        private Label label61;
        private TextBox txtFPRR;
        private TextBox txtFNRR;
        private Label label62;
        private Label label63;
        private TextBox txtFPLR;
        private Label label64;
        private TextBox txtFNLR;
        private Label label65;
        private TextBox txtFCDR;
        private GroupBox groupBox11;
        private Label label14;
        private TextBox txtASCZ;
        private TextBox txtCChlaR;
        private TextBox txtAPCM;
        private Label label4;
        private Label label3;
        private TextBox txtANCZ;
        private Label label2;
        private GroupBox grbPredationOptimalTemp;
        private TextBox txtTMZP1;
        private Label label34;
        private Label label35;
        private TextBox txtKTZP2;
        private TextBox txtKTZP1;
        private TextBox txtTMZP2;
        private Label label36;
        private Label label37;
        private CheckBox chksilica_active;
        private CheckBox chkSalTox;
        private TabPage tabPage3;
        private GroupBox groupBox8;
        private TextBox txtSDPOP;
        private TextBox txtSDPOC1;
        private Label label39;
        private Label label40;
        private Label label41;
        private TextBox txtSDPOC;
        private TextBox txtSDPON;
        private Label label42;
        private TextBox txtSDPOP3;
        private Label label43;
        private Label label44;
        private TextBox txtSDPOC2;
        private TextBox txtSDPOP1;
        private Label label46;
        private Label label47;
        private TextBox txtSDPOC3;
        private Label label48;
        private TextBox txtSDPOP2;
        private Label label49;
        private TextBox txtSDPON3;
        private Label label66;
        private TextBox txtSDPON1;
        private Label label67;
        private TextBox txtSDPON2;
        private ToolTip toolTip1;
        private GroupBox groupBox10;
        private TextBox txtRTBM;
        private Label label38;
        private TextBox txtETOM;
        private Label label68;
        private TextBox txtPTotalPhosphorus;
        private Label label71;
        private TextBox txtPTotalSilica;
        private Label label70;
        private TextBox txtPTotalNitrogen;
        private Label label72;
        private TextBox txtPTotalCarbon;
        private Label label69;
        private TextBox txtBMTotalSilica;
        private Label label75;
        private TextBox txtBMTotalP;
        private Label label74;
        private TextBox txtBMTotalN;
        private Label label73;
        private CheckBox chkWinter;
        private GroupBox groupBox13;
        private ErrorProvider errorProvider;
        private TextBox txtAlgaeCount;
        private Label label78;
        private NumericUpDown nudAlgaeIndex;
        private ComboBox cbxAlgae;
        private Label label79;
        private Label lblBiotaType;
        private ComboBox cbxBiotaType;
        private GroupBox groupBox14;
        private Label label77;
        private TextBox txtCODDecay;
        private Label label80;
        private NumericUpDown updownKineticZoneNum;
        private Button btnKineticAlgalModify;
        private TextBox txtKineticNumZones;
        private Button btnKineticZoneSettingModify;
        private Label label81;
        private CheckBox chkKineticAlgal;
        private CheckBox chkKineticZoneSetting;
        private ComboBox cboKineticREaerationOpt;
        private Label label82;
        private Label label83;
        private TextBox txtKineticREserationConst;
        private Button btnBioZones;
        private Button btnRemoveBiota;
        private Label label25;
        private Label label24;
        private TextBox textBox1;
        private TextBox txtgDWgC;
        private Label label27;
        private TabPage tabPage6;
        private GroupBox groupBox1;
        private TextBox txtBmax;
        private Label label33;
        private TextBox txtPlantDensity;
        private Label label15;
        private GroupBox groupBox6;
        private TextBox txt_E;
        private Label lbl_E;
        private TextBox txt_D;
        private Label lbl_D;
        private TextBox txt_C;
        private Label lbl_C;
        private TextBox txt_B;
        private Label lbl_B;
        private TextBox txt_A;
        private Label lbl_A;
        private TextBox txtVelocity_Half_Sat;
        private Label lblVelocity_Half_Sat;
        private Button btnAddNew;
        private TextBox txtVelocity_Min;
        private Label lblVelocity_Min;
        private ComboBox cboVel_Limit;
        private Label label76;
        private GroupBox groupBox15;
        private TextBox txtDragCoeff;
        private Label label86;
        private CheckBox chkHydroFeedback;
        private GroupBox groupBox17;
        private TextBox txtStemDensity;
        private Label label88;
        private TextBox txtStemDiameter;
        private Label label87;
        private TextBox txtBmin;
        private Label lblMinConc;
        private TextBox txtThreshold;
        private Label label90;
        private TextBox txtHeight;
        private Label label85;
        private TextBox txtBase;
        private Label label84;
        private TextBox txtShading;
        private Label label89;
        private TextBox txtAONT;
        private Label label92;
        private TextBox txtAOCR;
        private Label label91;
        private TabPage tabPage7;
        private ComboBox cbxvariable_settling;
        private Label label97;
        private TextBox txtamplitude;
        private Label label93;
        private TextBox txtphase_shift;
        private Label label94;
        private TextBox txtcell_density_max;
        private Label label95;
        private TextBox txtcell_density_min;
        private Label label96;
        private TextBox txtcell_increase_f1;
        private TextBox txtcell_density_init;
        private Label label101;
        private TextBox txtcell_light_min;
        private Label label107;
        private Label label106;
        private Label label100;
        private Label label105;
        private TextBox txtcell_drag_coefficient;
        private TextBox txtcell_increase_f2;
        private TextBox txtcell_increase_c1;
        private TextBox txtcell_to_colony_ratio;
        private TextBox txtcell_light_sat;
        private Label label99;
        private Label label104;
        private Label label103;
        private Label label98;
        private Label label102;
        private TextBox txtcell_radius;
        private TextBox txtcell_increase_c2;
        private GroupBox grbAmplitude;
        private GroupBox grbVisser;
        private GroupBox groupBox19;
        private GroupBox groupBox21;
        private GroupBox groupBox20;
        private TextBox txtblocking_factor;
        private Label label108;
        private CheckBox chklaminarflow;
        private CheckBox chkLightEffect;
        private TextBox txtSettling;
        private Label lblConstantVel;
        private GroupBox grbConstantVel;
        private TextBox txtminimum_depth;
        private Label label55;
        private Button button1;
        private Button btnLoadDefaultValues;
        private Button btnCopyNew;
        private Panel panel3;
        private Panel panel4;

        public frmAlgalGroup(WaterQualityModule wq, PhytoplanktonClass grp)
        {
            InitializeComponent();
            m_grp = grp;
            m_wq = wq;
            // Edits are made on a separate module that copies the current settings, so m_wq is
            // left untouched until the caller decides what to keep.
            tmp_wq = new WaterQualityModule(m_wq.Model);
            tmp_wq.GetDataFrom(wq);
            data = new WQData(m_wq.Model);
            // The biota data is backed up before any control can change it.
            data.BackupBiota();
            // The types must be loaded before SetControls, because setting the biota type
            // selection searches m_biotaTypes.
            InitBiotaTypes();

            // isLoading stays true while the controls are filled, so change handlers do not treat
            // the initial values as user edits.
            isLoading = true;

            SetControls(m_grp);
            SetToolTips();
            isLoading = false;
        }

        public frmAlgalGroup(WaterQualityModule wq, PhytoplanktonModule phyto, ZooplanktonModule zoo)
        {
            InitializeComponent();

            m_wq = wq;
            tmp_wq = new WaterQualityModule(m_wq.Model);
            tmp_wq.GetDataFrom(wq);
            data = new WQData(m_wq.Model);
            data.BackupBiota();

            // The zooplanktonic class count is captured when the dialog opens. Later changes to
            // zoo.Classes are not reflected here.
            m_nzoop = zoo.Classes.Count;
            m_phyto = phyto;
            m_zoo = zoo;

            InitBiotaTypes();

            // Phyto classes

            tmp_classes = new List<PhytoplanktonClass>();
            // Each copy gets a new 0-based id from its position in phyto.Classes, and GetSetting
            // copies the item's settings into it. Editing happens on these copies, and
            // phyto.Classes is not modified here.
            int i = 0;
            foreach (var item in phyto.Classes)
            {
                PhytoplanktonClass grp = new PhytoplanktonClass(i++, 0);
                grp.GetSetting(item);
                tmp_classes.Add(grp);
            }
            cbxAlgae.DataSource = tmp_classes;

            txtAlgaeCount.Text = tmp_classes.Count.ToString();

            int nPhyto = tmp_classes.Count;
            // The upper bound is set before the lower bound and the value. This keeps the existing
            // value inside the range while the range is being changed.
            nudAlgaeIndex.Maximum = nPhyto;
            nudAlgaeIndex.Enabled = nPhyto > 0;
            // The index is 1-based when groups exist. With no groups, the range collapses to 0..0
            // and the control is disabled.
            nudAlgaeIndex.Minimum = nPhyto > 0 ? 1 : 0;
            if (nudAlgaeIndex.Value > nPhyto) nudAlgaeIndex.Value = nPhyto;
            // A value of 0 left over from an empty state is raised to the first group once groups
            // exist. For example, with 3 groups and a value of 0, the value becomes 1.
            if (nudAlgaeIndex.Value == 0 && nPhyto > 0) 
            {
                nudAlgaeIndex.Value = 1;
            }
            // This constructor never assigns m_grp, so the button stays disabled here unless m_grp
            // is set somewhere else first.
            btnBioZones.Enabled = (m_grp != null);
        }

        void InitBiotaTypes()
        {
            // Only types with group_index up to MAX_BIOTA_TYPE are kept. The order from the file
            // is preserved, and this list order defines the combo order.
            m_biotaTypes = m_wq.LoadBiotaDefaultGroups("Data\\biota_defaults.jnp")
                .Where(g=>g.group_index <= MAX_BIOTA_TYPE)
                .ToList();
            // This fallback runs when the file yields no usable types after filtering. The four
            // built-in types get group_index values 1 to 4, which is exactly the MAX_BIOTA_TYPE
            // range.
            if (m_biotaTypes.Count == 0)
            {
                int i = 0;
                foreach (var item in new []{ "Cyanobacteria", "Diatoms", "Green Algae", "Macrophytes" })
                {
                    // Pre-increment gives the id and group_index the same 1-based value. For
                    // example, "Diatoms" becomes id 2 with group_index 2.
                    m_biotaTypes.Add(new PhytoplanktonClass(++i, 0)
                    {
                        Name = item,
                        group_index = i
                    });
                }
            }
        }

        int SelectedBiotaType()
        {
            int i = cbxBiotaType.SelectedIndex;
            if (cbxBiotaType.Items.Count > m_biotaTypes.Count)
            {
                --i; // there is a (Not specified) at index 0
            }
            // Out-of-range indices, including -1 for no selection and the "(Not specified)" entry
            // itself, map to group_index 0, which stands for no biota type.
            if (!Utilities.IsBetween(i, 0, m_biotaTypes.Count - 1)) return 0;

            return m_biotaTypes[i].group_index;
        }

        void SetBiotaTypeSelection(int group_index)
        {
            var oldIsLoading = isLoading;
            // Rebuilding and reselecting the combo raises selection events. Setting isLoading lets
            // the handlers ignore them, and the caller's previous state is restored afterwards
            // rather than being cleared.
            isLoading = true;
            // An index of -1 means group_index matches no loaded type. This is the case for 0 and
            // for any value above MAX_BIOTA_TYPE, since those types are filtered out on load.
            int i = m_biotaTypes.FindIndex(g => g.group_index == group_index);
            cbxBiotaType.BeginUpdate();
            cbxBiotaType.Items.Clear();
            // The placeholder is added only when there is no match, so the combo's layout differs
            // between cases. SelectedBiotaType depends on the item count to detect which layout is
            // in use.
            if (i < 0)
            {
                cbxBiotaType.Items.Add(TYPE_NOT_SPECIFIED);
            }
            foreach (var item in m_biotaTypes)
            {
                cbxBiotaType.Items.Add(item.Name);
            }
            // With the placeholder present, index 0 selects it. Otherwise, index i matches
            // m_biotaTypes[i] directly because no item comes before the list.
            cbxBiotaType.SelectedIndex = i < 0 ? 0 : i;
            cbxBiotaType.EndUpdate();
            isLoading = oldIsLoading;
        }
    }
}
