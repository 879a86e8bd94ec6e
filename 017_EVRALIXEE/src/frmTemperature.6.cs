using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    public partial class frmTemperature : Form
    {
        protected Form m_parent;
        /// <summary>
        /// model control to base dialog on
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;
        protected float[][] m_values;
        /// <summary>
        /// this handles when data needs to be refreshed  
        /// </summary>
        private EventHandler OnRefreshData;
        /// <summary>
        /// this is to know if Ice was changed on or off which is more than just setting a selection
        /// </summary>
        public bool IsDataSeriesChangedOrIceEnabled;

        #region Backup Values
        // backup values
        // heat
        private int[] BakISTOPT;
        private int BakISICE;
        private double BakTEMO;
        private float BakKeTSS;
        private double BakHEQT;
        private int BakISBEDTEMI;

        private float BakKeDOC, BakKeChl, BakKePOC, BakKeChle;

        // heat balance
        private bool BakIsComputeSolRad;
        private int BakIEvap;

        private float BakFSWRATF, BakREVC0, BakRCHC0;
        private float[] BakREVC, BakRCHC, BakBACKE;
        private float BakHTBED2, BakHTBED1;
        private float BakSWRATNF, BakSWRATNS;
        private double[] BakWindFunc;

        private double BakTEMPICE, BakCDICE, BakAFW, BakBFW, BakCFW, BakRICETHK0, BakHWI, BakICEK, BakALBEDO, BakGAMMAI, BakICETHMN, BakRICETHKMAX, BakRHOI, BakRISEVEL, BakMELTFACTOR;
        private float[] BakIceThickness;

        private int BakNASER;
        // heat transport
        private float BakTEMBO, BakTEMTHKO;
        private float[] BakTBedThk, BakPShade;
        private float[][] BakTBed;
        private bool BakIsUseShade;

        private int BakISRESTI, BakICONTINUE;
        private float[][][] BakTempIC;

        private float[][] BakTempICStats;
        #endregion

        private const string SettingFactorIndex = "Temperature_HeatFactor";

        #region Controls
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private TabControl tabControlTemp;
        private TabPage tabPageEvap;
        private ComboBox cbxEvaporation;
        private TabPage tabPageIC;
        private TabPage tabPageBC;
        private GroupBox grbEvap;
        private TextBox txtC;
        private TextBox txtB;
        private TextBox txtA;
        private Label lblfWinFunc;
        private Label lblC;
        private Label lblB;
        private Label lblA;
        private TabPage tabPageHeatExchange;
        private GroupBox groupBox3;
        private ComboBox cbxHeat;
        private Label label1;
        private GroupBox grpSurfaceHeat;
        private CheckBox chkSpatiallyVaryFactors;
        private Button btnSetFactor;
        private TextBox txtEvapHeatTransfer;
        private Label lblEvaporativeHeatTransfer;
        private CheckBox chkConvVaryWindSpeed;
        private CheckBox chkEvapVaryWindSpeed;
        private TextBox txtConvHeatTransfer;
        private Label lblConvectiveHeatTransfer;
        private ComboBox cbxFactor;
        private Panel panel1;
        private Panel panel2;
        private ToolTip toolTipTemp;
        private Label lblX;
        private TabPage tabPageIce;
        private GroupBox groupBox7;
        private TextBox txtUniformThermalThickness;
        private TextBox txtUniformBedTemp;
        private Label label12;
        private Label label11;
        private CheckBox chkSpatialBedVarying;
        private Button btnBedTemp;
        private Button btnThemalDepth;
        private GroupBox groupBox6;
        private Button btnFromBCs;
        private Button btnDownload;
        private CheckBox chkSpatiallyVaryTEM;
        private Label label5;
        private Button btnAssign;
        private GroupBox groupBox5;
        private Button btnTemperatureEdit;
        private Label label4;
        private TextBox txtNTSER;
        private GroupBox groupBox4;
        private Button btnAtmosphericEdit;
        private Button btnShadeFactors;
        private Button btnSeriesWeighting;
        private Label label3;
        private TextBox txtNASER;
        private GroupBox groupBox8;
        private Button btnAssignIceThickness;
        private Label label2;
        private TextBox txtIceThicknessAvg;
        private GroupBox groupBox1;
        private Button btnParams;
        private ComboBox cboIceOption;
        private GroupBox groupBox2;
        private Label label6;
        private Button btnIceTimeSeries;
        private TextBox txtIceSerieCount;
        private Button btnIceWeighting;
        private TabPage tabPageSolar;
        private GroupBox grpBedHeat;
        private Label label13;
        private Label label16;
        private CheckBox chkVaryingBedTemp;
        private Label label17;
        private Label label15;
        private TextBox txtConvectiveHeatTransferCoeff;
        private TextBox txtHeatTransferCoeff;
        private GroupBox grpSolar;
        private ComboBox cbxSolarOpt;
        private Label label14;
        private GroupBox grpLightExtinctionCoeff;
        private GroupBox grpWCLightExtinctionFactor;
        private TextBox txtCHLaExponent;
        private TextBox txtPOC;
        private TextBox txtCHLaCoeff;
        private Label lblCHLaExponent;
        private TextBox txtDOM;
        private Label lblCHLaCoeff;
        private Label lblPOC;
        private Label lblDOM;
        private Label lblSlowCoefficientUnit;
        private Label lblBackgroundUnit;
        private Label lblFractionAttenuatedFast;
        private Label lblSlowCoefficient;
        private TextBox txtFractionAttenuatedFast;
        private Label lblBackground;
        private Label lblMinFaction;
        private TextBox txtSlowCoefficient;
        private TextBox txtBackground;
        private GroupBox grbCOARE;
        private Label label19;
        private Label label21;
        private TextBox tbxTempHeight;
        private TextBox tbxPBLHeight;
        private Label label18;
        private TextBox txtNITS;
        private TextBox txtTSS;
        private Label lblTSS;
        private Label lblEvapApproach;
        private CheckBox chkOverrideSolarRadiation;
        private TextBox txtTEMO;
        private Label label7;
        private Label label8;
        private TextBox txtMinFraction;
        private CheckBox chkUseShade;
        #endregion

        private bool IsSpatiallyVaryingTEM()
        {
            // always spatial if negative
            if (m_model.TEMO < 0) return true;

            if (m_model.TempModule == null || m_model.TempModule.IC == null) return false;

            // The field counts as varying when entries 1 and 2 of the average array differ, which
            // the comment takes as min and max; a constant field gives equal values.
            float[] vals = m_model.TempModule.WCAverage(m_model.TempModule.IC[0]);
            // compare min/max values if they are the same then it IC is constant everywhere only if positive
            return vals[1] != vals[2];
        }

        /// <summary>
        /// Applies all the changes to the Model
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Holds the thermal thickness as it was before the controls are applied.
            var surfaceHeat = this.m_model.AtmModule.TEMTHKO;

            GetControls();


            // Surface Heat controls
            SurfaceHeat_QAQCCheck();


            // Bed Heat Surface Heat controls
            BedHeatCoeff_QAQCCheck();

            // TEMTHKO is made negative in GetControls when spatially varying bed is unchecked, so
            // this branch copies the uniform bed temperature and thickness into every active cell.
            // It must run after GetControls.
            if (this.m_model.AtmModule.TEMTHKO < 0) // this parameter is negative if a uniform bed thermal thickness has been set
            {
                if (this.m_model.IsEFDC_GVC)
                {
                    // Cells are 1-based in Grid.Cell while TBed and TBedThk are 0-based, so cell i
                    // + 1 maps to array slot i.
                    for (int i = 0; i < this.m_model.Grid.LC; i++)
                    {
                        EVRALIX.EFDC.Cell c = this.m_model.Grid.Cell(i + 1);
                        if (c != null)
                        {
                            if (c.IsActive == true)
                            {
                                for (int j = 0; j < this.m_model.KBH; j++)
                                {
                                    if (this.m_model.AtmModule.TBed != null)
                                    {
                                        this.m_model.AtmModule.TBed[j][i] = Math.Abs(this.m_model.AtmModule.TEMBO);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < this.m_model.Grid.LC; i++)
                    {
                        EVRALIX.EFDC.Cell c = this.m_model.Grid.Cell(i + 1);
                        if (c != null)
                        {
                            if (c.IsActive == true)
                            {
                                if (this.m_model.AtmModule.TBed != null && this.m_model.AtmModule.TBedThk != null)
                                {
                                    // only takes the top level... everything else is model default!
                                    this.m_model.AtmModule.TBed[0][i] = Math.Abs(this.m_model.AtmModule.TEMBO);
                                    this.m_model.AtmModule.TBedThk[i] = Math.Abs(this.m_model.AtmModule.TEMTHKO);
                                }
                            }
                        }
                    }
                }
            }

            // for reversion to default
            if (this.m_model.AtmModule.TEMTHKO == 0) this.m_model.AtmModule.TEMTHKO = 1;
            if (this.m_model.AtmModule.TEMBO == 0) this.m_model.AtmModule.TEMBO = 15;

            // verify that values are not 0
            for (int i = 0; i < this.m_model.Grid.LC; i++)
            {
                EVRALIX.EFDC.Cell c = this.m_model.Grid.Cell(i + 1);
                if (c != null)
                {
                    if (c.IsActive == true)
                    {
                        if (this.m_model.AtmModule.TBed != null && this.m_model.AtmModule.TBedThk != null)
                        {
                            if (this.m_model.AtmModule.TBed[0][i] <= 0.001)
                                this.m_model.AtmModule.TBed[0][i] = Math.Abs(this.m_model.AtmModule.TEMBO);

                            if (this.m_model.AtmModule.TBedThk[i] <= 0.001)
                                this.m_model.AtmModule.TBedThk[i] = Math.Abs(this.m_model.AtmModule.TEMTHKO);
                        }
                    }
                }
            }

            // update the Tab pages to reflect the new values and control behavior
            if (this.OnRefreshData != null)
                this.OnRefreshData(sender, null);
        }


        #region Ice

        private void btnIceTimeSeries_Click(object sender, EventArgs e)
        {
            this.IsDataSeriesChangedOrIceEnabled = true;
            // ISICE is set to the combo box value only while the series editor runs and is put
            // back afterwards, so opening the editor does not commit the ice option.
            int iceOption = m_model.ISICE;
            m_model.ISICE = cboIceOption.SelectedIndex;
            // The editor's out flag overwrites the true set just above, so the flag ends up
            // reporting whether the series changed.
            EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(m_parent, this.m_model, ref m_model.IceModule.ISER, DataSeriesType.Ice, 0, out IsDataSeriesChangedOrIceEnabled);
            this.txtIceSerieCount.Text = m_model.IceModule.ISER.Count.ToString();
            this.btnIceWeighting.Enabled = (this.cboIceOption.SelectedIndex == 1) && (m_model.IsIceOn && m_model.IceModule != null && m_model.IceModule.ISER.Count > 1);
            m_model.ISICE = iceOption; // this is in case it changes with the time series
        }

        private void EnableIceControls()
        {
            this.btnParams.Enabled = (this.cboIceOption.SelectedIndex != 0);
            this.btnIceTimeSeries.Enabled = (this.cboIceOption.SelectedIndex == 1);
            this.btnAssignIceThickness.Enabled = (this.cboIceOption.SelectedIndex == 3 || this.cboIceOption.SelectedIndex == 4);
            this.btnIceWeighting.Enabled = false;

            // Changing the ice option switches the model's ice state at once, before OK, and the
            // active quantities are refreshed to match.
            m_model.IsIceOn = (cboIceOption.SelectedIndex != 0);
            m_model.Parameters.ActivateQuantities();
            if (m_model.IsIceOn)
            {
                this.IsDataSeriesChangedOrIceEnabled = true;
            }

            if (m_model.IsIceOn)
            {
                this.btnIceWeighting.Enabled = (this.cboIceOption.SelectedIndex == 1 && m_model.IceModule != null && m_model.IceModule.ISER.Count > 1);

                // With ice on, options 1 and 2 both enable the time-series button, overriding the
                // option-1-only rule set above.
                if (this.cboIceOption.SelectedIndex == 1 || this.cboIceOption.SelectedIndex == 2)
                    this.btnIceTimeSeries.Enabled = true;
                else
                    this.btnIceTimeSeries.Enabled = false;
            }
        }

        private void btnIceWeighting_Click(object sender, EventArgs e)
        {
            // The weighting dialog is opened modally, so the model cannot change underneath it.
            frmMapWeighting frm = new frmMapWeighting(m_model, 3);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
        }
        #endregion



    }
}
