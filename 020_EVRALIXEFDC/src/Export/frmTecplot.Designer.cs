using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Export
{
    public partial class frmTecplot : Form
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpParameterOptions;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.GroupBox grpParameters;
        private System.Windows.Forms.ListBox lstParam;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbxTimeStart;
        private System.Windows.Forms.TextBox tbxTimeStop;
        private System.Windows.Forms.GroupBox grpTiming;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeAllItemsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.GroupBox grpParameterGroup;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxGroups;
        private System.Windows.Forms.Label lblParameter;
        private System.Windows.Forms.GroupBox grpSEDZLJ;
        private System.Windows.Forms.ComboBox cbxSEDZLJ;
        private System.Windows.Forms.GroupBox grpLayer;
        private System.Windows.Forms.TextBox txtFixedDepth;
        private System.Windows.Forms.ComboBox cbxLayerOpt;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.Label lblLayer;
        private System.Windows.Forms.GroupBox grpClass;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.ComboBox cbxToxOpt;
        private System.Windows.Forms.Label lblToxOpt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox grpIrrad;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtIrradianceDepth;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkTotalClasses;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox grbSeries;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbxSeries;
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.TextBox tbxStopDate;
        private System.Windows.Forms.Label lblSeriesParams;
        private System.Windows.Forms.ComboBox cbxSeriesParams;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupDiagenesis;
        private System.Windows.Forms.ComboBox cbxSedSD;
        private System.Windows.Forms.Label lblSedSD;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.GroupBox grpBioOptions;
        private System.Windows.Forms.ComboBox cbxAlgClass;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox grpIceOption;
        private System.Windows.Forms.CheckBox chkIncludeIce;
        private System.Windows.Forms.ComboBox cbxParameters;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.RadioButton rdAsciiFormat;
        private System.Windows.Forms.RadioButton rdBinaryFormat;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.TextBox txtInterval;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cbxPlotType;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox grpPolys;
        private System.Windows.Forms.ListBox lstLine;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button btnDelLine;
        private System.Windows.Forms.Button btnAddLine;
        private System.Windows.Forms.GroupBox grpCellOpt;
        private System.Windows.Forms.RadioButton rdbRegions;
        private System.Windows.Forms.RadioButton rdbMesh;
        private System.Windows.Forms.GroupBox grpExportFile;
        private System.Windows.Forms.ComboBox cbxZ;
        private System.Windows.Forms.Label lblZ;

        #region Variables

        protected Form m_parent;
        protected Model m_model;
        protected EFDCLayerManager m_layers = new EFDCLayerManager(null);
        private EVRALIX.EFDC.Parameter.Parameter m_par;
        protected BindingSource m_celldatasource = new BindingSource();
        // Data members
        public double TimeStart;
        public double TimeEnd;
        public bool isVPPlot = false;
        private EFDC_Layer m_layer;

        private int border = 24;    // 12 * 2
        private int gap = 6;
        private int titleHeight = 45;
        protected List<EVRALIX.Common.ViewLayers.OverlayLayer> m_polygons = new List<EVRALIX.Common.ViewLayers.OverlayLayer>();
        private bool bloading = false;
        public bool isLoadLayout = false;

        #endregion

        #region Properties

        public Model Model
        {
            get
            {
                return m_model;
            }
        }

        #endregion

        #region Constructors

        public frmTecplot(Model model)
        {
            InitializeComponent();

            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);


            SetToolTips();

            m_model = model ?? throw new ArgumentNullException(nameof(model));

            grpTiming.Visible = !isVPPlot;
            btnUpdate.Visible = false;
            txtFileName.Text = m_model.AnalysisPath ?? string.Empty;

            BindGroups();
            BindZ();

            if (m_model?.Results?.Times != null && m_model.Results.Times.Length > 0)
            {
                TimeStart = m_model.Results.Times[0];
                TimeEnd = m_model.Results.Times[m_model.Results.Times.Length - 1];
            }
            else
            {
                TimeStart = m_model?.Timing?.TBEGIN ?? 0;
                TimeEnd = m_model?.Timing?.TEND ?? 0;
            }
            tbxTimeStart.Text = TimeStart.ToString("F4");
            tbxTimeStop.Text = TimeEnd.ToString("F4");

            cbxPlotType.SelectedIndex = 0;

            if (m_model?.Timing != null)
            {
                tbxStartDate.Text = m_model.Timing.DateBase.AddDays(this.TimeStart).ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
                tbxStopDate.Text = m_model.Timing.DateBase.AddDays(this.TimeEnd).ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
            }

            grpParameterOptions.Width = (grpParameterGroup.Width + (2 * gap));
           
            int MinWidth = Math.Max(grpParameterOptions.Left + grpParameterOptions.Width, grpExportFile.Width);
            Width = MinWidth + border;
        }
        public frmTecplot(Model model, EFDC_Layer layer, string filename)
            : this(model)
        {
            txtFileName.Text = filename;

            if (IsValidLayer(m_layers, layer))
            {
                m_layers.AddLayer(layer, true, true);
            }
            lstParam.DataSource = new BindingSource(m_layers.Layers, null);
        }

        public frmTecplot(Form parent, Model model)
            : this(model)
        {
            this.m_parent = parent;
        }

        #endregion

        #region Helper Methods

        private void SetToolTips()
        {
            toolTip1.SetToolTip(btnUp, "Move selected parameter to up");
            toolTip1.SetToolTip(btnDown, "Move selected parameter to down");
            toolTip1.SetToolTip(btnDelete, "Delete the Current selected parameter");
            toolTip1.SetToolTip(btnUpdate, "Update all the current settings to the current selected parameter");
            toolTip1.SetToolTip(btnAdd, "Add parameter to plot");
        }

        public void BindLayerOption(Group group)
        {
            cbxLayerOpt.DisplayMember = "Value";
            cbxLayerOpt.ValueMember = "Key";

            switch (group)
            {
                case Group.WaterColumn:
                case Group.WaterQuality:
                case Group.Thermal:
                case Group.Hydrodynamics:
                case Group.LPT:
                case Group.EFDCArrays:
                    {
                        Dictionary<WCOption, string> layerOption = new Dictionary<WCOption, string>
                        {
                            { WCOption.DepthAveraged, EVRALIX.Common.Utilities.GetDescription(WCOption.DepthAveraged) },
                            { WCOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(WCOption.SpecificLayer) },
                            { WCOption.FixedDepth, EVRALIX.Common.Utilities.GetDescription(WCOption.FixedDepth) },
                            { WCOption.FixedElevation, EVRALIX.Common.Utilities.GetDescription(WCOption.FixedElevation) },
                            { WCOption.BotLay, EVRALIX.Common.Utilities.GetDescription(WCOption.BotLay) }
                        };
                        cbxLayerOpt.DataSource = new BindingSource(layerOption, (string?)null);
                    }
                    break;
                case Group.SedimentBed:
                    {
                        Dictionary<BedOption, string> BedlayerOption = new Dictionary<BedOption, string>
                        {
                            { BedOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(BedOption.SpecificLayer) },
                            { BedOption.AllLays, EVRALIX.Common.Utilities.GetDescription(BedOption.AllLays) },
                            { BedOption.TopLay, EVRALIX.Common.Utilities.GetDescription(BedOption.TopLay) },
                        };
                        cbxLayerOpt.DataSource = new BindingSource(BedlayerOption, (string?)null);
                    }
                    break;
                case Group.Velocities:
                    {
                        Dictionary<WCOption, string> layerOption = new Dictionary<WCOption, string>
                        {
                            { WCOption.DepthAveraged, EVRALIX.Common.Utilities.GetDescription(WCOption.DepthAveraged) },
                            { WCOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(WCOption.SpecificLayer) },
                        };
                        cbxLayerOpt.DataSource = new BindingSource(layerOption, (string?)null);
                        break;
                    }
            }
        }

        private void BindGroups()
        {
            if (m_model == null) return;

            var is3DGroup = cbxPlotType.SelectedIndex == 0;
            cbxZ.Visible = !is3DGroup;
            lblZ.Visible = !is3DGroup;

            GetFileName();

            Dictionary<Group, string> plotgroups = is3DGroup ? m_model.Parameters.Get3DTecplotGroups() : m_model.Parameters.Get2DTecplotGroups();
            if (plotgroups is null || plotgroups.Count == 0)
            {
                cbxGroups.DataSource = null;
            }
            else
            {

                cbxGroups.DataSource = new BindingSource(plotgroups, (string?)null);
                cbxGroups.DisplayMember = "Value";
                cbxGroups.ValueMember = "Key";
                cbxGroups.SelectedValue = plotgroups.Keys.FirstOrDefault();
                cbxGroups_SelectedIndexChanged(null, null);
            }
        }

        private void BindZ()
        {
            var is2D = new List<EVRALIX.EFDC.Parameter.Parameter>()
            {
                m_model.GetParameter( Parameters.WaterDepth),
                m_model.GetParameter( Parameters.WaterElevation),
                m_model.GetParameter( Parameters.Bottom_Elevation),
            };

            cbxZ.DataSource = is2D;
        }

        private void BindSedimentClass()
        {
            if (m_model is null)
                return;

            if (m_model.NSXD > 0 && m_model.SedimentModule != null)
            {
                List<EVRALIX.Data.InputDataModels.Sediment.SedimentBase> flc = new();
                var classes = m_model.SedimentModule.Classes ?? new List<EVRALIX.Data.InputDataModels.Sediment.SedimentBase>();

                if (m_model.SedimentModule.IsSedZLJ || m_model.isAQModel)
                {
                    flc.AddRange(classes.ToList());
                }
                else
                {
                    for (var i = 0; i < classes.Count; i++)
                    {
                        if (m_model.SedimentModule.SedOrg.Cohesives.Enabled && !(classes[i] is EVRALIX.Data.InputDataModels.Sediment.NonCohesiveClass))
                        {
                            flc.Add(classes[i]);
                        }
                        else if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled && classes[i] is EVRALIX.Data.InputDataModels.Sediment.NonCohesiveClass)
                        {
                            flc.Add(classes[i]);
                        }
                    }
                }

                cbxClass.DataSource = flc;
            }
        }

        private void BindViewOption(Parameters parId)
        {
            cbxAlgClass.Enabled = true;
            if (m_model == null) return;
            switch (parId)
            {
                case Parameters.Temperature:
                case Parameters.Salinity:
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    break;

                case Parameters.Toxics:
                    var toxOption = new Dictionary<WCOption, string>
                    {
                        { WCOption.DepthAveraged, EVRALIX.Common.Utilities.GetDescription(WCOption.DepthAveraged) },
                        { WCOption.BotLay, EVRALIX.Common.Utilities.GetDescription(WCOption.BotLay) },
                        { WCOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(WCOption.SpecificLayer) },
                    };

                    cbxLayerOpt.DataSource = new BindingSource(toxOption, (string?)null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    _ = cbxToxOpt.SelectedIndex = 0;
                    if (m_model.NTOX > 0 && m_model.ChemFate != null)
                    {
                        cbxClass.DataSource = m_model.ChemFate.Classes;
                    }
                    break;

                case Parameters.Bed_Toxics:
                    var bedToxOption = new Dictionary<BedOption, string>
                    {
                        { BedOption.AllLays, EVRALIX.Common.Utilities.GetDescription(BedOption.AllLays) },
                        { BedOption.TopLay, EVRALIX.Common.Utilities.GetDescription(BedOption.TopLay) },
                        { BedOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.FractionThickness, EVRALIX.Common.Utilities.GetDescription(BedOption.FractionThickness) },
                        { BedOption.FixedDepth, EVRALIX.Common.Utilities.GetDescription(BedOption.FixedDepth) },
                    };

                    cbxLayerOpt.DataSource = new BindingSource(bedToxOption, (string?)null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    nudLayer.Maximum = (decimal)m_model.KB;
                    _ = cbxToxOpt.SelectedIndex = 0;
                    if (m_model.NTOX > 0 && m_model.ChemFate != null)
                    {
                        cbxClass.DataSource = m_model.ChemFate.Classes;
                    }
                    break;

                case Parameters.Bed_Porosity:
                case Parameters.Bed_D50:
                    _ = cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = (decimal)m_model.KB;
                    BindSedimentClass();

                    var avgOption = new Dictionary<BedOption, string>
                    {
                        { BedOption.AvgLays, EVRALIX.Common.Utilities.GetDescription(BedOption.AvgLays) },
                        { BedOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.TopLay, EVRALIX.Common.Utilities.GetDescription(BedOption.TopLay) },
                    };

                    cbxLayerOpt.DataSource = new BindingSource(avgOption, (string?)null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    break;

                case Parameters.Bed_Change:
                case Parameters.Bed_WetDensity:
                case Parameters.Bed_Frac:
                case Parameters.Bed_FracSed:
                case Parameters.Bed_FracSnd:
                case Parameters.Bed_Thick:
                    _ = cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = (decimal)m_model.KB;
                    BindSedimentClass();

                    var bedOption = new Dictionary<BedOption, string>
                    {
                        { BedOption.AllLays, EVRALIX.Common.Utilities.GetDescription(BedOption.AllLays) },
                        { BedOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.TopLay, EVRALIX.Common.Utilities.GetDescription(BedOption.TopLay) },
                    };
                    if (parId == Parameters.Bed_Frac)
                        bedOption.Add(BedOption.FractionThickness, EVRALIX.Common.Utilities.GetDescription(BedOption.FractionThickness));

                    cbxLayerOpt.DataSource = new BindingSource(bedOption, (string?)null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";

                    break;

                case Parameters.Bed_Mass:
                case Parameters.Bed_MassSed:
                case Parameters.Bed_MassSnd:
                    _ = cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = (decimal)m_model.KB;
                    BindSedimentClass();

                    var layOption = new Dictionary<BedOption, string>
                    {
                        { BedOption.AllLays, EVRALIX.Common.Utilities.GetDescription(BedOption.AllLays) },
                        { BedOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(BedOption.SpecificLayer) },
                         { BedOption.TopLay, EVRALIX.Common.Utilities.GetDescription(BedOption.TopLay) },
                        { BedOption.MassThickness, EVRALIX.Common.Utilities.GetDescription(BedOption.MassThickness) }
                    };

                    cbxLayerOpt.DataSource = new BindingSource(layOption, (string?)null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    break;

                case Parameters.Dye:
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    if (m_model.NDYE > 0 && m_model.TracerModule != null)
                    {
                        cbxClass.DataSource = m_model.TracerModule.Classes;
                    }
                    break;

                case Parameters.TSS:
                    if (m_model.NSXD > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes;
                    }
                    break;

                case Parameters.SED:
                    if (m_model.NSED2 <= m_model.NSED)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList();
                    }
                    else
                    {
                        cbxClass.DataSource = m_model.SedimentModule.CohesiveClassesWithFastSettling;
                    }
                    break;

                case Parameters.SND:
                    if (m_model.NSND > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList();
                    }
                    break;

                case Parameters.Advt:
                case Parameters.Advc:
                case Parameters.Advv:
                case Parameters.Advu:
                case Parameters.Advw:
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    break;

                case Parameters.WaterQuality:
                case Parameters.WQ_CHC:
                case Parameters.WQ_CHD:
                case Parameters.WQ_CHG:
                case Parameters.WQ_ROC:
                case Parameters.WQ_LOC:
                case Parameters.WQ_DOC:
                case Parameters.WQ_ROP:
                case Parameters.WQ_LOP:
                case Parameters.WQ_DOP:
                case Parameters.WQ_P4D:
                case Parameters.WQ_RON:
                case Parameters.WQ_LON:
                case Parameters.WQ_DON:
                case Parameters.WQ_NHX:
                case Parameters.WQ_NOX:
                case Parameters.WQ_SUU:
                case Parameters.WQ_SAA:
                case Parameters.WQ_COD:
                case Parameters.WQ_DOX:
                case Parameters.WQ_TAM:
                case Parameters.WQ_FCB:
                case Parameters.WQ_CO2:
                case Parameters.WQ_TOC:
                case Parameters.WQ_TN:
                case Parameters.WQ_TP:
                case Parameters.WQ_Chla:
                case Parameters.WQ_TORN:
                case Parameters.WQ_TION:
                case Parameters.WQ_TORP:
                case Parameters.WQ_LimPC:
                case Parameters.WQ_LimPD:
                case Parameters.WQ_LimPG:
                case Parameters.WQ_LimNC:
                case Parameters.WQ_LimND:
                case Parameters.WQ_LimNG:
                case Parameters.WQ_LimNPC:
                case Parameters.WQ_LimNPD:
                case Parameters.WQ_LimNPG:
                case Parameters.WQ_LimLC:
                case Parameters.WQ_LimLD:
                case Parameters.WQ_LimLG:
                case Parameters.WQ_LimTC:
                case Parameters.WQ_LimTD:
                case Parameters.WQ_LimTG:
                case Parameters.WQ_LimAC:
                case Parameters.WQ_LimAD:
                case Parameters.WQ_LimAG:
                case Parameters.WQ_TSI:
                case Parameters.WQ_POC:
                case Parameters.WQ_POP:
                case Parameters.WQ_PON:
                case Parameters.WQ_TSS_io:
                case Parameters.WQ_TKN:
                case Parameters.WQ_TDP:
                case Parameters.WQ_RHO:
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    break;
                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    grpBioOptions.Visible = true;
                    grpClass.Visible = false;
                    Bind_AlgClass();
                    break;
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio:
                    grpBioOptions.Visible = true;
                    grpClass.Visible = false;
                    Bind_AlgClass();
                    break;
                case Parameters.WQ_Bio_Height:
                case Parameters.WQ_Bio_Layers:
                    grpClass.Visible = false;
                    Bind_AlgClass(mobility_flag: 0);
                    break;

                case Parameters.WQ_Zoo:
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    if (m_model.NZOOP > 0 && m_model.WQModule.SubModules.Zoop != null)
                    {
                        cbxClass.DataSource = m_model.WQModule.SubModules.Zoop.Classes;
                    }
                    break;
                case Parameters.WQ_MAC:
                case Parameters.WQ_MAC_density:
                case Parameters.WQ_MAC_chla:
                case Parameters.WQ_MAC_biomass:
                case Parameters.WQ_LimP_Alg:
                case Parameters.WQ_LimN_Alg:
                case Parameters.WQ_LimNP_Alg:
                case Parameters.WQ_LimL_Alg:
                case Parameters.WQ_LimT_Alg:
                case Parameters.WQ_LimA_Alg:
                case Parameters.WQ_Zone:
                    break;
            }
        }

        private void Bind_AlgClass(int mobility_flag = -1)
        {
            if (m_model?.WQModule?.SubModules?.Phyto is null || m_model.NALGAE <= 0)
                return;

            cbxAlgClass.DataSource = null;
            var classes = GetPhytoClasses(mobility_flag);

            if (classes is null || classes.Count == 0)
                return;

            cbxAlgClass.DataSource = new BindingSource(classes, (string?)null);
            cbxAlgClass.DisplayMember = "Value";
            cbxAlgClass.ValueMember = "Key";
            cbxAlgClass.SelectedIndex = 0;
        }
        private Dictionary<int, string>? GetPhytoClasses(int mobility_flag = -1)
        {
            var algList = new Dictionary<int, string>();

            var pc = m_model?.WQModule?.SubModules?.Phyto?.Classes;
            if (pc is null)
                return algList;

            var idx = 0;
            foreach (var item in pc)
            {
                if (mobility_flag >= 0 && item.mobility_flag == mobility_flag)
                {
                    algList.Add(idx, item.Name);
                }
                else if (mobility_flag == -1)
                {
                    algList.Add(idx, item.Name);
                }
                idx++;
            }
            return algList;
        }
        private void ResizeControlGrpClass(bool showTox)
        {
            grpClass.Height = (showTox ? grpClass.Height : grpClass.Height - cbxToxOpt.Height - gap);
            lblToxOpt.Visible = showTox;
            cbxToxOpt.Visible = showTox;

        }



        #endregion

        private static void NumericCheck(object sender,
                                        KeyPressEventArgs e)
        {
            if (sender as DataGridViewTextBoxEditingControl is DataGridViewTextBoxEditingControl numberBox)
            {
                if (e.KeyChar == '.' || e.KeyChar == ',')
                {
                    e.KeyChar = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                    e.Handled = numberBox.Text.Contains(e.KeyChar);
                }
                else
                    e.Handled = !char.IsControl(e.KeyChar)
                                && !char.IsDigit(e.KeyChar);
            }
            else
                e.Handled = false;
        }
    }
}
