#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

#endregion

namespace EVRALIX.EE
{
    public partial class frmSedORGInput : frmBase
    {
        #region Class variables

        #region Components

        private IContainer      components;
        private GroupBox        groupBox1;
        private Button          btnCancel;
        private Button          btnOK;
        private Label           label3;
        private Label           label2;
        private TextBox         txtKB;
        private TextBox         txtNSND;
        private TextBox         txtNSED;
        private Label           label4;
        private Label           label25;
        private StatusStrip     statusStrip1;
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
        private TextBox txtCSFlag;
        private CheckBox chkVDiff0;
        private TabPage tabPageNonCohSusp;
        private GroupBox groupBox10;
        private DataGridView gridSed1;
        private Panel panel3;
        private Label label28;
        private GroupBox groupBox11;
        private Button btnSedParams1;
        private Button btnSedParams0;
        private TextBox txtSettingFlag;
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
        private TextBox  txtGamma4;
        private TextBox txtGamma2;
        private TextBox txtGamma3;
        private TextBox txtGamma1;
        private Label    label32;
        private Label    label24;
        private Label    label30;
        private Label    label29;
        private Label label23;
        private TextBox  txtBetaExp;
        private Label    label22;
        private TextBox  txtCurrentNonCoh;
        private TextBox  txtAlphaExp;
        private Label    label21;
        private TabPage  tabPageMorphConsol;
        private GroupBox groupBox16;
        private TextBox  txtCC;
        private Label    txtCCDesc;
        private GroupBox groupBox15;
        private TextBox  txtMaxLayerThickness;
        private Label label39;
        private GroupBox groupBox14;
        private TabPage  tabPageBedProcesses;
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
        private GroupBox  groupBox9;
        private Button    cmdBedMap;
        private CheckBox  chkBedMap;
        private CheckBox  cbxMorphology;
        private Button    btnAssignIC;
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

        #endregion
        #region Others

        private EVRALIX.EFDC.Model            m_model;
        private EVRALIX.EFDC.SedOrigModule    m_org;
        private EVRALIX.EFDC.SedimentBed      m_bed;
        private EVRALIX.EFDC.SedimentModule   m_sed;

        private int m_NSXD { get { return m_NSED + m_NSND; } }

        private List<EVRALIX.EFDC.SedimentClass> m_Classes;

        private float[] m_ClassMax;

        #endregion

        #region Events

        private EventHandler OnRefreshData;

        #endregion

        #endregion
        #region Constructors

        private int hsbNonCohesivePrevIdx = -1;


        #endregion
        #region Methods

        #region Set model values from the graphical interface.

        private void GetValues_Sed()
        {
            // The form edits its own deep copy, and it replaces the module's classes only here.
            // Cancelling therefore leaves the model's classes unchanged.
            m_sed.Classes = m_Classes.DeepClone();
            // The array is assigned by reference, so later edits to m_ClassMax reach the module.
            m_sed.ClassMax = m_ClassMax;
        }

        #endregion

        #region Set Interface values.

        private void SetControls(EVRALIX.EFDC.Model model)
        {
            if (model == null) { return; }
            
            // isloading is held true while the controls are filled, so change handlers can tell
            // programmatic updates from user edits.
            this.isloading = true;
            
            m_model            = model;
            m_sed              = m_model.SedimentModule;
            m_org              = m_model.SedORG;
            m_bed              = m_model.SedimentBed;

            // SetValues_Sed clones ClassMax again on the next line, so this first clone is
            // replaced.
            m_ClassMax = m_sed.ClassMax.DeepClone();
            m_KB       = model.KB;
            m_NSED     = model.NSED;
            m_NSND     = model.NSND;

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

            SetToolTips();

            this.isloading = false;
        }

        private void SetControls_MajorSetting()
        {
            // Negative counts are shown as 0.
            this.txtNSED.Text = (m_NSED > 0) ?  m_NSED.ToString() : "0";
            this.txtNSND.Text = (m_NSND > 0) ?  m_NSND.ToString() : "0";
            this.txtKB.Text   = m_KB.ToString();
        }

        private void BindClassMax()
        {
            if (m_ClassMax == null) { return; }

            // CheckClassMax may replace the array, which is why it is passed by ref, so that it
            // matches the total class count before rows are built.
            SedimentModule.CheckClassMax(ref m_ClassMax, m_Classes, m_NSED + m_NSND);

            DataTable dt = new DataTable("gridSizes");
            dt.Columns.Add("No");
            dt.Columns.Add("Max (μm)");
            DataRow dr = null;
            for (int i = 0; i < m_ClassMax.Length; i++)
            {
                dr = dt.NewRow();
                dr[0] = i + 1;
                dr[1] = m_ClassMax[i];
                dt.Rows.Add(dr);
            }            
            gridSizes.DataSource = dt;
            gridSizes.Columns[0].ReadOnly           = true;
            gridSizes.Columns[0].Width              = 50;
            gridSizes.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            gridSizes.Columns[1].Width              = 100;
            gridSizes.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Sorting is disabled so that row order keeps matching the class index used when the
            // values are read back.
            gridSizes.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
        }
      
        private void GetGridSClassMax()
        {
            // The loop bound is the smaller of the editable column count (all columns but "No")
            // and the class count. Rows beyond the array are never read, and a grid with fewer
            // columns leaves the later entries unchanged.
            for (int i = Math.Min(this.gridSizes.Columns.Count - 1, m_ClassMax.Length), t = 0; t < i; t++)
            {
                // A failed parse writes 0 into the class maximum rather than keeping the old
                // value, because TryParse always sets its out argument.
                float.TryParse(gridSizes.Rows[t].Cells[1].Value.ToString(), out m_ClassMax[t]);
            }
        }
        
        /// <summary>
        /// Reads the layer and class counts from the text boxes and resizes the model only when
        /// they differ from the model's current counts. It returns false when the user declines or,
        /// with alerting on, when a count is zero. Unparsable text reads as 0, because TryParse
        /// overwrites the preset defaults.
        /// </summary>
        private bool ResizeModelArrays(bool alert = true)
        {
            int    KB_New  = m_KB;
            int    NSED_New = m_NSED;
            int    NSND_New = m_NSND;

            Int32.TryParse(this.txtKB.Text, out KB_New);
            Int32.TryParse(this.txtNSED.Text, out NSED_New);
            Int32.TryParse(this.txtNSND.Text, out NSND_New);

            if (alert)
            {
                //Warn user in case they don't have any.
                if (KB_New == 0 || NSED_New + NSND_New == 0)
                {
                    DialogService.Show("Please define at least one sediment bed layer and one sediment class.");
                    return(false);
                }                
            }
            // Any bed layer count above zero switches on ISBEXP; it is never switched off here.
            if (KB_New > 0) { m_model.Linkage.ISBEXP = 1; }

            //Determine if user is making changes to the existing number of sediments.
            //If so, update arrays.
            if (KB_New != m_model.KB || NSED_New != m_model.NSED || NSND_New != m_model.NSND)
            {
                //Warn user that changing number of sediment types will reset values.
                if (alert && DialogService.Show("You have made changes to the number of bed layers, cohesives, and/or non-cohesives. The system will attempt to reassign sediment boundary conditions and settings automatically. Do you wish to continue?") == DialogResult.No)
                {
                    return(false);
                }
  
                //Don't reinitialize when changing bed layers. Only classes. 
                if (NSED_New != m_model.NSED || NSND_New != m_model.NSND)
                {
                    EVRALIX.EFDC.SedimentModule.ResizeClasses(m_model, ref m_Classes, NSED_New, NSND_New);

                    //Get total number of sediment classes and resize SED array.
                    int NSX_New = NSED_New + NSND_New;
                    // m_ClassMax must stay one entry per class in total, cohesive plus
                    // non-cohesive, to match what BindClassMax and GetGridSClassMax iterate over.
                    ArrayResize.Resize1D(ref m_ClassMax, NSX_New);
                }
                
                m_NSED = NSED_New;
                m_NSND = NSND_New;
                m_KB   = KB_New;
                m_model.NSED = m_NSED;
                m_model.NSND = m_NSND;
                m_model.KB   = m_KB;
                // The module arrays are sized from the model's counts, so those counts have to be
                // assigned first.
                m_model.ResizeModuleArrays(m_model.NDYE, m_model.NSED, m_model.NSND, m_model.NTOX);
            }
            return(true);
        }

        private void Update_hsbNonConhesive()
        {
            this.hsbNonCohesive.Minimum = 1;
            // The scrollbar is 1-based over the non-cohesive classes. Value is clamped down when
            // the count shrinks. With m_NSND of 0, Maximum falls below Minimum.
            this.hsbNonCohesive.Maximum = m_NSND;
            if(this.hsbNonCohesive.Value > this.hsbNonCohesive.Maximum) { this.hsbNonCohesive.Value = this.hsbNonCohesive.Maximum; }
        }

        #region Data Grids
        private void GetGridSed0()
        {
            List<int> errors = new List<int>();

            // Cohesive classes occupy the first m_NSED entries of m_Classes, so no offset is
            // needed here.
            for (int i = Math.Min(this.gridSed0.Columns.Count - 1, m_NSED), t = 0; t < i; t++)
            {
                SedimentClass sz = m_Classes[t];
                // The null-conditional lets an empty cell parse as failure, which stores 0 rather
                // than throwing.
                Double.TryParse(this.gridSed0.Rows[0].Cells[t + 1].Value?.ToString(), out sz.SEDO);
                Double.TryParse(this.gridSed0.Rows[1].Cells[t + 1].Value?.ToString(), out sz.SEDBO);
                Double.TryParse(this.gridSed0.Rows[2].Cells[t + 1].Value?.ToString(), out sz.SSG);
                Double.TryParse(this.gridSed0.Rows[3].Cells[t + 1].Value?.ToString(), out sz.SDEN);

                Double.TryParse(this.gridSed0.Rows[4].Cells[t + 1].Value?.ToString(), out sz.WSEDO);
                Double.TryParse(this.gridSed0.Rows[5].Cells[t + 1].Value?.ToString(), out sz.TAUD);

                Double.TryParse(this.gridSed0.Rows[6].Cells[t + 1].Value?.ToString(), out sz.TAUR);

                // Out-of-order values are collected and reported after the loop, but they are
                // still stored. The save continues even with the warning.
                if (sz.TAUD > sz.TAUR) { errors.Add(t + 1); }

                Double.TryParse(this.gridSed0.Rows[7].Cells[t + 1].Value?.ToString(), out sz.WRSPO);
                Double.TryParse(this.gridSed0.Rows[8].Cells[t + 1].Value?.ToString(), out sz.TEXP);
                Int32.TryParse(this.gridSed0.Rows[9].Cells[t + 1].Value?.ToString(), out sz.IWRSP);
                Double.TryParse(this.gridSed0.Rows[10].Cells[t + 1].Value?.ToString(), out sz.VDRRSPO);
                Double.TryParse(this.gridSed0.Rows[11].Cells[t + 1].Value?.ToString(), out sz.COSEDHID);

                Int32.TryParse(this.gridSed0.Rows[12].Cells[t + 1].Value?.ToString(), out sz.ISEDSCOR);
                Int32.TryParse(this.gridSed0.Rows[13].Cells[t + 1].Value?.ToString(), out sz.ISPROBDEP);

                Double.TryParse(this.gridSed0.Rows[14].Cells[t + 1].Value?.ToString(), out sz.SEDDIA);

                Single.TryParse(this.gridSed0.Rows[15].Cells[t + 1].Value?.ToString(), out sz.WCLimit);

                // Cohesive classes always get TAUN of 0, unlike the non-cohesive grid, which
                // copies TAUR.
                sz.TAUN = 0;
            }

            if (errors.Count > 0)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show($"Warning: Tau Critical-Deposition exceeds Tau Critical-Erosion for Cohesive class(es): {string.Join(", ", errors)}." +
                                                            $"\r\n\r\nPlease correct these values before proceeding.");
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
