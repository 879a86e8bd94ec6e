using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using static EVRALIX.Common.Utilities;

namespace EVRALIX
{
    public partial class frmToxicInput : frmBase
    {
        #region Constructor
        public frmToxicInput()
        {
            InitializeComponent();
        }

        protected Form m_parent;
        protected Model m_model;
        private ToxicModule m_ToxMod;
        private int m_NSXD => m_NSED + m_NSND;

        int m_NTOX;
        int m_NSED;
        int m_NSND;
        int m_LC;
        int m_KC;
        bool m_Loading=false;
        ToxicClass m_toxClass;

        bool isAssignedTOXWC = false;
        bool isAssignedTOXB = false;
        bool isAssignedDOCWC = false;
        bool isAssignedDOCB = false;
        bool isAssignedPOCWC = false;
        bool isAssignedPOCB = false;

        List<ToxicClass> m_Classes;

        float[][][] ToxWC;
        float[][][] SLayTox;

        float[][][] FPOCW;
        float[][][] FPOCB;
        float[][][] FOCB;
        float[][] DOCW;
        float[][] DOCB;
        float[][] POCW;
        float[][] POCB;

        string valFormat = "0.000000e0";

        int iTox = 0;

        private bool allowResize;

        /// <summary>
        /// Works on deep copies of the module's arrays and a copy of its class list, so edits
        /// change m_ToxMod only when written back explicitly, for example through GetToxClasses.
        /// </summary>
        public frmToxicInput(Form parent, EventHandler OnRefreshEventHandler, Model model)
          : this()
        {
            m_parent = parent;
            m_model = model;
            // With no model the dialog keeps only its designer state and SetControls is not
            // called, because it reads m_model throughout.
            if (m_model == null) return;
            m_ToxMod = m_model.ToxicModule;

            m_NTOX = m_model.NTOX;
            m_NSED = m_model.NSED;
            m_NSND = m_model.NSND;
            this.OnRefreshData = OnRefreshEventHandler;
            m_LC = m_model.Grid.LC;
            m_KC = m_model.Grid.KC;
            DOCW = m_ToxMod.DOCW.DeepClone();
            DOCB = m_ToxMod.DOCB.DeepClone();
            POCW = m_ToxMod.POCW.DeepClone();
            POCB = m_ToxMod.POCB.DeepClone();
            FPOCW = m_ToxMod.FPOCW.DeepClone();
            FPOCB = m_ToxMod.FPOCB.DeepClone();
            FOCB = m_ToxMod.FOCB.DeepClone();
            ToxWC = m_ToxMod.IC.DeepClone();
            SLayTox = m_ToxMod.BedToxicIC.DeepClone();
            m_Classes = m_ToxMod.CopyToxClasses(m_ToxMod.Classes);
            
            SetControls();
            SetToolTips();
        }

        /// <summary>
        /// Writes edited copies back into the module's classes by position; extra copies beyond the
        /// module's count are dropped.
        /// </summary>
        void GetToxClasses()
        {
            int n = 0;
            foreach(ToxicClass ssClass in m_Classes)
            {
                if (n < m_ToxMod.Classes.Count)  m_ToxMod.Classes[(int)n].UpdateClass(ssClass);
                n++;
            }
        }

        /// <summary>
        /// Fills every control from the model. Out-of-range ISTDOCW/ISTDOCB (outside 0..1) and
        /// ISTPOCW/ISTPOCB (outside 0..4) are reset to 0 on the module itself before the radio
        /// buttons are set.
        /// </summary>
        public void SetControls()
        {
            int n = 0;

            this.chkActivate.Checked = m_model.ISTRAN[5] > 0;

            cbxDryDep.Items.Clear();
            cbxDryDep.Items.Add("Only Constant Flux");
            cbxDryDep.Items.Add("Only Temporally Varying");
            cbxDryDep.Items.Add("Both Constant and Varying");

            cbxWetDep.Items.Clear();
            cbxWetDep.Items.Add("Only Constant Flux");
            cbxWetDep.Items.Add("Only Temporally Varying");
            cbxWetDep.Items.Add("Both Constant and Varying");

            cbxToxic.DataSource = m_Classes;

            tbxnToxics.Text = this.m_NTOX.ToString();
            // Index of the class chosen in the list after binding; FPOCW[n], FPOCB[n] and FOCB[n]
            // below assume it is not -1, and the aggregation calls pass it 1-based as ClassOption.
            n = cbxToxic.SelectedIndex;

            this.tbxTOXSTEPW.Text = m_ToxMod.TOXSTEPW.ToString();
            this.tbxTOXSTEPB.Text = m_ToxMod.TOXSTEPB.ToString();
            txtVEL_MAX.Text = m_model.volVEL_MAX.ToString();
            txtDEP_MIN.Text = m_model.volDEP_MIN.ToString();

            /******************* Partition Controls *******************/
            if ((m_ToxMod.ISTDOCW < 0) || (m_ToxMod.ISTDOCW > 1)) m_ToxMod.ISTDOCW = 0;
            this.rdbWCDOC_Const.Checked = (m_ToxMod.ISTDOCW == 0);
            this.rdbWCDOC_Partialy_Vary.Checked = (m_ToxMod.ISTDOCW != 0);
            this.tbxSTDOCWC.Text = m_ToxMod.STDOCWC.ToString();

            if ((m_ToxMod.ISTDOCB < 0) || (m_ToxMod.ISTDOCB > 1)) m_ToxMod.ISTDOCB = 0;
            this.rdbWCDOCB_Const.Checked = (m_ToxMod.ISTDOCB == 0);
            this.rdbWCDOCB_PartialyVary.Checked = (m_ToxMod.ISTDOCB != 0);
            this.tbxSTDOCSedB.Text = m_ToxMod.STDOCBC.ToString();


            if ((m_ToxMod.ISTPOCW < 0) || m_ToxMod.ISTPOCW > 4) m_ToxMod.ISTPOCW = 0;
            foreach(Control c in this.grbPOCwc.Controls)
            {
                // Radio buttons in the group carry their option number in Tag; every button in the
                // group needs a non-null Tag, or ToString throws before a match is found.
                if (c is RadioButton && ((RadioButton)c).Tag.ToString() == m_ToxMod.ISTPOCW.ToString())
                {
                    ((RadioButton)c).Checked = true;
                    break;
                }
            }
            this.tbxSTPOCWC.Text = m_ToxMod.STPOCWC.ToString();


            if ((m_ToxMod.ISTPOCB < 0) || (m_ToxMod.ISTPOCB > 4)) m_ToxMod.ISTPOCB = 0;
            foreach (Control c in this.grbPOCbed.Controls)
            {
                if (c is RadioButton && ((RadioButton)c).Tag.ToString() == m_ToxMod.ISTPOCB.ToString())
                {
                    ((RadioButton)c).Checked = true;
                    break;
                }
            }

            this.tbxSTPOCSedB.Text = m_ToxMod.STPOCBC.ToString();

            // Only options 1 and 3 enable spatial assignment for POC, and only option 1 for DOC;
            // the constant text boxes are enabled exactly when assignment is off, and the average
            // boxes follow the assign buttons.
            btnAssignPOCB.Enabled = (m_ToxMod.ISTPOCB == 1 || m_ToxMod.ISTPOCB == 3);
            btnAssignPOCW.Enabled = (m_ToxMod.ISTPOCW == 1 || m_ToxMod.ISTPOCW == 3);

            btnAssignDOCB.Enabled = (m_ToxMod.ISTDOCB == 1);
            btnAssignDOCW.Enabled = (m_ToxMod.ISTDOCW == 1);

            this.tbxSTDOCWC.Enabled = !btnAssignDOCW.Enabled;
            this.tbxSTDOCSedB.Enabled = !btnAssignDOCB.Enabled;
            this.tbxSTPOCWC.Enabled = !btnAssignPOCW.Enabled;
            this.tbxSTPOCSedB.Enabled = !btnAssignPOCB.Enabled;

            this.txtAvgDOCWC.Enabled = btnAssignDOCW.Enabled;
            this.txtAvgDOCB.Enabled = btnAssignDOCB.Enabled;
            this.txtAvgPOCWC.Enabled = btnAssignPOCW.Enabled;
            this.txtAvgPOCB.Enabled = btnAssignPOCB.Enabled;

            float[] v = m_ToxMod.WCAverage(DOCW);
            // The DOC averages are shown whatever the option, but the POC averages are refreshed
            // only for the options handled below.
            this.txtAvgDOCWC.Text = Math.Round(v[0], 6).ToString();
            this.txtAvgDOCB.Text = Math.Round(ToxicIC_AVG(DOCB, false), 6).ToString();
            
            if (m_ToxMod.ISTPOCW == 1)
            {
                v = m_ToxMod.WCAverage(POCW);
                this.txtAvgPOCWC.Text = Math.Round(v[0], 6).ToString();
            }
            else if (m_ToxMod.ISTPOCW == 3)
            {
                v = m_ToxMod.WCAverage(FPOCW[n]);
                this.txtAvgPOCWC.Text = Math.Round(v[0], 6).ToString();
            }
            else if (m_ToxMod.ISTPOCW == 2)
            {
                var par = (ToxicWC)m_model.GetParameter(Parameters.TOXPOCWC);
                // ToxOpt 5 and LayerOption 0 select what the vertically aggregated values cover;
                // both are set before the call.
                par.ToxOpt = 5;
                LayerOptions layOpt = new LayerOptions();
                layOpt.ClassOption = n + 1;
                layOpt.LayerOption = 0;
                var sav = par.GetVerticallyAggregatedValues(0, 0, layOpt); 
                this.txtAvgPOCWC.Text = Math.Round(Toxic_AVG(sav), 6).ToString();
            }

            if (m_ToxMod.ISTPOCB == 1)
            {
                this.txtAvgPOCB.Text = Math.Round(ToxicIC_AVG(POCB, false), 6).ToString();
            }
            else if (m_ToxMod.ISTPOCB == 3)
            {
                this.txtAvgPOCB.Text = Math.Round(ToxicIC_AVG(FPOCB[n], false), 6).ToString();
            }
            else if (m_ToxMod.ISTPOCB == 4)
            {
                this.txtAvgPOCB.Text = Math.Round(ToxicIC_AVG(FOCB[n], false), 6).ToString();
            }
            else if (m_ToxMod.ISTPOCB == 2)
            {
                var par = (ToxicBed)m_model.GetParameter(Parameters.TOXPOCBC);
                par.ToxOpt = 5;
                LayerOptions layOpt = new LayerOptions();
                layOpt.ClassOption = n + 1;
                layOpt.LayerOption = 0;
                var sav = par.GetVerticallyAggregatedValues(0, 0,layOpt);
                this.txtAvgPOCB.Text = Math.Round(Toxic_AVG(sav), 6).ToString();
            }

            // m_Loading stays true while partition and temperature controls are set, so their
            // change handlers return early instead of treating the setup as user edits.
            m_Loading = true;
            SetPartitionControls();

            cbxTemp.Items.Clear();
            cbxTemp.Items.Add("Fixed");
            for (n = 0; n < m_model.TSER.Count; n++)
            {
                cbxTemp.Items.Add(((EFDC_DataSeries)m_model.TSER[n]).Name);
            }
            chkUseTemp.Checked = false;
            // TEMFlag is kept within 0..NCSER[2]+1 and written back to the model when out of
            // range; 0 means the fixed temperature in TEMO.
            if (m_model.TEMFlag < 0 || m_model.TEMFlag > m_model.NCSER[2] + 1) m_model.TEMFlag = 0;

            // Combo entry 0 is "Fixed", so series k in TSER is at index k; TEMFlag is 1-based, so
            // SelectedIndex = TEMFlag-1.
            if (m_model.TEMFlag > 0 && m_model.TEMFlag - 1 < cbxTemp.Items.Count)
            {
                chkUseTemp.Checked = true;
                cbxTemp.SelectedIndex = m_model.TEMFlag - 1;
            }
            else
            {
                cbxTemp.SelectedIndex = 0;
            }
            txtTemp.Text = m_model.TEMO.ToString();
            // When the model computes temperature itself, all the toxic temperature inputs are
            // locked.
            if (m_model.IsTemperatureOn)
            {
                chkUseTemp.Enabled = false;
                cbxTemp.Enabled = false;
                txtTemp.Enabled = false;
            }
            else
            {
                chkUseTemp.Enabled = !m_model.IsTemperatureOn;
                cbxTemp.Enabled = chkUseTemp.Checked;
                // The fixed temperature is editable only while "Fixed" (index 0) or nothing is
                // selected.
                txtTemp.Enabled = (cbxTemp.SelectedIndex <= 0);
            }
            m_Loading = false;
        }

        /// <summary>
        /// Averages a per-cell field over the grid. For the bed (isWC false) each mapped cell's
        /// layers are thickness-weighted, only layers whose summed sediment mass over all NSXD
        /// classes is positive add value, and the cell result is weighted by area. Example: two
        /// cells of area 10 and 30 with bed means 2 and 4 give (20+120)/40 = 3.5.
        /// </summary>
        float ToxicIC_AVG(float[][] IC, bool isWC, bool isToxPar = false)
        {
            double HtTemp = 0; double HT = 0; double Btmp = 0; double Tot_horEach_Ht = 0; double Ht_Each = 0; double NArea = 0;

            var avg = 0.0f;
            int n1 = 0;
            int n2 = 0;
            foreach (Cell c in m_model.Grid.Cells)
            {
                if (c != null)
                {
                        int ic = c.ID - 1;
                    if (isWC)
                    {
                        n2++;
                        if (isToxPar && IC != null)
                        {
                            // This branch starts at index 1, so element 0 of each row is never
                            // added.
                            for (int l = 1; l < IC[0].Length; l++)
                            {
                                avg += IC[ic][l];
                            }
                        }
                        else
                        {
                            // Water column path sums concentration times DZCK from the cell's
                            // bottom active layer KL-1 up to KC-1; the result is divided by the
                            // cell count, not by area.
                            for (int k = c.KL - 1; k < m_model.Grid.KC; k++)
                            {
                                avg += (float)( IC[ic][k] * m_model.Grid.DZCK(ic, k));
                            }
                        }
                    }
                    else
                    {
                        // With ISBEDMAP 0 every cell has a bed; otherwise only cells whose BedMap
                        // entry is positive count toward area and value.
                        if (m_model.SedimentBed.ISBEDMAP == 0 || m_model.SedimentBed.BedMap[ic] > 0)
                        {
                            HtTemp = 0;
                            HT = 0;
                            NArea += c.Area;

                            for (int l1 = 0; l1 < m_model.KB; l1++)
                            {
                                HtTemp += m_model.SedimentModule.ThicknessIC[ic][l1];
                            }
                            // A cell with zero total bed thickness still adds its area to NArea
                            // but no value, so it pulls the area average toward zero rather than
                            // dividing by zero.
                            if (HtTemp > 0)
                            {

                                Ht_Each = 0;
                                for (int l = 0; l < m_model.KB; l++)
                                {
                                    Btmp = 0;
                                    for (int e = 0; e < m_model.NSXD; e++)
                                    {
                                        Btmp += m_model.SedimentModule.MassIC[e][ic][l];
                                    }
                                    // A layer with no sediment mass still counts in HtTemp, so its
                                    // thickness dilutes the cell mean without adding to it.
                                    if (Btmp > 0) Ht_Each += IC[ic][l] * m_model.SedimentModule.ThicknessIC[ic][l];
                                }

                                Tot_horEach_Ht = c.Area;
                                // Ht_Each / HtTemp is the thickness-weighted cell mean;
                                // multiplying by area lets the final HT / NArea be an
                                // area-weighted mean.
                                HT += Ht_Each * Tot_horEach_Ht / HtTemp;
                            }
                        }
                    }
                }
                n1++;
            }

            // A positive NArea means the bed branch ran, so the bed result wins; n2 counts only
            // water column cells; with no counted cells the average is 0.
            if (NArea > 0) avg =(float)(HT / NArea);
            else if (n2 > 0) avg = avg /= n2;
            else avg = 0; 

            return avg;
        }

        /// <summary>
        /// Plain unweighted mean over non-null cells. n1 advances for null cells too, so IC must be
        /// indexed by position in Grid.Cells, not by cell ID. Without isToxPar only row 0 is read,
        /// one value per cell.
        /// </summary>
        float Toxic_AVG(float[][] IC, bool isToxPar = false)
        {
            float avg = 0;
            int n1 = 0;
            int n2 = 0;
            foreach (Cell c in m_model.Grid.Cells)
            {
                if (c != null)
                {
                    if (isToxPar)
                    {
                        for (int l = 0; l < IC[0].Length; l++)
                        {
                            avg +=IC[n1][l];
                            n2++;
                        }
                    }
                    else
                    {
                        avg += IC[0][n1];
                        n2++;
                    }
                }
                n1 ++;
            }
            if (n2 > 0) avg /= n2;
            return avg;
        }
        #endregion

        #region Events
        #region Event handlers
        private void btnCancel_Click(object sender, EventArgs e)
        {
            return;
        }

        private void cbxToxic_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored during loading. GetToxic runs first so the edits to the class shown before
            // this change are kept before m_toxClass is replaced.
            if (m_Loading) return;
            GetToxic();
            iTox = cbxToxic.SelectedIndex;
            if (iTox >= 0 && iTox < cbxToxic.Items.Count)
            {
                // The number shown is 1-based; iTox is 0-based and also indexes ToxWC and SLayTox.
                tbxToxic.Text = (iTox + 1).ToString();
                m_toxClass = m_Classes[iTox];
                SetToxic();
            }
        }

        void SetToxic()
        {
            if (m_toxClass==null) return;
            foreach(Control c in this.grbSorption.Controls)
            {
                // A Tag that does not parse falls back to the class's own ISTOC, so it counts as a
                // match and ends the search on that button.
                if (c is RadioButton && ((RadioButton)c).Tag!=null && m_toxClass.ISTOC == ((RadioButton)c).Tag.ToString().ParseInt(m_toxClass.ISTOC))
                {
                    ((RadioButton)c).Checked = true;
                    break;
                }
            }
            SetICTab();
            var toxIC =m_ToxMod.WCAverage(ToxWC[iTox]);
            this.txtAvgIC_WC.Text = Math.Round(toxIC[0], 6).ToString();
            this.txtAvg.Text = String.Format("{0:G6}",ToxicIC_AVG(SLayTox[iTox], false));

            this.tbxBedIC.Text = m_toxClass.TOXINTB.ToString();
            this.tbxWCIC.Text = m_toxClass.TOXINTW.ToString();

            Set_SorptionModel();

            this.tbxDIFTOXS.Text = m_toxClass.DIFTOXS.ToString();
            this.tbxDIFTOX.Text = m_toxClass.DIFTOX.ToString();
            this.tbxPDIFTOX.Text = m_toxClass.PDIFTOX.ToString();
            this.tbxDPDIFTOX.Text = m_toxClass.DPDIFTOX.ToString();
            this.txtWCLimit.Text = m_toxClass.WCLimit.ToString("g6");
            //Panel3
            SetVolatilization();

            //panel4
            SetBulkDecay();

            //panel5
            SetBiodegradation();

            this.tbxDry.Text = m_toxClass.TXDRY.ToString(valFormat);
            // ITXDRY and ITXWET are used directly as combo indices: 0 constant flux, 1 temporally
            // varying, 2 both. A value outside 0..2 makes SelectedIndex throw.
            this.cbxDryDep.SelectedIndex = m_toxClass.ITXDRY;

            this.tbxWet.Text = m_toxClass.TXWET.ToString(valFormat);
            this.cbxWetDep.SelectedIndex = m_toxClass.ITXWET;

            // Loading is set while partition controls are rebuilt for the new class, so their
            // handlers do not write back into it.
            m_Loading = true;
            SetPartitionControls();
            m_Loading = false;
        }        
        #endregion

        #region Wire-up events
        EventHandler OnRefreshData;

        #endregion
        #endregion

        public bool IsDataSeriesChanged = false;

        #region Designer fields
        private IContainer components;
        private Label label4;
        private TextBox tbxnToxics;
        private GroupBox groupBox1;
        private CheckBox chkActivate;
        private Label label25;
        private ToolTip toolTip1;
        private Panel panel1;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox groupBox6;
        private TabControl tabControlSedimentInput;
        private ErrorProvider errSed;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private GroupBox grbTemperature;
        private ComboBox cbxTemp;
        private TextBox txtTemp;
        private Label label19;
        private CheckBox chkUseTemp;
        private GroupBox groupBox3;
        private TextBox txtDEP_MIN;
        private Label label17;
        private TextBox txtVEL_MAX;
        private Label label18;
        private GroupBox groupBox2;
        private TextBox tbxTOXSTEPB;
        private Label label16;
        private TextBox tbxTOXSTEPW;
        private Label label15;
        private GroupBox groupBox7;
        private GroupBox grbPOCbed;
        private TextBox txtAvgPOCB;
        private Label label12;
        private Button btnAssignPOCB;
        private RadioButton rdbPOCBFunc;
        private RadioButton rdbPOCBPwVaryfPOC;
        private RadioButton rdbPOCBPVaryfPOC;
        private RadioButton rdbPOCBPVary;
        private RadioButton rdbPOCBCons;
        private TextBox tbxSTPOCSedB;
        private Label label3;
        private GroupBox grbPOCwc;
        private TextBox txtAvgPOCWC;
        private Label label11;
        private Button btnAssignPOCW;
        private RadioButton rdbPOCFunc;
        private RadioButton rdbPOCPwVaryfPOC;
        private RadioButton rdbPOCPVaryfPOC;
        private RadioButton rdbPOCPVary;
        private RadioButton rdbPOCCons;
        private TextBox tbxSTPOCWC;
        private Label label2;
        private GroupBox grbDOCbed;
        private TextBox txtAvgDOCB;
        private Label label14;
        private Button btnAssignDOCB;
        private RadioButton rdbWCDOCB_PartialyVary;
        private RadioButton rdbWCDOCB_Const;
        private TextBox tbxSTDOCSedB;
        private Label label1;
        private GroupBox grbDOCwc;
        private TextBox txtAvgDOCWC;
        private Label label13;
        private Button btnAssignDOCW;
        private RadioButton rdbWCDOC_Partialy_Vary;
        private RadioButton rdbWCDOC_Const;
        private TextBox tbxSTDOCWC;
        private Label label24;
        private TabControl tabControl1;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private GroupBox groupBox4;
        private TextBox txtAvgIC_WC;
        private Label label10;
        private Button btnAssignWCIC;
        private TextBox tbxWCIC;
        private Label label6;
        private GroupBox grbBedSpec;
        private TextBox txtAvg;
        private Label label9;
        private Button btnAssignBedIC;
        private RadioButton rbnToxSed;
        private RadioButton rbnUnitVolume;
        private TextBox tbxBedIC;
        private Label label7;
        private TabPage tabPage5;
        private GroupBox groupBox8;
        private TextBox tbxDIFTOX;
        private Label label8;
        private TextBox tbxDIFTOXS;
        private Label label20;
        private TabPage tabPage6;
        private GroupBox grbBiodegradation;
        private CheckBox chkUseBio;
        private TextBox textBox21;
        private TextBox textBox22;
        private Label label36;
        private TextBox textBox23;
        private TextBox textBox24;
        private Label label37;
        private TextBox textBox25;
        private Label label38;
        private Label label39;
        private Label label40;
        private TextBox textBox26;
        private TextBox textBox27;
        private Label label41;
        private Label label42;
        private GroupBox grbVolatilization;
        private TextBox textBox28;
        private Label label43;
        private TextBox textBox29;
        private Label label44;
        private TextBox textBox30;
        private Label label45;
        private TextBox textBox31;
        private Label label46;
        private TextBox textBox32;
        private Label label47;
        private GroupBox grbBulk_Decay;
        private CheckBox chkUseBulk;
        private TextBox textBox33;
        private Label label48;
        private TextBox textBox34;
        private Label label49;
        private TextBox textBox35;
        private Label label50;
        private Panel panel2;
        private Button btnAll;
        private ComboBox cbxToxic;
        private TextBox tbxToxic;
        private Label label5;
        private GroupBox groupBox9;
        private TextBox tbxDPDIFTOX;
        private Label label21;
        private TextBox tbxPDIFTOX;
        private Label label22;
        private DataGridView dgvToxic_1;
        private DataGridView dgvToxic_0;
        private SplitContainer splitContainer1;
        private GroupBox groupBox10;
        private ComboBox cbxDryDep;
        private TextBox txtDryAvg;
        private Label label26;
        private Button btnDry;
        private TextBox tbxDry;
        private Label label27;
        private Label label29;
        private Label label28;
        private GroupBox groupBox11;
        private Label label30;
        private Label label31;
        private ComboBox cbxWetDep;
        private TextBox txtWetAvg;
        private Label label32;
        private Button btnWet;
        private TextBox tbxWet;
        private Label label33;
        private RadioButton rbnUnitArea;
        private CheckBox chkConstantWC;
        private CheckBox chkConstantBed;
        private GroupBox grbSorption;
        private RadioButton rdbDOCfPOC;
        private RadioButton rdbfPOC;
        private RadioButton rdbDOC_POC;
        private RadioButton rdbKd;
        private GroupBox grbParICB;
        private TextBox txtAVGVaryParB;
        private Label label23;
        private Button btnVaryParB;
        private RadioButton rdbVaryParB;
        private RadioButton rdbConstParB;
        private GroupBox grbParICWC;
        private TextBox txtAVGVaryParWC;
        private Label label35;
        private Button btnVaryParWC;
        private RadioButton rdbVaryParWC;
        private RadioButton rdbConstParWC;
        private ComboBox cbxVolatile;
        private Button btnToxDelete;
        private Button btnToxCopy;
        private Button btnToxAdd;
        private GroupBox grbVol_Limits;
        private TextBox txtWCLimit;
        private Label label51;
        #endregion
    }
}
