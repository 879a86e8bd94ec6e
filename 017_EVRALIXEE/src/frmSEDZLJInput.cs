namespace EVRALIX.EE
{
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using EVRALIX.Common;
	using EVRALIX.EFDC;
	using EVRALIX.Data.Components;
	using EVRALIX.Data.InputDataModels.Sediment;
	using EVRALIX.Common.Observables;
	using EVRALIX.Common.Repositories;
	using EVRALIX.Common.SystemHelpers;



	/// <summary>
	/// SEDZLJ sediment transport input dialog
	/// </summary>
	public partial class frmSEDZLJInput : EVRALIX.EE.frmBase
	{
		protected Form m_parent;
		private Model m_model;
		private int m_KB;
		private int m_NSED;
		private int m_NSND;
		private SedimentModule m_sed;
		private SedimentBed m_bed;
		private SedZLJModule m_zlj;

		private SedzljCore m_core;
		private IList<SedzljCore> m_Cores;
		private EntityRepository<SedZLJClass> m_SedClasses;


		int[] LCORENO;
		int m_ITBM;
		int m_NSICM;
		int m_INCORE;
		int icore;
		bool isloading;
		float[,] ERate;
		int m_NSEDFLUME;
		float[] m_ClassMax;

		private IContainer components = null;
		private GroupBox groupBox1;
		private TabControl tabSEDZLJ;
		private TabPage tabPageGeneral;
		private TabPage tabPageSediment_Bed;
		private Button btnCancel;
		private Button btnOK;
		private Label label2;
		private TextBox txtKB;
		private TextBox txtNSXD;
		private Label label4;
		private TabPage tabPageSedProperties;
		private TabPage tabPageErosionRates;
		private TabPage tabPageCoreDefinitions;
		private TabPage tabPageCoreAssignment;
		private TabPage tabPageWaveOptions;
		private GroupBox groupBox2;
		private CheckBox chkIMORPH;
		private CheckBox chkAD;
		private CheckBox chkBedSlope;
		private TextBox txtStartSedTran;
		private Label label5;
		private TextBox txtDepWCLimit;
		private Label label6;
		private GroupBox groupBox4;
		private TextBox txtMinHPUpdate;
		private Label label8;
		private GroupBox grbSedbedErosion;
		private DataGridView dgvSed1;
		private TextBox tbxShearCats;
		private Label lblShearCats;
		private GroupBox groupBox8;
		private CheckBox chkBedload;
		private TextBox txtSED214;
		private Label label17;
		private GroupBox groupBox11;
		private Button btnSedParams1;
		private Button btnSedParams0;
		private GroupBox grbCoreIC;
		private RadioButton rbnCoreIC1;
		private RadioButton rbnCoreIC2;
		private TextBox tbxDSM;
		private Label label59;
		private Label label61;
		private Label label25;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel tsslStatusLabel;
		private ToolStripStatusLabel tsslStatus;
		private ToolStripStatusLabel tsslDescription;
		private ToolStripProgressBar toolStripProgressBar1;
		private ErrorProvider errSed;
		private CheckBox chkHotstart;
		private CheckBox chkActivate;
		private TextBox txtSedStep;
		private Label label3;
		private GroupBox grbSedBed;
		private GroupBox groupBox5;
		private ComboBox cbxBank;
		private Label label11;
		private TextBox txtBanknPair;
		private Label label9;
		private CheckBox chkBLBCs;
		private TextBox tbxSED203;
		private Label label12;
		private TextBox txtLayerActive;
		private Label label7;
		private TextBox txtMaxLayerThickness;
		private Label lblMaxLayerThickness;
		private Panel panel2;
		private Panel panel1;
		private GroupBox groupBox6;
		private DataGridView dgvErosion;
		private TabPage tabPageMiscellaneous;
		private Panel panel4;
		private GroupBox grbSedCoreDef;
		private Panel panel6;
		private TextBox txtNorthing;
		private Button btnExport;
		private Label label18;
		private Label label19;
		private TextBox txtEasting;
		private Panel panel5;
		private ComboBox cbxCore;
		private TextBox txtCore_BedDensity;
		private TextBox txtCore_WCDensity;
		private Label label15;
		private Label label14;
		private Panel panel3;
		private TextBox txtnSedCore;
		private Label label16;
		private CheckBox chkVarBed;
		private TextBox txtDefaultCore;
		private Button btnBrowse;
		private Label lblCore1;
		private Label lblCore0;
		private Label label21;
		private CheckBox chkDebug;
		private Button btnApply;
		private CheckBox chkEQ;
		private CheckBox chkToxics;
		private ComboBox cbxWave;
		private GroupBox groupBox13;
		private TextBox txtTauConst;
		private Label label10;
		private CheckBox chkTauConst;
		private GroupBox groupBox12;
		private TextBox txtSkinFiction;
		private Label label1;
		private CheckBox chkSkinFiction;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
		private GroupBox groupBox10;
		private DataGridView dgvSed;
		private GroupBox grbBedProperties;
		private DataGridView dgvCore0;
		private GroupBox grbSedFlume;
		private DataGridView dgvCore1;
		private SplitContainer splitContainer1;
		private TextBox tbxCoreCnt;
		private Label label20;
		private NumericUpDown nudCoreIdx;
		private GroupBox groupBox3;
		private Button btnFldERate;
		private ComboBox cbxFldERate;
		private Label label22;
		private GroupBox groupBox9;
		private Button btnBedMap;
		private CheckBox chkBedMap;
		private GroupBox grbErateOpt;
		private RadioButton rbnERateEq3;
		private RadioButton rbnERateEq2;
		private RadioButton rbnERateTable;
		private Button btnAssignIC;
		private Label label13;
		private GroupBox groupBox7;
		private ToolTip toolTipSedZLJ;
		private TextBox txtMaxThickness;
		private Label label23;
		private DataGridViewTextBoxColumn colClass;
		private DataGridViewTextBoxColumn colSize;
		private DataGridViewTextBoxColumn colErosion;
		private DataGridView gridSizes;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
		private DataGridViewTextBoxColumn colThreshold;

		public int m_NSXD
		{
			// Sum of fine and non-cohesive class counts, e.g. NSED 3 and NSND 2 give 5.
			get { return m_NSED + m_NSND; }
		}

		public frmSEDZLJInput(Form parent, Model model)
		{
			//Load all of the controls and dialog elements.
			InitializeComponent();
			EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

			this.m_parent = parent;

			SetControls(model);

		}

		/// <summary>
		/// A non-null list is returned as is, not copied. Null gives an empty observable list so
		/// later code can use the cores without a null check.
		/// </summary>
		private IList<SedzljCore> GetCores(IList<SedzljCore> cores)
		{
			return cores == null ? new ObservableList<SedzljCore>() : cores;
		}

		/// <summary>
		/// Needs m_sed to be set first, or m_sed.Classes throws. SetControls assigns it before
		/// calling here.
		/// </summary>
		public void SetValues_SEDZLJ(SedZLJModule sedzlj)
		{
			this.m_Cores = GetCores(sedzlj.ControlData?.Cores);
			this.LCORENO = sedzlj.LCORENO.DeepClone();

			// Builds a fresh repository of new class objects so edits in the dialog do not touch
			// the model's classes. Only the properties below are carried over.
			m_SedClasses = new EntityRepository<SedZLJClass>();
			int id = 0;
			foreach (SedZLJClass sedCls1 in m_sed.Classes)
			{
				// Ids run from 0 in the same order as m_sed.Classes, so an id is the class's
				// position there.
				SedZLJClass sedCls2 = new SedZLJClass(id);
				sedCls2.EffectiveDiameter = sedCls1.EffectiveDiameter;
				sedCls2.Shears.TauCritical = sedCls1.Shears.TauCritical;
				sedCls2.Shears.TauCriticalResusp = sedCls1.Shears.TauCriticalResusp;
				sedCls2.SettlingSpeed = sedCls1.SettlingSpeed;
				sedCls2.WCLimit = sedCls1.WCLimit;
				sedCls2.Name = sedCls1.Name;
				m_SedClasses.Add(sedCls2);
				id++;
			}
		}

		/// <summary>
		/// A null model returns at once, leaving every field and control unset.
		/// </summary>
		private void SetControls(Model model)
		{
			if (model == null)
				return;

			// Stays true while the controls are filled. It is cleared before the two handlers
			// below are called directly, so they run as normal after loading.
			this.isloading = true;
			this.m_model = model;
			this.m_sed = this.m_model.SedimentModule;
			this.m_bed = this.m_model.SedimentBed;
			// The SedZLJ settings are read through the sediment module, so it must not be null
			// here.
			this.m_zlj = this.m_model.SedimentModule.SedZLJ;
			this.m_ClassMax = m_sed.ClassMax.DeepClone();  //this is what the GUI works with until applied
			// Counts are kept in fields and edited here, not on the model, until the dialog
			// applies them.
			this.m_NSEDFLUME = m_bed.NSEDFLUME;    //this is what the GUI works with until applied

			this.m_ITBM = m_zlj.ITBM;   //this is what the GUI works with until applied
			this.m_NSICM = m_zlj.NSICM;
			this.m_INCORE = m_zlj.INCORE;

			this.m_KB = model.KB;
			this.m_NSED = model.NSED;
			this.m_NSND = model.NSND;

			// Must come after m_sed is assigned above.
			SetValues_SEDZLJ(m_zlj);

			//update based on model
			txtNSXD.Text = m_NSED.ToString();
			txtKB.Text = m_KB.ToString();

			SetValues(); //sets most GUI values

			BindClassMax();

			tabSEDZLJ.SelectedIndex = 0;

			//erosion rate
			this.cbxFldERate.SelectedIndex = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.SedzljErosionRate;

			this.isloading = false;
			// Called with null sender and arguments, so these handlers must not use either.
			cbxFldERate_SelectedIndexChanged(null, null);
			frmSEDZLJInput_Resize(null, null);
		}

		/// <summary>
		/// With no ClassMax array the grid is left unbound.
		/// </summary>
		private void BindClassMax()
		{
			if (this.m_ClassMax == null) return;
			// Columns added by name only are string columns, so both cells hold text.
			DataTable dtable = new DataTable("gridSizes");
			dtable.Columns.Add("Class");
			dtable.Columns.Add("Max (μm)");

			DataRow dr = null;
			for (int i = 0; i < m_ClassMax.Length; i++)
			{
				dr = dtable.NewRow();
				// Classes are shown 1-based: array index 0 appears as class "1".
				dr[0] = (i + 1);
				// "g7" keeps up to seven significant digits, e.g. 62.5 shows as "62.5" and
				// 0.00012345678 as "0.0001234568".
				dr[1] = this.m_ClassMax[i].ToString("g7");
				dtable.Rows.Add(dr);
			}

			this.gridSizes.DataSource = dtable;
			// The class number is a label and is not edited.
			this.gridSizes.Columns[0].ReadOnly = true;
			this.gridSizes.Columns[0].Width = 50;
			this.gridSizes.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.gridSizes.Columns[1].Width = 100;
			this.gridSizes.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			// Sorting is turned off so each row's position keeps matching its index in m_ClassMax.
			this.gridSizes.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);

		}

	}
}
