/*
 * Declares the SEDZLJ form's shared state and its child controls, and sets tool tips on three of
 * them. The handlers in the other parts of frmSEDZLJInput meet here: the erosion-rate radio
 * buttons write m_NSEDFLUME, and EditField hands m_parent and m_model to the data-field dialog.
 * rbnERateEq3_CheckedChanged reads m_bed, and the text boxes route their Enter, Leave and
 * TextChanged events through shared key handlers. The controls are plain fields, so each must be
 * assigned before any handler touches it.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmSEDZLJInput : frmBase
    {
        #region Windows Designer controls
        /// <summary>
        /// Owner form passed to frmDataField when EditField opens it.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Model handed to new EfdcField objects and to frmDataField in EditField.
        /// </summary>
        private EFDC.Model m_model;
        private int m_KB, m_NSED, m_NSND;

        private SedimentModule m_sed;
        /// <summary>
        /// rbnERateEq3_CheckedChanged reads NSEDFLUME from this bed, so it must be set before that
        /// event can fire.
        /// </summary>
        private SedimentBed m_bed;
        private SedZLJModule m_zlj;
        private int[] LCORENO;
        private float[] SCND;
        private float[] TAUCRITE;
        private float[,] ERATEND;
        /// <summary>
        /// Jagged, unlike ERATEND, so each inner array can have its own length.
        /// </summary>
        private float[][] ActDep;
        private int m_ITBM, m_NSICM, m_INCORE;
        private int icore;
        
        private bool isloading;
        private float[,] ERate;

        /// <summary>
        /// Set to 2 or 3 by the erosion-rate radio handlers; it is a separate value from
        /// m_bed.NSEDFLUME, which those handlers leave unchanged.
        /// </summary>
        private int m_NSEDFLUME;
        private float[] m_ClassMax;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabControl tabSEDZLJ;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageSediment_Bed;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Enter and Leave reach ChangeKB. Its TextChanged event also calls the key handler, but
        /// with null, and that call returns at once.
        /// </summary>
        private System.Windows.Forms.TextBox txtKB;
        /// <summary>
        /// Leave calls ChangeNSXD; its TextChanged handler does nothing.
        /// </summary>
        private System.Windows.Forms.TextBox txtNSXD;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TabPage tabPageSedProperties;
        private System.Windows.Forms.TabPage tabPageErosionRates;
        private System.Windows.Forms.TabPage tabPageCoreDefinitions;
        private System.Windows.Forms.TabPage tabPageCoreAssignment;
        private System.Windows.Forms.TabPage tabPageWaveOptions;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkIMORPH;
        private System.Windows.Forms.CheckBox chkAD;
        private System.Windows.Forms.CheckBox chkBedSlope;
        private System.Windows.Forms.TextBox txtStartSedTran;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Checked by DataValid.NumericTextValid, together with errSed, when this box gets Enter or
        /// loses focus.
        /// </summary>
        private System.Windows.Forms.TextBox txtDepWCLimit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtMinHPUpdate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox grbSedbedErosion;
        private System.Windows.Forms.DataGridView dgvSed1;
        /// <summary>
        /// Both erosion-rate radio handlers hide this box and its label lblShearCats.
        /// </summary>
        private System.Windows.Forms.TextBox tbxShearCats;
        private System.Windows.Forms.Label lblShearCats;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.CheckBox chkBedload;
        private System.Windows.Forms.TextBox txtSED214;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.Button btnSedParams1;
        private System.Windows.Forms.Button btnSedParams0;
        private System.Windows.Forms.GroupBox grbCoreIC;
        private System.Windows.Forms.RadioButton rbnCoreIC1;
        private System.Windows.Forms.RadioButton rbnCoreIC2;
        private System.Windows.Forms.GroupBox frameArmor;
        /// <summary>
        /// Holds the path picked with btnBrowse and is visible only while rbnCoreIC1 is not
        /// checked.
        /// </summary>
        private System.Windows.Forms.TextBox tbxDSM;
        private System.Windows.Forms.RadioButton rbnFormat1;
        private System.Windows.Forms.RadioButton rbnFormat0;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsslDescription;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ErrorProvider errSed;
        private System.Windows.Forms.CheckBox chkHotstart;
        private System.Windows.Forms.CheckBox chkActivate;
        private System.Windows.Forms.TextBox txtSedStep;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Its size drives grbSedbedErosion and dgvSed1 in the Resize handler.
        /// </summary>
        private System.Windows.Forms.GroupBox grbSedBed;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ComboBox cbxBank;
        private System.Windows.Forms.TextBox txtBanknSer;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtBanknPair;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkBLBCs;
        private System.Windows.Forms.TextBox tbxSED203;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtLayerActive;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.DataGridView dgvErosion;
        private System.Windows.Forms.TabPage tabPageMiscellaneous;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.GroupBox grbSedCoreDef;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TextBox txtNorthing;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtEasting;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.ComboBox cbxCore;
        private System.Windows.Forms.TextBox txtCore_BedDensity;
        private System.Windows.Forms.TextBox txtCore_WCDensity;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txtnSedCore;
        private System.Windows.Forms.Label label16;
        /// <summary>
        /// Checking it shows grbCoreIC, and clearing it hides it.
        /// </summary>
        private System.Windows.Forms.CheckBox chkVarBed;
        private System.Windows.Forms.TextBox txtDefaultCore;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblCore1;
        private System.Windows.Forms.Label lblCore0;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.CheckBox chkDebug;
        /// <summary>
        /// Any browse disables it first; it is enabled again only for an existing file while
        /// rbnCoreIC2 is checked.
        /// </summary>
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.CheckBox chkEQ;
        private System.Windows.Forms.CheckBox chkToxics;
        private System.Windows.Forms.ComboBox cbxWave;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.TextBox txtTauConst;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox chkTauConst;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.TextBox txtSkinFiction;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkSkinFiction;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.DataGridView dgvSed;
        private System.Windows.Forms.GroupBox grbBedProperties;
        /// <summary>
        /// The column-width handler reads columns 4 through 3 + m_NSXD, so the grid needs at least
        /// 4 + m_NSXD columns when that event fires.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvCore0;
        private System.Windows.Forms.GroupBox grbSedFlume;
        private System.Windows.Forms.DataGridView dgvCore1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TextBox tbxCoreCnt;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown nudCoreIdx;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnFldERate;
        private System.Windows.Forms.ComboBox cbxFldERate;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.Button btnBedMap;
        /// <summary>
        /// Checking it enables btnBedMap; clearing it disables the button.
        /// </summary>
        private System.Windows.Forms.CheckBox chkBedMap;
        private System.Windows.Forms.GroupBox grbErateOpt;
        /// <summary>
        /// Selecting it sets m_NSEDFLUME to 3 and keeps btnAssignIC enabled.
        /// </summary>
        private System.Windows.Forms.RadioButton rbnERateEq3;
        /// <summary>
        /// Selecting it sets m_NSEDFLUME to 2 and disables btnAssignIC.
        /// </summary>
        private System.Windows.Forms.RadioButton rbnERateEq2;
        private System.Windows.Forms.RadioButton rbnERateTable;
        /// <summary>
        /// Its Enabled state is updated from rbnERateEq3 only when an erosion-rate radio button is
        /// clicked.
        /// </summary>
        private System.Windows.Forms.Button btnAssignIC;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox7;
        /// <summary>
        /// SetToolTips uses a new ToolTip of its own, not this one, for its three texts.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTipSedZLJ;
        private System.Windows.Forms.TextBox txtMaxThickness;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClass;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn colErosion;
        /// <summary>
        /// Its KeyDown goes to the shared DataGrid.dgvData_KeyDown helper together with this grid.
        /// </summary>
        private System.Windows.Forms.DataGridView gridSizes;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn colThreshold;
        #endregion

        #region Methods

        private void SetToolTips()
        {
            ToolTip tt = new ToolTip();
            tt.SetToolTip(txtMinHPUpdate, "Enter an integer number from > 0 for a multiplier.");
            tt.SetToolTip(chkBedload, "Include Cohesive Fluid Mud Viscous Effects Using Function CSEDVIS(SEDT)");
            tt.SetToolTip(tbxDSM, "Maximum allowable water depth to allow ''lost'' due to 'NEG DEPTH' morphological change.");
        }

        
        #endregion
    }
}
