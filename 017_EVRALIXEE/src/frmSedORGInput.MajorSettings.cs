/*
 * Declares the sediment form's controls and model references, and supplies the routines that show
 * the class counts, build and read back the per-class maximum-size grid, and bound the
 * non-cohesive class scrollbar. BindClassMax combines the cohesive and non-cohesive class lists,
 * lets SedimentModule.CheckClassMax size m_ClassMax to the total, and fills gridSizes with one
 * numbered row per entry. GetGridSClassMax later copies the edited cells back into the same array
 * by row index. The grid and the array therefore share one row order, and BindClassMax has to run
 * before GetGridSClassMax.
 */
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
        /// <summary>
        /// Passed to every DataValid check as the provider for its error messages.
        /// </summary>
        private ErrorProvider errSed;
        /// <summary>
        /// Passed with a tab index to each DataValid check, so a failure can be tied to its page.
        /// </summary>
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
        /// <summary>
        /// Column 0 holds the parameter labels, and columns 1 onward hold one column per cohesive
        /// class. ValidateCohesive checks its first 15 rows.
        /// </summary>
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
        private System.Windows.Forms.ToolTip toolTip1;
        private CheckBox chkBLExit;
        private GroupBox  groupBox9;
        private Button    cmdBedMap;
        private CheckBox  chkBedMap;
        private CheckBox  cbxMorphology;
        private Button    btnAssignIC;
        private GroupBox groupBox19;
        /// <summary>
        /// Filled by BindClassMax from a DataTable, with one row per class maximum.
        /// </summary>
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
        private EVRALIX.EFDC.Modules.SedOrgModule    m_org;
        private EVRALIX.EFDC.SedimentBed      m_bed;
        private EVRALIX.EFDC.SedimentModule   m_sed;

        /// <summary>
        /// The total class count is computed on every read, so it always matches the current m_NSED
        /// and m_NSND. For example, 2 cohesive and 3 non-cohesive classes give 5.
        /// </summary>
        private int m_NSXD { get { return m_NSED + m_NSND; } }

        /// <summary>
        /// Rebuilt by BindClassMax, with the cohesive classes first and the non-cohesive classes
        /// after them.
        /// </summary>
        private List<EVRALIX.Data.InputDataModels.Sediment.SedimentBase> m_Classes;

        /// <summary>
        /// Holds one maximum size per class, shown in the grid's Max (μm) column. While it is null,
        /// BindClassMax does nothing.
        /// </summary>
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

        #endregion

        #region Set Interface values.

        private void SetControls_MajorSetting()
        {
            // Negative counts are shown as 0.
            this.txtNSED.Text = (m_NSED > 0) ?  m_NSED.ToString() : "0";
            // Example: an m_NSND of -1 is shown as 0. m_KB is shown unchanged, even when negative.
            this.txtNSND.Text = (m_NSND > 0) ?  m_NSND.ToString() : "0";
            this.txtKB.Text   = m_KB.ToString();
        }

        private void BindClassMax()
        {
            // With no array there is nothing to show, so gridSizes keeps whatever it held before.
            if (m_ClassMax == null) { return; }

            m_Classes = _mCohesiveClasses.ClassList.Concat<EVRALIX.Data.InputDataModels.Sediment.SedimentBase>(_mNonCohesiveClasses.ClassList).ToList();
            // CheckClassMax may replace the array, which is why it is passed by ref, so that it
            // matches the total class count before rows are built.
            SedimentModule.CheckClassMax(ref m_ClassMax, m_Classes, m_NSED + m_NSND);

            // Columns added by name only are string-typed, so the numbers stored below are held as
            // text. GetGridSClassMax parses them back.
            DataTable dt = new DataTable("gridSizes");
            dt.Columns.Add("No");
            dt.Columns.Add("Max (μm)");
            DataRow dr = null;
            // Row i shows class number i + 1 and m_ClassMax[i]. For example, the array {62, 250}
            // gives rows (1, 62) and (2, 250).
            for (int i = 0; i < m_ClassMax.Length; i++)
            {
                dr = dt.NewRow();
                dr[0] = i + 1;
                dr[1] = m_ClassMax[i];
                dt.Rows.Add(dr);
            }            
            // Binding generates the columns, so the index-based styling below has to come after
            // this line. Column 0 is made read-only so the class numbers can't be edited.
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
      
        /// <summary>
        /// Expects BindClassMax to have filled gridSizes and m_ClassMax first. Values are written
        /// straight into the array, so any later reader of m_ClassMax sees the edits with no
        /// separate save step.
        /// </summary>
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
        /// Sets the range in a fixed order: Minimum first, then Maximum, then Value is clamped
        /// against the new Maximum.
        /// </summary>
        private void Update_hsbNonConhesive()
        {
            this.hsbNonCohesive.Minimum = 1;
            // The scrollbar is 1-based over the non-cohesive classes. Value is clamped down when
            // the count shrinks. With m_NSND of 0, Maximum falls below Minimum.
            this.hsbNonCohesive.Maximum = m_NSND;
            // Example: a Value of 4 with m_NSND dropping to 2 ends with both Maximum and Value at
            // 2. A Value already at or below the new Maximum, such as 1, is kept.
            if(this.hsbNonCohesive.Value > this.hsbNonCohesive.Maximum) { this.hsbNonCohesive.Value = this.hsbNonCohesive.Maximum; }
        }

        #region Data Grids
        #endregion

        #endregion

        #endregion
    }
}
