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
        protected Form m_parent;
        private EFDC.Model m_model;
        private int m_KB, m_NSED, m_NSND;

        private SedimentModule m_sed;
        private SedimentBed m_bed;
        private SedZLJModule m_zlj;
        private SedZLJCore m_core;
        private int[] LCORENO;
        private float[] SCND;
        private float[] TAUCRITE;
        private float[,] ERATEND;
        private float[][] ActDep;
        private int m_ITBM, m_NSICM, m_INCORE;
        private int icore;
        
        private bool isloading;
        private float[,] ERate;

        private int m_NSEDFLUME;
        private float[] m_ClassMax;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabControl tabSEDZLJ;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageSediment_Bed;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtKB;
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
        private System.Windows.Forms.TextBox txtDepWCLimit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtMinHPUpdate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox grbSedbedErosion;
        private System.Windows.Forms.DataGridView dgvSed1;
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
        private System.Windows.Forms.CheckBox chkVarBed;
        private System.Windows.Forms.TextBox txtDefaultCore;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblCore1;
        private System.Windows.Forms.Label lblCore0;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.CheckBox chkDebug;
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
        private System.Windows.Forms.CheckBox chkBedMap;
        private System.Windows.Forms.GroupBox grbErateOpt;
        private System.Windows.Forms.RadioButton rbnERateEq3;
        private System.Windows.Forms.RadioButton rbnERateEq2;
        private System.Windows.Forms.RadioButton rbnERateTable;
        private System.Windows.Forms.Button btnAssignIC;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.ToolTip toolTipSedZLJ;
        private System.Windows.Forms.TextBox txtMaxThickness;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClass;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn colErosion;
        private System.Windows.Forms.DataGridView gridSizes;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn colThreshold;
        #endregion

        #region Methods

        /// <summary>
        /// Builds new cores sized by the current KB, class total and ITBM, and fills them from the
        /// model's cores through UpdateCore. IDs are renumbered by position, Core_1 upward. Returns
        /// null when the model has none.
        /// </summary>
        private SedZLJCore[] GetCores(SedZLJCore[] Cores)
        {
            List<SedZLJCore> cores = new List<SedZLJCore>();
            if (Cores != null)
            {
                for (int i = 0; i < Cores.Length; i++)
                {
                    SedZLJCore core = new SedZLJCore(m_KB, m_NSXD, m_ITBM);
                    core.ID = "Core_" + (i + 1).ToString();
                    core.UpdateCore(Cores[i]);
                    cores.Add(core);

                }
                return cores.ToArray();
            }
            else return null;

        }

        /// <summary>
        /// Loads working copies of the ZLJ arrays and classes, so edits reach the model only
        /// through GetValues.
        /// </summary>
        public void SetValues_SEDZLJ(EFDC.SedZLJModule sedzlj)
        {
            m_Cores = GetCores(sedzlj.Cores);
            // Deep clones keep the model's arrays unchanged until the values are written back.
            TAUCRITE = Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone<float[]>(sedzlj.TAUCRITE);
            SCND = Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone<float[]>(sedzlj.SCND);
            LCORENO = Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone<int[]>(sedzlj.LCORENO);
            ERATEND = Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone<float[,]>(sedzlj.ERATEND);
            // ActDep has three rows of NSICM: index 0 holds ActDepA, 1 holds ActDepN and 2 holds
            // ActDepMax.
            Common.SystemHelpers.ArrayResize.Resize2D(ref ActDep, 3, m_NSICM);
            // ERATEND is allocated as ITBM by NSICM only when the model has none.
            if (ERATEND == null)
                Common.SystemHelpers.ArrayResize.Resize2D(ref ERATEND, m_ITBM, m_NSICM);
            for (int i = 0; i < m_NSICM; i++)
            {
                ActDep[0][i] = sedzlj.ActDepA[i];
                ActDep[1][i] = sedzlj.ActDepN[i];
                ActDep[2][i] = sedzlj.ActDepMax[i];
            }

            m_SedClasses = new List<SedimentClass>();
            int ndx = 0;
            foreach (SedimentClass _class in m_sed.Classes)
            {
                // Working classes are renumbered from 0 in model order; GetDgvSed reads grid rows
                // in the same order.
                SedimentClass sedClass = new SedimentClass(ndx);
                sedClass.D50 = _class.D50;
                sedClass.TCRE = _class.TCRE;
                sedClass.TCRSUS = _class.TCRSUS;
                sedClass.DWS = _class.DWS;
                sedClass.WCLimit = _class.WCLimit;
                sedClass.Name = _class.Name;
                m_SedClasses.Add(sedClass);
                ndx++;
            }
        }

        private void SetToolTips()
        {
            ToolTip tt = new ToolTip();
            tt.SetToolTip(txtMinHPUpdate, "Enter an integer number from > 0 for a multiplier.");
            tt.SetToolTip(chkBedload, "Include Cohesive Fluid Mud Viscous Effects Using Function CSEDVIS(SEDT)");
            tt.SetToolTip(tbxDSM, "Maximum allowable water depth to allow ''lost'' due to 'NEG DEPTH' morphological change.");
        }

        private void GetValues()
        {
            int value = 0;
            m_model.SedZLJ_ERateFlag = cbxFldERate.SelectedIndex;
            int.TryParse(txtNSXD.Text, out value);
            int.TryParse(txtKB.Text, out int kb);
            // A change in class count or layer count resets restart and continuation, then resizes
            // cores, module arrays and class lists to the new sizes.
            if (value != m_model.NSED || kb != m_model.KB)
            {
                if (value != m_model.NSED)
                {
                    // Cancel leaves GetValues at once, so no later field on any tab is written
                    // back.
                    if (DialogService.Show("You have made a change in the number of sediments. Attempting to reassign sediment boundary conditions and settings!  Continue?",
                            EE_Config.ApplicationName(), System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    m_model.Restart.ISRESTI = 0;

                    m_model.Restart.ICONTINUE = 0;
                    // The box holds only the NSED count and the noncohesive count is forced to
                    // zero, so after a change the total class count equals the entered value.
                    int.TryParse(txtNSXD.Text, out m_NSED);
                    m_NSND = 0;
                    // m_NSED is updated before this call, so the cores are resized with the new
                    // class total.
                    SedZLJModule.ResizeCores(ref m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);
                }
                if (kb != m_model.KB)
                {
                    m_KB = kb;
                    // Runs after any class resize above, so the cores get both the new layer count
                    // and the new class count.
                    SedZLJModule.ResizeCores(ref m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);
                }
                m_model.NSED = m_NSED;
                m_model.NSND = m_NSND;
                m_model.KB = m_KB;
                m_zlj.KB = m_KB;
                // The sediment module is resized before the bed, the ZLJ arrays and the class
                // list, and all of them use the counts just stored on the model.
                m_sed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_NSED, m_model.NSND, m_model.SedZLJ.Bedload_Cutoff);
                if (m_bed != null) m_bed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                if (m_zlj != null) m_zlj.ResizeArray();

                m_model.ResizeModuleArrays(m_model.NDYE, m_model.NSED, m_model.NSND, m_model.NTOX);
                // Brings the edited class list to the new NSED/NSND size; the copy-back loop
                // further down pairs classes by index.
                SedimentModule.ResizeClasses(m_model, ref m_SedClasses, m_NSED, m_NSND, m_zlj.Bedload_Cutoff);
                m_model.Restart.ISRESTI = 0;
                m_model.Restart.ICONTINUE = 0;
            }
            // With more than one layer and ISPPH active, bed export is switched on and NPSPH[3]
            // takes the NPVPH value.
            if (m_model.KB > 1 && m_model.Linkage.ISPPH > 0)
            {
                m_model.Linkage.ISBEXP = 1;
                m_model.Dummy.NPSPH[3] = m_model.Dummy.NPVPH;
            }

            m_model.SedimentBed.ISBEDMAP = (chkBedMap.Checked ? 1 : 0);

            m_zlj.INCORE = Utilities.ParseInt(txtnSedCore.Text, m_zlj.INCORE);
            m_zlj.NSICM = Utilities.ParseInt(tbxSED203.Text, m_zlj.NSICM);
            int.TryParse(tbxShearCats.Text, out m_ITBM);
            m_zlj.ITBM = m_ITBM;
            // Only the core currently selected, icore, is read back from the grid; the other cores
            // keep the values in m_Cores.
            if ( m_Cores != null && icore < m_Cores.Length )
            {
                m_core = m_Cores[icore];
                GetCore(m_core, 0);
                m_zlj.Cores = m_Cores;//assign values directly to zlj
                foreach (SedZLJCore core in m_zlj.Cores)
                {
                    // Search upward from layer index 2 for the first layer with positive
                    // thickness; that layer supplies values for the top two layers below. For
                    // example, with KB = 5 and LayerThick = {0, 0, 0, 0.1, 0.2}, kk ends at 3.
                    int kk = 2;
                    for (; kk < m_KB; kk++)
                    {
                        if (core.LayerThick[kk] > 0) break;
                    }
                    // If no layer from index 2 up has thickness, fall back to the last layer so kk
                    // stays a valid index below KB.
                    if (kk >= m_KB)
                        kk =m_KB - 1;
                    if (core.DryDens != null)
                    {
                        // A zero dry density in layer 0 or 1 is filled from layer kk, and TauC is
                        // copied with it so each layer's density and critical shear come from the
                        // same source layer.
                        if (core.DryDens.Length > 0 && core.DryDens[0] == 0) {
                            core.DryDens[0] = core.DryDens[kk];
                            core.TauC[0] = core.TauC[kk];
                        }
                        if (core.DryDens.Length > 1 && core.DryDens[1] == 0) { 
                            core.DryDens[1] = core.DryDens[kk];
                            core.TauC[1] = core.TauC[kk];
                        }
                    }

                }
            }

            m_zlj.LCORENO = this.LCORENO;
            m_zlj.CF_Format = (this.rbnFormat0.Checked ? 1 : 2);
            if (chkActivate.Checked)
            {
                m_model.ISTRAN[6] = 1;
                m_model.ISTRAN[7] = 0;
                m_model.NCSER[7] = 0;
            }
            else
            {
                this.m_model.ISTRAN[6] = 0;
                this.m_model.ISTRAN[7] = 0;
                // Turning the module off zeroes the flag, so the block below writes 0 to the bed.
                m_NSEDFLUME = 0; //to fix bug when turning off Fluid Mud Module
            }
            if (m_bed.NSEDFLUME != m_NSEDFLUME)
            {
                // Going from NSEDFLUME 3 to 2 rebuilds the bed through SetZLJBed, and this must
                // happen before NSEDFLUME is overwritten.
                if (m_bed.NSEDFLUME == 3 && m_NSEDFLUME == 2)
                {
                    // User switched from ZLJ (NSEDFLUME==3) to SEDZLJ (NSEDFLUME==2)
                    SetZLJBed();
                }
                m_bed.NSEDFLUME = m_NSEDFLUME;
            }

            m_model.SedimentBed.IMORPH = (chkIMORPH.Checked ? 1 : 0);
            m_zlj.NCALC_BL = (chkBedload.Checked ? 1 : 0);
            m_zlj.IHTSTRT = (chkHotstart.Checked ? 1 : 0);
            m_zlj.VAR_BED = (chkVarBed.Checked ? 1 : 0);
            m_zlj.ISSLOPE = (chkBedSlope.Checked ? 1 : 0);
            m_model.ISTOPT[6] = (chkAD.Checked ? 1 : 0);

            // The value 2 requires both bedload and bedload boundary conditions; bedload alone
            // gives 1.
            if (chkBedload.Checked && chkBLBCs.Checked)
                m_zlj.NCALC_BL = 2;

            double.TryParse(txtStartSedTran.Text, out m_bed.SEDSTART);
            // Converts the start time's offset from TBEGIN, in units of TREF, into a count scaled
            // by NTSPTC and the constant shown, truncated to long.
            m_zlj.ISEDTIME = (long)((m_bed.SEDSTART - m_model.Timing.TBEGIN) / m_model.Timing.TREF * m_model.Timing.NTSPTC * 8600);
            float.TryParse(txtDepWCLimit.Text, out m_zlj.MAXDEPLIMIT);
            // An empty or zero entry becomes 1.
            if (m_zlj.MAXDEPLIMIT == 0) m_zlj.MAXDEPLIMIT = 1f;
            m_model.SedORG.HBEDMAX = Utilities.ParseDblSafe(txtMaxThickness.Text, m_model.SedORG.HBEDMAX);
            // Bed thickness at or below 0.01 is replaced by 10.
            if (m_model.SedORG.HBEDMAX <= 0.01) m_model.SedORG.HBEDMAX = 10;
            m_zlj.HPMIN = Utilities.ParseFltSafe(txtMinHPUpdate.Text, m_zlj.HPMIN);
            m_bed.SEDSTEP = Utilities.ParseDblSafe(txtSedStep.Text, m_bed.SEDSTEP);
            // A minimum depth below 0.003 is replaced by 0.25.
            if (m_zlj.HPMIN < 0.003)
            {
                m_zlj.HPMIN = 0.25f;
            }
            m_zlj.Bedload_Cutoff = Utilities.ParseFltSafe(txtSED214.Text, m_zlj.Bedload_Cutoff);
            // A cutoff below 10 is replaced by 64.
            if (m_zlj.Bedload_Cutoff <10)
                m_zlj.Bedload_Cutoff = 64;
            // A checked box stores 0 in place of the typed value; the same applies to TAUCONST on
            // the next line.
            m_zlj.ZBSKIN = (chkSkinFiction.Checked ? 0 : Utilities.ParseFltSafe(txtSkinFiction.Text, m_zlj.ZBSKIN));
            m_zlj.TAUCONST = (chkTauConst.Checked ? 0 : Utilities.ParseFltSafe(txtTauConst.Text, m_zlj.TAUCONST));

            this.GetDgvSed();
            this.GetDgvSed1();
            this.GetDgvErosion();
            float.TryParse(txtLayerActive.Text, out m_zlj.LayerMultiplier);
            m_zlj.SNL_CoreICFile = this.tbxDSM.Text;
            int.TryParse(txtDefaultCore.Text, out m_zlj.SNL_DefaultCore);
            // && binds tighter than ||, so the default resets to 1 when it is below 1, or when it
            // is above INCORE while INCORE is positive.
            if (m_zlj.SNL_DefaultCore < 1 || m_zlj.SNL_DefaultCore > m_zlj.INCORE && m_zlj.INCORE > 0)
                m_zlj.SNL_DefaultCore = 1;

            m_model.SedORG.ISDTXBUG = (this.chkDebug.Checked ? 1 : 0);
            // This parse replaces the value read from the same box above. Text that fails to parse
            // gives 0, which the next line raises to one hydrodynamic step.
            double.TryParse(this.txtSedStep.Text, out m_bed.SEDSTEP);
            // The sediment step is never shorter than one hydrodynamic step, TREF / NTSPTC, and
            // ISEDDT is the whole number of those steps after truncation. For example, TREF =
            // 86400 and NTSPTC = 8640 give a 10 s step, so SEDSTEP = 25 gives ISEDDT = 2.
            if (m_bed.SEDSTEP < m_model.Timing.TREF / m_model.Timing.NTSPTC) m_bed.SEDSTEP = m_model.Timing.TREF / m_model.Timing.NTSPTC;
            m_bed.ISEDDT = (int)(m_bed.SEDSTEP / (m_model.Timing.TREF / m_model.Timing.NTSPTC));
            m_model.SedORG.ISBKERO = this.cbxBank.SelectedIndex;
            if (m_model.WaveModule != null) m_model.WaveModule.IFWAVE = cbxWave.SelectedIndex;

            // Edited classes are copied back by position; model classes beyond the edited list are
            // left unchanged.
            int i = 0;
            foreach (SedimentClass _class in m_sed.Classes)
            {
                if (i < m_SedClasses.Count)
                {
                    _class.Name = m_SedClasses[i].Name;
                    _class.D50 = m_SedClasses[i].D50;
                    _class.SEDDIA = m_SedClasses[i].D50;
                    _class.TCRE = m_SedClasses[i].TCRE;
                    _class.TCRSUS = m_SedClasses[i].TCRSUS;
                    _class.DWS = m_SedClasses[i].DWS;
                    _class.WCLimit = m_SedClasses[i].WCLimit;
                }
                i++;
            }

            for (i = 0; i < this.m_NSXD; i++)
            {
                // Reads the first NSXD rows, so the size grid must have at least that many rows.
                // Limits must not decrease from one class to the next; a drop is flagged on the
                // cell, but the parsed value is still stored.
                float.TryParse(this.gridSizes.Rows[i].Cells[1].Value.ToString(), out m_ClassMax[i]);
                if (i > 0 && m_ClassMax[i] < m_ClassMax[i - 1])
                {
                    DialogService.Show("Bad size specification!  Try again!");
                    gridSizes.Rows[i].Cells[1].ErrorText = "Bad size specification!  Try again!";
                }
            }
            this.CheckQC(m_zlj);
            // With NSEDFLUME == 3 the bed set up here is not rebuilt from the ZLJ settings.
            if (m_bed.NSEDFLUME != 3)
            {
                m_zlj.SetSEDZLJ_EE_Bed();
            }

            m_model.Parameters.ActivateQuantities();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            //saves values for ZLJ inputs and NonCohesive and Cohesive Sediment Bed
            GetValues();
            // The size limits reach the model only when OK is pressed.
            m_sed.ClassMax = m_ClassMax;

            // Hot start is cleared whenever restart is off, which includes any count change above,
            // since that sets ISRESTI to 0.
            if (m_model.Restart.ISRESTI == 0)
            {
                this.m_model.SedZLJ.IHTSTRT = 0;
            }
        }

        private void GetDgvErosion()
        {
            // The grid must have exactly one row per size class (NSICM). Otherwise nothing is
            // read, because SCND, ActDep and ERATEND are indexed by row.
            if (dgvErosion.Rows.Count != m_NSICM) return;

            // With NSEDFLUME above 1 the grid holds three active-layer columns (A, N, Max).
            // Otherwise it holds one erosion-rate column per shear category, ITBM.
            if (this.m_NSEDFLUME > 1)
            {
                for (int i = 0; i < m_NSICM; i++)
                {
                    float.TryParse(dgvErosion.Rows[i].Cells[0].Value.ToString(), out this.SCND[i]);
                    for (int j = 0; j < 3; j++)
                    {
                        float.TryParse(dgvErosion.Rows[i].Cells[j + 1].Value.ToString(), out this.ActDep[j][i]);
                    }
                }
                m_zlj.ActDepA = ActDep[0];
                m_zlj.ActDepN = ActDep[1];
                m_zlj.ActDepMax = ActDep[2];
            }
            else
            {
                for (int i = 0; i < m_NSICM; i++)
                {
                    float.TryParse(dgvErosion.Rows[i].Cells[0].Value.ToString(), out this.SCND[i]);
                    for (int j = 0; j < m_ITBM; j++)
                    {
                        // When ITBM is larger than the number of grid columns, the missing rates
                        // in ERATEND stay as they were.
                        if ( j+1 < dgvErosion.ColumnCount)
                            float.TryParse(dgvErosion.Rows[i].Cells[j + 1].Value.ToString(), out this.ERATEND[j, i]);
                    }
                }
                m_zlj.ERATEND = ERATEND;
            }
        }

        private void GetDgvSed()
        {
            int i = 0;
            if (m_SedClasses == null) return;
            foreach (SedimentClass _class in m_SedClasses)
            {
                // Row i must belong to class i. Column 0 is not read, and text that fails to parse
                // stores 0.
                Single.TryParse(dgvSed.Rows[i].Cells[1].Value.ToString(), out _class.D50);
                Single.TryParse(dgvSed.Rows[i].Cells[2].Value.ToString(), out _class.TCRE);
                Single.TryParse(dgvSed.Rows[i].Cells[3].Value.ToString(), out _class.TCRSUS);
                Single.TryParse(dgvSed.Rows[i].Cells[4].Value.ToString(), out _class.DWS);
                Single.TryParse(dgvSed.Rows[i].Cells[5].Value.ToString(), out _class.WCLimit);
                _class.SEDDIA = _class.D50;

                i++;
            }

        }

        private void GetDgvSed1()
        {
            for (int i = 0; i < m_NSICM; i++)
            {
                float.TryParse(dgvSed1.Rows[i].Cells[1].Value.ToString(), out this.SCND[i]);
                float.TryParse(dgvSed1.Rows[i].Cells[2].Value.ToString(), out this.TAUCRITE[i]);
            }
            // The arrays are passed to the module only when there is at least one size class.
            if (m_NSICM > 0)
            {
                m_zlj.SCND = this.SCND;
                m_zlj.TAUCRITE = this.TAUCRITE;
            }
        }

        
        #endregion
    }
}
