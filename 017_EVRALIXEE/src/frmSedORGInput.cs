using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;

namespace EVRALIX.EE
{
    /// <summary>
    ///     Summary description for frmSedORG.
    /// </summary>
    public partial class frmSedORGInput : frmBase
    {
        private int hsbNonCohesivePrevIdx = -1;

        private EVRALIX.EFDC.Model m_model;
        private SedOrgModule m_org;
        private SedimentBed m_bed;
        private SedimentModule m_sed;
        private int m_KB, m_NSED, m_NSND;
        /// <summary>
        /// Total class count. For example, 2 cohesive and 3 non-cohesive give 5.
        /// </summary>
        private int m_NSXD => m_NSED + m_NSND;
        private bool isloading = false;

        private EntityRepository<CohesiveClass> _mCohesiveClasses;
        private EntityRepository<NonCohesiveClass> _mNonCohesiveClasses;
        private float[] m_ClassMax;

        EventHandler OnRefreshData;

        private IContainer components;
        private GroupBox groupBox1;
        private Button btnCancel;
        private Button btnOK;
        private Label label3;
        private Label label2;
        private TextBox txtKB;
        private TextBox txtNSND;
        private TextBox txtNSED;
        private Label label4;
        private Label label25;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tsslStatusLabel;
        private ToolStripStatusLabel tsslStatus;
        private ToolStripStatusLabel tsslDescription;
        private ToolStripProgressBar toolStripProgressBar1;
        private ErrorProvider errSed;
        private TabControl tabSed;
        private TabPage tabPageGeneral;
        private GroupBox groupBox5;
        private GroupBox groupBox6;
        private ComboBox cmbD50;
        private TextBox txtKVSCS;
        private CheckBox chkISBSDFUF;
        private TextBox txtHSC;
        private Label label9;
        private Label label11;
        private Label label12;
        private RadioButton optBedShear5;
        private RadioButton optBedShear4;
        private RadioButton optBedShear3;
        private RadioButton optBedShear2;
        private RadioButton optBedShear1;
        private RadioButton optBedShear0;
        private GroupBox groupBox4;
        private CheckBox cbxWriteDebugDiag;
        private TextBox txtSedimentTimeStep;
        private Label label8;
        private GroupBox groupBox3;
        private TextBox txtNoTS;
        private TextBox txtPairs;
        private ComboBox cbBank;
        private Label label6;
        private Label label5;
        private GroupBox groupBox2;
        private CheckBox chkBedload;
        private CheckBox chkActivate1;
        private CheckBox chkActivate0;
        private TabPage tabPageCohesives;
        private GroupBox groupBox7;
        private DataGridView gridSed0;
        private Panel panel2;
        private GroupBox groupBox8;
        private Label label20;
        private Label label18;
        private TextBox txtMax;
        private Label label19;
        private TextBox txtMin;
        private Label label17;
        private CheckBox chkMud;
        private Label label13;
        private CheckBox chkArmoring0;
        private ComboBox cmbCohSettling;
        private CheckBox chkVDiff0;
        private TabPage tabPageNonCohSusp;
        private GroupBox groupBox10;
        private DataGridView gridSed1;
        private Panel panel3;
        private Label label28;
        private GroupBox groupBox11;
        private Button btnSedParams1;
        private Button btnSedParams0;
        private CheckBox chkHinderedSettling;
        private ComboBox cmbSndSettling;
        private GroupBox grbEqu;
        private RadioButton optEq5;
        private RadioButton optEq4;
        private RadioButton optEq2;
        private RadioButton optEq3;
        private RadioButton optEq1;
        private RadioButton optEq0;
        private CheckBox cbxAVD;
        private TabPage tabPageNonCohBedload;
        private TextBox txtMaxAVSB;
        private Label label34;
        private ComboBox cbxTrans;
        private Label label33;
        private GroupBox groupBox13;
        private TextBox txtConstantPhi;
        private ComboBox cbxPhi;
        private Label label31;
        private GroupBox groupBox12;
        private Button cmdBL_Init0;
        private Button cmdBL_Init1;
        private TextBox txtGamma4;
        private TextBox txtGamma2;
        private TextBox txtGamma3;
        private TextBox txtGamma1;
        private Label label32;
        private Label label24;
        private Label label30;
        private Label label29;
        private Label label23;
        private EVRALIX.Controls.FlatScrollBar hsbNonCohesive;
        private TextBox txtBetaExp;
        private Label label22;
        private TextBox txtCurrentNonCoh;
        private TextBox txtAlphaExp;
        private Label label21;
        private TabPage tabPageMorphConsol;
        private GroupBox groupBox16;
        private TextBox txtCC;
        private Label txtCCDesc;
        private GroupBox groupBox15;
        private TextBox txtMaxLayerThickness;
        private Label label39;
        private GroupBox groupBox14;
        private TabPage tabPageBedProcesses;
        private GroupBox groupBox20;
        private RadioButton optResuspension2;
        private RadioButton optResuspension1;
        private RadioButton optResuspension0;
        private Label label56;
        private TextBox txtCoefficient2;
        private Label label55;
        private TextBox txtCoefficient1;
        private GroupBox groupBox18;
        private CheckBox chkStartUp;
        private GroupBox frameArmor;
        private RadioButton optArmorT1;
        private TextBox txtActiveLayerThickness;
        private RadioButton optArmorT0;
        private Label label53;
        private Label label52;
        private RadioButton optArmor2;
        private RadioButton optArmor1;
        private RadioButton optArmor0;
        private TabPage tabPageIC;
        private GroupBox groupBox21;
        private GroupBox groupBoxBedMassOptions;
        private RadioButton rbSMF;
        private RadioButton rbSMA;
        private RadioButton optIC3;
        private RadioButton optIC1;
        private RadioButton optIC2;
        private RadioButton optIC0;
        private Panel panel1;
        private TextBox tbxTimeStart;
        private Label label7;
        private ToolTip toolTip1;
        private CheckBox chkBLExit;
        private GroupBox groupBox9;
        private Button cmdBedMap;
        private CheckBox chkBedMap;
        private CheckBox cbxMorphology;
        private Button btnAssignIC;
        private GroupBox groupBox19;
        private DataGridView gridSizes;
        private TextBox txtMinVR;
        private Label txtMinVRDesc;
        private RadioButton rdbBedMechanics0;
        private RadioButton rdbBedMechanics1;
        private TextBox txtDepVR;
        private TextBox txtBedPorc;
        private Label txtDepVRDesc;
        private Label txtBedPorcDesc;

        public frmSedORGInput()
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
        }

        public frmSedORGInput(EVRALIX.EFDC.Model model, EventHandler OnRefreshEventHandler) : this()
        {
            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
        }

        private void GetValues_Sed()
        {
            // The form edits the _m repositories and m_ClassMax. This method hands them back to
            // the sediment module.
            m_sed.ControlData.SedOrg.Cohesives.Classes = _mCohesiveClasses.Clone();
            m_sed.ControlData.SedOrg.NonCohesives.Classes = _mNonCohesiveClasses.Clone();
            m_sed.ClassMax = m_ClassMax;
        }

        private void SetValues_Sed()
        {
            // Loads the form's working repositories and class maxima from the sediment module.
            _mCohesiveClasses = m_sed.ControlData.SedOrg.Cohesives.Classes.Clone();
            _mNonCohesiveClasses = m_sed.ControlData.SedOrg.NonCohesives.Classes.Clone();
            m_ClassMax = m_sed.ClassMax.DeepClone();
        }

        /// <summary>
        /// Initializes the input form
        /// </summary>
        /// <param name="model"></param>
        private void SetControls(EVRALIX.EFDC.Model model)
        {

            // A null model leaves every m_ field unset. The form then shows only designer
            // defaults.
            if (model == null)
            {
                return;
            }

            // isloading is true only while the controls below are being filled.
            isloading = true;

            m_model = model;
            m_sed = m_model.SedimentModule;
            m_org = m_model.SedimentModule.SedOrg;
            m_bed = m_model.SedimentBed;
           
            m_ClassMax = m_sed.ClassMax.DeepClone();


            m_KB = model.KB;
            m_NSED = model.NSED;
            m_NSND = model.NSND;

            SetValues_Sed();

            SetControls_General();

            SetControls_MajorSetting();
            SetControls_Cohesive();
            SetControls_NonCohSusp();
            SetControls_NonCohBedload();
            SetControls_MorphConsol();
            SetControls_BedProcesses();

            SetControls_IC();
            BindClassMax();

            tabSed.SelectedIndex = 0;

            isloading = false;
        }

        /// <summary>
        /// Sets the select 1st level major options
        /// </summary>
        private void SetControls_MajorSetting()
        {
            // Negative counts are shown as "0".
            txtNSED.Text = m_NSED > 0 ? m_NSED.ToString() : "0";
            txtNSND.Text = m_NSND > 0 ? m_NSND.ToString() : "0";

            txtKB.Text = m_KB.ToString();
        }

        #region Initial and Surface 

        private void BindClassMax()
        {
            if (m_ClassMax is null)
            {
                return;
            }
            var dt = new DataTable("gridSizes"); //set table name
            dt.Columns.Add("No");
            dt.Columns.Add("Max (μm)");
            DataRow row = null;
            for (var i = 0; i < m_ClassMax.Length; i++)
            {
                row = dt.NewRow();
                // Row numbers shown to the user are 1-based, while the array index is 0-based.
                row[0] = i + 1;
                row[1] = m_ClassMax[i];
                dt.Rows.Add(row);
            }
            gridSizes.DataSource = dt;
            gridSizes.Columns[0].ReadOnly = true;
            gridSizes.Columns[0].Width = 50;
            gridSizes.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridSizes.Columns[1].Width = 100;
            gridSizes.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

            // Sorting is disabled so that grid row i always maps to m_ClassMax[i] when values are
            // read back.
            gridSizes.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
        }

        private void GetGridSClassMax()
        {
            // Copies only as many rows as both the grid and the array hold. After a class-count
            // resize the two can differ in length until the grid is rebound.
            var numRows = Math.Min(gridSizes.Rows.Count, m_ClassMax.Length);
            for (int i = 0; i < numRows; i++)
            {
                // Text that does not parse is stored as 0.
                m_ClassMax[i] = gridSizes.Rows[i].Cells[1].Value.ToString().ParseTo(0f);
            }
        }



        #endregion


        private bool ResizeModelArrays(bool alert = true)
        {
            var oldKB = m_KB;
            var oldNsed = m_NSED;
            var oldNsnd = m_NSND;

            var newKb = txtKB.Text.ParseTo(0);
            var newNsed = txtNSED.Text.ParseTo(0);
            var newNsnd = txtNSND.Text.ParseTo(0);

            //if we are resizing and the layers are set to 0 and NSED = 0 and NSND = 0, give an warning
            if (alert)
            {
                // With alert false this check is skipped, so zero layers or zero classes are
                // accepted without a prompt.
                if (newKb == 0 || (newNsed + newNsnd) == 0)
                {
                    DialogService.Show("Please define at least one sediment bed layer and one sediment class.");
                    return false;
                }
            }

            m_KB = newKb;
            m_NSED = newNsed;
            m_NSND = newNsnd;

            //ARBITRARY > 0
            if (m_KB > 0)
            {
                //ARBITRARY MAKE SURE THAT BETWEEN LAYERS IS 1 ON NON-ZERO LAYER COUNTS
                m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = 1;
            }

            //IF THE LAYERS ARE NOT EQUAL THEN RESIZE
            if (m_KB != m_model.KB || m_NSED != m_model.NSED || m_NSND != m_model.NSND)
            {
                if (alert && DialogService.Show("You have made changes to the number of bed layers, cohesives, and/or non-cohesives. The system will attempt to reassign sediment boundary conditions and settings automatically. Do you wish to continue?", "Warning", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return false;
                }

                // The per-class maximum array follows the class count only. A change to KB alone
                // leaves its length as it is. Going from 2 cohesive and 3 non-cohesive classes to
                // 2 and 4 grows it from 5 to 6 entries.
                if (m_NSED != m_model.NSED || m_NSND != m_model.NSND)
                {
                    var nsed = m_NSED + m_NSND;
                    ArrayResize.Resize1D(ref m_ClassMax, nsed);
                }
                // KB is written to the model before the resize call. The class counts reach it
                // only as arguments.
                m_model.KB = m_KB;
                m_model.ResizeModuleArrays(m_model.TracerModule.ClassCount, m_NSED, m_NSND, m_model.ChemFate.ClassCount, m_model.WQModule.NWQV);
            }

            return true;
        }

        private bool GetControls_MajorSetting(bool alert = true)
        {
            ResizeModelArrays(alert);

            // Consolidation settings at index 4 are switched on only with more than one bed layer
            // and ISPPH above zero.
            if (m_KB > 1)
            {
                // SEDIMENT CONSOLIDATION OPEN CONTROL
                if (m_model.Linkage.ISPPH > 0)
                {
                    m_model.Dummy.ISSPH[4] = 1;
                    m_model.Dummy.NPSPH[4] = 1;
                }
            }

            //this is not actually done but completes the sediment connection and dependencies depending on what the users do
            m_model.SedimentBed.SetTopLayer();

            return true;
        }

        private void GetControls_IC()
        {

            // Only the constant option writes values into the IC arrays. The other options only
            // set the flag.
            if (optIC0.Checked)
            {
                m_sed.ClassesIcFlag = 0;

                var sb = m_model.SedimentModule;

                // Uses the model's class total after any resize, not the form's m_NSXD. IC is
                // indexed as [class][cell][layer].
                for (var nn = 0; nn < m_model.NSXD; nn++)
                {
                    for (var l = 0; l < m_model.Grid.LC; l++)
                    {
                        // Layers run from KL - 1 up to KC - 1, so layers below a cell's KL keep
                        // their existing values.
                        for (var k = m_model.Grid.Cells[l].KL - 1; k < m_model.Grid.KC; k++)
                        {
                            sb.IC[nn][l][k] = (float)sb.Classes[nn].InitialConditionsWater.IcConstant;
                        }
                    }
                }
            }
            else if (optIC1.Checked)
            {
                m_sed.ClassesIcFlag = 1;

            }
            else if (optIC2.Checked)
            {
                m_sed.ClassesIcFlag = 2;

            }
            else if (optIC3.Checked)
            {
                m_sed.ClassesIcFlag = 3;
            }

            // 0 when rbSMA is checked, 1 in every other case.
            m_sed.ControlData.BedInputUnits = rbSMA.Checked ? 0 : 1;
        }

        private void GetControls_BedProcesses()
        {
            if (m_model.SedimentModule != null)
            {

                var sb = m_model.SedimentModule.ControlData.SedOrg;

                var op = 0;
                if (optArmor0.Checked)
                {
                    op = 0;
                }
                else if (optArmor1.Checked)
                {
                    op = 1;
                }
                else if (optArmor2.Checked)
                {
                    op = 2;
                }
                sb.Armoring.IsNdAl = op;

                // If neither type button is checked, IAlTyp keeps its previous value. The armoring
                // and resuspension options fall back to 0 in that case.
                if (optArmorT0.Checked)
                {
                    sb.Armoring.IAlTyp = 0;
                }

                if (optArmorT1.Checked)
                {
                    sb.Armoring.IAlTyp = 1;
                }


                op = 0;
                if (optResuspension0.Checked)
                {
                    op = 0;
                }
                else if (optResuspension1.Checked)
                {
                    op = 1;
                }
                else if (optResuspension2.Checked)
                {
                    op = 2;
                }
                sb.Armoring.ISedEff = op;

                sb.Armoring.CoehEff = txtCoefficient1.Text.ParseTo(0.0);
                sb.Armoring.CoehEff2 = txtCoefficient2.Text.ParseTo(0.0);
                sb.Armoring.HBedAl = txtActiveLayerThickness.Text.ParseTo(0.0);
                sb.Armoring.IAlStup = chkStartUp.Checked ? 1 : 0;

                m_model.SedimentModule.ControlData.HardBottomOption = chkBedMap.Checked ? 1 : 0;
                if (chkBedMap.Checked)
                {
                    m_model.SedimentModule.ControlData.HardBottomOption = 1;

                    // The bed map is created only when the option is on and no map exists yet. An
                    // existing map is kept.
                    if (m_bed.BedMap == null)
                    {
                        m_bed.Initialize_BedMap();
                    }
                }
                else
                {
                    m_model.SedimentModule.ControlData.HardBottomOption = 0;
                }
            }
        }

        private void GetControls_MorphConsol()
        {
            var sb = m_model.SedimentModule.ControlData;
            var bc = sb.SedOrg;

            sb.Morphology = cbxMorphology.Checked ? 1 : 0;

            // SEDIMENT CONSOLIDATION
            bc.BedConsolidation.HBedMax = txtMaxLayerThickness.Text.ParseTo(0.0);

            sb.BedPorosity = txtBedPorc.Text.ParseTo(0.0);

            if (rdbBedMechanics0.Checked)
            {
                bc.BedConsolidation.IBMech = 0;//"0 - Constant initial deposit value
            }
            else
            {
                bc.BedConsolidation.IBMech = 1;//"1 - Initial depositsVoid ratio calculated from D50"
            }
            
            bc.BedConsolidation.VoidRatio = txtDepVR.Text.ParseTo(0.0);
            // Converts the entered fraction into a void ratio, e = n / (1 - n). For example, 0.5
            // gives 1.0 and 0.75 gives 3.0. An entry of 1 makes the divisor zero, and values above
            // 1 give a negative ratio.
            bc.BedConsolidation.VoidRatio = bc.BedConsolidation.VoidRatio / (1 - bc.BedConsolidation.VoidRatio);

            bc.BedConsolidation.MinimumVoidRatio = txtMinVR.Text.ParseTo(0.0);
            // The minimum uses the same fraction-to-void-ratio conversion, so 0.2 is stored as
            // 0.25.
            bc.BedConsolidation.MinimumVoidRatio = bc.BedConsolidation.MinimumVoidRatio / (1 - bc.BedConsolidation.MinimumVoidRatio);

            bc.BedConsolidation.SedVrdt = txtCC.Text.ParseTo(0.0);

            GetGridSClassMax();
        }

        private void GetControls_NonCohBedload()
        {
            if (m_NSND > 0 && _mNonCohesiveClasses != null)
            {
                // The scroll bar runs from 1 to NSND, so Value - 1 is the zero-based index of the
                // class currently shown. Its text boxes are flushed before the loop below
                // overwrites the option.
                UpdateText_BedLoad(false, hsbNonCohesive.Value - 1, false);

                var op = 0;
                if (optEq0.Checked)
                {
                    op = 0;
                }
                else if (optEq1.Checked)
                {
                    op = 1;
                }
                else if (optEq2.Checked)
                {
                    op = 2;
                }
                else if (optEq3.Checked)
                {
                    op = 3;
                }
                else if (optEq4.Checked)
                {
                    op = 4;
                }
                else if (optEq5.Checked)
                {
                    op = 5;
                }

                var alpha = 0.0;

                alpha = txtMaxAVSB.Text.ParseTo(0.0);

                //get the bed load option in the sediment control block
                m_sed.ControlData.BedloadOption = GetIBedld();

                if (m_model.SedimentModule.ControlData.BedloadOption == 1)
                {
                    m_model.SedimentModule.ControlData.BedloadOption = 1;
                }

                var bl = m_model.SedimentModule.ControlData.SedOrg.NonCohesives.Bedload;
                for (var i = 0; i < m_NSND; i++)
                {
                    _mNonCohesiveClasses[i].Erosion.EquilConcOpt = op;

                    bl.AdverseSlope = alpha;
                    bl.FaceFluxOpt = cbxTrans.SelectedIndex;
                }

               
                GetGridSed1();
            }

        }

        private void Update_hsbNonConhesive()
        {
            //SELECTED ITEM
            hsbNonCohesive.Minimum = 1;
            // The scroll bar is 1-based. Its upper bound follows the non-cohesive count, and the
            // current value is pulled back when the count shrinks.
            hsbNonCohesive.Maximum = m_NSND;

            if (hsbNonCohesive.Value > hsbNonCohesive.Maximum)
            {
                hsbNonCohesive.Value = hsbNonCohesive.Maximum;
            }
        }

        private void GetControls_NonCohSusp()
        {
            // Flag for non-cohesives
            if (chkActivate1.Checked)
            {
                // Same rule as for cohesives: non-cohesive transport stays off when NSND is zero.
                if (m_NSND > 0)
                {
                    m_model.SedimentModule.SedOrg.NonCohesives.Enabled = true;
                }
                else
                {
                    m_model.SedimentModule.SedOrg.NonCohesives.Enabled = false;
                    EVRALIX.Common.SystemHelpers.DialogService.Show("Non-Cohesive sediment transport has been activated; however, no non-cohesive sediments have been defined. Non-Cohesive transport will automatically turn off.");
                }
            }
            else
            {
                m_model.SedimentModule.SedOrg.NonCohesives.Enabled = false;
            }

            var setts = m_model.SedimentModule.ControlData.SedOrg.NonCohesives.SettlingOptions;
            setts.Option = cmbSndSettling.SelectedIndex;
            // Checking the box keeps a hindered-settling value that is already nonzero and raises
            // 0 to 1. A stored 2 stays 2. Unchecking always stores 0.
            setts.HinderedSettling = chkHinderedSettling.Checked ? Math.Max(1, setts.HinderedSettling) : 0;

            // ExB 0 = traditional Adv-Dis equation, 1 = advanced equations from Lick Et Al; EVDIFF; EVTRAN
            m_sed.ControlData.TransportOption = cbxAVD.Checked ? 1 : 0;

            // SEDIMENT BEDLOAD
            // Equilibrium Concentration (ALFA, BETA, C3B)
            var op = 0;
            // The option comes from the Tag of the first checked radio button in grbEqu. If none
            // is checked or none has a Tag, the option is 0. GetControls_NonCohBedload writes the
            // same EquilConcOpt by button order, so whichever runs last wins.
            foreach (Control control in grbEqu.Controls)
            {
                if (control is RadioButton && control.Tag != null)
                {
                    if (((RadioButton) control).Checked == true)
                    {
                        op = EVRALIX.Common.Parse.ParseInt(control.Tag.ToString());
                        break;
                    }
                        
                }
            }

            m_sed.ControlData.BedloadOption = GetIBedld();
            // Expects _mNonCohesiveClasses to hold at least m_NSND entries. There is no null check
            // here, unlike in GetControls_NonCohBedload.
            for (var i = 0; i < m_NSND; i++)
            {
                _mNonCohesiveClasses[i].Erosion.EquilConcOpt = op;
            }

            GetGridSed1();
        }

        private int GetIBedld()
        {
            var result = 0;
            // 0 means no bedload. 1 means bedload with the exit box checked. 2 means bedload
            // without it.
            if (chkBedload.Checked)
            {
                if (chkBLExit.Checked)
                {
                    result = 1;
                }
                else
                {
                    result = 2;
                }
            }

            return result;
        }

        private void GetControls_Cohesive()
        {
            // Flag for cohesives
            if (chkActivate0.Checked)
            {
                // Activation needs at least one cohesive class. With none defined, the flag is
                // forced off and the user is told.
                if (m_NSED > 0)
                {
                    m_sed.SedOrg.Cohesives.ControlData.IsActive = true;
                }
                else
                {
                    m_sed.SedOrg.Cohesives.ControlData.IsActive = false;
                    EVRALIX.Common.SystemHelpers.DialogService.Show("Cohesive sediment transport has been activated; however, no cohesive sediments have been defined. Cohesive transport will automatically turn off.");
                }
            }
            else
            {
                m_sed.SedOrg.Cohesives.ControlData.IsActive = false;
            }

            m_org.ISEDAL = chkArmoring0.Checked ? 1 : 0;

            m_sed.ControlData.SedOrg.Cohesives.SettlingOption = cmbCohSettling.SelectedIndex;

            var mud = m_sed.ControlData.SedOrg.Cohesives.FluidMud;
            mud.MinMud = txtMin.Text.ParseTo(0.0);
            mud.MaxMud = txtMax.Text.ParseTo(0.0);

            GetGridSed0();
        }



    }
}
