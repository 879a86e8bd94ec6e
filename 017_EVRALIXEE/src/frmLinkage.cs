/*
 * Edits an EFDC model's output-linkage settings in a modal dialog. It covers the Explorer linkage
 * files, the water-quality model linkage, NetCDF output, the EE array output and the runtime
 * "show" cell and parameter. SetControls copies values from the model into the controls, and
 * btnOK_Click writes them back, so m_model must be set through SetControls before any handler that
 * reads it runs. The NetCDF and array-output trees are filled by helper tree-view classes, and on
 * OK they are walked by tag to set the model's output flags. The display parameter is stored as
 * one ParameterId: plain indices 0–2, or a hundreds code for the module plus a one-based class
 * number. SetControls, btnOK_Click and ShowLogType each encode or decode that value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common.Extensions;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using System.Runtime.InteropServices;
using static System.Reflection.Metadata.BlobBuilder;

namespace EVRALIX.EE
{
  /// <summary>
  /// Both buttons carry DialogResult values, so either one closes the dialog; only the OK path
  /// copies control values into the model.
  /// </summary>
  public class frmLinkage : frmBase
  {
    /// <summary>
    /// Null until SetControls receives a model; every handler that reads it assumes that call has
    /// happened.
    /// </summary>
    private EVRALIX.EFDC.Model m_model;
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    private struct TVITEM
    {
      public int mask;
      public IntPtr hItem;
      public int state;
      public int stateMask;
      [MarshalAs(UnmanagedType.LPTStr)]
      public string pszText;
      public int cchTextMax;
      public int iImage;
      public int iSelectedImage;
      public int cChildren;
      public IntPtr lParam;
    }

    private const int TVM_SETITEM = 0x110F; // Message for setting item properties
    private const int TVIF_STATE = 0x8;   // Flag for state change
    private const int TVIS_STATEIMAGEMASK = 0xF000; // Mask for checkbox state
    private int tempISINWV = 0;
    private int tempINVAR = 0;
    private int tempHYD = 0;
    private int tempTURB = 0;
    private int tempHEAT = 0;
    private int tempWQ = 0;
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TVITEM lParam);

    private System.ComponentModel.IContainer components;
    private GroupBox groupBox1;
    private CheckBox chkLinktoEE;
    private Label label1;
    private TextBox txtFreq;
    private GroupBox groupBox2;
    private Label label2;
    private TextBox txtRPEM_Interval;
    private CheckBox chkRPEM;
    private GroupBox groupBox3;
    private CheckBox chkResetOutput;
    private CheckBox chkWC;
    private CheckBox chkVel;
    private CheckBox chkWS;
    private GroupBox groupBox4;
    private Label label3;
    private TextBox txtBedLay_Interval;
    private CheckBox chkBedLay;
    private GroupBox groupBox5;
    private Label label5;
    private TextBox txtSedDiag_Interval;
    private CheckBox chkSedDiag;
    private TabControl tabLinkage;
    private TabPage tabPage1;
    private GroupBox groupBox12;
    private Label label11;
    private Label label12;
    private TextBox txtCell_Date;
    private CheckBox chkCells;
    private TextBox txtDomain_Date;
    private CheckBox chkDomain;
    private TabPage tabPage3;
    private GroupBox groupBox7;
    private RadioButton rdbRCA;
    private RadioButton rdbcequalicm;
    private RadioButton rdbWASP;
    private RadioButton rdbNone;
    private Label label7;
    private TextBox txtWASPTime;
    private TabPage tabPage4;
    private Button btnOK;
    private Button btnCancel;
    private Button btnCells_Setdate;
    private Button btnDm_Setdate;
    private ToolTip toolTip1;
    private TabPage tabPage5;
    private TextBox txtShowI;
    private Label label6;
    private TextBox txtShowJ;
    private Label label9;
    private Label label10;
    private TextBox txtShowL;
    private GroupBox grpCDFTimes;
    private Label label15;
    private TextBox txtNcEnd;
    private Label label14;
    private TextBox txtNcStart;
    private GroupBox grpCDFFileOpt;
    private RadioButton rdCDFMultiple;
    private RadioButton rdCDFSingle;
    private GroupBox grpCDFParameters;
    private CheckBox chkCDFVelocityRotation;
    private Label label13;
    private TextBox txtCDFCompression;
    private CheckBox chkCDFOut;
    private Label label16;
    private ComboBox cbxParam;
    private ComboBox cbxClass;
    private Label lblClass;
    private TextBox txtInterval;
    private Label label8;
    private Label label17;
    private TextBox txtLogType;
    private TreeView trvNcOut;
    private Label label18;
    private TextBox txtNcFreq;
    private CheckBox chkEEArrays;
    private TabPage tabPage6;
    private CheckBox chkWriteEEArray;
    private GroupBox groupBox10;
    private CustomTreeView trvArrayOut;

    /// <summary>
    /// Builds the controls only and leaves m_model null, so the caller must call SetControls before
    /// showing the form.
    /// </summary>
    public frmLinkage()
    {
      InitializeComponent();
      EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
    }

    /// <summary>
    /// Chains to the parameterless constructor first so that every control exists before
    /// SetControls fills it.
    /// </summary>
    public frmLinkage(EVRALIX.EFDC.Model model)
           : this()
    {
      SetControls(model);
    }

    /// <summary>
    /// Returns with nothing changed when model is null. BindDisplayParams runs first so that
    /// cbxParam already holds its items when its Text is assigned near the end.
    /// </summary>
    public void SetControls(EVRALIX.EFDC.Model model)
    {
      if (model == null)
      { return; }
      m_model = model;
      BindDisplayParams();
      txtShowI.Text = m_model.JsonInputData.RunControl.RuntimeStatus.Ishow.ToString();
      txtShowJ.Text = m_model.JsonInputData.RunControl.RuntimeStatus.Jshow.ToString();



      chkWriteEEArray.Checked = m_model.JsonInputData.Linkages.Explorer.Arrays.Enable;
      trvArrayOut.Enabled = chkWriteEEArray.Checked;


      // Reparses the text just written, using the model values as fallbacks. If Grid.Cell finds no
      // cell, txtShowL keeps its previous text.
      int i = Parse.ParseInt(txtShowI.Text, m_model.JsonInputData.RunControl.RuntimeStatus.Ishow);
      int j = Parse.ParseInt(txtShowJ.Text, m_model.JsonInputData.RunControl.RuntimeStatus.Jshow);
      EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(i, j);
      if (cell != null)
      {
        // L is shown one-based: a cell with ID 0 appears as 1, and txtShowL_Leave subtracts the 1
        // again.
        txtShowL.Text = (cell.ID + 1).ToString();
      }

      // A box is ticked only when its output switch is positive and its format code is exactly 3,
      // the code btnOK_Click writes when linking is on.
      chkWS.Checked = m_model.Linkage.ISPPH > 0 && m_model.Linkage.IPPHXY == 3;
      chkVel.Checked = m_model.Dummy.ISVPH > 0 && m_model.Dummy.IVPHXY == 3;

      txtFreq.Text = m_model.JsonInputData.Linkages.Explorer.Interval.ToString();

      EVRALIX.Data.InputDataModels.Linkages.ScalarContours resContours = m_model.JsonInputData.Linkages.ResidualTransport.ScalarContours;

      // The water-column box depends on slot 3 of ISSPH and on the shellfish-larvae contour format
      // both matching what btnOK_Click writes.
      if (m_model.Dummy.ISSPH[3] > 0 && resContours.ShellfishLarvae.Format == 3)
      {
        chkWC.Checked = true;
      }
      else
      {
        chkWC.Checked = false;
      }

      txtBedLay_Interval.Text = m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency.ToString();
      // Bed-layer output counts as on only when slot 3 is active and the frequency is positive;
      // btnOK_Click stores 0 to mean off. The interval box is enabled to match.
      if (m_model.Dummy.ISSPH[3] > 0 && m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency > 0)
      {
        chkBedLay.Checked = true;
        txtBedLay_Interval.Enabled = true;
      }
      else { chkBedLay.Checked = false; txtBedLay_Interval.Enabled = false; }

      // Derives the master checkbox from the four file options. When this changes its value,
      // chkLinktoEE_CheckedChanged fires and also ticks chkWS and chkWC.
      if (chkWC.Checked || chkWS.Checked || chkVel.Checked || chkBedLay.Checked)
      {
        chkLinktoEE.Checked = true;
      }
      else
      {
        chkLinktoEE.Checked = false;
      }

      // The bed-layer option is disabled only when the sediment module is inactive and KB is below
      // 1.
      if (!m_model.SedimentModule.ControlData.IsActive && m_model.KB < 1)
      {
        chkBedLay.Enabled = false;
      }

      // With no WQ module, the diagenesis and RPEM controls keep their designer state.
      if (m_model.WQModule != null)
      {
        // The sign of ISSDBIN carries the on/off state: negative means enabled. The text box
        // always shows the magnitude, so -5 appears as 5 with the box ticked.
        txtSedDiag_Interval.Text = Math.Abs(m_model.WQModule.SubModules.SD.ISSDBIN).ToString();
        txtRPEM_Interval.Text = m_model.WQModule.SubModules.RPEM.NRPEMEE.ToString();
        if (m_model.WQModule.IWQBEN == 0 || !m_model.IsWaterQualityOn)
        {
          chkSedDiag.Enabled = false; txtSedDiag_Interval.Enabled = false;
        }
        else
        {
          chkSedDiag.Enabled = true;
          if (m_model.WQModule.SubModules.SD.ISSDBIN < 0) chkSedDiag.Checked = true;
          else { chkSedDiag.Checked = false; }
        }
        // RPEM output is offered only when NRPEMEE is at least 1 and water quality is on;
        // otherwise the box is cleared and disabled.
        if (m_model.WQModule.SubModules.RPEM.NRPEMEE < 1 || !m_model.IsWaterQualityOn)
        {
          chkRPEM.Enabled = false; chkRPEM.Checked = false;
          txtRPEM_Interval.Enabled = false;
        }
        else { chkRPEM.Enabled = true; chkRPEM.Checked = true; txtRPEM_Interval.Enabled = true; }
      }

      chkDomain.Checked = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Enable;
      chkCells.Checked = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Enable;
      if (chkDomain.Checked)
      {
        btnDm_Setdate.Enabled = true;
        txtDomain_Date.Text = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods.Count.ToString();
      }
      else { btnDm_Setdate.Enabled = false; }
      if (chkCells.Checked)
      {
        btnCells_Setdate.Enabled = true;
        txtCell_Date.Text = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Count.ToString();
      }
      else { btnCells_Setdate.Enabled = false; }

      // Maps Wasp.Option to a radio button: 99 selects CE-QUAL-ICM, 10 selects RCA, 4 through 9 or
      // 17 select WASP, and any other value selects None.
      if (m_model.JsonInputData.Linkages.Wasp.Option == 99) rdbcequalicm.Checked = true;
      else if (m_model.JsonInputData.Linkages.Wasp.Option == 10) rdbRCA.Checked = true;
      else if ((m_model.JsonInputData.Linkages.Wasp.Option > 3 && m_model.JsonInputData.Linkages.Wasp.Option < 10) || m_model.JsonInputData.Linkages.Wasp.Option == 17) rdbWASP.Checked = true;
      else rdbNone.Checked = true;
      // The averaging box is shown only when some linkage target is chosen.
      txtWASPTime.Visible = !(rdbNone.Checked);
      // The stored interval is 60 times the minutes shown, so 3600 displays as 60. btnOK_Click
      // multiplies by 60 on the way back, and "g6" keeps at most six significant digits.
      txtWASPTime.Text = (m_model.JsonInputData.Linkages.ResidualTransport.Interval / 60).ToString("g6");

      // Built for its effect on trvArrayOut; the local aotv is not referenced again in this form.
      EVRALIX.EFDC.ArrayOutTreeView aotv = new EVRALIX.EFDC.ArrayOutTreeView(trvArrayOut, m_model);

      // tabPage4
      EVRALIX.Data.InputDataModels.Linkages.NetcdfOut cdfOut = m_model.JsonInputData.Linkages.NetcdfOut;
      // NetCDF controls are loaded only when the model has a NetCDFBase; otherwise they keep their
      // designer defaults.
      if (m_model.NetCDFBase != null)
      {
        chkCDFOut.Checked = cdfOut.Enable;
        // Called directly because assigning a Checked value equal to the current one raises no
        // event, and the dependent groups must still match the box.
        chkCDFOut_CheckedChanged(null, null);
        txtCDFCompression.Text = cdfOut.Deflev.ToString();
        txtNcFreq.Text = cdfOut.Interval.ToString();
        EVRALIX.EFDC.NetCDFTreeView ncTV = new EVRALIX.EFDC.NetCDFTreeView(trvNcOut, m_model);
        // Type 1 selects a single file; any other value selects multiple daily files.
        if (cdfOut.Type == 1)
        { rdCDFSingle.Checked = true; }
        else { rdCDFMultiple.Checked = true; }
        txtNcStart.Text = cdfOut.Begin.ToString();
        txtNcEnd.Text = cdfOut.End.ToString();
      }

      // Runs even when NetCDFBase is null, in which case it checks the designer defaults in the
      // start and end boxes; no message is shown during load.
      CheckTimes(false);
      // Ticked only when Rota is exactly 1.0.
      chkCDFVelocityRotation.Checked = cdfOut.Rota == 1.0;

      // tabPage5
      int ind = 0;

      // Decodes ParameterId into a cbxParam name index. Values above 100 use the hundreds digit,
      // and digits above 4 are shifted down by one because no code starts at 400. For example, 301
      // gives 3 (Tracer), 501 gives 4 and 801 gives 7. Values of 100 or less are used as they are,
      // so 100 itself gives an empty name.
      if (m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId > 100)
        ind = m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId / 100 > 4 ? m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId / 100 - 1 : m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId / 100;
      else
        ind = m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId;

      cbxParam.Text = GetDisplayParamValue(ind);
      // Must follow the Text assignment, because BindCbxClass chooses the class list from
      // cbxParam.Text.
      BindCbxClass();

      txtInterval.Text = m_model.JsonInputData.RunControl.RuntimeStatus.EchoFreq.ToString();
      chkEEArrays.Checked = m_model.JsonInputData.Linkages.Explorer.Arrays.Enable;
    }

    /// <summary>
    /// A failed parse leaves 0. The window is reset only when both ends lie before the run start or
    /// both lie after the run end, because &amp;&amp; binds tighter than ||. With a run of 0–10, a
    /// window of 12–15 is reset to 0–10, while -5–20 or 5–15 is kept.
    /// </summary>
    private void CheckTimes(bool showMsg)
    {
      double nc_start = 0;
      double nc_end = 0;
      double.TryParse(txtNcStart.Text, out nc_start);
      double.TryParse(txtNcEnd.Text, out nc_end);
      if ((nc_start < m_model.JsonInputData.RunControl.Timing.StartTime) && (nc_end < m_model.JsonInputData.RunControl.Timing.StartTime) ||
          (nc_start > m_model.JsonInputData.RunControl.Timing.EndTime) && (nc_end > m_model.JsonInputData.RunControl.Timing.EndTime))
      {
        if (showMsg)
        {
          EVRALIX.Common.SystemHelpers.DialogService.Show(
          String.Format("The NetCDF time ({0} to {1}) here is outside the model time range ({2} - {3}).\nThe NetCDF time will be reset.",
                                                                   nc_start, nc_end, m_model.JsonInputData.RunControl.Timing.StartTime, m_model.JsonInputData.RunControl.Timing.EndTime),
                      "EEMS",
                      MessageBoxButtons.OK,
                      MessageBoxIcon.Information);
        }

        txtNcStart.Text = m_model.JsonInputData.RunControl.Timing.StartTime.ToString();
        txtNcEnd.Text = m_model.JsonInputData.RunControl.Timing.EndTime.ToString();
      }
    }

    /// <summary>
    /// Copies control values into the model. The order matters: the reset and link branches set
    /// checkboxes and flags that the later steps read.
    /// </summary>
    private void btnOK_Click(object sender, System.EventArgs e)
    {
      // ParseTo is called with 0 as its default.
      m_model.JsonInputData.RunControl.RuntimeStatus.Ishow = ((string)(txtShowI.Text)).ParseTo(0);
      m_model.JsonInputData.RunControl.RuntimeStatus.Jshow = ((string)(txtShowJ.Text)).ParseTo(0);

      m_model.JsonInputData.Linkages.Explorer.Enable = chkLinktoEE.Checked;

      m_model.settingFormInfo.VelVech = chkVel.Checked;

      // Reset clears the other output switches, including many water-quality ones when WQ is on.
      // It then ticks the four file options (bed layers only when KB > 1) so the steps below
      // enable them; if linking is off, they are cleared again further down.
      if (chkResetOutput.Checked)
      {
        m_model.Linkage.ISPPH = 0;
        m_model.Linkage.IPPHXY = 0;
        if (m_model.IsWaterQualityOn)
        {
          m_model.WQModule.IWQTS = 0;
          m_model.WQModule.TWQTSE = 0.0;
          m_model.WQModule.TWQTSB = 0.0;
          m_model.WQModule.SubModules.SD.TSMTSB = 0;
          m_model.WQModule.SubModules.SD.TSMTSE = 0;
          m_model.WQModule.isWQAVG = 0; m_model.WQModule.isWQMIN = 0; m_model.WQModule.isWQMAX = 0;
          m_model.WQModule.SubModules.SD.ISMTS = 0; m_model.WQModule.NSMTS = 0; m_model.WQModule.isCOMP = 0;
          m_model.WQModule.SubModules.RPEM.ISRPEMSPAC = 0; m_model.WQModule.SubModules.RPEM.ISRPEMSPFR = 1;
          m_model.WQModule.SubModules.RPEM.ISRPEMTIME = 0; m_model.WQModule.SubModules.RPEM.ISRPEMTIFR = 1;
          m_model.WQModule.SubModules.RPEM.ISRPEMTILC = 0;
        }
        chkWC.Checked = true; chkWS.Checked = true; chkVel.Checked = true; if (m_model.KB > 1) chkBedLay.Checked = true;
      }

      if (chkLinktoEE.Checked)
      {
        // Replaces the interval with RefTimePeriod / 1440, so 86400 gives 60. A positive value
        // parsed from txtFreq below then overrides it.
        m_model.JsonInputData.Linkages.Explorer.Interval = m_model.JsonInputData.RunControl.Timing.RefTimePeriod / (60.0 * 24.0);
        m_model.Linkage.ISPPH = 1; m_model.Linkage.IPPHXY = 3; m_model.Dummy.NPVPH = 1;
        m_model.Dummy.ISVPH = 1; m_model.Dummy.IVPHXY = 3;
        EVRALIX.Data.InputDataModels.Linkages.ScalarContours resContours = m_model.JsonInputData.Linkages.ResidualTransport.ScalarContours;
        // Assumes ISSPH, NPSPH and the contour list have at least seven slots. All seven are
        // cleared and set to format 3, and then only slot 3 is switched back on.
        for (int i = 0; i < 7; ++i)
        {
          m_model.Dummy.ISSPH[i] = 0;
          m_model.Dummy.NPSPH[i] = 1;
          resContours.At(i).Format = 3;
        }
        m_model.Dummy.ISSPH[3] = 1;

        m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = 1;
      }
      else
      {
        // With linking off, the four file boxes are cleared, so the next check sets ISPPH to 0.
        m_model.Linkage.IPPHXY = 2;
        chkWC.Checked = false;
        chkWS.Checked = false;
        chkVel.Checked = false;
        chkBedLay.Checked = false;
      }
      // Any selected file output turns ISPPH on. The typed frequency is accepted only if it parses
      // to a positive value; otherwise the current interval stays.
      if (chkWS.Checked || chkVel.Checked || chkWC.Checked || chkBedLay.Checked)
      {
        m_model.Linkage.ISPPH = 1;
        double freq = m_model.JsonInputData.Linkages.Explorer.Interval;
        freq = Parse.ParseDblSafe(txtFreq.Text, freq);
        if (freq > 0d)
        { m_model.JsonInputData.Linkages.Explorer.Interval = freq; }
      }
      else { m_model.Linkage.ISPPH = 0; }

      // Guards against a zero or negative interval while linking; the box is updated too so it
      // shows the value that was stored.
      if (chkLinktoEE.Checked && m_model.JsonInputData.Linkages.Explorer.Interval <= 0)
      {
        m_model.JsonInputData.Linkages.Explorer.Interval = 60.0; txtFreq.Text = "60";
      }
      if (chkVel.Checked)
      {
        if (m_model.Linkage.ISPPH != 1)
        {
          EVRALIX.Common.SystemHelpers.DialogService.Show("You cannot view velocities without the EE_WS and EE_WC files are also generated.  Disabling Velocities");
          m_model.Dummy.ISVPH = 0;
        }
        else { m_model.Dummy.ISVPH = 1; }
        // The velocity output count follows the linkage's GetNPPPH value.
        m_model.Dummy.NPVPH = m_model.Linkage.GetNPPPH();

      }
      else { m_model.Dummy.ISVPH = 0; }
      // Slot 3 of the scalar switches always follows ISPPH, which is what SetControls reads back
      // for chkWC and chkBedLay.
      if (m_model.Linkage.ISPPH != 0)
      {
        m_model.Dummy.ISSPH[3] = 1;
        m_model.Dummy.NPSPH[3] = m_model.Linkage.GetNPPPH();
      }
      else { m_model.Dummy.ISSPH[3] = 0; }

      if (chkBedLay.Checked)
      {
        // Falls back to the stored frequency when the text does not parse, and clamps to at least
        // 1, because 0 is the stored meaning of off.
        m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = Parse.ParseInt(txtBedLay_Interval.Text, m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency);
        if (m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency < 1) m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = 1;
        m_model.Dummy.NPSPH[3] = m_model.Linkage.GetNPPPH();
      }
      else
      {
        m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = 0;
      }
      // Applies whether or not linking is on, so the saved interval is always positive.
      if (m_model.JsonInputData.Linkages.Explorer.Interval <= 0)
      {
        m_model.JsonInputData.Linkages.Explorer.Interval = 60.0;
      }

      // Frequency stays 0 unless None is chosen, which sets it to 2.
      m_model.JsonInputData.Linkages.ResidualTransport.Frequency = 0;
      {
        if (rdbRCA.Checked)
          m_model.JsonInputData.Linkages.Wasp.Option = 10;
        else if (rdbcequalicm.Checked)
          m_model.JsonInputData.Linkages.Wasp.Option = 99;
        else if (rdbWASP.Checked)
        {
          m_model.JsonInputData.Linkages.Wasp.Option = 10;
          m_model.JsonInputData.Linkages.Wasp.Option = 17;
        }
        else if (rdbNone.Checked)
        {
          m_model.JsonInputData.Linkages.Wasp.Option = 0;
          m_model.JsonInputData.Linkages.ResidualTransport.Frequency = 2;
        }
      }

      // The interval is stored only when a linkage is chosen; minutes are multiplied by 60, so 15
      // is stored as 900.
      if (!rdbNone.Checked)
        m_model.JsonInputData.Linkages.ResidualTransport.Interval = Parse.ParseDblSafe(txtWASPTime.Text, m_model.JsonInputData.Linkages.ResidualTransport.Interval) * 60;


      if (m_model.IsWaterQualityOn)
      {
        // Stores the magnitude first, then negates it when the box is ticked, forcing 0 up to 1
        // beforehand. Text "5" ticked gives -5, unticked gives 5, and "0" ticked gives -1.
        m_model.WQModule.SubModules.SD.ISSDBIN = Math.Abs(Parse.ParseInt(txtSedDiag_Interval.Text, m_model.WQModule.SubModules.SD.ISSDBIN));
        if (chkSedDiag.Checked)
        {
          if (m_model.WQModule.SubModules.SD.ISSDBIN == 0) m_model.WQModule.SubModules.SD.ISSDBIN = 1;
          m_model.WQModule.SubModules.SD.ISSDBIN = -m_model.WQModule.SubModules.SD.ISSDBIN;
        }
        m_model.WQModule.SubModules.RPEM.NRPEMEE =
        Math.Abs(Parse.ParseInt(txtRPEM_Interval.Text, m_model.WQModule.SubModules.RPEM.NRPEMEE));
        // A parsed value below 1, including 0, is raised to 1.
        if (m_model.WQModule.SubModules.RPEM.NRPEMEE < 1) m_model.WQModule.SubModules.RPEM.NRPEMEE = 1;
      }

      m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Enable = chkDomain.Checked;
      m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Enable = chkCells.Checked;
      // tabPage4
      EVRALIX.Data.InputDataModels.Linkages.NetcdfOut cdfOut = m_model.JsonInputData.Linkages.NetcdfOut;

      if (m_model.NetCDFBase != null)
      {

        cdfOut.Enable = chkCDFOut.Checked;
        // int.TryParse writes 0 to its out argument on failure, so non-numeric text gives 0, which
        // passes the 0–9 check; the initial 2 is used only for out-of-range input.
        int compression = 2;
        int.TryParse(txtCDFCompression.Text, out compression);
        if (compression < 0 || compression > 9)
        {
          EVRALIX.Common.SystemHelpers.DialogService.Show("Deflate Level is invalid. This value should be from 0 to 9.");
          txtCDFCompression.Text = "2";
          compression = 2;
        }
        cdfOut.Deflev = compression;
        cdfOut.Interval = Parse.ParseDbl(txtNcFreq.Text, cdfOut.Interval);


        // Assumes trvNcOut has at least one root node. Array-output flags are written only within
        // this NetCDF branch.
        UpdateNetCDFOutputFlags(trvNcOut.Nodes[0]);
        UpdateArrayOutFlags();
        cdfOut.Type = (rdCDFSingle.Checked == true ? 1 : 0);
        // Runs before Begin and End are read, so a reset window is what gets saved, and the user
        // is told about it.
        CheckTimes(true);
        cdfOut.Begin = Parse.ParseDbl(txtNcStart.Text, cdfOut.Begin);
        cdfOut.End = Parse.ParseDbl(txtNcEnd.Text, cdfOut.End);
      }
      cdfOut.Rota = (double)(chkCDFVelocityRotation.Checked == true ? 1 : 0);
      // Encodes the chosen parameter: indices 0–2 are stored as they are, and module indices get a
      // hundreds code plus the one-based class, so the second cohesive class gives 602. An index
      // of -1 matches no case and leaves ParameterId unchanged.
      int ind = this.GetDisplayParamIndex();
      switch (ind)
      {
        case 0:
        case 1:
        case 2:
          m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = ind;
          break;
        case 3: // tracer
          m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 300 + (cbxClass.SelectedIndex + 1);
          break;
        case 4: // cf
          m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 500 + (cbxClass.SelectedIndex + 1);
          break;
        case 5: // cohesive
          m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 600 + (cbxClass.SelectedIndex + 1);
          break;
        case 6: // non-cohesive
          m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 700 + (cbxClass.SelectedIndex + 1);
          break;
        case 7: // water quality
          m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 800 + (cbxClass.SelectedIndex + 1);
          break;
      }
      // Parsed as long with 0 as the default.
      m_model.JsonInputData.RunControl.RuntimeStatus.EchoFreq = ((string)txtInterval.Text).ParseTo<long>(0L);
      m_model.JsonInputData.Linkages.Explorer.Arrays.Enable = chkWriteEEArray.Checked;
    }

    // treeview handle
    public TreeNode FindNodeByTag(TreeNodeCollection nodes, string searchTag)
    {
      // Depth-first search that checks each node before its children and returns the first node
      // whose Tag text equals searchTag, or null when none matches.
      foreach (TreeNode node in nodes)
      {
        if (node.Tag != null && node.Tag.ToString() == searchTag)
        {
          return node;
        }

        // Recursively search in child nodes
        var result = FindNodeByTag(node.Nodes, searchTag);
        if (result != null)
        {
          return result;
        }
      }
      return null;
    }

    /// <summary>
    /// Each flag becomes 1 or 0 from the check state of the group node with that tag; a missing
    /// node leaves its flag untouched. The "WaterQuality" node maps to the Eutrophication flag.
    /// </summary>
    private void UpdateArrayOutFlags()
    {
      TreeNode invariantNode = FindNodeByTag(trvArrayOut.Nodes, "Invariant");
      if (invariantNode != null)
      {
        m_model.JsonInputData.Linkages.Explorer.Arrays.Params.Invariant = invariantNode.Checked ? 1 : 0;
      }

      TreeNode hydrodynamicsNode = FindNodeByTag(trvArrayOut.Nodes, "Hydrodynamic");
      if (hydrodynamicsNode != null)
      {
        m_model.JsonInputData.Linkages.Explorer.Arrays.Params.Hydrodynamics = hydrodynamicsNode.Checked ? 1 : 0;
      }

      TreeNode turbulenceNode = FindNodeByTag(trvArrayOut.Nodes, "Turbulence");
      if (turbulenceNode != null)
      {
        m_model.JsonInputData.Linkages.Explorer.Arrays.Params.Turbulence = turbulenceNode.Checked ? 1 : 0;
      }

      TreeNode thermalNode = FindNodeByTag(trvArrayOut.Nodes, "Thermal");
      if (thermalNode != null)
      {
        m_model.JsonInputData.Linkages.Explorer.Arrays.Params.Thermal = thermalNode.Checked ? 1 : 0;
      }

      TreeNode waterQualityNode = FindNodeByTag(trvArrayOut.Nodes, "WaterQuality");
      if (waterQualityNode != null)
      {
        m_model.JsonInputData.Linkages.Explorer.Arrays.Params.Eutrophication = waterQualityNode.Checked ? 1 : 0;
      }

    }

    // Recursive function to update the NetCDF output flags based on the tree structure
    private void UpdateNetCDFOutputFlags(TreeNode root)
    {
      // The node Tag holds an index into Flags. Tags of 1000 or more mark the root and group
      // nodes, which are only walked through so that the whole subtree is visited.
      int tag = Convert.ToInt32(root.Tag);

      // Ignore root and node groups
      if (tag < 1000)
        m_model.NetCDFBase.Flags[tag] = (root.Checked == true ? 1 : 0);

      foreach (TreeNode node in root.Nodes)
      {
        UpdateNetCDFOutputFlags(node);
      }
    }

    /// <summary>
    /// Setting a child's Checked raises AfterCheck for that child too, so a check change spreads
    /// through the entire subtree below the node.
    /// </summary>
    private void trvNcOut_AfterCheck(object sender, TreeViewEventArgs e)
    {
      TreeNode node = e.Node;
      bool isChecked = node.Checked;
      foreach (TreeNode child in node.Nodes)
      {
        child.Checked = isChecked;
      }
    }

    /// <summary>
    /// ind is the class number from the last two digits of the stored ParameterId, or -1 when there
    /// is none. It is reused whichever parameter is now selected.
    /// </summary>
    private void BindCbxClass()
    {
      int ind = m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId > 100 ? m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId % 100 : -1;
      lblClass.Visible = true;
      cbxClass.Visible = true;

      // Clearing DataSource first drops the previous binding, including the designer's placeholder
      // items, before a new list is bound.
      cbxClass.DataSource = null;
      if (cbxParam.Text == "Tracer")
      {
        cbxClass.DataSource = m_model.TracerModule.Classes.ClassList;
      }
      else if (cbxParam.Text == "Chemical Fate and Transport")
      {
        cbxClass.DataSource = m_model.ChemFate.Classes.ClassList;
      }
      else if (cbxParam.Text == "Cohesives")
      {
        // The first NSED sediment classes are listed as cohesive, and the remainder as
        // non-cohesive.
        cbxClass.DataSource = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList();
      }
      else if (cbxParam.Text == "Non-Cohesives")
      {
        cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList();
      }
      else if (cbxParam.Text == "Eutrophication")
      {
        List<string> names = new List<string>();
        List<EVRALIX.Common.ComboboxItem> sources = new List<EVRALIX.Common.ComboboxItem>();

        names = m_model.Parameters.QuantityGroupsWQ(false);
        // Starts at 1, so names[0] is never offered. Each item's Value is its index as text.
        for (int i = 1; i < m_model.WQModule.NWQV; i++)
        {
          EVRALIX.Common.ComboboxItem item = new EVRALIX.Common.ComboboxItem();
          item.Text = names[i];
          item.Value = (object)i.ToString();
          sources.Add(item);
        }
        cbxClass.DataSource = sources;
      }
      else
      {
        lblClass.Visible = false;
        cbxClass.Visible = false;
      }

      // The class number is one-based, so 603 selects index 2; an ind of 0 becomes -1, which
      // leaves nothing selected.
      if (cbxClass.Items.Count > 0 && MathHelpers.IsBetween(ind, 0, cbxClass.Items.Count))
      {
        cbxClass.SelectedIndex = ind - 1;
      }
    }

    /// <summary>
    /// The dialog edits the model's snapshot periods directly, and the count is read back
    /// afterwards. Any exception is reported to Sentry and otherwise ignored.
    /// </summary>
    private void btnDm_Setdate_Click(object sender, EventArgs e)
    {
      try
      {
        frmHiFreqSnapshots f = new frmHiFreqSnapshots(this, m_model);
        EVRALIX.Common.Utilities.SetControlCenter(this, f);
        f.ShowDialog(this);
        txtDomain_Date.Text = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods.Count.ToString();
      }
      catch (Exception ex)
      {
        Sentry.SentrySdk.CaptureException(ex);
      }
    }

    /// <summary>
    /// Ticking the box refreshes the period count; unticking only disables the button and leaves
    /// the last count visible.
    /// </summary>
    private void chkDomain_CheckedChanged(object sender, EventArgs e)
    {
      if (chkDomain.Checked)
      {
        btnDm_Setdate.Enabled = true;
        txtDomain_Date.Text = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods.Count.ToString();
        return;
      }
      else { btnDm_Setdate.Enabled = false; }
    }

    private void chkCells_CheckedChanged(object sender, EventArgs e)
    {
      if (chkCells.Checked)
      {
        btnCells_Setdate.Enabled = true;
        txtCell_Date.Text = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Count.ToString();
        return;
      }
      else { btnCells_Setdate.Enabled = false; }
    }

    /// <summary>
    /// Same pattern as the domain button, for time-series subsets, but with no exception handling.
    /// </summary>
    private void btnCells_Setdate_Click(object sender, EventArgs e)
    {
      frmHiFreqSubset f2 = new frmHiFreqSubset(this, m_model);
      EVRALIX.Common.Utilities.SetControlCenter(this, f2);
      f2.ShowDialog(this);
      txtCell_Date.Text = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Count.ToString();

    }

    private void rdbWASP_CheckedChanged(object sender, EventArgs e)
    {
      txtWASPTime.Visible = !(rdbNone.Checked);
    }

    /// <summary>
    /// Ticks both file boxes on every change, whether the master box is being checked or unchecked.
    /// </summary>
    private void chkLinktoEE_CheckedChanged(object sender, EventArgs e)
    {
      chkWS.Checked = true;
      chkWC.Checked = true;
    }
    private void txtShowL_Leave(object sender, EventArgs e)
    {
      // The typed L is one-based and the grid lookup is zero-based, so 1 finds the cell with ID 0.
      // A found cell rewrites all three boxes in canonical form.
      EVRALIX.EFDC.Cell cell_id = m_model.Grid.Cell(Parse.ParseInt(txtShowL.Text) - 1);
      if (cell_id != null)
      {
        txtShowI.Text = cell_id.Col.ToString();
        txtShowJ.Text = cell_id.Row.ToString();
        txtShowL.Text = (cell_id.ID + 1).ToString();
      }
    }
    private void txtShowI_Leave(object sender, EventArgs e)
    {
      // Acts only when both boxes have text. Because TryParse writes 0 on failure, non-numeric
      // input fails the range test of 1 to IC and changes nothing.
      if (txtShowI.Text.Trim() != "" && txtShowJ.Text != "")
      {
        int ii = -1;
        int.TryParse(txtShowI.Text, out ii);
        if (ii != -1 && ii > 0 && ii <= m_model.Grid.IC)
        {

          int i = Parse.ParseInt(txtShowI.Text);
          int j = Parse.ParseInt(txtShowJ.Text);
          EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(i, j);
          if (cell != null)
          {
            txtShowI.Text = cell.Col.ToString();
            txtShowJ.Text = cell.Row.ToString();
            txtShowL.Text = (cell.ID + 1).ToString();
          }
        }
      }
    }
    private void txtShowJ_Leave(object sender, EventArgs e)
    {
      if (txtShowI.Text.Trim() != "" && txtShowJ.Text != "")
      {
        int ii = -1;
        int.TryParse(txtShowJ.Text, out ii);
        if (ii != -1 && ii > 0 && ii <= m_model.Grid.JC)
        {
          int i = Parse.ParseInt(txtShowI.Text);
          int j = Parse.ParseInt(txtShowJ.Text);
          EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(i, j);
          if (cell != null)
          {
            txtShowI.Text = cell.Col.ToString();
            txtShowJ.Text = cell.Row.ToString();
            txtShowL.Text = (cell.ID + 1).ToString();
          }
        }
      }
    }
    /// <summary>
    /// Every NetCDF option follows the master checkbox, so settings cannot be edited while output
    /// is off.
    /// </summary>
    private void chkCDFOut_CheckedChanged(object sender, EventArgs e)
    {
      grpCDFFileOpt.Enabled = chkCDFOut.Checked;
      grpCDFParameters.Enabled = chkCDFOut.Checked;
      grpCDFTimes.Enabled = chkCDFOut.Checked;
      chkCDFVelocityRotation.Enabled = chkCDFOut.Checked;
      txtCDFCompression.Enabled = chkCDFOut.Checked;
    }
    private void rdbcequalicm_CheckedChanged(object sender, EventArgs e)
    {
      txtWASPTime.Visible = !(rdbNone.Checked);
    }

    private void rdbRCA_CheckedChanged(object sender, EventArgs e)
    {
      txtWASPTime.Visible = !(rdbNone.Checked);
    }

    private void cbxParam_SelectedIndexChanged(object sender, EventArgs e)
    {
      BindCbxClass();
      ShowLogType();
    }
    /// <summary>
    /// Shows the code that btnOK_Click's scheme would give. SelectedIndex is the position in the
    /// list built by BindDisplayParams: positions 0–2 show as they are, and from 3 up, positions
    /// above 4 gain an extra hundred. Position 3 with the second class gives 302, and position 5
    /// with the first class gives 601. An empty class list leaves the box blank.
    /// </summary>
    private void ShowLogType()
    {
      int ty = 0;
      if (cbxParam.SelectedIndex >= 3)
      {
        if (cbxClass.Items.Count > 0)
        {
          ty = (cbxParam.SelectedIndex > 4) ? (cbxParam.SelectedIndex + 1) * 100 + (cbxClass.SelectedIndex + 1) : cbxParam.SelectedIndex * 100 + (cbxClass.SelectedIndex + 1);
        }
        else // missing 
        {
          ty = -1;
        }
      }
      else
        ty = cbxParam.SelectedIndex;
      txtLogType.Text = (ty != -1) ? ty.ToString() : string.Empty;
    }
    private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
    {
      ShowLogType();
    }

    /// <summary>
    /// Only the first three tabs have their own help tag; on other tabs Tag keeps its last value.
    /// </summary>
    private void SetHelpTag()
    {
      switch (tabLinkage.SelectedIndex)
      {
        case 0:
          Tag = "240287972";  // Linkage Tab
          break;
        case 1:
          Tag = "240222773";  // WASP Linkage Table
          break;
        case 2:
          Tag = "243695773";  // NetCDF Output
          break;
      }
    }
    private void frmLinkage_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
    {
      SetHelpTag();
      EVRALIX.Common.CommonLib.ShowHelp(this);
    }

    private void frmLinkage_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      SetHelpTag();
      Control ctrl = (Control)sender;
      EVRALIX.Common.CommonLib.ShowHelp(this);
      // Marks the request as handled so that it is not also processed by parent controls.
      hlpevent.Handled = true;
    }

    /// <summary>
    /// Inverse of GetDisplayParamValue: it matches the exact label text and returns -1 for anything
    /// else, including an empty selection.
    /// </summary>
    private int GetDisplayParamIndex()
    {
      if (cbxParam.Text.Equals("TSS"))
      {
        return 0;
      }
      else if (cbxParam.Text.Equals("Salinity"))
      {
        return 1;
      }
      else if (cbxParam.Text.Equals("Temperature"))
      {
        return 2;
      }
      else if (cbxParam.Text.Equals("Tracer"))
      {
        return 3;
      }
      else if (cbxParam.Text.Equals("Chemical Fate and Transport"))
      {
        return 4;
      }
      else if (cbxParam.Text.Equals("Cohesives"))
      {
        return 5;
      }
      else if (cbxParam.Text.Equals("Non-Cohesives"))
      {
        return 6;
      }
      else if (cbxParam.Text.Equals("Eutrophication"))
      {
        return 7;
      }
      else
      {
        return -1;
      }
    }

    /// <summary>
    /// Returns an empty string for indices outside 0–7, so cbxParam is then left without a matching
    /// item.
    /// </summary>
    private string GetDisplayParamValue(int value)
    {
      if (value == 0)
      {
        return "TSS";
      }
      else if (value == 1)
      {
        return "Salinity";
      }
      else if (value == 2)
      {
        return "Temperature";
      }
      else if (value == 3)
      {
        return "Tracer";
      }
      else if (value == 4)
      {
        return "Chemical Fate and Transport";
      }
      else if (value == 5)
      {
        return "Cohesives";
      }
      else if (value == 6)
      {
        return "Non-Cohesives";
      }
      else if (value == 7)
      {
        return "Eutrophication";
      }
      else
      {
        return "";
      }
    }

    /// <summary>
    /// Only enabled modules are listed, so item positions differ between models. Clearing first
    /// keeps a repeated call from adding duplicates.
    /// </summary>
    private void BindDisplayParams()
    {
      cbxParam.Items.Clear();

      if (m_model.IsSedimentOn)
      {
        cbxParam.Items.Add("TSS");
      }
      if (m_model.IsSalinityOn)
      {
        cbxParam.Items.Add("Salinity");
      }
      if (m_model.IsTemperatureOn)
      {
        cbxParam.Items.Add("Temperature");
      }
      if (m_model.TracerModule.Enabled)
      {
        cbxParam.Items.Add("Tracer");
      }
      if (m_model.ChemFate.Enabled)
      {
        cbxParam.Items.Add("Chemical Fate and Transport");
      }
      if (m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled)
      {
        cbxParam.Items.Add("Cohesives");
      }
      if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
      {
        cbxParam.Items.Add("Non-Cohesives");
      }
      if (m_model.IsWaterQualityOn)
      {
        cbxParam.Items.Add("Eutrophication");
      }
    }

    private void trvArrayOut_AfterCheck(object sender, TreeViewEventArgs e)
    {
      TreeNode node = e.Node;
      bool isChecked = node.Checked;
      foreach (TreeNode child in node.Nodes)
      {
        child.Checked = isChecked;
      }
    }

    /// <summary>
    /// Rejects any check change on a node without children, whether it comes from the user or from
    /// code; only nodes with children can toggle here.
    /// </summary>
    private void trvArrayOut_BeforeCheck(object sender, TreeViewCancelEventArgs e)
    {
      if (e.Node.Nodes.Count == 0)
      {
        e.Cancel = true;
      }
    }

    private void trvArrayOut_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {

    }

    private bool ShouldDisableCheckBox(TreeNode node)
    {

      HashSet<string> uNodes = new HashSet<string> { "20", "21", "22", "23" };
      return node.Tag != null && uNodes.Contains(node.Tag.ToString());
    }

    /// <summary>
    /// Recursively clears every node in the collection and its descendants.
    /// </summary>
    private void UncheckAllNodes(TreeNodeCollection nodes)
    {
      foreach (TreeNode node in nodes)
      {
        node.Checked = false;
        if (node.Nodes.Count > 0)
        {
          UncheckAllNodes(node.Nodes);
        }
      }
    }

    /// <summary>
    /// chkEEArrays and this box set each other. Because assigning an unchanged Checked value raises
    /// no event, the exchange stops after one round.
    /// </summary>
    private void chkWriteEEArray_CheckedChanged(object sender, EventArgs e)
    {
      trvArrayOut.Enabled = chkWriteEEArray.Checked;
      chkEEArrays.Checked = chkWriteEEArray.Checked;
      if (!chkWriteEEArray.Checked)
      {
        UncheckAllNodes(trvArrayOut.Nodes);
      }
    }
    private void trvArrayOut_DrawNode(object sender, DrawTreeNodeEventArgs e)
    {
      // With OwnerDrawText and DrawDefault false, only this text is painted: black, in the tree's
      // font, and 5 pixels right of the node's left bound.
      e.DrawDefault = false;

      int nodeHeightOffset = 4;
      int textCenterOffset = 1; // Adjust as needed: This offset moves text right 1 to center it after move left.

      int textLeft = e.Bounds.Left + nodeHeightOffset + textCenterOffset;

      e.Graphics.DrawString(e.Node.Text, trvArrayOut.Font, Brushes.Black, textLeft, e.Bounds.Top);
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {

    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. Its defaults are what the user sees when SetControls skips a section: start
    /// and end "2", deflate "2", rotation ticked and single file. The chkEEArrays lambda keeps the
    /// two array checkboxes in step.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      groupBox1 = new GroupBox();
      chkEEArrays = new CheckBox();
      label1 = new Label();
      txtFreq = new TextBox();
      chkLinktoEE = new CheckBox();
      groupBox2 = new GroupBox();
      label2 = new Label();
      txtRPEM_Interval = new TextBox();
      chkRPEM = new CheckBox();
      groupBox3 = new GroupBox();
      chkWC = new CheckBox();
      chkVel = new CheckBox();
      chkWS = new CheckBox();
      chkResetOutput = new CheckBox();
      groupBox4 = new GroupBox();
      label3 = new Label();
      txtBedLay_Interval = new TextBox();
      chkBedLay = new CheckBox();
      groupBox5 = new GroupBox();
      label5 = new Label();
      txtSedDiag_Interval = new TextBox();
      chkSedDiag = new CheckBox();
      tabLinkage = new TabControl();
      tabPage1 = new TabPage();
      groupBox12 = new GroupBox();
      btnCells_Setdate = new Button();
      btnDm_Setdate = new Button();
      label11 = new Label();
      label12 = new Label();
      txtCell_Date = new TextBox();
      chkCells = new CheckBox();
      txtDomain_Date = new TextBox();
      chkDomain = new CheckBox();
      tabPage3 = new TabPage();
      groupBox7 = new GroupBox();
      rdbRCA = new RadioButton();
      rdbcequalicm = new RadioButton();
      rdbWASP = new RadioButton();
      rdbNone = new RadioButton();
      label7 = new Label();
      txtWASPTime = new TextBox();
      tabPage4 = new TabPage();
      grpCDFTimes = new GroupBox();
      label18 = new Label();
      txtNcFreq = new TextBox();
      label15 = new Label();
      txtNcEnd = new TextBox();
      label14 = new Label();
      txtNcStart = new TextBox();
      grpCDFFileOpt = new GroupBox();
      rdCDFMultiple = new RadioButton();
      rdCDFSingle = new RadioButton();
      grpCDFParameters = new GroupBox();
      trvNcOut = new TreeView();
      chkCDFVelocityRotation = new CheckBox();
      label13 = new Label();
      txtCDFCompression = new TextBox();
      chkCDFOut = new CheckBox();
      tabPage6 = new TabPage();
      chkWriteEEArray = new CheckBox();
      groupBox10 = new GroupBox();
      trvArrayOut = new CustomTreeView();
      tabPage5 = new TabPage();
      txtInterval = new TextBox();
      label8 = new Label();
      cbxClass = new ComboBox();
      cbxParam = new ComboBox();
      lblClass = new Label();
      label16 = new Label();
      label17 = new Label();
      label10 = new Label();
      txtLogType = new TextBox();
      txtShowL = new TextBox();
      label9 = new Label();
      txtShowI = new TextBox();
      label6 = new Label();
      txtShowJ = new TextBox();
      btnOK = new Button();
      btnCancel = new Button();
      toolTip1 = new ToolTip(components);
      groupBox1.SuspendLayout();
      groupBox2.SuspendLayout();
      groupBox3.SuspendLayout();
      groupBox4.SuspendLayout();
      groupBox5.SuspendLayout();
      tabLinkage.SuspendLayout();
      tabPage1.SuspendLayout();
      groupBox12.SuspendLayout();
      tabPage3.SuspendLayout();
      groupBox7.SuspendLayout();
      tabPage4.SuspendLayout();
      grpCDFTimes.SuspendLayout();
      grpCDFFileOpt.SuspendLayout();
      grpCDFParameters.SuspendLayout();
      tabPage6.SuspendLayout();
      groupBox10.SuspendLayout();
      tabPage5.SuspendLayout();
      SuspendLayout();
      // 
      // groupBox1
      // 
      groupBox1.Controls.Add(chkEEArrays);
      groupBox1.Controls.Add(label1);
      groupBox1.Controls.Add(txtFreq);
      groupBox1.Controls.Add(chkLinktoEE);
      groupBox1.Location = new System.Drawing.Point(12, 7);
      groupBox1.Margin = new Padding(4, 3, 4, 3);
      groupBox1.Name = "groupBox1";
      groupBox1.Padding = new Padding(4, 3, 4, 3);
      groupBox1.Size = new System.Drawing.Size(316, 108);
      groupBox1.TabIndex = 1;
      groupBox1.TabStop = false;
      groupBox1.Text = "EFDC+ Explorer Linkage";
      // 
      // chkEEArrays
      // 
      chkEEArrays.AutoSize = true;
      chkEEArrays.Location = new System.Drawing.Point(7, 82);
      chkEEArrays.Margin = new Padding(4, 3, 4, 3);
      chkEEArrays.Name = "chkEEArrays";
      chkEEArrays.Size = new System.Drawing.Size(246, 19);
      chkEEArrays.TabIndex = 30;
      chkEEArrays.Text = "Write EE_Arrays.out Linkage file (optional)";
      chkEEArrays.UseVisualStyleBackColor = true;
      chkEEArrays.CheckedChanged += (s, e) => chkWriteEEArray.Checked = chkEEArrays.Checked;
      // 
      // label1
      // 
      label1.Location = new System.Drawing.Point(4, 50);
      label1.Margin = new Padding(4, 0, 4, 0);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(242, 23);
      label1.TabIndex = 1;
      label1.Text = "Linkage Output Frequency (min.):";
      label1.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtFreq
      // 
      txtFreq.Location = new System.Drawing.Point(248, 50);
      txtFreq.Margin = new Padding(4, 3, 4, 3);
      txtFreq.Name = "txtFreq";
      txtFreq.Size = new System.Drawing.Size(60, 23);
      txtFreq.TabIndex = 2;
      // 
      // chkLinktoEE
      // 
      chkLinktoEE.AutoSize = true;
      chkLinktoEE.Location = new System.Drawing.Point(7, 23);
      chkLinktoEE.Margin = new Padding(4, 3, 4, 3);
      chkLinktoEE.Name = "chkLinktoEE";
      chkLinktoEE.Size = new System.Drawing.Size(226, 19);
      chkLinktoEE.TabIndex = 0;
      chkLinktoEE.Text = "Link EFDC+ Results to EFDC+ Explorer";
      chkLinktoEE.UseVisualStyleBackColor = true;
      chkLinktoEE.CheckedChanged += new EventHandler(chkLinktoEE_CheckedChanged);
      // 
      // groupBox2
      // 
      groupBox2.Controls.Add(label2);
      groupBox2.Controls.Add(txtRPEM_Interval);
      groupBox2.Controls.Add(chkRPEM);
      groupBox2.Location = new System.Drawing.Point(12, 178);
      groupBox2.Margin = new Padding(4, 3, 4, 3);
      groupBox2.Name = "groupBox2";
      groupBox2.Padding = new Padding(4, 3, 4, 3);
      groupBox2.Size = new System.Drawing.Size(316, 51);
      groupBox2.TabIndex = 5;
      groupBox2.TabStop = false;
      groupBox2.Text = "Rooted Plant && Epiphyte Model";
      // 
      // label2
      // 
      label2.Location = new System.Drawing.Point(101, 23);
      label2.Margin = new Padding(4, 0, 4, 0);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(145, 23);
      label2.TabIndex = 2;
      label2.Text = "Output Interval:";
      label2.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtRPEM_Interval
      // 
      txtRPEM_Interval.Location = new System.Drawing.Point(248, 23);
      txtRPEM_Interval.Margin = new Padding(4, 3, 4, 3);
      txtRPEM_Interval.Name = "txtRPEM_Interval";
      txtRPEM_Interval.Size = new System.Drawing.Size(60, 23);
      txtRPEM_Interval.TabIndex = 3;
      // 
      // chkRPEM
      // 
      chkRPEM.AutoSize = true;
      chkRPEM.Location = new System.Drawing.Point(26, 23);
      chkRPEM.Margin = new Padding(4, 3, 4, 3);
      chkRPEM.Name = "chkRPEM";
      chkRPEM.Size = new System.Drawing.Size(45, 19);
      chkRPEM.TabIndex = 1;
      chkRPEM.Text = "Use";
      chkRPEM.UseVisualStyleBackColor = true;
      // 
      // groupBox3
      // 
      groupBox3.Controls.Add(chkWC);
      groupBox3.Controls.Add(chkVel);
      groupBox3.Controls.Add(chkWS);
      groupBox3.Controls.Add(chkResetOutput);
      groupBox3.Location = new System.Drawing.Point(335, 7);
      groupBox3.Margin = new Padding(4, 3, 4, 3);
      groupBox3.Name = "groupBox3";
      groupBox3.Padding = new Padding(4, 3, 4, 3);
      groupBox3.Size = new System.Drawing.Size(376, 87);
      groupBox3.TabIndex = 2;
      groupBox3.TabStop = false;
      groupBox3.Text = "Primary Model Results Linkage Options";
      // 
      // chkWC
      // 
      chkWC.AutoSize = true;
      chkWC.Location = new System.Drawing.Point(246, 51);
      chkWC.Margin = new Padding(4, 3, 4, 3);
      chkWC.Name = "chkWC";
      chkWC.Size = new System.Drawing.Size(103, 19);
      chkWC.TabIndex = 4;
      chkWC.Text = "Water Column";
      toolTip1.SetToolTip(chkWC, "Water Column & Bottom Boundary Layer File  (BED_TOP/ee_wc)");
      chkWC.UseVisualStyleBackColor = true;
      // 
      // chkVel
      // 
      chkVel.AutoSize = true;
      chkVel.Location = new System.Drawing.Point(9, 51);
      chkVel.Margin = new Padding(4, 3, 4, 3);
      chkVel.Name = "chkVel";
      chkVel.Size = new System.Drawing.Size(75, 19);
      chkVel.TabIndex = 3;
      chkVel.Text = "Velocities";
      chkVel.UseVisualStyleBackColor = true;
      // 
      // chkWS
      // 
      chkWS.AutoSize = true;
      chkWS.Location = new System.Drawing.Point(246, 23);
      chkWS.Margin = new Padding(4, 3, 4, 3);
      chkWS.Name = "chkWS";
      chkWS.Size = new System.Drawing.Size(99, 19);
      chkWS.TabIndex = 2;
      chkWS.Text = "Water Surface";
      toolTip1.SetToolTip(chkWS, "Water Surface Elevation File (SURFCON/ee_ws)");
      chkWS.UseVisualStyleBackColor = true;
      // 
      // chkResetOutput
      // 
      chkResetOutput.AutoSize = true;
      chkResetOutput.Location = new System.Drawing.Point(9, 23);
      chkResetOutput.Margin = new Padding(4, 3, 4, 3);
      chkResetOutput.Name = "chkResetOutput";
      chkResetOutput.Size = new System.Drawing.Size(190, 19);
      chkResetOutput.TabIndex = 1;
      chkResetOutput.Text = "Reset All Other Output Options";
      toolTip1.SetToolTip(chkResetOutput, "Eliminates all other EFDC+ Ouput options other than EFDC+ Explorer operational options.");
      chkResetOutput.UseVisualStyleBackColor = true;
      // 
      // groupBox4
      // 
      groupBox4.Controls.Add(label3);
      groupBox4.Controls.Add(txtBedLay_Interval);
      groupBox4.Controls.Add(chkBedLay);
      groupBox4.Location = new System.Drawing.Point(12, 122);
      groupBox4.Margin = new Padding(4, 3, 4, 3);
      groupBox4.Name = "groupBox4";
      groupBox4.Padding = new Padding(4, 3, 4, 3);
      groupBox4.Size = new System.Drawing.Size(316, 50);
      groupBox4.TabIndex = 3;
      groupBox4.TabStop = false;
      groupBox4.Text = "Sediment Bed Layers (Inorganic Sediments)";
      // 
      // label3
      // 
      label3.Location = new System.Drawing.Point(98, 22);
      label3.Margin = new Padding(4, 0, 4, 0);
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size(148, 23);
      label3.TabIndex = 2;
      label3.Text = "Output Interval:";
      label3.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtBedLay_Interval
      // 
      txtBedLay_Interval.Location = new System.Drawing.Point(248, 22);
      txtBedLay_Interval.Margin = new Padding(4, 3, 4, 3);
      txtBedLay_Interval.Name = "txtBedLay_Interval";
      txtBedLay_Interval.Size = new System.Drawing.Size(60, 23);
      txtBedLay_Interval.TabIndex = 3;
      // 
      // chkBedLay
      // 
      chkBedLay.AutoSize = true;
      chkBedLay.Location = new System.Drawing.Point(26, 23);
      chkBedLay.Margin = new Padding(4, 3, 4, 3);
      chkBedLay.Name = "chkBedLay";
      chkBedLay.Size = new System.Drawing.Size(45, 19);
      chkBedLay.TabIndex = 1;
      chkBedLay.Text = "Use";
      chkBedLay.UseVisualStyleBackColor = true;
      // 
      // groupBox5
      // 
      groupBox5.Controls.Add(label5);
      groupBox5.Controls.Add(txtSedDiag_Interval);
      groupBox5.Controls.Add(chkSedDiag);
      groupBox5.Location = new System.Drawing.Point(12, 233);
      groupBox5.Margin = new Padding(4, 3, 4, 3);
      groupBox5.Name = "groupBox5";
      groupBox5.Padding = new Padding(4, 3, 4, 3);
      groupBox5.Size = new System.Drawing.Size(316, 53);
      groupBox5.TabIndex = 6;
      groupBox5.TabStop = false;
      groupBox5.Text = "Sediment Diagenesis";
      // 
      // label5
      // 
      label5.Location = new System.Drawing.Point(107, 23);
      label5.Margin = new Padding(4, 0, 4, 0);
      label5.Name = "label5";
      label5.Size = new System.Drawing.Size(139, 23);
      label5.TabIndex = 2;
      label5.Text = "Output Interval:";
      label5.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtSedDiag_Interval
      // 
      txtSedDiag_Interval.Location = new System.Drawing.Point(248, 23);
      txtSedDiag_Interval.Margin = new Padding(4, 3, 4, 3);
      txtSedDiag_Interval.Name = "txtSedDiag_Interval";
      txtSedDiag_Interval.Size = new System.Drawing.Size(60, 23);
      txtSedDiag_Interval.TabIndex = 3;
      // 
      // chkSedDiag
      // 
      chkSedDiag.AutoSize = true;
      chkSedDiag.Location = new System.Drawing.Point(26, 23);
      chkSedDiag.Margin = new Padding(4, 3, 4, 3);
      chkSedDiag.Name = "chkSedDiag";
      chkSedDiag.Size = new System.Drawing.Size(45, 19);
      chkSedDiag.TabIndex = 1;
      chkSedDiag.Text = "Use";
      chkSedDiag.UseVisualStyleBackColor = true;
      // 
      // tabLinkage
      // 
      tabLinkage.Controls.Add(tabPage1);
      tabLinkage.Controls.Add(tabPage3);
      tabLinkage.Controls.Add(tabPage4);
      tabLinkage.Controls.Add(tabPage6);
      tabLinkage.Controls.Add(tabPage5);
      tabLinkage.Location = new System.Drawing.Point(14, -1);
      tabLinkage.Margin = new Padding(4, 3, 4, 3);
      tabLinkage.Name = "tabLinkage";
      tabLinkage.SelectedIndex = 0;
      tabLinkage.Size = new System.Drawing.Size(729, 324);
      tabLinkage.TabIndex = 29;
      // 
      // tabPage1
      // 
      tabPage1.Controls.Add(groupBox1);
      tabPage1.Controls.Add(groupBox12);
      tabPage1.Controls.Add(groupBox3);
      tabPage1.Controls.Add(groupBox2);
      tabPage1.Controls.Add(groupBox5);
      tabPage1.Controls.Add(groupBox4);
      tabPage1.Location = new System.Drawing.Point(4, 24);
      tabPage1.Margin = new Padding(4, 3, 4, 3);
      tabPage1.Name = "tabPage1";
      tabPage1.Padding = new Padding(4, 3, 4, 3);
      tabPage1.Size = new System.Drawing.Size(721, 296);
      tabPage1.TabIndex = 0;
      tabPage1.Text = "EFDC+ Explorer Linkage";
      tabPage1.UseVisualStyleBackColor = true;
      // 
      // groupBox12
      // 
      groupBox12.Controls.Add(btnCells_Setdate);
      groupBox12.Controls.Add(btnDm_Setdate);
      groupBox12.Controls.Add(label11);
      groupBox12.Controls.Add(label12);
      groupBox12.Controls.Add(txtCell_Date);
      groupBox12.Controls.Add(chkCells);
      groupBox12.Controls.Add(txtDomain_Date);
      groupBox12.Controls.Add(chkDomain);
      groupBox12.Location = new System.Drawing.Point(335, 100);
      groupBox12.Margin = new Padding(4, 3, 4, 3);
      groupBox12.Name = "groupBox12";
      groupBox12.Padding = new Padding(4, 3, 4, 3);
      groupBox12.Size = new System.Drawing.Size(376, 87);
      groupBox12.TabIndex = 4;
      groupBox12.TabStop = false;
      groupBox12.Text = "High Frequency Dates";
      // 
      // btnCells_Setdate
      // 
      btnCells_Setdate.Location = new System.Drawing.Point(251, 53);
      btnCells_Setdate.Margin = new Padding(4, 3, 4, 3);
      btnCells_Setdate.Name = "btnCells_Setdate";
      btnCells_Setdate.Size = new System.Drawing.Size(88, 27);
      btnCells_Setdate.TabIndex = 8;
      btnCells_Setdate.Text = "Set Dates";
      toolTip1.SetToolTip(btnCells_Setdate, "Create / Delete / Edit dates used to defube high frequency time series output.");
      btnCells_Setdate.UseVisualStyleBackColor = true;
      btnCells_Setdate.Click += new EventHandler(btnCells_Setdate_Click);
      // 
      // btnDm_Setdate
      // 
      btnDm_Setdate.Location = new System.Drawing.Point(251, 17);
      btnDm_Setdate.Margin = new Padding(4, 3, 4, 3);
      btnDm_Setdate.Name = "btnDm_Setdate";
      btnDm_Setdate.Size = new System.Drawing.Size(88, 27);
      btnDm_Setdate.TabIndex = 4;
      btnDm_Setdate.Text = "Set Dates";
      toolTip1.SetToolTip(btnDm_Setdate, "Create / Delete / Edit dates used to insert high frequency snapshot output.");
      btnDm_Setdate.UseVisualStyleBackColor = true;
      btnDm_Setdate.Click += new EventHandler(btnDm_Setdate_Click);
      // 
      // label11
      // 
      label11.Location = new System.Drawing.Point(103, 54);
      label11.Margin = new Padding(4, 0, 4, 0);
      label11.Name = "label11";
      label11.Size = new System.Drawing.Size(77, 23);
      label11.TabIndex = 6;
      label11.Text = "# Dates:";
      label11.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label12
      // 
      label12.Location = new System.Drawing.Point(115, 18);
      label12.Margin = new Padding(4, 0, 4, 0);
      label12.Name = "label12";
      label12.Size = new System.Drawing.Size(64, 23);
      label12.TabIndex = 2;
      label12.Text = "# Dates:";
      label12.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtCell_Date
      // 
      txtCell_Date.Enabled = false;
      txtCell_Date.Location = new System.Drawing.Point(181, 54);
      txtCell_Date.Margin = new Padding(4, 3, 4, 3);
      txtCell_Date.Name = "txtCell_Date";
      txtCell_Date.Size = new System.Drawing.Size(60, 23);
      txtCell_Date.TabIndex = 7;
      // 
      // chkCells
      // 
      chkCells.AutoSize = true;
      chkCells.Location = new System.Drawing.Point(10, 57);
      chkCells.Margin = new Padding(4, 3, 4, 3);
      chkCells.Name = "chkCells";
      chkCells.Size = new System.Drawing.Size(51, 19);
      chkCells.TabIndex = 5;
      chkCells.Text = "Cells";
      chkCells.UseVisualStyleBackColor = true;
      chkCells.CheckedChanged += new EventHandler(chkCells_CheckedChanged);
      // 
      // txtDomain_Date
      // 
      txtDomain_Date.Enabled = false;
      txtDomain_Date.Location = new System.Drawing.Point(181, 18);
      txtDomain_Date.Margin = new Padding(4, 3, 4, 3);
      txtDomain_Date.Name = "txtDomain_Date";
      txtDomain_Date.Size = new System.Drawing.Size(60, 23);
      txtDomain_Date.TabIndex = 3;
      // 
      // chkDomain
      // 
      chkDomain.AutoSize = true;
      chkDomain.Location = new System.Drawing.Point(10, 21);
      chkDomain.Margin = new Padding(4, 3, 4, 3);
      chkDomain.Name = "chkDomain";
      chkDomain.Size = new System.Drawing.Size(101, 19);
      chkDomain.TabIndex = 1;
      chkDomain.Text = "Entire Domain";
      chkDomain.UseVisualStyleBackColor = true;
      chkDomain.CheckedChanged += new EventHandler(chkDomain_CheckedChanged);
      // 
      // tabPage3
      // 
      tabPage3.Controls.Add(groupBox7);
      tabPage3.Location = new System.Drawing.Point(4, 29);
      tabPage3.Margin = new Padding(4, 3, 4, 3);
      tabPage3.Name = "tabPage3";
      tabPage3.Padding = new Padding(4, 3, 4, 3);
      tabPage3.Size = new System.Drawing.Size(721, 291);
      tabPage3.TabIndex = 2;
      tabPage3.Text = "WASP Linkage";
      tabPage3.UseVisualStyleBackColor = true;
      // 
      // groupBox7
      // 
      groupBox7.Controls.Add(rdbRCA);
      groupBox7.Controls.Add(rdbcequalicm);
      groupBox7.Controls.Add(rdbWASP);
      groupBox7.Controls.Add(rdbNone);
      groupBox7.Controls.Add(label7);
      groupBox7.Controls.Add(txtWASPTime);
      groupBox7.Location = new System.Drawing.Point(16, 16);
      groupBox7.Margin = new Padding(4, 3, 4, 3);
      groupBox7.Name = "groupBox7";
      groupBox7.Padding = new Padding(4, 3, 4, 3);
      groupBox7.Size = new System.Drawing.Size(388, 166);
      groupBox7.TabIndex = 29;
      groupBox7.TabStop = false;
      groupBox7.Text = "Linkage to Water Quality Models";
      // 
      // rdbRCA
      // 
      rdbRCA.AutoSize = true;
      rdbRCA.Location = new System.Drawing.Point(15, 103);
      rdbRCA.Margin = new Padding(4, 3, 4, 3);
      rdbRCA.Name = "rdbRCA";
      rdbRCA.Size = new System.Drawing.Size(240, 19);
      rdbRCA.TabIndex = 4;
      rdbRCA.TabStop = true;
      rdbRCA.Text = "RCA Model (WCA2A Production Version)";
      rdbRCA.UseVisualStyleBackColor = true;
      rdbRCA.CheckedChanged += new EventHandler(rdbRCA_CheckedChanged);
      // 
      // rdbcequalicm
      // 
      rdbcequalicm.AutoSize = true;
      rdbcequalicm.Location = new System.Drawing.Point(15, 76);
      rdbcequalicm.Margin = new Padding(4, 3, 4, 3);
      rdbcequalicm.Name = "rdbcequalicm";
      rdbcequalicm.Size = new System.Drawing.Size(102, 19);
      rdbcequalicm.TabIndex = 3;
      rdbcequalicm.TabStop = true;
      rdbcequalicm.Text = "CE-QUAL_ICM";
      rdbcequalicm.UseVisualStyleBackColor = true;
      rdbcequalicm.CheckedChanged += new EventHandler(rdbcequalicm_CheckedChanged);
      // 
      // rdbWASP
      // 
      rdbWASP.AutoSize = true;
      rdbWASP.Location = new System.Drawing.Point(15, 50);
      rdbWASP.Margin = new Padding(4, 3, 4, 3);
      rdbWASP.Name = "rdbWASP";
      rdbWASP.Size = new System.Drawing.Size(77, 19);
      rdbWASP.TabIndex = 2;
      rdbWASP.TabStop = true;
      rdbWASP.Text = "WASP 7/8";
      rdbWASP.UseVisualStyleBackColor = true;
      rdbWASP.CheckedChanged += new EventHandler(rdbWASP_CheckedChanged);
      // 
      // rdbNone
      // 
      rdbNone.AutoSize = true;
      rdbNone.Location = new System.Drawing.Point(15, 23);
      rdbNone.Margin = new Padding(4, 3, 4, 3);
      rdbNone.Name = "rdbNone";
      rdbNone.Size = new System.Drawing.Size(54, 19);
      rdbNone.TabIndex = 1;
      rdbNone.TabStop = true;
      rdbNone.Text = "None";
      rdbNone.UseVisualStyleBackColor = true;
      // 
      // label7
      // 
      label7.Location = new System.Drawing.Point(31, 134);
      label7.Margin = new Padding(4, 0, 4, 0);
      label7.Name = "label7";
      label7.Size = new System.Drawing.Size(286, 23);
      label7.TabIndex = 6;
      label7.Text = "Number of Minutes to Average per Linkage Step:";
      label7.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtWASPTime
      // 
      txtWASPTime.Location = new System.Drawing.Point(321, 134);
      txtWASPTime.Margin = new Padding(4, 3, 4, 3);
      txtWASPTime.Name = "txtWASPTime";
      txtWASPTime.Size = new System.Drawing.Size(60, 23);
      txtWASPTime.TabIndex = 7;
      txtWASPTime.Text = "0";
      txtWASPTime.Visible = false;
      // 
      // tabPage4
      // 
      tabPage4.Controls.Add(grpCDFTimes);
      tabPage4.Controls.Add(grpCDFFileOpt);
      tabPage4.Controls.Add(grpCDFParameters);
      tabPage4.Controls.Add(chkCDFVelocityRotation);
      tabPage4.Controls.Add(label13);
      tabPage4.Controls.Add(txtCDFCompression);
      tabPage4.Controls.Add(chkCDFOut);
      tabPage4.Location = new System.Drawing.Point(4, 24);
      tabPage4.Margin = new Padding(4, 3, 4, 3);
      tabPage4.Name = "tabPage4";
      tabPage4.Size = new System.Drawing.Size(721, 296);
      tabPage4.TabIndex = 3;
      tabPage4.Text = "NetCDF";
      tabPage4.UseVisualStyleBackColor = true;
      // 
      // grpCDFTimes
      // 
      grpCDFTimes.Controls.Add(label18);
      grpCDFTimes.Controls.Add(txtNcFreq);
      grpCDFTimes.Controls.Add(label15);
      grpCDFTimes.Controls.Add(txtNcEnd);
      grpCDFTimes.Controls.Add(label14);
      grpCDFTimes.Controls.Add(txtNcStart);
      grpCDFTimes.Location = new System.Drawing.Point(407, 75);
      grpCDFTimes.Margin = new Padding(4, 3, 4, 3);
      grpCDFTimes.Name = "grpCDFTimes";
      grpCDFTimes.Padding = new Padding(4, 3, 4, 3);
      grpCDFTimes.Size = new System.Drawing.Size(304, 114);
      grpCDFTimes.TabIndex = 32;
      grpCDFTimes.TabStop = false;
      grpCDFTimes.Text = "Time";
      // 
      // label18
      // 
      label18.Location = new System.Drawing.Point(36, 77);
      label18.Margin = new Padding(4, 0, 4, 0);
      label18.Name = "label18";
      label18.Size = new System.Drawing.Size(155, 23);
      label18.TabIndex = 10;
      label18.Text = "Output Frequency (min.):";
      label18.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtNcFreq
      // 
      txtNcFreq.Location = new System.Drawing.Point(191, 77);
      txtNcFreq.Margin = new Padding(4, 3, 4, 3);
      txtNcFreq.Name = "txtNcFreq";
      txtNcFreq.Size = new System.Drawing.Size(98, 23);
      txtNcFreq.TabIndex = 11;
      // 
      // label15
      // 
      label15.Location = new System.Drawing.Point(51, 48);
      label15.Margin = new Padding(4, 0, 4, 0);
      label15.Name = "label15";
      label15.Size = new System.Drawing.Size(133, 23);
      label15.TabIndex = 8;
      label15.Text = "Julian Day To:";
      label15.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtNcEnd
      // 
      txtNcEnd.Location = new System.Drawing.Point(191, 50);
      txtNcEnd.Margin = new Padding(4, 3, 4, 3);
      txtNcEnd.Name = "txtNcEnd";
      txtNcEnd.Size = new System.Drawing.Size(98, 23);
      txtNcEnd.TabIndex = 9;
      txtNcEnd.Text = "2";
      // 
      // label14
      // 
      label14.Location = new System.Drawing.Point(48, 21);
      label14.Margin = new Padding(4, 0, 4, 0);
      label14.Name = "label14";
      label14.Size = new System.Drawing.Size(139, 23);
      label14.TabIndex = 6;
      label14.Text = "Julian Day From:";
      label14.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtNcStart
      // 
      txtNcStart.Location = new System.Drawing.Point(191, 22);
      txtNcStart.Margin = new Padding(4, 3, 4, 3);
      txtNcStart.Name = "txtNcStart";
      txtNcStart.Size = new System.Drawing.Size(98, 23);
      txtNcStart.TabIndex = 7;
      txtNcStart.Text = "2";
      // 
      // grpCDFFileOpt
      // 
      grpCDFFileOpt.Controls.Add(rdCDFMultiple);
      grpCDFFileOpt.Controls.Add(rdCDFSingle);
      grpCDFFileOpt.Location = new System.Drawing.Point(407, 197);
      grpCDFFileOpt.Margin = new Padding(4, 3, 4, 3);
      grpCDFFileOpt.Name = "grpCDFFileOpt";
      grpCDFFileOpt.Padding = new Padding(4, 3, 4, 3);
      grpCDFFileOpt.Size = new System.Drawing.Size(304, 82);
      grpCDFFileOpt.TabIndex = 31;
      grpCDFFileOpt.TabStop = false;
      grpCDFFileOpt.Text = "File Creation";
      // 
      // rdCDFMultiple
      // 
      rdCDFMultiple.AutoSize = true;
      rdCDFMultiple.Location = new System.Drawing.Point(26, 53);
      rdCDFMultiple.Margin = new Padding(4, 3, 4, 3);
      rdCDFMultiple.Name = "rdCDFMultiple";
      rdCDFMultiple.Size = new System.Drawing.Size(124, 19);
      rdCDFMultiple.TabIndex = 32;
      rdCDFMultiple.Text = "Multiple Daily Files";
      rdCDFMultiple.UseVisualStyleBackColor = true;
      // 
      // rdCDFSingle
      // 
      rdCDFSingle.AutoSize = true;
      rdCDFSingle.Checked = true;
      rdCDFSingle.Location = new System.Drawing.Point(26, 25);
      rdCDFSingle.Margin = new Padding(4, 3, 4, 3);
      rdCDFSingle.Name = "rdCDFSingle";
      rdCDFSingle.Size = new System.Drawing.Size(78, 19);
      rdCDFSingle.TabIndex = 31;
      rdCDFSingle.TabStop = true;
      rdCDFSingle.Text = "Single File";
      rdCDFSingle.UseVisualStyleBackColor = true;
      // 
      // grpCDFParameters
      // 
      grpCDFParameters.Controls.Add(trvNcOut);
      grpCDFParameters.Location = new System.Drawing.Point(12, 10);
      grpCDFParameters.Margin = new Padding(4, 3, 4, 3);
      grpCDFParameters.Name = "grpCDFParameters";
      grpCDFParameters.Padding = new Padding(4, 3, 4, 3);
      grpCDFParameters.Size = new System.Drawing.Size(373, 272);
      grpCDFParameters.TabIndex = 5;
      grpCDFParameters.TabStop = false;
      grpCDFParameters.Text = "Output Parameters";
      // 
      // trvNcOut
      // 
      trvNcOut.CheckBoxes = true;
      trvNcOut.Dock = DockStyle.Fill;
      trvNcOut.Location = new System.Drawing.Point(4, 19);
      trvNcOut.Margin = new Padding(2);
      trvNcOut.Name = "trvNcOut";
      trvNcOut.Size = new System.Drawing.Size(365, 250);
      trvNcOut.TabIndex = 0;
      trvNcOut.AfterCheck += new TreeViewEventHandler(trvNcOut_AfterCheck);
      // 
      // chkCDFVelocityRotation
      // 
      chkCDFVelocityRotation.AutoSize = true;
      chkCDFVelocityRotation.Checked = true;
      chkCDFVelocityRotation.CheckState = CheckState.Checked;
      chkCDFVelocityRotation.Location = new System.Drawing.Point(534, 42);
      chkCDFVelocityRotation.Margin = new Padding(4, 3, 4, 3);
      chkCDFVelocityRotation.Name = "chkCDFVelocityRotation";
      chkCDFVelocityRotation.RightToLeft = RightToLeft.Yes;
      chkCDFVelocityRotation.Size = new System.Drawing.Size(178, 19);
      chkCDFVelocityRotation.TabIndex = 4;
      chkCDFVelocityRotation.Text = "Rotate Velocity to East/North";
      chkCDFVelocityRotation.TextAlign = ContentAlignment.TopRight;
      toolTip1.SetToolTip(chkCDFVelocityRotation, "Rotate velocity from grid coordinates to true geographic East/North");
      chkCDFVelocityRotation.UseVisualStyleBackColor = true;
      // 
      // label13
      // 
      label13.Location = new System.Drawing.Point(559, 7);
      label13.Margin = new Padding(4, 0, 4, 0);
      label13.Name = "label13";
      label13.Size = new System.Drawing.Size(92, 23);
      label13.TabIndex = 2;
      label13.Text = "Deflate Level:";
      label13.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtCDFCompression
      // 
      txtCDFCompression.Location = new System.Drawing.Point(652, 8);
      txtCDFCompression.Margin = new Padding(4, 3, 4, 3);
      txtCDFCompression.Name = "txtCDFCompression";
      txtCDFCompression.Size = new System.Drawing.Size(60, 23);
      txtCDFCompression.TabIndex = 3;
      txtCDFCompression.Text = "2";
      toolTip1.SetToolTip(txtCDFCompression, "Level of compression of netcdf file from 0 to 9");
      // 
      // chkCDFOut
      // 
      chkCDFOut.AutoSize = true;
      chkCDFOut.Location = new System.Drawing.Point(408, 10);
      chkCDFOut.Margin = new Padding(4, 3, 4, 3);
      chkCDFOut.Name = "chkCDFOut";
      chkCDFOut.RightToLeft = RightToLeft.Yes;
      chkCDFOut.Size = new System.Drawing.Size(125, 19);
      chkCDFOut.TabIndex = 1;
      chkCDFOut.Text = "Output to NetCDF ";
      chkCDFOut.TextAlign = ContentAlignment.TopRight;
      chkCDFOut.UseVisualStyleBackColor = true;
      chkCDFOut.CheckedChanged += new EventHandler(chkCDFOut_CheckedChanged);
      // 
      // tabPage6
      // 
      tabPage6.Controls.Add(chkWriteEEArray);
      tabPage6.Controls.Add(groupBox10);
      tabPage6.Location = new System.Drawing.Point(4, 24);
      tabPage6.Name = "tabPage6";
      tabPage6.Size = new System.Drawing.Size(721, 296);
      tabPage6.TabIndex = 5;
      tabPage6.Text = "Array Out";
      tabPage6.UseVisualStyleBackColor = true;
      // 
      // chkWriteEEArray
      // 
      chkWriteEEArray.AutoSize = true;
      chkWriteEEArray.Location = new System.Drawing.Point(28, 13);
      chkWriteEEArray.Margin = new Padding(4, 3, 4, 3);
      chkWriteEEArray.Name = "chkWriteEEArray";
      chkWriteEEArray.Size = new System.Drawing.Size(246, 19);
      chkWriteEEArray.TabIndex = 46;
      chkWriteEEArray.Text = "Write EE_Arrays.out Linkage file (optional)";
      chkWriteEEArray.UseVisualStyleBackColor = true;
      chkWriteEEArray.CheckedChanged += new EventHandler(chkWriteEEArray_CheckedChanged);
      // 
      // groupBox10
      // 
      groupBox10.Controls.Add(trvArrayOut);
      groupBox10.Location = new System.Drawing.Point(28, 38);
      groupBox10.Margin = new Padding(4, 3, 4, 3);
      groupBox10.Name = "groupBox10";
      groupBox10.Padding = new Padding(4, 3, 4, 3);
      groupBox10.Size = new System.Drawing.Size(656, 240);
      groupBox10.TabIndex = 45;
      groupBox10.TabStop = false;
      groupBox10.Text = "Output Parameters";
      // 
      // trvArrayOut
      // 
      trvArrayOut.CheckBoxes = true;
      trvArrayOut.Dock = DockStyle.Fill;
      trvArrayOut.DrawMode = TreeViewDrawMode.OwnerDrawText;
      trvArrayOut.Location = new System.Drawing.Point(4, 19);
      trvArrayOut.Margin = new Padding(2);
      trvArrayOut.Name = "trvArrayOut";
      trvArrayOut.Size = new System.Drawing.Size(648, 218);
      trvArrayOut.TabIndex = 0;
      trvArrayOut.BeforeCheck += new TreeViewCancelEventHandler(trvArrayOut_BeforeCheck);
      trvArrayOut.AfterCheck += new TreeViewEventHandler(trvArrayOut_AfterCheck);
      trvArrayOut.DrawNode += new DrawTreeNodeEventHandler(trvArrayOut_DrawNode);
      trvArrayOut.NodeMouseClick += new TreeNodeMouseClickEventHandler(trvArrayOut_NodeMouseClick);
      // 
      // tabPage5
      // 
      tabPage5.Controls.Add(txtInterval);
      tabPage5.Controls.Add(label8);
      tabPage5.Controls.Add(cbxClass);
      tabPage5.Controls.Add(cbxParam);
      tabPage5.Controls.Add(lblClass);
      tabPage5.Controls.Add(label16);
      tabPage5.Controls.Add(label17);
      tabPage5.Controls.Add(label10);
      tabPage5.Controls.Add(txtLogType);
      tabPage5.Controls.Add(txtShowL);
      tabPage5.Controls.Add(label9);
      tabPage5.Controls.Add(txtShowI);
      tabPage5.Controls.Add(label6);
      tabPage5.Controls.Add(txtShowJ);
      tabPage5.Location = new System.Drawing.Point(4, 24);
      tabPage5.Margin = new Padding(4, 3, 4, 3);
      tabPage5.Name = "tabPage5";
      tabPage5.Padding = new Padding(4, 3, 4, 3);
      tabPage5.Size = new System.Drawing.Size(721, 296);
      tabPage5.TabIndex = 4;
      tabPage5.Text = "Show";
      tabPage5.UseVisualStyleBackColor = true;
      // 
      // txtInterval
      // 
      txtInterval.Location = new System.Drawing.Point(172, 76);
      txtInterval.Margin = new Padding(4, 3, 4, 3);
      txtInterval.Name = "txtInterval";
      txtInterval.Size = new System.Drawing.Size(62, 23);
      txtInterval.TabIndex = 12;
      txtInterval.Text = "50";
      // 
      // label8
      // 
      label8.Location = new System.Drawing.Point(30, 76);
      label8.Margin = new Padding(4, 0, 4, 0);
      label8.Name = "label8";
      label8.Size = new System.Drawing.Size(134, 23);
      label8.TabIndex = 11;
      label8.Text = "Print Interval:";
      label8.TextAlign = ContentAlignment.MiddleRight;
      // 
      // cbxClass
      // 
      cbxClass.DropDownStyle = ComboBoxStyle.DropDownList;
      cbxClass.FormattingEnabled = true;
      cbxClass.Items.AddRange(new object[] { "TSS", "Salinity", "Temperature", "Dye", "Chemical Fate and Transport", "Cohesives", "Non-Cohesives", "Water Quality" });
      cbxClass.Location = new System.Drawing.Point(414, 12);
      cbxClass.Margin = new Padding(4, 3, 4, 3);
      cbxClass.Name = "cbxClass";
      cbxClass.Size = new System.Drawing.Size(195, 23);
      cbxClass.TabIndex = 4;
      cbxClass.SelectedIndexChanged += new EventHandler(cbxClass_SelectedIndexChanged);
      // 
      // cbxParam
      // 
      cbxParam.DropDownStyle = ComboBoxStyle.DropDownList;
      cbxParam.FormattingEnabled = true;
      cbxParam.Location = new System.Drawing.Point(172, 12);
      cbxParam.Margin = new Padding(4, 3, 4, 3);
      cbxParam.Name = "cbxParam";
      cbxParam.Size = new System.Drawing.Size(174, 23);
      cbxParam.TabIndex = 2;
      cbxParam.SelectedIndexChanged += new EventHandler(cbxParam_SelectedIndexChanged);
      // 
      // lblClass
      // 
      lblClass.Location = new System.Drawing.Point(365, 12);
      lblClass.Margin = new Padding(4, 0, 4, 0);
      lblClass.Name = "lblClass";
      lblClass.Size = new System.Drawing.Size(46, 23);
      lblClass.TabIndex = 3;
      lblClass.Text = "Class:";
      lblClass.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label16
      // 
      label16.Location = new System.Drawing.Point(6, 12);
      label16.Margin = new Padding(4, 0, 4, 0);
      label16.Name = "label16";
      label16.Size = new System.Drawing.Size(158, 23);
      label16.TabIndex = 1;
      label16.Text = "Display Parameter:";
      label16.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label17
      // 
      label17.Location = new System.Drawing.Point(33, 106);
      label17.Margin = new Padding(4, 0, 4, 0);
      label17.Name = "label17";
      label17.Size = new System.Drawing.Size(131, 23);
      label17.TabIndex = 13;
      label17.Text = "Log Type:";
      label17.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label10
      // 
      label10.Location = new System.Drawing.Point(126, 46);
      label10.Margin = new Padding(4, 0, 4, 0);
      label10.Name = "label10";
      label10.Size = new System.Drawing.Size(38, 23);
      label10.TabIndex = 5;
      label10.Text = "L:";
      label10.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtLogType
      // 
      txtLogType.Location = new System.Drawing.Point(172, 106);
      txtLogType.Margin = new Padding(4, 3, 4, 3);
      txtLogType.Name = "txtLogType";
      txtLogType.ReadOnly = true;
      txtLogType.Size = new System.Drawing.Size(62, 23);
      txtLogType.TabIndex = 14;
      // 
      // txtShowL
      // 
      txtShowL.Location = new System.Drawing.Point(172, 46);
      txtShowL.Margin = new Padding(4, 3, 4, 3);
      txtShowL.Name = "txtShowL";
      txtShowL.Size = new System.Drawing.Size(62, 23);
      txtShowL.TabIndex = 6;
      txtShowL.Leave += new EventHandler(txtShowL_Leave);
      // 
      // label9
      // 
      label9.Location = new System.Drawing.Point(260, 45);
      label9.Margin = new Padding(4, 0, 4, 0);
      label9.Name = "label9";
      label9.Size = new System.Drawing.Size(22, 23);
      label9.TabIndex = 7;
      label9.Text = "I:";
      label9.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtShowI
      // 
      txtShowI.Location = new System.Drawing.Point(284, 45);
      txtShowI.Margin = new Padding(4, 3, 4, 3);
      txtShowI.Name = "txtShowI";
      txtShowI.Size = new System.Drawing.Size(62, 23);
      txtShowI.TabIndex = 8;
      txtShowI.Leave += new EventHandler(txtShowI_Leave);
      // 
      // label6
      // 
      label6.Location = new System.Drawing.Point(362, 44);
      label6.Margin = new Padding(4, 0, 4, 0);
      label6.Name = "label6";
      label6.Size = new System.Drawing.Size(49, 23);
      label6.TabIndex = 9;
      label6.Text = "J:";
      label6.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtShowJ
      // 
      txtShowJ.Location = new System.Drawing.Point(414, 44);
      txtShowJ.Margin = new Padding(4, 3, 4, 3);
      txtShowJ.Name = "txtShowJ";
      txtShowJ.Size = new System.Drawing.Size(62, 23);
      txtShowJ.TabIndex = 10;
      txtShowJ.Leave += new EventHandler(txtShowJ_Leave);
      // 
      // btnOK
      // 
      btnOK.DialogResult = DialogResult.OK;
      btnOK.Location = new System.Drawing.Point(507, 336);
      btnOK.Margin = new Padding(4, 3, 4, 3);
      btnOK.Name = "btnOK";
      btnOK.Size = new System.Drawing.Size(88, 27);
      btnOK.TabIndex = 57;
      btnOK.Text = "&OK";
      btnOK.UseVisualStyleBackColor = true;
      btnOK.Click += new EventHandler(btnOK_Click);
      // 
      // btnCancel
      // 
      btnCancel.DialogResult = DialogResult.Cancel;
      btnCancel.Location = new System.Drawing.Point(642, 336);
      btnCancel.Margin = new Padding(4, 3, 4, 3);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new System.Drawing.Size(88, 27);
      btnCancel.TabIndex = 58;
      btnCancel.Text = "&Cancel";
      btnCancel.UseVisualStyleBackColor = true;
      btnCancel.Click += new EventHandler(btnCancel_Click);
      // 
      // frmLinkage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = SystemColors.Control;
      this.ClientSize = new System.Drawing.Size(750, 375);
      this.Controls.Add(btnOK);
      this.Controls.Add(btnCancel);
      this.Controls.Add(tabLinkage);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.HelpButton = true;
      this.Margin = new Padding(5);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmLinkage";
      this.Tag = "240287972";
      this.Text = "EFDC+ Model Linkages";
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(frmLinkage_HelpButtonClicked);
      this.HelpRequested += new HelpEventHandler(frmLinkage_HelpRequested);
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      groupBox2.ResumeLayout(false);
      groupBox2.PerformLayout();
      groupBox3.ResumeLayout(false);
      groupBox3.PerformLayout();
      groupBox4.ResumeLayout(false);
      groupBox4.PerformLayout();
      groupBox5.ResumeLayout(false);
      groupBox5.PerformLayout();
      tabLinkage.ResumeLayout(false);
      tabPage1.ResumeLayout(false);
      groupBox12.ResumeLayout(false);
      groupBox12.PerformLayout();
      tabPage3.ResumeLayout(false);
      groupBox7.ResumeLayout(false);
      groupBox7.PerformLayout();
      tabPage4.ResumeLayout(false);
      tabPage4.PerformLayout();
      grpCDFTimes.ResumeLayout(false);
      grpCDFTimes.PerformLayout();
      grpCDFFileOpt.ResumeLayout(false);
      grpCDFFileOpt.PerformLayout();
      grpCDFParameters.ResumeLayout(false);
      tabPage6.ResumeLayout(false);
      tabPage6.PerformLayout();
      groupBox10.ResumeLayout(false);
      tabPage5.ResumeLayout(false);
      tabPage5.PerformLayout();
      ResumeLayout(false);
    }
  }
}
