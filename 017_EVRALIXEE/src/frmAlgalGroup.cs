/*
 * Windows Forms dialog for editing phytoplankton (biota) groups of a water-quality module. One
 * constructor opens it on a single group. The other opens it on a whole phytoplankton module and
 * cloned classes bound to the algae combo. Both build tmp_wq as a separate module filled from the
 * incoming one, back up biota through a WQData instance, and load the biota type list before any
 * control is populated. The ActiveItem and ActiveGroupName getters drive the daughter-product tab.
 * Each getter falls back to the first entry of its combo, so reading it can change the selection.
 * BindDaughterProducts refills the daughter-product combo from whichever algae class is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;

using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Layers;


using Common.Windows.DataView;
using EVRALIX.EE.Properties;



#pragma warning disable CS8618
#nullable disable

namespace EVRALIX.EE
{
    using EVRALIX.Common.Repositories;

    public partial class frmAlgalGroup : frmBase
    {
        /// <summary>
        /// Upper bound on group_index kept from the defaults file in InitBiotaTypes; the built-in
        /// fallback list also uses indexes 1 through 5, so both sources stay within this limit.
        /// </summary>
        private const int MAX_BIOTA_TYPE = 5;
        private const string TYPE_NOT_SPECIFIED = "(Not specified)";

        /// <summary>
        /// Group passed to the single-group constructor; the module constructor leaves it null,
        /// which is why btnBioZones ends up disabled there.
        /// </summary>
        protected PhytoplanktonClass m_grp;
        /// <summary>
        /// Number of zooplankton classes counted when the module constructor runs; it is not
        /// refreshed afterwards.
        /// </summary>
        protected int m_nzoop;
        /// <summary>
        /// Working copies of the phytoplankton classes, built only by the module constructor and
        /// bound to cbxAlgae, so selections and edits in the combo act on these objects rather than
        /// on the module's own class instances.
        /// </summary>
        protected EntityRepository<PhytoplanktonClass> TmpEntities;

        /// <summary>
        /// Biota types offered for selection; SelectedBiotaType maps a combo position to an entry
        /// here and returns its group_index.
        /// </summary>
        private List<PhytoplanktonClass> m_biotaTypes;

        /// <summary>
        /// Module the dialog was opened for, kept as given; PhytoModule falls back to its Phyto
        /// submodule when no phytoplankton module was passed.
        /// </summary>
        private WaterQualityModule m_wq;
        /// <summary>
        /// Separate module created on the same Model and filled from m_wq by GetDataFrom in both
        /// constructors, giving the dialog its own module object to work against.
        /// </summary>
        protected WaterQualityModule tmp_wq;
        /// <summary>
        /// Tracer classes from the model's tracer module, assigned only in the module constructor;
        /// they feed the daughter-product collection view.
        /// </summary>
        private readonly EntityRepository<TracerClass> _dyeEntities;
        private ControlContext _dpControlContext;
        protected int m_DPClass;
        private bool ischanged, ischangedDP;

        /// <summary>
        /// Set only by the module constructor, as is m_zoo; with the single-group constructor both
        /// stay null.
        /// </summary>
        private PhytoplanktonModule m_phyto;
        private ZooplanktonModule m_zoo;

        /// <summary>
        /// Created on the module's Model; BackupBiota is called on it right after creation in both
        /// constructors, before any control is filled.
        /// </summary>
        private WQData data;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TabControl tabControlBiota;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.TabPage tabGrowth;
        private System.Windows.Forms.TextBox txtCTZ;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtKHCZ;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox txtTMZG1;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.TextBox txtKTGZ2;
        private System.Windows.Forms.TextBox txtKTGZ1;
        private System.Windows.Forms.TextBox txtTMZG2;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.GroupBox grbGrowthAlg;
        private System.Windows.Forms.TextBox txtGrowthRate;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtNHalfSat;
        private System.Windows.Forms.Label lblNFixRelGrowth;
        private System.Windows.Forms.TextBox txtNFixRelGrowth;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtGrowthO22_2_C;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtOptimalDepth;
        private System.Windows.Forms.TextBox txtPHalfSat;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TabPage tabMetabolism;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.TextBox txtTRZB;
        private System.Windows.Forms.TextBox txtBMRZ;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtKTB;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TabPage tabPredation;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtTRZP;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TextBox txtFSAP;
        private System.Windows.Forms.TextBox txtFPIP;
        private System.Windows.Forms.TextBox txtFNIP;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label lblAssimPOC;
        private System.Windows.Forms.TextBox txtFSPP;
        private System.Windows.Forms.TextBox txtFPDP;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtFNDP;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtFPRP;
        private System.Windows.Forms.TextBox txtFNRP;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtFPLP;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox txtFNLP;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtFCDP;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtFCRP;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtFCLP;
        private System.Windows.Forms.CheckBox chkMobility;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtFSAR;
        private System.Windows.Forms.TextBox txtFPIR;
        private System.Windows.Forms.TextBox txtFNIR;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.TextBox txtFSPR;
        private System.Windows.Forms.TextBox txtFPDR;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.TextBox txtFNDR;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.TextBox txtFPRR;
        private System.Windows.Forms.TextBox txtFNRR;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.TextBox txtFPLR;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.TextBox txtFNLR;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.TextBox txtFCDR;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtASCZ;
        private System.Windows.Forms.TextBox txtCChlaR;
        private System.Windows.Forms.TextBox txtAPCM;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtANCZ;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox grbPredationOptimalTemp;
        private System.Windows.Forms.TextBox txtTMZP1;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox txtKTZP2;
        private System.Windows.Forms.TextBox txtKTZP1;
        private System.Windows.Forms.TextBox txtTMZP2;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.CheckBox chksilica_active;
        private System.Windows.Forms.CheckBox chkSalTox;
        private System.Windows.Forms.TabPage tabDiagenesisLinkage;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TextBox txtSDPOP;
        private System.Windows.Forms.TextBox txtSDPOC1;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.TextBox txtSDPOC;
        private System.Windows.Forms.TextBox txtSDPON;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TextBox txtSDPOP3;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TextBox txtSDPOC2;
        private System.Windows.Forms.TextBox txtSDPOP1;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.TextBox txtSDPOC3;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox txtSDPOP2;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TextBox txtSDPON3;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.TextBox txtSDPON1;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.TextBox txtSDPON2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.TextBox txtRTBM;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox txtETOM;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.TextBox txtPTotalPhosphorus;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.TextBox txtPTotalSilica;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.TextBox txtPTotalNitrogen;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.TextBox txtPTotalCarbon;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.TextBox txtBMTotalSilica;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.TextBox txtBMTotalP;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.TextBox txtBMTotalN;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.CheckBox chkWinter;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TextBox txtAlgaeCount;
        private System.Windows.Forms.Label label78;
        /// <summary>
        /// Holds a 1-based position within the algae list; the module constructor sets its bounds
        /// from the class count.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudAlgaeIndex;
        /// <summary>
        /// Bound to TmpEntities.ClassList in the module constructor; ActiveItem reads the selected
        /// class from here.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxAlgae;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.Label lblBiotaType;
        /// <summary>
        /// Read by SelectedBiotaType, which allows for one extra leading entry beyond the
        /// m_biotaTypes list.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxBiotaType;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.TextBox txtCODDecay;
        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.NumericUpDown updownKineticZoneNum;
        private System.Windows.Forms.Button btnKineticAlgalModify;
        private System.Windows.Forms.TextBox txtKineticNumZones;
        private System.Windows.Forms.Button btnKineticZoneSettingModify;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.CheckBox chkKineticAlgal;
        private System.Windows.Forms.CheckBox chkKineticZoneSetting;
        private System.Windows.Forms.ComboBox cboKineticREaerationOpt;
        private System.Windows.Forms.Label label82;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.TextBox txtKineticREserationConst;
        /// <summary>
        /// Enabled only when m_grp is non-null, which the module constructor never sets.
        /// </summary>
        private System.Windows.Forms.Button btnBioZones;
        private System.Windows.Forms.Button btnRemoveBiota;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox txtgDWgC;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TabPage tabAttached;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtBmax;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox txtPlantDensity;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TextBox txt_E;
        private System.Windows.Forms.Label lbl_E;
        private System.Windows.Forms.TextBox txt_D;
        private System.Windows.Forms.Label lbl_D;
        private System.Windows.Forms.TextBox txt_C;
        private System.Windows.Forms.Label lbl_C;
        private System.Windows.Forms.TextBox txt_B;
        private System.Windows.Forms.Label lbl_B;
        private System.Windows.Forms.TextBox txt_A;
        private System.Windows.Forms.Label lbl_A;
        private System.Windows.Forms.TextBox txtVelocity_Half_Sat;
        private System.Windows.Forms.Label lblVelocity_Half_Sat;
        private System.Windows.Forms.Button btnAddNew;
        private System.Windows.Forms.TextBox txtVelocity_Min;
        private System.Windows.Forms.Label lblVelocity_Min;
        private System.Windows.Forms.ComboBox cboVel_Limit;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.TextBox txtDragCoeff;
        private System.Windows.Forms.Label label86;
        private System.Windows.Forms.CheckBox chkHydroFeedback;
        private System.Windows.Forms.GroupBox groupBox17;
        private System.Windows.Forms.TextBox txtStemDensity;
        private System.Windows.Forms.Label label88;
        private System.Windows.Forms.TextBox txtStemDiameter;
        private System.Windows.Forms.Label label87;
        private System.Windows.Forms.TextBox txtBmin;
        private System.Windows.Forms.Label lblMinConc;
        private System.Windows.Forms.TextBox txtThreshold;
        private System.Windows.Forms.Label label90;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.Label label85;
        private System.Windows.Forms.TextBox txtBase;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.TextBox txtShading;
        private System.Windows.Forms.Label label89;
        private System.Windows.Forms.TextBox txtAONT;
        private System.Windows.Forms.Label label92;
        private System.Windows.Forms.TextBox txtAOCR;
        private System.Windows.Forms.Label label91;
        private System.Windows.Forms.TabPage tabVerticalMigration;
        private System.Windows.Forms.ComboBox cbxvariable_settling;
        private System.Windows.Forms.Label label97;
        private System.Windows.Forms.TextBox txtamplitude;
        private System.Windows.Forms.Label label93;
        private System.Windows.Forms.TextBox txtphase_shift;
        private System.Windows.Forms.Label label94;
        private System.Windows.Forms.TextBox txtcell_density_max;
        private System.Windows.Forms.Label label95;
        private System.Windows.Forms.TextBox txtcell_density_min;
        private System.Windows.Forms.Label label96;
        private System.Windows.Forms.TextBox txtcell_increase_f1;
        private System.Windows.Forms.TextBox txtcell_density_init;
        private System.Windows.Forms.Label label101;
        private System.Windows.Forms.TextBox txtcell_light_min;
        private System.Windows.Forms.Label label107;
        private System.Windows.Forms.Label label106;
        private System.Windows.Forms.Label label100;
        private System.Windows.Forms.Label label105;
        private System.Windows.Forms.TextBox txtcell_drag_coefficient;
        private System.Windows.Forms.TextBox txtcell_increase_f2;
        private System.Windows.Forms.TextBox txtcell_increase_c1;
        private System.Windows.Forms.TextBox txtcell_to_colony_ratio;
        private System.Windows.Forms.TextBox txtcell_light_sat;
        private System.Windows.Forms.Label label99;
        private System.Windows.Forms.Label label104;
        private System.Windows.Forms.Label label103;
        private System.Windows.Forms.Label label98;
        private System.Windows.Forms.Label label102;
        private System.Windows.Forms.TextBox txtcell_radius;
        private System.Windows.Forms.TextBox txtcell_increase_c2;
        private System.Windows.Forms.GroupBox grbAmplitude;
        private System.Windows.Forms.GroupBox grbVisser;
        private System.Windows.Forms.GroupBox groupBox19;
        private System.Windows.Forms.GroupBox groupBox21;
        private System.Windows.Forms.GroupBox groupBox20;
        private System.Windows.Forms.TextBox txtblocking_factor;
        private System.Windows.Forms.Label label108;
        private System.Windows.Forms.CheckBox chklaminarflow;
        private System.Windows.Forms.CheckBox chkLightEffect;
        private System.Windows.Forms.TextBox txtSettling;
        private System.Windows.Forms.Label lblConstantVel;
        private System.Windows.Forms.GroupBox grbConstantVel;
        private System.Windows.Forms.TextBox txtBurial;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.TabPage tabDaughterProducts;
        private System.Windows.Forms.CheckBox chkDaughterProduct;
        private System.Windows.Forms.GroupBox grbDPConfig;
        private System.Windows.Forms.GroupBox grbDPSetting;
        /// <summary>
        /// Filled with the active class's daughter-product names by BindDaughterProducts;
        /// ActiveGroupName returns its selected text.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbDaughterProduct;
        private System.Windows.Forms.Label label109;
        private System.Windows.Forms.Label label112;
        private System.Windows.Forms.TextBox txtStoich;
        private System.Windows.Forms.ComboBox cmbParticulate;
        private System.Windows.Forms.Label label111;
        private System.Windows.Forms.ComboBox cmbDissolved;
        private System.Windows.Forms.Label label110;
        private System.Windows.Forms.Label label113;
        private System.Windows.Forms.TextBox txtParticulateFraction;
        private System.Windows.Forms.Label label114;
        private System.Windows.Forms.TextBox txtMAdjustFactor;
        private System.Windows.Forms.Button btnAddDP;
        private System.Windows.Forms.Button btnDeleteDP;
        private System.Windows.Forms.Label label116;
        private System.Windows.Forms.TextBox txtNameDP;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.ComboBox cmbBedLinkage;
        private System.Windows.Forms.Label label117;
        private System.Windows.Forms.TextBox txtPOCHalfSat;
        private System.Windows.Forms.TextBox txtDOHalfSat;
        private System.Windows.Forms.Label label120;
        private System.Windows.Forms.Label label123;
        private System.Windows.Forms.CheckBox cbxActinobacteria1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label118;
        private System.Windows.Forms.TextBox txtDaughterProductName;
        private System.Windows.Forms.TextBox txtDPStoichiometry;
        private System.Windows.Forms.TextBox txtDPMetabolismFactor;
        private System.Windows.Forms.TextBox txtDPParticulateFraction;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label125;
        private System.Windows.Forms.Label label126;
        private System.Windows.Forms.Label label127;
        private System.Windows.Forms.ComboBox cmbDPParticulatePhaseLinkage;
        private System.Windows.Forms.Label label128;
        private System.Windows.Forms.ComboBox cmbDPDissolvePhaseLinkage;
        private System.Windows.Forms.Label label129;
        private System.Windows.Forms.Panel pnlActinobacteria;
        private System.Windows.Forms.Button btnLoadDefaultValues;
        private System.Windows.Forms.Button btnCopyNew;
        private System.Windows.Forms.TextBox txtminimum_depth;
        private System.Windows.Forms.Label label26;

        /// <summary>
        /// Algae class selected in cbxAlgae, or null when the combo is empty or its item is not a
        /// PhytoplanktonClass.
        /// </summary>
        private PhytoplanktonClass ActiveItem
        {
            get
            {
                // Reading the property is not side-effect free: with items present but nothing
                // selected it selects the first one, which raises the combo's SelectedIndexChanged
                // event.
                if (cbxAlgae.SelectedItem == null && cbxAlgae.Items.Count > 0) { cbxAlgae.SelectedIndex = 0; }
                return cbxAlgae.SelectedItem as PhytoplanktonClass;
            }
        }

        /// <summary>
        /// Name of the daughter product selected in cmbDaughterProduct, used as the key into the
        /// active class's DaughterProducts.
        /// </summary>
        private string ActiveGroupName
        {
            get
            {
                // Same fallback as ActiveItem: with nothing selected the first name gets selected,
                // which fires the combo's selection event.
                if (cmbDaughterProduct.SelectedItem == null && cmbDaughterProduct.Items.Count > 0) { cmbDaughterProduct.SelectedIndex = 0; }
                // An empty combo yields an empty string rather than null, so callers can always
                // use the result as text.
                if (cmbDaughterProduct.SelectedItem == null) { return ""; }
                return cmbDaughterProduct.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Starts as an empty manager; only the module constructor replaces it with one bound to
        /// tracer classes and a filter, so with the single-group constructor this default instance
        /// remains.
        /// </summary>
        private CollectionViewManager<TracerClass> collectionView = new CollectionViewManager<EVRALIX.Data.InputDataModels.Tracers.TracerClass>();
        private string previousGroupName = string.Empty;

        /// <summary>
        /// Opens the dialog on one group. InitializeComponent must come first because later steps
        /// touch controls, and InitBiotaTypes runs before SetControls fills the form from the
        /// group.
        /// </summary>
        public frmAlgalGroup(WaterQualityModule wq, PhytoplanktonClass grp)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            m_grp = grp;
            m_wq = wq;
            tmp_wq = new WaterQualityModule(wq.Model);
            tmp_wq.GetDataFrom(wq);

            this.data = new WQData(wq.Model);
            this.data.BackupBiota();
            InitBiotaTypes();

            // isLoading is true while AddDPLinkage, SetControls, SetToolTips and the direct
            // handler call run, and false only once they are all done.
            this.isLoading = true;
            AddDPLinkage();
            this.SetControls(this.m_grp);
            this.SetToolTips();
            // Calls the selection handler directly with null sender and arguments, so its refresh
            // logic runs once even though the user has not changed the selection.
            cbxAlgae_SelectedIndexChanged(null, null);
            this.isLoading = false;
        }
        /// <summary>
        /// Opens the dialog on a whole phytoplankton module. Unlike the single-group constructor,
        /// it does not raise isLoading while it populates controls.
        /// </summary>
        public frmAlgalGroup(WaterQualityModule wq, PhytoplanktonModule phyto, ZooplanktonModule zoo)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            
            m_wq = wq;
            tmp_wq = new WaterQualityModule(wq.Model);
            tmp_wq.GetDataFrom(wq);
            this.data = new WQData(wq.Model);
            this.data.BackupBiota();

            m_nzoop = zoo.Classes.Count;
            m_phyto = phyto;
            m_zoo = zoo;

            InitBiotaTypes();
            TmpEntities = phyto.Classes;
            // Each source class is copied into a new PhytoplanktonClass through GetSetting, with
            // first constructor argument 0, 1, 2 and so on in enumeration order. For example,
            // three source classes give ids 0, 1 and 2.
            TmpEntities = new EntityRepository<PhytoplanktonClass>();
            int i = 0, nAlgae;
            foreach (var tmpalg in phyto.Classes)
            {
                var alg = new PhytoplanktonClass(i++, 0);
                alg.GetSetting(tmpalg);
                TmpEntities.Add(alg);
            }

            AddDPLinkage();

            // Binding the list is what lets ActiveItem return a class; until this line the algae
            // combo has no items.
            this.cbxAlgae.DataSource = TmpEntities.ClassList;
            this.txtAlgaeCount.Text = TmpEntities.Count.ToString();
            nAlgae = TmpEntities.Count;
            // The spinner range follows the class count. For example, 3 classes give range 1 to 3,
            // enabled. 0 classes give range 0 to 0, disabled.
            this.nudAlgaeIndex.Maximum = nAlgae;
            this.nudAlgaeIndex.Enabled = (nAlgae > 0);
            this.nudAlgaeIndex.Minimum = (Int16)(nAlgae > 0 ? 1 : 0);
            // Pulls a value left above the new maximum down to it, and the next line lifts a 0 to
            // 1 whenever at least one class exists, so a non-empty list never shows position 0.
            if (this.nudAlgaeIndex.Value > nAlgae) { this.nudAlgaeIndex.Value = nAlgae; }
            if ((this.nudAlgaeIndex.Value == 0) && (nAlgae > 0)) { this.nudAlgaeIndex.Value = 1; }

            this._dyeEntities = wq.Model.TracerModule.ControlData.Classes;
            // The view is keyed "DpTab" over the tracer classes. Its initial item comes from the
            // active class's DaughterProducts entry for ActiveGroupName, which is read before
            // BindDaughterProducts refills that combo. The null-conditional chain gives null when
            // there is no active class or no DaughterProducts.
            this.collectionView = new CollectionViewManager<TracerClass>("DpTab", this._dyeEntities, null, true, this.ActiveItem?.DaughterProducts?[this.ActiveGroupName]);
            // Filtering has to be attached before BindDaughterProducts and the handler call below,
            // which work with this view's contents.
            this.collectionView.AddFilter(DaughterProductControlFilter);
            BindDaughterProducts();
            // m_grp is never assigned in this constructor, so the button is disabled here.
            this.btnBioZones.Enabled = (m_grp != null);
            // As in the other constructor, the handler is invoked directly to refresh the form for
            // the current algae selection.
            cbxAlgae_SelectedIndexChanged(null, null);

        }

        /// <summary>
        /// Rebuilds cmbDaughterProduct from the active class's daughter-product names. When there
        /// is no active class, the lifted comparison is false and the combo is left empty without
        /// calling SetDPControls.
        /// </summary>
        private void BindDaughterProducts(int selectedIndex = -1)
        {
            cmbDaughterProduct.Items.Clear();
            if (ActiveItem?.DaughterProducts.Names.Count > 0)
            {
                if (ActiveItem?.DaughterProducts?.Names != null)
                {
                                cmbDaughterProduct.Items.AddRange(ActiveItem?.DaughterProducts?.Names?.ToArray());
                }

                // A valid selectedIndex is applied to the combo, which fires its selection event.
                // Otherwise SetDPControls runs directly. For example, with names A and B, index 1
                // selects B, while index -1 or 5 falls to SetDPControls.
                if (selectedIndex != -1 && selectedIndex < this.cmbDaughterProduct.Items.Count)
                {
                    this.cmbDaughterProduct.SelectedIndex = selectedIndex;
                }
                else
                {
                    SetDPControls();
                }
            }
        }

        /// <summary>
        /// Prefers the module passed to the module constructor; otherwise it uses the Phyto
        /// submodule of m_wq. The result is null if both are absent.
        /// </summary>
        private PhytoplanktonModule PhytoModule => this.m_phyto ?? this.m_wq?.SubModules?.Phyto;
        /// <summary>
        /// Fills m_biotaTypes from the defaults file, keeping only groups whose group_index is at
        /// most MAX_BIOTA_TYPE. A null PhytoModule gives an empty list, and an empty list triggers
        /// the built-in fallback.
        /// </summary>
        private void InitBiotaTypes()
        {
            this.m_biotaTypes =
                this.PhytoModule?.LoadBiotaDefaultGroups("Data\\biota_defaults.jnp").Where(g => (g.group_index <= MAX_BIOTA_TYPE)).ToList() ?? new List<PhytoplanktonClass>();

            if (this.m_biotaTypes.Count == 0)
            {
                var i = 0;
                foreach (string n in new[] { "Cyanobacteria", "Diatoms", "Green Algae", "Macrophytes", "Actinobacteria" })
                {
                    // Because i += 1 is evaluated as the constructor argument before the
                    // initializer, both the id and group_index run 1 to 5. Cyanobacteria gets 1
                    // and Actinobacteria gets 5. Only index 4, Macrophytes, gets mobility_flag 0.
                    this.m_biotaTypes.Add(new PhytoplanktonClass(i += 1, 0) { Name = n, group_index = i, mobility_flag = (i == 4) ? 0 : 1 });
                }
            }
        }

        /// <summary>
        /// Converts the biota-type combo position into a group_index. The result is 0 when nothing
        /// valid is selected.
        /// </summary>
        private int SelectedBiotaType()
        {
            int i = cbxBiotaType.SelectedIndex;
            // A combo longer than m_biotaTypes is taken to have one leading extra entry, so
            // positions shift down by one. For example, with 6 items and 5 types, position 3 maps
            // to m_biotaTypes[2].
            if (cbxBiotaType.Items.Count > this.m_biotaTypes.Count) { --i; }
            // Out-of-range positions return 0: the leading extra entry (shifted to -1), no
            // selection (-1), or anything past the list.
            if (!MathHelpers.IsBetween(i, 0, this.m_biotaTypes.Count - 1)) { return 0; }
            return this.m_biotaTypes[i].group_index;
        }

    }
}
