/*
 * Lets the user choose and edit the vertical turbulence scheme of a model's hydrodynamic module,
 * using four radio choices: disabled, constant, the original Mellor-Yamada scheme, or GOTM. On
 * Load, SetControls reads the stored settings and checks one radio button. That button's
 * CheckedChanged handler shows the matching group and fills its fields. OK calls GetControls,
 * which writes the checked choice back into m_hyd.ControlData.Turbulence.Vertical and m_hyd.GOTM.
 * The parameter buttons share the static EE_General.GenOpts: each fills its Prompt and Def arrays,
 * shows frmOptionView, and on OK parses Def back into GOTM fields in the same index order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using EVRALIX.Common.Extensions;
using EVRALIX.Data.InputDataModels.Hydrodynamics;

#nullable disable
namespace EVRALIX.EE
{
  /// <summary>
  /// Built without a model, the form does nothing on Load, because SetControls returns when it gets
  /// null.
  /// </summary>
  public class frmHydroVerticalTurb : frmBase
  {
    /// <summary>
    /// Supplies Grid.KC (which choices are allowed), Grid.LC (the length of the spatial maps) and
    /// Grid.Cells (which receive bottom roughness).
    /// </summary>
    private EVRALIX.EFDC.Model m_model;
    private int nHMDCells;
    /// <summary>
    /// The form writes every setting into this hydrodynamic module. Its GOTM object can be replaced
    /// wholesale by cbxClosureModel_SelectedIndexChanged.
    /// </summary>
    private EVRALIX.EFDC.HydrodynamicModule m_hyd;
    /// <summary>
    /// Set by ValidateData and returned to frmOptionView through e.Result. It holds the outcome of
    /// the last check of the Turbulence Parameters dialog.
    /// </summary>
    private bool m_dataValidated = false;
    /// <summary>
    /// Stays null until the Advanced Computation dialog closes with OK. GetControls then copies it
    /// onto the grid cells by index, so nothing reaches the model unless this form's OK is also
    /// pressed.
    /// </summary>
    private float[] Bot_Roughness;
    private IContainer components = null;
    private Panel pnlOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.ToolTip toolTip1;
    private Label lblAdvanced;
    private GroupBox grpVertical;
    private TextBox txtEFDCABO;
    private Label label53;
    private TextBox txtEFDCAVO;
    private Label label54;
    private Label lblNoteKC;
    private System.Windows.Forms.Button btnAdvancedOpts;
    private GroupBox grpConstVertical;
    private TextBox txtABO;
    private Label label44;
    private TextBox txtAVO;
    private Label label45;
    private ComboBox cbxstab_method;
    private ComboBox cbxlen_scale_method;
    private Panel pnlGeneralOcean;
    private GroupBox groupBox21;
    private CheckBox chkCustomMod;
    private ComboBox cbxClosureModel;
    private Label label71;
    private Label label72;
    private System.Windows.Forms.Button btnAdvGOTMOpts;
    private GroupBox grpCustomTurb;
    private Label label76;
    private Label label75;
    private ComboBox cbxTKEEq;
    private Label label74;
    private ComboBox cbxTurbClosure;
    private Label label73;
    private GroupBox grpCustomPar;
    private System.Windows.Forms.Button btnSecondOrderModel;
    private System.Windows.Forms.Button btnModelParameters;
    private System.Windows.Forms.Button btnTurbParams;
    private System.Windows.Forms.Button btnGOTM_BC;
    private GroupBox grpOptions;
    private RadioButton rbnGeneral;
    private RadioButton rbnEFDC_Org;
    private RadioButton rbnConstant;
    private RadioButton rbnDisable;
    private CheckBox chkISAVBMN;
    private TextBox txtABMX;
    private Label label8;
    private TextBox txtAVMX;
    private Label label9;
    private TextBox txtAverageValue;
    private Label lblAverageValue;
    private CheckBox chkSpatial;
    private System.Windows.Forms.Button btnAssign;
    private ComboBox cbxCoefficient;
    private Label label29;
    private ComboBox cbxISFAVB;
    private Label label14;
    /// <summary>
    /// A margin in pixels added to grpOptions.Width when SetControls sets the form width. With the
    /// designer's 707-pixel group, the form becomes 757 pixels wide.
    /// </summary>
    private int top = 50;
    private Label lblAVBO;
    private System.Windows.Forms.Button btnAVBOEdit;

    /// <summary>
    /// The designer builds all controls here, so every field used by the handlers exists before any
    /// model is attached.
    /// </summary>
    public frmHydroVerticalTurb()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor so the controls exist first. It then keeps
    /// model.HydroModule as m_hyd, and all later reads and writes go to that same module object.
    /// </summary>
    public frmHydroVerticalTurb(EVRALIX.EFDC.Model model)
      : this()
    {
      this.m_model = model;
      this.m_hyd = model.HydroModule;
    }

    public void SetControls(EVRALIX.EFDC.Model model)
    {
      if (model == null)
        return;
      // Hides the GOTM panel before a radio button is chosen. Only rbnGeneral_CheckedChanged shows
      // it again.
      this.pnlGeneralOcean.Visible = false;
      this.grpVertical.Left = this.grpConstVertical.Left;
      // The closure choices need more than one layer (KC > 1). With a single layer, only the
      // disable option is offered.
      if (this.m_model.Grid.KC > 1)
      {
        // Setting Checked raises that radio button's CheckedChanged handler, which fills the
        // fields. Closure.Option above 0 wins over ConstantAV. A ConstantAV other than 0 or 1
        // leaves no radio button checked.
        if (this.m_hyd.ControlData.Turbulence.Vertical.Closure.Option > 0)
          this.rbnGeneral.Checked = true;
        else if (this.m_hyd.ControlData.Turbulence.Vertical.ConstantAV == 0.0)
          this.rbnConstant.Checked = true;
        else if (this.m_hyd.ControlData.Turbulence.Vertical.ConstantAV == 1.0)
          this.rbnEFDC_Org.Checked = true;
        // Called directly because CheckedChanged fires only on a change. Calling it here makes the
        // custom groups and the lblAVBO position match the checkbox as loaded.
        this.chkCustomMod_CheckedChanged((object) null, (EventArgs) null);
      }
      else
      {
        // Moves the KC note into the space the hidden groups would take.
        this.lblNoteKC.Top = this.grpConstVertical.Top;
        this.rbnDisable.Checked = true;
        this.pnlGeneralOcean.Visible = false;
      }
      // The enabled states follow KC, so a user cannot pick an option that does not fit the layer
      // count.
      this.lblNoteKC.Visible = this.m_model.Grid.KC <= 1;
      this.rbnDisable.Enabled = this.m_model.Grid.KC <= 1;
      this.rbnConstant.Enabled = this.m_model.Grid.KC > 1;
      this.rbnEFDC_Org.Enabled = this.m_model.Grid.KC > 1;
      this.rbnGeneral.Enabled = this.m_model.Grid.KC > 1;
      // Moving from no selection to index 0 raises cbxCoefficient_SelectedIndexChanged. That fills
      // txtAverageValue from MapAVO.
      this.cbxCoefficient.SelectedIndex = 0;
      // Syncs the enabled state of the two maximum boxes with the checkbox as loaded.
      this.chkISAVBMN_CheckedChanged((object) null, (EventArgs) null);
      this.Width = this.grpOptions.Width + this.top;
    }

    /// <summary>
    /// Runs from btnOK_Click before the dialog closes. It writes only the fields of the checked
    /// option, then sets Closure.Option and ConstantAV, then applies any roughness returned by the
    /// advanced GOTM dialog.
    /// </summary>
    public void GetControls()
    {
      if (this.rbnConstant.Checked)
        this.GetControlConstant();
      if (this.rbnEFDC_Org.Checked)
      {
        // ParseTo is given 0 as its default for the background viscosity and diffusivity. The text
        // boxes show absolute values (see rbnEFDC_Org_CheckedChanged).
        TurbulenceVerticalBackground background = this.m_hyd.ControlData.Turbulence.Vertical.Background;
        background.ConstantViscosity = this.txtEFDCAVO.Text.ParseTo<float>(0.0f);
        background.ConstantDiffusivity = this.txtEFDCABO.Text.ParseTo<float>(0.0f);
        background.SpatiallyVary = this.chkSpatial.Checked ? 1 : 0;
        // With a uniform background, the per-cell AVO/ABO maps are rebuilt from the constants just
        // stored. With spatial variation on, the maps from btnAssign_Click are kept.
        if (!this.chkSpatial.Checked)
          this.m_hyd.RebuildBackgroundAVOABOMaps();
        // The filter index is stored as is: 0 no filter, 1 average, 2 square root, in the order of
        // the cbxISFAVB items.
        this.m_hyd.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb = this.cbxISFAVB.SelectedIndex;
        // The maximum values are stored before they are checked. A warning below does not stop the
        // save, and the dialog still closes because btnOK has DialogResult OK.
        this.m_hyd.ControlData.Turbulence.Vertical.MaxValue.Enabled = this.chkISAVBMN.Checked;
        this.m_hyd.ControlData.Turbulence.Vertical.MaxValue.Diffusivity = this.txtABMX.Text.ParseTo<double>(0.0);
        this.m_hyd.ControlData.Turbulence.Vertical.MaxValue.Viscosity = this.txtAVMX.Text.ParseTo<double>(0.0);
        if (this.chkISAVBMN.Checked)
        {
          this.m_hyd.ControlData.Turbulence.Vertical.MaxValue.Enabled = true;
          // Only warns. For example, the designer defaults (ABMX 1.0e-8 against ABO 0.25) raise
          // this message, and the values are saved as entered.
          if (this.m_hyd.ControlData.Turbulence.Vertical.MaxValue.Diffusivity < this.m_hyd.ControlData.Turbulence.Vertical.Background.ConstantDiffusivity)
            EVRALIX.Common.SystemHelpers.DialogService.Show("You have activated maximum Vertical Molecular Diffusuvities but the Max specified is < Background/Constant.  Please correct.", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK);
          if (this.m_hyd.ControlData.Turbulence.Vertical.MaxValue.Viscosity < this.m_hyd.ControlData.Turbulence.Vertical.Background.ConstantViscosity)
            EVRALIX.Common.SystemHelpers.DialogService.Show("You have activated maximum Vertical Viscosities but the Max specified is < Background/Constant.  Please correct.", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK);
        }
        else
          this.m_hyd.ControlData.Turbulence.Vertical.MaxValue.Enabled = false;
      }
      // The custom flag is written for every option, not only GOTM. SetControlGeneral and
      // cbxClosureModel_SelectedIndexChanged read it later.
      this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.Custom = this.chkCustomMod.Checked ? 1 : 0;
      if (this.rbnGeneral.Checked)
        this.GetControlGeneral();
      // Combo index 0..3 (Mellor-Yamada, k-epsilon, k-omega, Generic) is stored as Closure.Option
      // 1..4. Option 0 means no GOTM closure.
      if (this.rbnGeneral.Checked)
        this.m_hyd.ControlData.Turbulence.Vertical.Closure.Option = this.cbxClosureModel.SelectedIndex + 1;
      else
      {
        // For the disable option, Closure.Option becomes 0 and ConstantAV keeps its stored value.
        this.m_hyd.ControlData.Turbulence.Vertical.Closure.Option = 0;
        if (this.rbnEFDC_Org.Checked)
          this.m_hyd.ControlData.Turbulence.Vertical.ConstantAV = 1.0;
        else if (this.rbnConstant.Checked)
          this.m_hyd.ControlData.Turbulence.Vertical.ConstantAV = 0.0;
      }
      // The array is indexed like Grid.Cells, so it must not be longer than the cell list.
      if (this.Bot_Roughness == null)
        return;
      for (int index = 0; index < this.Bot_Roughness.Length; ++index)
        this.m_model.Grid.Cells[index].Rough = this.Bot_Roughness[index];
    }

    /// <summary>
    /// CheckedChanged fires both for the button being unchecked and for the one being checked. The
    /// guard runs the layout only for the newly checked one.
    /// </summary>
    private void rbnDisable_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.rbnDisable.Checked)
        return;
      this.grpConstVertical.Visible = false;
      this.grpVertical.Visible = false;
      this.pnlGeneralOcean.Visible = false;
      this.btnAdvancedOpts.Visible = false;
      this.lblAdvanced.Visible = false;
    }

    private void radioButton2_CheckedChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Loads the stored constants into the text boxes before the group becomes visible.
    /// </summary>
    private void rbnConstant_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.rbnConstant.Checked)
        return;
      this.SetControlConstant();
      this.grpConstVertical.Visible = true;
      this.grpVertical.Visible = false;
      this.pnlGeneralOcean.Visible = false;
      this.btnAdvancedOpts.Visible = false;
      this.lblAdvanced.Visible = false;
      this.pnlGeneralOcean.Visible = false;
    }

    /// <summary>
    /// Shows grpVertical in the slot grpConstVertical uses, with the Edit button and its label 10
    /// pixels below it. The stored values are then loaded into the fields.
    /// </summary>
    private void rbnEFDC_Org_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.rbnEFDC_Org.Checked)
        return;
      this.grpConstVertical.Visible = false;
      this.grpVertical.Top = this.grpConstVertical.Top;
      this.btnAdvancedOpts.Top = this.grpVertical.Top + this.grpVertical.Height + 10;
      this.lblAdvanced.Top = this.btnAdvancedOpts.Top;
      this.grpVertical.Visible = true;
      this.pnlGeneralOcean.Visible = true;
      this.btnAdvancedOpts.Visible = true;
      this.lblAdvanced.Visible = true;
      this.pnlGeneralOcean.Visible = false;
      // Shows the magnitude of the stored background values. GetControls stores the text as typed.
      this.txtEFDCAVO.Text = Math.Abs(this.m_hyd.ControlData.Turbulence.Vertical.Background.ConstantViscosity).ToString("G7");
      this.txtEFDCABO.Text = Math.Abs(this.m_hyd.ControlData.Turbulence.Vertical.Background.ConstantDiffusivity).ToString("G7");
      // Checking chkSpatial raises chkSpatial_CheckedChanged, which shows the map controls and the
      // MapAVO average.
      this.chkSpatial.Checked = this.m_hyd.ControlData.Turbulence.Vertical.Background.SpatiallyVary == 1;
      this.chkISAVBMN.Checked = this.m_hyd.ControlData.Turbulence.Vertical.MaxValue.Enabled;
      this.txtABMX.Text = this.m_hyd.ControlData.Turbulence.Vertical.MaxValue.Diffusivity.ToString("G7");
      this.txtAVMX.Text = this.m_hyd.ControlData.Turbulence.Vertical.MaxValue.Viscosity.ToString("G7");
      // FilterAvoAvb must be 0, 1 or 2. An index outside the three cbxISFAVB items makes the
      // SelectedIndex setter throw.
      this.cbxISFAVB.SelectedIndex = this.m_hyd.ControlData.Turbulence.Vertical.Closure.MellorYamada.FilterAvoAvb;
    }

    /// <summary>
    /// Hides every group first. SetControlGeneral can then fire combo handlers before the panel is
    /// shown in the slot at grpConstVertical.Left.
    /// </summary>
    private void rbnGeneral_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.rbnGeneral.Checked)
        return;
      this.grpConstVertical.Visible = false;
      this.grpVertical.Visible = false;
      this.pnlGeneralOcean.Visible = false;
      this.btnAdvancedOpts.Visible = false;
      this.lblAdvanced.Visible = false;
      this.SetControlGeneral();
      this.pnlGeneralOcean.Left = this.grpConstVertical.Left;
      this.pnlGeneralOcean.Visible = true;
    }

    private void frmHydroTurb_Load(object sender, EventArgs e) => this.SetControls(this.m_model);

    /// <summary>
    /// Unlike the original-scheme fields, these show the stored values with their sign.
    /// </summary>
    private void SetControlConstant()
    {
      this.txtAVO.Text = this.m_hyd.ControlData.Turbulence.Vertical.Background.ConstantViscosity.ToString("G7");
      this.txtABO.Text = this.m_hyd.ControlData.Turbulence.Vertical.Background.ConstantDiffusivity.ToString("G7");
    }

    /// <summary>
    /// A constant setup is never spatial, so SpatiallyVary is forced to 0 and the maps are rebuilt
    /// from the two constants.
    /// </summary>
    private void GetControlConstant()
    {
      TurbulenceVerticalBackground background = this.m_hyd.ControlData.Turbulence.Vertical.Background;
      background.ConstantViscosity = this.txtAVO.Text.ParseTo<float>(0.0f);
      background.ConstantDiffusivity = this.txtABO.Text.ParseTo<float>(0.0f);
      background.SpatiallyVary = 0;
      this.m_hyd.RebuildBackgroundAVOABOMaps();
    }

    private void SetControlGeneral()
    {
      // Closure.Option 0 means no GOTM closure. A local copy is raised to 1 so that the combo index
      // closureOption - 1 below is never -1. The model keeps its value until GetControls.
      int closureOption = this.m_hyd.ControlData.Turbulence.Vertical.Closure.Option;
      if (closureOption < 1)
        closureOption = 1;
      // When this changes the checkbox, chkCustomMod_CheckedChanged also runs and loads the same
      // combos from GOTM.
      this.chkCustomMod.Checked = this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.Custom == 1;
      if (this.chkCustomMod.Checked)
      {
        // GOTM method numbers are 1-based and the combo indexes 0-based. For example, tke_method 3
        // selects item 2, the Mellor-Yamada style equation.
        this.cbxTKEEq.SelectedIndex = this.m_hyd.GOTM.tke_method - 1;
        this.cbxlen_scale_method.SelectedIndex = this.m_hyd.GOTM.len_scale_method - 1;
        // Only turb_method 2 or 3 maps to an item: 2 is First-Order and 3 is Second-Order. Any
        // other value leaves cbxTurbClosure unchanged.
        if (EVRALIX.Common.Numerics.MathHelpers.IsBetween((double) (this.m_hyd.GOTM.turb_method - 2), 0.0, 1.0))
          this.cbxTurbClosure.SelectedIndex = this.m_hyd.GOTM.turb_method - 2;
        this.cbxstab_method.SelectedIndex = this.m_hyd.GOTM.stab_method - 1;
      }
      // Set last, because a change of index raises cbxClosureModel_SelectedIndexChanged. That
      // handler resets the length scale and TKE combos to the preset and may replace m_hyd.GOTM.
      this.cbxClosureModel.SelectedIndex = closureOption - 1;
    }

    /// <summary>
    /// Reverses the mappings in SetControlGeneral. For example, cbxTurbClosure index 1 stores
    /// turb_method 3. Without customisation, the method numbers set by the preset GOTM object are
    /// left as they are.
    /// </summary>
    private void GetControlGeneral()
    {
      if (!this.chkCustomMod.Checked)
        return;
      this.m_hyd.GOTM.stab_method = this.cbxstab_method.SelectedIndex + 1;
      this.m_hyd.GOTM.tke_method = this.cbxTKEEq.SelectedIndex + 1;
      this.m_hyd.GOTM.turb_method = this.cbxTurbClosure.SelectedIndex + 2;
      this.m_hyd.GOTM.len_scale_method = this.cbxlen_scale_method.SelectedIndex + 1;
    }

    private void btnAdvancedOpts_Click(object sender, EventArgs e)
    {
      // The dialog gets the whole model. Its DialogResult is not read here.
      frmHydroTurbAdvancedEFDCOrg advancedForm = new frmHydroTurbAdvancedEFDCOrg(this.m_model);
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) advancedForm);
      advancedForm.ShowDialog((IWin32Window) this);
    }

    /// <summary>
    /// Returns {average, min, max} over the first Grid.LC entries, skipping NaN. With LC 3 and data
    /// {2, 4, NaN}: sum 6, count 2, average 3, min 2, max 4. Null data or all NaN gives {0, 0, 0}.
    /// Data shorter than LC makes the indexing throw.
    /// </summary>
    public float[] GetAverage(float[] data)
    {
      float average = 0.0f;
      float sum = 0.0f;
      float min = float.MaxValue;
      float max = float.MinValue;
      int count = 0;
      if (data != null)
      {
        for (int index = 0; index < this.m_model.Grid.LC; ++index)
        {
          if (!float.IsNaN(data[index]))
          {
            sum += data[index];
            if ((double) min > (double) data[index])
              min = data[index];
            if ((double) max < (double) data[index])
              max = data[index];
            ++count;
          }
        }
      }
      if (count > 0)
      {
        // When every value is equal, min is returned as the average. This avoids the float
        // rounding that summing many copies and dividing by the count can add.
        average = (double) min == (double) max ? min : sum / (float) count;
        return new float[3]{ average, min, max };
      }
      return new float[3]{ average, 0.0f, 0.0f };
    }

    private void btnGOTM_BC_Click(object sender, EventArgs e)
    {
      // Passes the current combo selections as 1-based method numbers. This lets the boundary
      // dialog follow changes that GetControls has not saved yet.
      frmVerticalTrubulence_GOTM_BCs bcForm = new frmVerticalTrubulence_GOTM_BCs(this.m_model, this.cbxTKEEq.SelectedIndex + 1, this.cbxlen_scale_method.SelectedIndex + 1);
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) bcForm);
      bcForm.ShowDialog((IWin32Window) this);
    }

    /// <summary>
    /// Thirteen entries. Def[i] is filled from the GOTM field at Prompt[i], and after OK it is
    /// parsed back in the same order. Inserting an entry means shifting the fill, the parse and the
    /// row numbers checked in ValidateData.
    /// </summary>
    private void btnTurbParams_Click(object sender, EventArgs e)
    {
      int index = 0;
      int nopts = 13;
      EVRALIX.EE_General.GenOpts.Caption = string.Format("Turbulence Parameters");
      EVRALIX.EE_General.GenOpts.nOpts = nopts;
      EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Prompt[0] = "Value of the stability function in the log-law (cm0_fix, dimensionless)";
      EVRALIX.EE_General.GenOpts.Prompt[1] = "Turbulent Prandtl-number (Prandtl0_fix, dimensionless)";
      EVRALIX.EE_General.GenOpts.Prompt[2] = "Constant of the wave-breaking model (cw, dimensionless)";
      EVRALIX.EE_General.GenOpts.Prompt[3] = "Compute von Karman constant from model parameters";
      EVRALIX.EE_General.GenOpts.Prompt[4] = "Von Karman constant (kappa, dimensionless)";
      EVRALIX.EE_General.GenOpts.Prompt[5] = "Compute c3 (E3 for Mellor-Yamada) from steady-state Richardson number";
      EVRALIX.EE_General.GenOpts.Prompt[6] = "Desired steady-state Richardson number (dimensionless)";
      EVRALIX.EE_General.GenOpts.Prompt[7] = "Apply Galperin et al. (1988) length scale limitation";
      EVRALIX.EE_General.GenOpts.Prompt[8] = "Coefficient for length scale limitation (dimensionless)";
      EVRALIX.EE_General.GenOpts.Prompt[9] = "Minimum turbulent kinetic energy (m²/s²)";
      EVRALIX.EE_General.GenOpts.Prompt[10] = "Minimum dissipation rate (m²/s³)";
      EVRALIX.EE_General.GenOpts.Prompt[11] = "Minimum buoyancy variance (m²/s⁴)";
      EVRALIX.EE_General.GenOpts.Prompt[12] = "Minimum buoyancy variance destruction rate";
      index = 0;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.cm0_fix.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.Prandtl0_fix.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.cw.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.compute_kappa.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.kappa.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.compute_c3.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.Ri_st.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.length_lim.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.galp.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.k_min.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.eps_min.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.kb_min.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.epsb_min.ToString();
      // No option data is passed to this constructor. The values are read back from the static
      // GenOpts.Def after the dialog closes.
      frmOptionView frmOptionView = new frmOptionView((Form) null, false);
      // Only this parameter dialog is hooked to ValidateData, which rejects zeros in rows 1 and 9
      // to 12.
      frmOptionView.ValidateData += new EventHandler<EVRALIX.ValidateDataEventArgs>(this.ValidateData);
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) frmOptionView);
      if (frmOptionView.ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      index = 0;
      // Each parse gets the field's current value as its second argument. The choice of ParseDbl,
      // ParseFlt or ParseBool follows the type of each field.
      this.m_hyd.GOTM.cm0_fix = EVRALIX.Common.Parse.ParseDbl(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.cm0_fix);
      ++index;
      this.m_hyd.GOTM.Prandtl0_fix = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.Prandtl0_fix);
      ++index;
      this.m_hyd.GOTM.cw = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.cw);
      ++index;
      this.m_hyd.GOTM.compute_kappa = EVRALIX.Common.Parse.ParseBool(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.compute_kappa);
      ++index;
      this.m_hyd.GOTM.kappa = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.kappa);
      ++index;
      this.m_hyd.GOTM.compute_c3 = EVRALIX.Common.Parse.ParseBool(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.compute_c3);
      ++index;
      this.m_hyd.GOTM.Ri_st = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.Ri_st);
      ++index;
      this.m_hyd.GOTM.length_lim = EVRALIX.Common.Parse.ParseBool(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.length_lim);
      ++index;
      this.m_hyd.GOTM.galp = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.galp);
      ++index;
      this.m_hyd.GOTM.k_min = EVRALIX.Common.Parse.ParseDbl(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.k_min);
      ++index;
      this.m_hyd.GOTM.eps_min = EVRALIX.Common.Parse.ParseDbl(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.eps_min);
      ++index;
      this.m_hyd.GOTM.kb_min = EVRALIX.Common.Parse.ParseDbl(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.kb_min);
      ++index;
      this.m_hyd.GOTM.epsb_min = EVRALIX.Common.Parse.ParseDbl(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.epsb_min);
    }

    /// <summary>
    /// Called by frmOptionView with its option set and grid. It checks the Prandtl number (Def[1])
    /// and the four minimums (Def[9] to Def[12]).
    /// </summary>
    private void ValidateData(object sender, EVRALIX.ValidateDataEventArgs e)
    {
      EVRALIX.Generic_Options menu = e.Options;
      DataGridView table = e.Table;
      this.m_dataValidated = true;
      float[] numArray = new float[5];
      // float.TryParse leaves 0 when the text does not parse, so text such as "abc" is treated
      // like a zero below.
      float.TryParse(menu.Def[1], out numArray[0]);
      float.TryParse(menu.Def[9], out numArray[1]);
      float.TryParse(menu.Def[10], out numArray[2]);
      float.TryParse(menu.Def[11], out numArray[3]);
      float.TryParse(menu.Def[12], out numArray[4]);
      for (int index = 0; index < numArray.Length; ++index)
      {
        if ((double) numArray[index] == 0.0)
          this.m_dataValidated = false;
      }
      // Column 2 of each row is coloured pink for a zero and white otherwise. For example, k_min
      // entered as 0 turns row 9 pink, and the dialog gets a false result.
      if (!this.m_dataValidated)
      {
        if ((double) numArray[0] == 0.0)
          table.Rows[1].Cells[2].Style.BackColor = System.Drawing.Color.LightPink;
        else
          table.Rows[1].Cells[2].Style.BackColor = System.Drawing.Color.White;
        if ((double) numArray[1] == 0.0)
          table.Rows[9].Cells[2].Style.BackColor = System.Drawing.Color.LightPink;
        else
          table.Rows[9].Cells[2].Style.BackColor = System.Drawing.Color.White;
        if ((double) numArray[2] == 0.0)
          table.Rows[10].Cells[2].Style.BackColor = System.Drawing.Color.LightPink;
        else
          table.Rows[10].Cells[2].Style.BackColor = System.Drawing.Color.White;
        if ((double) numArray[3] == 0.0)
          table.Rows[11].Cells[2].Style.BackColor = System.Drawing.Color.LightPink;
        else
          table.Rows[11].Cells[2].Style.BackColor = System.Drawing.Color.White;
        if ((double) numArray[4] == 0.0)
          table.Rows[12].Cells[2].Style.BackColor = System.Drawing.Color.LightPink;
        else
          table.Rows[12].Cells[2].Style.BackColor = System.Drawing.Color.White;
        EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Error: Bad value. The value should not be zero!"), "Turbulence Parameters", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      e.Result = this.m_dataValidated;
    }

    /// <summary>
    /// Seven k-epsilon coefficients, opened by btnModelOptions_Click for length scale method 8. The
    /// read-back follows the same index order as the fill.
    /// </summary>
    private void K_EpsParam()
    {
      int index = 0;
      EVRALIX.EE_General.GenOpts.Caption = string.Format("k-epsilon Parameters");
      EVRALIX.EE_General.GenOpts.nOpts = 7;
      EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Prompt[0] = "Dissipation equation ce1";
      EVRALIX.EE_General.GenOpts.Prompt[1] = "Dissipation equation ce2";
      EVRALIX.EE_General.GenOpts.Prompt[2] = "Stable stratification ce3 minus";
      EVRALIX.EE_General.GenOpts.Prompt[3] = "Unstable stratification ce3 plus";
      EVRALIX.EE_General.GenOpts.Prompt[4] = "VSchmidt number for tke diffusivity";
      EVRALIX.EE_General.GenOpts.Prompt[5] = "Schmidt number for dissipation diffusivity";
      EVRALIX.EE_General.GenOpts.Prompt[6] = "Wave breaking parameterisation";
      index = 0;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.dissipation_equation_ce1.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.dissipation_equation_ce2.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.stable_stratification_ce3minus.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.unstable_stratification_ce3plus.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.Schmidt_number_for_tke_diffusivity.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.Schmidt_number_for_dissipation_diffusivity.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.wave_breaking_parameterisation.ToString();
      frmOptionView options = new frmOptionView((Form) null, false);
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) options);
      if (options.ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      index = 0;
      this.m_hyd.GOTM.dissipation_equation_ce1 = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.dissipation_equation_ce1);
      ++index;
      this.m_hyd.GOTM.dissipation_equation_ce2 = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.dissipation_equation_ce2);
      ++index;
      this.m_hyd.GOTM.stable_stratification_ce3minus = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.stable_stratification_ce3minus);
      ++index;
      this.m_hyd.GOTM.unstable_stratification_ce3plus = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.unstable_stratification_ce3plus);
      ++index;
      this.m_hyd.GOTM.Schmidt_number_for_tke_diffusivity = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.Schmidt_number_for_tke_diffusivity);
      ++index;
      this.m_hyd.GOTM.Schmidt_number_for_dissipation_diffusivity = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.Schmidt_number_for_dissipation_diffusivity);
      ++index;
      this.m_hyd.GOTM.wave_breaking_parameterisation = EVRALIX.Common.Parse.ParseBool(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.wave_breaking_parameterisation);
    }

    /// <summary>
    /// Four integer method options that live in ControlData...Closure.GOTM, not in m_hyd.GOTM. They
    /// are parsed back with ParseInt.
    /// </summary>
    private void AdvancedOpt()
    {
      int index = 0;
      EVRALIX.EE_General.GenOpts.Caption = string.Format("Advanced Options");
      EVRALIX.EE_General.GenOpts.nOpts = 4;
      EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Prompt[0] = "Bottom roughness and bottom friction velocity method";
      EVRALIX.EE_General.GenOpts.Prompt[1] = "Surface roughness method";
      EVRALIX.EE_General.GenOpts.Prompt[2] = "Buoyancy frequency squared method";
      EVRALIX.EE_General.GenOpts.Prompt[3] = "Shear frequency squared method";
      index = 0;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.BottomFriction.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.SurfaceRoughness.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.BuoyancyFreq.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.ShearFreq.ToString();
      frmOptionView frmOptionView = new frmOptionView((Form) null, false);
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) frmOptionView);
      if (frmOptionView.ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      index = 0;
      this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.BottomFriction = EVRALIX.Common.Parse.ParseInt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.BottomFriction);
      ++index;
      this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.SurfaceRoughness = EVRALIX.Common.Parse.ParseInt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.SurfaceRoughness);
      ++index;
      this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.BuoyancyFreq = EVRALIX.Common.Parse.ParseInt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.BuoyancyFreq);
      ++index;
      this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.ShearFreq = EVRALIX.Common.Parse.ParseInt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.ShearFreq);
    }

    /// <summary>
    /// Seven Mellor-Yamada coefficients, opened for length scale method 9. Entry 5 (length) is
    /// shown as a choice list instead of free text.
    /// </summary>
    private void my_param()
    {
      int index = 0;
      EVRALIX.EE_General.GenOpts.Caption = string.Format("“Mellor-Yamada Parameters");
      EVRALIX.EE_General.GenOpts.nOpts = 7;
      EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Prompt[0] = "Coefficient e1 in q^2 l equation";
      EVRALIX.EE_General.GenOpts.Prompt[1] = "Coefficient e2 in q^2 l equation";
      EVRALIX.EE_General.GenOpts.Prompt[2] = "Coefficient e3 in q ^ 2 l equation";
      EVRALIX.EE_General.GenOpts.Prompt[3] = "Turbulent diffusivities of q^2 (= 2k)";
      EVRALIX.EE_General.GenOpts.Prompt[4] = "Turbulent diffusivities of q^2 l";
      EVRALIX.EE_General.GenOpts.Prompt[5] = "Barotropic length scale in q^2 l equation";
      EVRALIX.EE_General.GenOpts.Prompt[6] = "Stabilize stability functions";
      index = 0;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.e1.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.e2.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.e3.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.sq.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.sl.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.length.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.new_constr.ToString();
      List<string> options = new List<string>()
      {
        "Parabolic shape",
        "Triangle shape",
        "For infinite depth",
        "Open channel flow"
      };
      List<List<string>> stringListList = new List<List<string>>();
      stringListList.Add(options);
      // Marks Def index 5 as the entry that uses the first list in stringListList.
      int[] indexNonREC = new int[1]{ 5 };
      // The stored length is 1-based, so length 2 preselects "Triangle shape".
      int[] defSelection = new int[1]
      {
        this.m_hyd.GOTM.length - 1
      };
      frmOptionView frmOptionView = new frmOptionView(EVRALIX.EE_General.GenOpts, stringListList, indexNonREC, defSelection);
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) frmOptionView);
      if (frmOptionView.ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      index = 0;
      this.m_hyd.GOTM.e1 = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.e1);
      ++index;
      this.m_hyd.GOTM.e2 = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.e2);
      ++index;
      this.m_hyd.GOTM.e3 = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.e3);
      ++index;
      this.m_hyd.GOTM.sq = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.sq);
      ++index;
      this.m_hyd.GOTM.sl = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.sl);
      ++index;
      // The lambda runs inside FindIndex, before the ++index below, so it reads Def[5]. For
      // example, "Open channel flow" gives 3 + 1 = 4. Text that matches no entry stores 0.
      this.m_hyd.GOTM.length = options.FindIndex((Predicate<string>) (option => option == EVRALIX.EE_General.GenOpts.Def[index])) + 1;
      ++index;
      this.m_hyd.GOTM.new_constr = EVRALIX.Common.Parse.ParseBool(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.new_constr);
    }

    /// <summary>
    /// Seven internal wave-mixing entries, opened when cbxTurbClosure shows First-Order. Entry 0
    /// (the method) is a choice list.
    /// </summary>
    private void wave_param()
    {
      int index = 0;
      EVRALIX.EE_General.GenOpts.Caption = string.Format("Internal Wave-Mixing");
      EVRALIX.EE_General.GenOpts.nOpts = 7;
      EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Prompt[0] = "Method";
      EVRALIX.EE_General.GenOpts.Prompt[1] = "Coefficient for Mellor internal wave model";
      EVRALIX.EE_General.GenOpts.Prompt[2] = "Britical value of TKE (m^2/s^2)";
      EVRALIX.EE_General.GenOpts.Prompt[3] = "Britical Richardson number for shear instability";
      EVRALIX.EE_General.GenOpts.Prompt[4] = "Background diffusivity for shear instability (m^2/s)";
      EVRALIX.EE_General.GenOpts.Prompt[5] = "Background viscosity for internal wave breaking (m^2/s)";
      EVRALIX.EE_General.GenOpts.Prompt[6] = "Background diffusivity for internal wave breaking (m^2/s)";
      index = 0;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.iw_model.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.alpha.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.klimiw.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.rich_cr.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.numshear.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.numiw.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.nuhiw.ToString();
      List<string> options = new List<string>()
      {
        "Off",
        "Mellor (1989)",
        "Large et al. (1994)"
      };
      List<List<string>> stringListList = new List<List<string>>();
      stringListList.Add(options);
      // A new int[1] holds a single 0, so the choice list is attached to Def index 0.
      int[] indexNonREC = new int[1];
      // iw_model is stored 0-based, 0 being "Off", so it is used as the list index without
      // adjusting it.
      int[] defSelection = new int[1]
      {
        this.m_hyd.GOTM.iw_model
      };
      frmOptionView frmOptionView = new frmOptionView(EVRALIX.EE_General.GenOpts, stringListList, indexNonREC, defSelection);
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) frmOptionView);
      if (frmOptionView.ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      index = 0;
      // No +1 here, matching the 0-based storage. "Large et al. (1994)" gives 2, and text that
      // matches no entry stores -1.
      this.m_hyd.GOTM.iw_model = options.FindIndex((Predicate<string>) (option => option == EVRALIX.EE_General.GenOpts.Def[index]));
      ++index;
      this.m_hyd.GOTM.alpha = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.alpha);
      ++index;
      this.m_hyd.GOTM.klimiw = EVRALIX.Common.Parse.ParseDbl(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.klimiw);
      ++index;
      this.m_hyd.GOTM.rich_cr = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.rich_cr);
      ++index;
      this.m_hyd.GOTM.numshear = EVRALIX.Common.Parse.ParseDbl(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.numshear);
      ++index;
      this.m_hyd.GOTM.numiw = EVRALIX.Common.Parse.ParseDbl(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.numiw);
      ++index;
      this.m_hyd.GOTM.nuhiw = EVRALIX.Common.Parse.ParseDbl(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.nuhiw);
    }

    /// <summary>
    /// Sixteen entries. Indexes 0 to 3 are choice lists for the method numbers, and indexes 4 to 15
    /// hold the six cc and six ct coefficients.
    /// </summary>
    private void scnd_model()
    {
      int index = 0;
      EVRALIX.EE_General.GenOpts.Caption = string.Format("Second-Order Model Parameters");
      EVRALIX.EE_General.GenOpts.nOpts = 16;
      EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Prompt[0] = "Second-Order method";
      EVRALIX.EE_General.GenOpts.Prompt[1] = "Equation for buoyancy variance";
      EVRALIX.EE_General.GenOpts.Prompt[2] = "Equation for variance destruction method";
      EVRALIX.EE_General.GenOpts.Prompt[3] = "Coefficients of second-order model";
      EVRALIX.EE_General.GenOpts.Prompt[4] = "cc1";
      EVRALIX.EE_General.GenOpts.Prompt[5] = "cc2";
      EVRALIX.EE_General.GenOpts.Prompt[6] = "cc3";
      EVRALIX.EE_General.GenOpts.Prompt[7] = "cc4";
      EVRALIX.EE_General.GenOpts.Prompt[8] = "cc5";
      EVRALIX.EE_General.GenOpts.Prompt[9] = "cc6";
      EVRALIX.EE_General.GenOpts.Prompt[10] = "ct1";
      EVRALIX.EE_General.GenOpts.Prompt[11] = "ct2";
      EVRALIX.EE_General.GenOpts.Prompt[12] = "ct3";
      EVRALIX.EE_General.GenOpts.Prompt[13] = "ct4";
      EVRALIX.EE_General.GenOpts.Prompt[14] = "ct5";
      EVRALIX.EE_General.GenOpts.Prompt[15] = "ctt";
      index = 0;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.scnd_method.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.kb_method.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.epsb_method.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.scnd_coeff.ToString();
      ++index;
      // cc[c] goes to Def[4 + c] and ct[c] to Def[10 + c]. For example, c = 2 fills Def[6] and
      // Def[12].
      for (int coefficient = 0; coefficient < 6; ++coefficient)
      {
        EVRALIX.EE_General.GenOpts.Def[index + coefficient] = this.m_hyd.GOTM.cc[coefficient].ToString();
        EVRALIX.EE_General.GenOpts.Def[index + coefficient + 6] = this.m_hyd.GOTM.ct[coefficient].ToString();
      }
      List<string> options1 = new List<string>()
      {
        "Quasi-equilibrium",
        "Weak- equilibrium"
      };
      List<string> options2 = new List<string>()
      {
        "Algebraic",
        "Prognostic"
      };
      List<string> options3 = new List<string>()
      {
        "Algebraic"
      };
      List<string> options4 = new List<string>()
      {
        "Gibson and Launder (1978)",
        "Mellor and Yamada (1982)",
        "Kantha and Clayson (1994)",
        "Luyten et al. (1996)",
        "Canuto et al. (2001) (version A)",
        "Canuto et al. (2001) (version B)",
        "Cheng et al. (2002)"
      };
      List<List<string>> stringListList = new List<List<string>>();
      stringListList.Add(options1);
      stringListList.Add(options2);
      stringListList.Add(options3);
      stringListList.Add(options4);
      // The four lists map in order to Def indexes 0 to 3.
      int[] indexNonREC = new int[4]{ 0, 1, 2, 3 };
      // The stored methods are 1-based. For example, scnd_coeff 2 preselects "Mellor and Yamada
      // (1982)".
      int[] defSelection = new int[4]
      {
        this.m_hyd.GOTM.scnd_method - 1,
        this.m_hyd.GOTM.kb_method - 1,
        this.m_hyd.GOTM.epsb_method - 1,
        this.m_hyd.GOTM.scnd_coeff - 1
      };
      frmOptionView frmOptionView = new frmOptionView(EVRALIX.EE_General.GenOpts, stringListList, indexNonREC, defSelection);
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) frmOptionView);
      if (frmOptionView.ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      index = 0;
      // FindIndex gives the 0-based list position, or -1 when the text matches no entry, and 1 is
      // added to store the 1-based method. The lambda reads index when FindIndex runs, so each call must come before
      // the following ++index.
      this.m_hyd.GOTM.scnd_method = options1.FindIndex((Predicate<string>) (option => option == EVRALIX.EE_General.GenOpts.Def[index])) + 1;
      ++index;
      this.m_hyd.GOTM.kb_method = options2.FindIndex((Predicate<string>) (option => option == EVRALIX.EE_General.GenOpts.Def[index])) + 1;
      ++index;
      this.m_hyd.GOTM.epsb_method = options3.FindIndex((Predicate<string>) (option => option == EVRALIX.EE_General.GenOpts.Def[index])) + 1;
      ++index;
      this.m_hyd.GOTM.scnd_coeff = options4.FindIndex((Predicate<string>) (option => option == EVRALIX.EE_General.GenOpts.Def[index])) + 1;
      ++index;
      // index is 4 after the four list entries, so the offsets match the fill loop above.
      for (int coefficient = 0; coefficient < 6; ++coefficient)
      {
        this.m_hyd.GOTM.cc[coefficient] = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index + coefficient], this.m_hyd.GOTM.cc[coefficient]);
        this.m_hyd.GOTM.ct[coefficient] = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index + coefficient + 6], this.m_hyd.GOTM.ct[coefficient]);
      }
    }

    /// <summary>
    /// Thirteen generic length scale entries, opened for length scale method 10. Entry 0 is parsed
    /// as a bool and the rest as floats.
    /// </summary>
    private void Generic()
    {
      int index = 0;
      EVRALIX.EE_General.GenOpts.Caption = string.Format("Generic Length Scale Parameters");
      EVRALIX.EE_General.GenOpts.nOpts = 13;
      EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
      EVRALIX.EE_General.GenOpts.Prompt[0] = "Compute the model parameters";
      EVRALIX.EE_General.GenOpts.Prompt[1] = "Exponent for k";
      EVRALIX.EE_General.GenOpts.Prompt[2] = "Exponent for l";
      EVRALIX.EE_General.GenOpts.Prompt[3] = "Exponent for cm0";
      EVRALIX.EE_General.GenOpts.Prompt[4] = "Empirical coefficient cpsi1 in psi equation";
      EVRALIX.EE_General.GenOpts.Prompt[5] = "Empirical coefficient cpsi2 in psi equation";
      EVRALIX.EE_General.GenOpts.Prompt[6] = "cpsi3 for stable stratification";
      EVRALIX.EE_General.GenOpts.Prompt[7] = "cpsi3 for unstable stratification";
      EVRALIX.EE_General.GenOpts.Prompt[8] = "Schmidt number for TKE diffusivity";
      EVRALIX.EE_General.GenOpts.Prompt[9] = "Schmidt number for psi diffusivity";
      EVRALIX.EE_General.GenOpts.Prompt[10] = "Temporal decay rate d in homogeneous turbulence";
      EVRALIX.EE_General.GenOpts.Prompt[11] = "Decay exponent alpha";
      EVRALIX.EE_General.GenOpts.Prompt[12] = "Slope L of the length scale in shear-free turbulence";
      index = 0;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.compute_param.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.gen_m.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.gen_n.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.gen_p.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.cpsi1.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.cpsi2.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.cpsi3minus.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.cpsi3plus.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.sig_kpsi.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.sig_psi.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.gen_d.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.gen_alpha.ToString();
      ++index;
      EVRALIX.EE_General.GenOpts.Def[index] = this.m_hyd.GOTM.gen_l.ToString();
      frmOptionView frmOptionView = new frmOptionView((Form) null, false);
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) frmOptionView);
      if (frmOptionView.ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      index = 0;
      this.m_hyd.GOTM.compute_param = EVRALIX.Common.Parse.ParseBool(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.compute_param);
      ++index;
      this.m_hyd.GOTM.gen_m = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.gen_m);
      ++index;
      this.m_hyd.GOTM.gen_n = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.gen_n);
      ++index;
      this.m_hyd.GOTM.gen_p = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.gen_p);
      ++index;
      this.m_hyd.GOTM.cpsi1 = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.cpsi1);
      ++index;
      this.m_hyd.GOTM.cpsi2 = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.cpsi2);
      ++index;
      this.m_hyd.GOTM.cpsi3minus = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.cpsi3minus);
      ++index;
      this.m_hyd.GOTM.cpsi3plus = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.cpsi3plus);
      ++index;
      this.m_hyd.GOTM.sig_kpsi = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.sig_kpsi);
      ++index;
      this.m_hyd.GOTM.sig_psi = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.sig_psi);
      ++index;
      this.m_hyd.GOTM.gen_d = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.gen_d);
      ++index;
      this.m_hyd.GOTM.gen_alpha = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.gen_alpha);
      ++index;
      this.m_hyd.GOTM.gen_l = EVRALIX.Common.Parse.ParseFlt(EVRALIX.EE_General.GenOpts.Def[index], this.m_hyd.GOTM.gen_l);
    }

    /// <summary>
    /// Only the dynamic length scale methods (indexes 7 to 9) have a parameter dialog.
    /// cbxlen_scale_method_SelectedIndexChanged disables the button below 7 too.
    /// </summary>
    private void btnModelOptions_Click(object sender, EventArgs e)
    {
      if (this.cbxlen_scale_method.SelectedIndex < 7)
        return;
      // Index 7 is method 8, the dissipation rate equation. Index 8 is method 9, the Mellor-Yamada
      // q^2 l equation. Index 9 is method 10, generic length scale.
      int lengthScaleMethod = this.cbxlen_scale_method.SelectedIndex + 1;
      if (lengthScaleMethod == 8)
        this.K_EpsParam();
      else if (lengthScaleMethod == 9)
        this.my_param();
      else if (lengthScaleMethod == 10)
        this.Generic();
    }

    private void btnSecondOrderModel_Click(object sender, EventArgs e)
    {
      // Index 0 (First-Order) opens the wave-mixing options. Any other index, including no
      // selection, opens the second-order form. cbxTurbClosure_SelectedIndexChanged sets the
      // button text to match.
      if (this.cbxTurbClosure.SelectedIndex == 0)
      {
        this.wave_param();
      }
      else
      {
        frmVerticalTurbulence_GOTM_SecondOrder turbulenceGotmSecondOrder = new frmVerticalTurbulence_GOTM_SecondOrder(this.m_model);
        EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) turbulenceGotmSecondOrder);
        turbulenceGotmSecondOrder.ShowDialog((IWin32Window) this);
      }
    }

    /// <summary>
    /// Applies each preset's length scale and TKE choice. Setting cbxlen_scale_method also raises
    /// its handler, which enables Model Parameters because every preset index is 7 or more.
    /// </summary>
    private void cbxClosureModel_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.cbxClosureModel.SelectedIndex == 3 || this.cbxClosureModel.SelectedIndex == 2)
      {
        // k-omega and Generic both use the generic length scale (index 9). k-omega also selects
        // the k-epsilon style TKE equation, while Generic leaves the TKE combo unchanged.
        this.cbxlen_scale_method.SelectedIndex = 9;
        if (this.cbxClosureModel.SelectedIndex == 2)
          this.cbxTKEEq.SelectedIndex = 1;
      }
      else if (this.cbxClosureModel.SelectedIndex == 1)
      {
        // k-epsilon uses the dissipation rate equation with the k-epsilon style TKE equation.
        this.cbxlen_scale_method.SelectedIndex = 7;
        this.cbxTKEEq.SelectedIndex = 1;
      }
      else if (this.cbxClosureModel.SelectedIndex == 0)
      {
        // Mellor-Yamada uses its own q^2 l length scale with the q^2/2 TKE equation.
        this.cbxlen_scale_method.SelectedIndex = 8;
        this.cbxTKEEq.SelectedIndex = 2;
      }
      // The rebuild is skipped only when customisation is stored as on and the stored
      // Closure.Option (0 read as 1) already equals the selection, so loading a customised setup keeps its
      // parameters. The length scale and TKE combos above are overwritten with the preset before
      // this test in every case.
      if (this.m_hyd.ControlData.Turbulence.Vertical.Closure.GOTM.Custom != 0 && Math.Max(this.m_hyd.ControlData.Turbulence.Vertical.Closure.Option, 1) == this.cbxClosureModel.SelectedIndex + 1)
        return;
      // Replaces the whole GOTM object with the preset for the 1-based closure number. Any values
      // set through the parameter dialogs on the old object are dropped.
      this.m_hyd.GOTM = new EVRALIX.EFDC.GOTM(this.cbxClosureModel.SelectedIndex + 1);
    }

    /// <summary>
    /// btnOK has DialogResult OK, so the dialog closes after GetControls returns. Cancel only
    /// closes: anything the parameter dialogs already wrote into m_hyd stays there.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e) => this.GetControls();

    /// <summary>
    /// Second-Order gets the second-order form button. The stability method combo and its label
    /// show only for First-Order.
    /// </summary>
    private void cbxTurbClosure_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.btnSecondOrderModel.Text = this.cbxTurbClosure.SelectedIndex == 1 ? "Second-Order Model" : "Internal Wave-Mixing";
      this.cbxstab_method.Visible = this.cbxTurbClosure.SelectedIndex == 0;
      this.label76.Visible = this.cbxTurbClosure.SelectedIndex == 0;
    }

    private void cbxlen_scale_method_SelectedIndexChanged(object sender, EventArgs e) => this.btnModelParameters.Enabled = this.cbxlen_scale_method.SelectedIndex >= 7;

    /// <summary>
    /// Gets both the model and the hydrodynamic module. Only the roughness array is taken from the
    /// result, and GetControls applies it.
    /// </summary>
    private void btnAdvGOTMOpts_Click(object sender, EventArgs e)
    {
      frmVerticalTurbulence_GOTM_Advanced verticalTurbulenceGotmAdvanced = new frmVerticalTurbulence_GOTM_Advanced(this.m_model, this.m_hyd);
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) verticalTurbulenceGotmAdvanced);
      if (verticalTurbulenceGotmAdvanced.ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      this.Bot_Roughness = verticalTurbulenceGotmAdvanced.Bot_Roughness;
    }

    /// <summary>
    /// Does the same as chkCustomMod_CheckedChanged except that it does not move lblAVBO and its
    /// Edit button.
    /// </summary>
    private void chkCustomeMod_CheckedChanged(object sender, EventArgs e)
    {
      this.grpCustomPar.Visible = this.chkCustomMod.Checked;
      this.grpCustomTurb.Visible = this.chkCustomMod.Checked;
      if (!this.chkCustomMod.Checked)
        return;
      this.cbxTKEEq.SelectedIndex = this.m_hyd.GOTM.tke_method - 1;
      this.cbxlen_scale_method.SelectedIndex = this.m_hyd.GOTM.len_scale_method - 1;
      if (EVRALIX.Common.Numerics.MathHelpers.IsBetween((double) (this.m_hyd.GOTM.turb_method - 2), 0.0, 1.0))
        this.cbxTurbClosure.SelectedIndex = this.m_hyd.GOTM.turb_method - 2;
      this.cbxstab_method.SelectedIndex = this.m_hyd.GOTM.stab_method - 1;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
    }

    private void frmHydroTurb_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      EVRALIX.Common.CommonLib.ShowHelp((Form) this);
    }

    private void frmHydroTurb_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Control control = (Control) sender;
      EVRALIX.Common.CommonLib.ShowHelp((Form) this);
      hlpevent.Handled = true;
    }

    /// <summary>
    /// Showing the custom groups loads the GOTM method numbers into the combos (1-based numbers to
    /// 0-based indexes). Setting those combos raises their own handlers, which update the button
    /// text and the enabled state.
    /// </summary>
    private void chkCustomMod_CheckedChanged(object sender, EventArgs e)
    {
      this.grpCustomPar.Visible = this.chkCustomMod.Checked;
      this.grpCustomTurb.Visible = this.chkCustomMod.Checked;
      if (this.chkCustomMod.Checked)
      {
        this.cbxTKEEq.SelectedIndex = this.m_hyd.GOTM.tke_method - 1;
        this.cbxlen_scale_method.SelectedIndex = this.m_hyd.GOTM.len_scale_method - 1;
        if (EVRALIX.Common.Numerics.MathHelpers.IsBetween((double) (this.m_hyd.GOTM.turb_method - 2), 0.0, 1.0))
          this.cbxTurbClosure.SelectedIndex = this.m_hyd.GOTM.turb_method - 2;
        this.cbxstab_method.SelectedIndex = this.m_hyd.GOTM.stab_method - 1;
        // With the custom groups shown, the Edit row moves 10 pixels below grpCustomTurb.
        // Otherwise it moves up into grpCustomTurb's place.
        this.lblAVBO.Top = this.grpCustomTurb.Top + this.grpCustomTurb.Height + 10;
      }
      else
        this.lblAVBO.Top = this.grpCustomTurb.Top;
      this.btnAVBOEdit.Top = this.lblAVBO.Top;
    }

    /// <summary>
    /// Spatial variation hides nothing but enables the map controls and disables the two constant
    /// text boxes. The average always shows MapAVO here, whatever cbxCoefficient shows, and a null
    /// map shows 0.
    /// </summary>
    private void chkSpatial_CheckedChanged(object sender, EventArgs e)
    {
      this.label29.Visible = this.chkSpatial.Checked;
      this.cbxCoefficient.Visible = this.chkSpatial.Checked;
      this.btnAssign.Visible = this.chkSpatial.Checked;
      this.txtEFDCAVO.Enabled = !this.chkSpatial.Checked;
      this.txtEFDCABO.Enabled = !this.chkSpatial.Checked;
      this.lblAverageValue.Visible = this.chkSpatial.Checked;
      this.txtAverageValue.Visible = this.chkSpatial.Checked;
      this.txtAverageValue.Text = this.GetAverage(this.m_hyd.MapAVO)[0].ToString("G7");
    }

    /// <summary>
    /// Index 0 edits the AVO map and index 1 the ABO map. cbxCoefficient allows typed text, so any
    /// other index returns without doing anything.
    /// </summary>
    private void btnAssign_Click(object sender, EventArgs e)
    {
      if (this.cbxCoefficient.SelectedIndex == 0)
      {
        // A missing map is created as Grid.LC zeros and stored before the dialog opens, so it
        // stays even if the dialog is cancelled.
        if (this.m_hyd.MapAVO == null)
          this.m_hyd.MapAVO = new float[this.m_model.Grid.LC];
        frmInterp2D frmInterp2D = new frmInterp2D(this.m_model.Grid, this.m_hyd.MapAVO);
        frmInterp2D.Text = string.Format("{0}: {1}", (object) EVRALIX.EFDC.Constants.InterpolationFormTitle, (object) "AVO");
        EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) frmInterp2D);
        if (frmInterp2D.ShowDialog((IWin32Window) this) != DialogResult.OK)
          return;
        // The map is replaced by the dialog's Results, and the average shown is refreshed from the
        // new map.
        this.m_hyd.MapAVO = frmInterp2D.Results;
        this.txtAverageValue.Text = this.GetAverage(this.m_hyd.MapAVO)[0].ToString("G7");
      }
      else
      {
        if (this.cbxCoefficient.SelectedIndex != 1)
          return;
        if (this.m_hyd.MapABO == null)
          this.m_hyd.MapABO = new float[this.m_model.Grid.LC];
        frmInterp2D frmInterp2D = new frmInterp2D(this.m_model.Grid, this.m_hyd.MapABO);
        frmInterp2D.Text = string.Format("{0}: {1}", (object) EVRALIX.EFDC.Constants.InterpolationFormTitle, (object) "ABO");
        EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) frmInterp2D);
        if (frmInterp2D.ShowDialog((IWin32Window) this) != DialogResult.OK)
          return;
        this.m_hyd.MapABO = frmInterp2D.Results;
        this.txtAverageValue.Text = this.GetAverage(this.m_hyd.MapABO)[0].ToString("G7");
      }
    }

    /// <summary>
    /// The maximum boxes can be edited only while the maximum option is checked. GetControls saves
    /// their text either way.
    /// </summary>
    private void chkISAVBMN_CheckedChanged(object sender, EventArgs e)
    {
      this.txtAVMX.Enabled = this.chkISAVBMN.Checked;
      this.txtABMX.Enabled = this.chkISAVBMN.Checked;
    }

    /// <summary>
    /// Index 0 shows the AVO average. Any other index, including typed text, shows ABO.
    /// </summary>
    private void cbxCoefficient_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.cbxCoefficient.SelectedIndex == 0)
        this.txtAverageValue.Text = this.GetAverage(this.m_hyd.MapAVO)[0].ToString("G7");
      else
        this.txtAverageValue.Text = this.GetAverage(this.m_hyd.MapABO)[0].ToString("G7");
    }

    /// <summary>
    /// Passes the model and the hydrodynamic module. The title joins the interpolation form title
    /// with "ABO".
    /// </summary>
    private void btnAVBOEdit_Click(object sender, EventArgs e)
    {
      frmVerticalTurbulence_OrigMY turbulenceOrigMy = new frmVerticalTurbulence_OrigMY(this.m_model, this.m_hyd);
      turbulenceOrigMy.Text = string.Format("{0}: {1}", (object) EVRALIX.EFDC.Constants.InterpolationFormTitle, (object) "ABO");
      EVRALIX.Common.Utilities.SetControlCenter((Form) this, (Form) turbulenceOrigMy);
      turbulenceOrigMy.ShowDialog((IWin32Window) this);
    }

    /// <summary>
    /// Disposes the designer container, which owns toolTip1, before the base form cleans up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout and event wiring. The combo item orders carry meaning: cbxstab_method
    /// matches stab_method 1 to 4, cbxlen_scale_method matches len_scale_method 1 to 10,
    /// cbxClosureModel matches Closure.Option 1 to 4, and cbxTurbClosure matches turb_method 2 to
    /// 3. Reordering items changes what is stored. No radio button starts checked, so SetControls
    /// makes the first selection. The designer places pnlGeneralOcean beside the other groups and
    /// the form 1455 pixels wide; SetControls moves the panel left and narrows the form.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = (IContainer) new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof (EVRALIX.EE.frmHydroVerticalTurb));
      this.pnlOK = new System.Windows.Forms.Panel();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.cbxstab_method = new System.Windows.Forms.ComboBox();
      this.cbxlen_scale_method = new System.Windows.Forms.ComboBox();
      this.txtEFDCABO = new System.Windows.Forms.TextBox();
      this.txtEFDCAVO = new System.Windows.Forms.TextBox();
      this.chkISAVBMN = new System.Windows.Forms.CheckBox();
      this.txtABMX = new System.Windows.Forms.TextBox();
      this.txtAVMX = new System.Windows.Forms.TextBox();
      this.chkSpatial = new System.Windows.Forms.CheckBox();
      this.btnAssign = new System.Windows.Forms.Button();
      this.lblAdvanced = new System.Windows.Forms.Label();
      this.grpVertical = new System.Windows.Forms.GroupBox();
      this.cbxISFAVB = new System.Windows.Forms.ComboBox();
      this.label14 = new System.Windows.Forms.Label();
      this.cbxCoefficient = new System.Windows.Forms.ComboBox();
      this.txtAverageValue = new System.Windows.Forms.TextBox();
      this.lblAverageValue = new System.Windows.Forms.Label();
      this.label29 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.label9 = new System.Windows.Forms.Label();
      this.label53 = new System.Windows.Forms.Label();
      this.label54 = new System.Windows.Forms.Label();
      this.lblNoteKC = new System.Windows.Forms.Label();
      this.btnAdvancedOpts = new System.Windows.Forms.Button();
      this.grpConstVertical = new System.Windows.Forms.GroupBox();
      this.txtABO = new System.Windows.Forms.TextBox();
      this.label44 = new System.Windows.Forms.Label();
      this.txtAVO = new System.Windows.Forms.TextBox();
      this.label45 = new System.Windows.Forms.Label();
      this.pnlGeneralOcean = new System.Windows.Forms.Panel();
      this.lblAVBO = new System.Windows.Forms.Label();
      this.groupBox21 = new System.Windows.Forms.GroupBox();
      this.chkCustomMod = new System.Windows.Forms.CheckBox();
      this.cbxClosureModel = new System.Windows.Forms.ComboBox();
      this.label71 = new System.Windows.Forms.Label();
      this.label72 = new System.Windows.Forms.Label();
      this.btnAdvGOTMOpts = new System.Windows.Forms.Button();
      this.grpCustomTurb = new System.Windows.Forms.GroupBox();
      this.label76 = new System.Windows.Forms.Label();
      this.label75 = new System.Windows.Forms.Label();
      this.cbxTKEEq = new System.Windows.Forms.ComboBox();
      this.label74 = new System.Windows.Forms.Label();
      this.cbxTurbClosure = new System.Windows.Forms.ComboBox();
      this.label73 = new System.Windows.Forms.Label();
      this.grpCustomPar = new System.Windows.Forms.GroupBox();
      this.btnSecondOrderModel = new System.Windows.Forms.Button();
      this.btnModelParameters = new System.Windows.Forms.Button();
      this.btnTurbParams = new System.Windows.Forms.Button();
      this.btnGOTM_BC = new System.Windows.Forms.Button();
      this.btnAVBOEdit = new System.Windows.Forms.Button();
      this.grpOptions = new System.Windows.Forms.GroupBox();
      this.rbnGeneral = new System.Windows.Forms.RadioButton();
      this.rbnEFDC_Org = new System.Windows.Forms.RadioButton();
      this.rbnConstant = new System.Windows.Forms.RadioButton();
      this.rbnDisable = new System.Windows.Forms.RadioButton();
      this.pnlOK.SuspendLayout();
      this.grpVertical.SuspendLayout();
      this.grpConstVertical.SuspendLayout();
      this.pnlGeneralOcean.SuspendLayout();
      this.groupBox21.SuspendLayout();
      this.grpCustomTurb.SuspendLayout();
      this.grpCustomPar.SuspendLayout();
      this.grpOptions.SuspendLayout();
      this.SuspendLayout();
      this.pnlOK.Controls.Add((System.Windows.Forms.Control) this.btnCancel);
      this.pnlOK.Controls.Add((System.Windows.Forms.Control) this.btnOK);
      this.pnlOK.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlOK.Location = new System.Drawing.Point(0, 445);
      this.pnlOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.pnlOK.Name = "pnlOK";
      this.pnlOK.Size = new System.Drawing.Size(1455, 51);
      this.pnlOK.TabIndex = 94;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(597, 10);
      this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(88, 27);
      this.btnCancel.TabIndex = 91;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(477, 10);
      this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(88, 27);
      this.btnOK.TabIndex = 90;
      this.btnOK.Text = "&OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      this.cbxstab_method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxstab_method.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.cbxstab_method.FormattingEnabled = true;
      this.cbxstab_method.Items.AddRange(new object[4]
      {
        (object) "Constant",
        (object) "Munk and Anderson (1954)",
        (object) "Schumann and Gerz (1995)",
        (object) "Eifler and Schrimpf (1992)"
      });
      this.cbxstab_method.Location = new System.Drawing.Point(295, 119);
      this.cbxstab_method.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.cbxstab_method.Name = "cbxstab_method";
      this.cbxstab_method.Size = new System.Drawing.Size(214, 23);
      this.cbxstab_method.TabIndex = 19;
      this.toolTip1.SetToolTip((System.Windows.Forms.Control) this.cbxstab_method, "Stability functions");
      this.cbxlen_scale_method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxlen_scale_method.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.cbxlen_scale_method.FormattingEnabled = true;
      this.cbxlen_scale_method.Items.AddRange(new object[10]
      {
        (object) "Parabolic",
        (object) "Triangular",
        (object) "Xing and Davies (1995)",
        (object) "Robert and Ouellet (1987)",
        (object) "Blackadar (two boundaries) (1962)",
        (object) "Bougeault and Andre (1986)",
        (object) "Eifler and Schrimpf (ISPRAMIX) (1992)",
        (object) "Dynamic dissipation rate equation",
        (object) "Dynamic Mellor-Yamada q^2 l-equation",
        (object) "Generic length scale (GLS)"
      });
      this.cbxlen_scale_method.Location = new System.Drawing.Point(216, 85);
      this.cbxlen_scale_method.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.cbxlen_scale_method.Name = "cbxlen_scale_method";
      this.cbxlen_scale_method.Size = new System.Drawing.Size(293, 23);
      this.cbxlen_scale_method.TabIndex = 19;
      this.toolTip1.SetToolTip((System.Windows.Forms.Control) this.cbxlen_scale_method, "Dissipative length scale");
      this.cbxlen_scale_method.SelectedIndexChanged += new System.EventHandler(this.cbxlen_scale_method_SelectedIndexChanged);
      this.txtEFDCABO.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.txtEFDCABO.Location = new System.Drawing.Point(354, 58);
      this.txtEFDCABO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.txtEFDCABO.Name = "txtEFDCABO";
      this.txtEFDCABO.Size = new System.Drawing.Size(100, 23);
      this.txtEFDCABO.TabIndex = 10;
      this.txtEFDCABO.Text = "0.25";
      this.txtEFDCABO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.toolTip1.SetToolTip((System.Windows.Forms.Control) this.txtEFDCABO, "ABO: Background/Constant");
      this.txtEFDCAVO.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.txtEFDCAVO.Location = new System.Drawing.Point(354, 25);
      this.txtEFDCAVO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.txtEFDCAVO.Name = "txtEFDCAVO";
      this.txtEFDCAVO.Size = new System.Drawing.Size(100, 23);
      this.txtEFDCAVO.TabIndex = 8;
      this.txtEFDCAVO.Text = "1.0";
      this.txtEFDCAVO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.toolTip1.SetToolTip((System.Windows.Forms.Control) this.txtEFDCAVO, "AVO: Background/Constant");
      this.chkISAVBMN.AutoSize = true;
      this.chkISAVBMN.Location = new System.Drawing.Point(470, 168);
      this.chkISAVBMN.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.chkISAVBMN.Name = "chkISAVBMN";
      this.chkISAVBMN.Size = new System.Drawing.Size(107, 19);
      this.chkISAVBMN.TabIndex = 30;
      this.chkISAVBMN.Text = "Use Maximums";
      this.toolTip1.SetToolTip((System.Windows.Forms.Control) this.chkISAVBMN, "Apply maximum value limit for vertical eddy viscosity and diffusivity");
      this.chkISAVBMN.UseVisualStyleBackColor = true;
      this.chkISAVBMN.CheckedChanged += new System.EventHandler(this.chkISAVBMN_CheckedChanged);
      this.txtABMX.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.txtABMX.Location = new System.Drawing.Point(354, 180);
      this.txtABMX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.txtABMX.Name = "txtABMX";
      this.txtABMX.Size = new System.Drawing.Size(100, 23);
      this.txtABMX.TabIndex = 29;
      this.txtABMX.Text = "1.0e-8";
      this.txtABMX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.toolTip1.SetToolTip((System.Windows.Forms.Control) this.txtABMX, "ABMX, Only used if MAX option selected");
      this.txtAVMX.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.txtAVMX.Location = new System.Drawing.Point(354, 150);
      this.txtAVMX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.txtAVMX.Name = "txtAVMX";
      this.txtAVMX.Size = new System.Drawing.Size(100, 23);
      this.txtAVMX.TabIndex = 27;
      this.txtAVMX.Text = "1.0e-6";
      this.txtAVMX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.toolTip1.SetToolTip((System.Windows.Forms.Control) this.txtAVMX, "AVMX, Only used if MAX option selected");
      this.chkSpatial.AutoSize = true;
      this.chkSpatial.Location = new System.Drawing.Point(470, 43);
      this.chkSpatial.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.chkSpatial.Name = "chkSpatial";
      this.chkSpatial.Size = new System.Drawing.Size(95, 19);
      this.chkSpatial.TabIndex = 18;
      this.chkSpatial.Text = "Spatially Vary";
      this.toolTip1.SetToolTip((System.Windows.Forms.Control) this.chkSpatial, "Allow each cell to have a different ABO.");
      this.chkSpatial.UseVisualStyleBackColor = true;
      this.chkSpatial.CheckedChanged += new System.EventHandler(this.chkSpatial_CheckedChanged);
      this.btnAssign.Location = new System.Drawing.Point(470, 85);
      this.btnAssign.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnAssign.Name = "btnAssign";
      this.btnAssign.Size = new System.Drawing.Size(88, 27);
      this.btnAssign.TabIndex = 24;
      this.btnAssign.Text = "Assign";
      this.toolTip1.SetToolTip((System.Windows.Forms.Control) this.btnAssign, "Assign spatially varying ABO.");
      this.btnAssign.UseVisualStyleBackColor = true;
      this.btnAssign.Visible = false;
      this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
      this.lblAdvanced.Location = new System.Drawing.Point(154, 384);
      this.lblAdvanced.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.lblAdvanced.Name = "lblAdvanced";
      this.lblAdvanced.Size = new System.Drawing.Size(316, 23);
      this.lblAdvanced.TabIndex = 97;
      this.lblAdvanced.Text = "Advanced Turbulence Options:";
      this.lblAdvanced.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.cbxISFAVB);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.label14);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.chkISAVBMN);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.cbxCoefficient);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.txtABMX);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.txtAverageValue);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.lblAverageValue);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.label29);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.label8);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.txtEFDCABO);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.txtAVMX);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.label9);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.label53);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.txtEFDCAVO);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.label54);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.btnAssign);
      this.grpVertical.Controls.Add((System.Windows.Forms.Control) this.chkSpatial);
      this.grpVertical.Location = new System.Drawing.Point(14, 202);
      this.grpVertical.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.grpVertical.Name = "grpVertical";
      this.grpVertical.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.grpVertical.Size = new System.Drawing.Size(707, 247);
      this.grpVertical.TabIndex = 98;
      this.grpVertical.TabStop = false;
      this.grpVertical.Text = "Vertical Eddy Viscosity and Diffusivity";
      this.cbxISFAVB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxISFAVB.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.cbxISFAVB.FormattingEnabled = true;
      this.cbxISFAVB.Items.AddRange(new object[3]
      {
        (object) "No Filter",
        (object) "Average: T = ([t-1] + t)/2",
        (object) "Square root: T = √([t-1] * t)"
      });
      this.cbxISFAVB.Location = new System.Drawing.Point(354, 215);
      this.cbxISFAVB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.cbxISFAVB.Name = "cbxISFAVB";
      this.cbxISFAVB.Size = new System.Drawing.Size(279, 23);
      this.cbxISFAVB.TabIndex = 107;
      this.label14.Location = new System.Drawing.Point(112, 213);
      this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(234, 23);
      this.label14.TabIndex = 106;
      this.label14.Text = "Eddy Viscosity Time Advance Filter:";
      this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.cbxCoefficient.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.cbxCoefficient.FormattingEnabled = true;
      this.cbxCoefficient.Items.AddRange(new object[2]
      {
        (object) "AVO",
        (object) "ABO"
      });
      this.cbxCoefficient.Location = new System.Drawing.Point(354, 87);
      this.cbxCoefficient.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.cbxCoefficient.Name = "cbxCoefficient";
      this.cbxCoefficient.Size = new System.Drawing.Size(100, 23);
      this.cbxCoefficient.TabIndex = 105;
      this.cbxCoefficient.Visible = false;
      this.cbxCoefficient.SelectedIndexChanged += new System.EventHandler(this.cbxCoefficient_SelectedIndexChanged);
      this.txtAverageValue.Enabled = false;
      this.txtAverageValue.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.txtAverageValue.Location = new System.Drawing.Point(354, 118);
      this.txtAverageValue.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.txtAverageValue.Name = "txtAverageValue";
      this.txtAverageValue.Size = new System.Drawing.Size(100, 23);
      this.txtAverageValue.TabIndex = 103;
      this.txtAverageValue.Text = "0";
      this.txtAverageValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.txtAverageValue.Visible = false;
      this.lblAverageValue.Location = new System.Drawing.Point(153, 117);
      this.lblAverageValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.lblAverageValue.Name = "lblAverageValue";
      this.lblAverageValue.Size = new System.Drawing.Size(194, 23);
      this.lblAverageValue.TabIndex = 102;
      this.lblAverageValue.Text = "Average Value (m²/s):";
      this.lblAverageValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.lblAverageValue.Visible = false;
      this.label29.Location = new System.Drawing.Point(225, 87);
      this.label29.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label29.Name = "label29";
      this.label29.Size = new System.Drawing.Size(121, 23);
      this.label29.TabIndex = 104;
      this.label29.Text = "Coefficient:";
      this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.label29.Visible = false;
      this.label8.Location = new System.Drawing.Point(29, 180);
      this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(317, 23);
      this.label8.TabIndex = 28;
      this.label8.Text = "Max. Eddy Diffusivity (ABMX, m²/s):";
      this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.label9.Location = new System.Drawing.Point(26, 150);
      this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(321, 23);
      this.label9.TabIndex = 26;
      this.label9.Text = "Max. Kinematic Eddy Viscosity (AVMX, m²/s):";
      this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.label53.Location = new System.Drawing.Point(37, 57);
      this.label53.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label53.Name = "label53";
      this.label53.Size = new System.Drawing.Size(309, 23);
      this.label53.TabIndex = 9;
      this.label53.Text = "Background Eddy Diffusivity (ABO, m²/s):";
      this.label53.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.label54.Location = new System.Drawing.Point(54, 24);
      this.label54.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label54.Name = "label54";
      this.label54.Size = new System.Drawing.Size(293, 23);
      this.label54.TabIndex = 7;
      this.label54.Text = "Background Eddy Viscosity (AVO, m²/s):";
      this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.lblNoteKC.Location = new System.Drawing.Point(852, 18);
      this.lblNoteKC.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.lblNoteKC.Name = "lblNoteKC";
      this.lblNoteKC.Size = new System.Drawing.Size(453, 37);
      this.lblNoteKC.TabIndex = 96;
      this.lblNoteKC.Text = "Note: The turbulence closure is only available if the number of layers KC > 1";
      this.btnAdvancedOpts.Location = new System.Drawing.Point(477, 384);
      this.btnAdvancedOpts.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnAdvancedOpts.Name = "btnAdvancedOpts";
      this.btnAdvancedOpts.Size = new System.Drawing.Size(88, 27);
      this.btnAdvancedOpts.TabIndex = 101;
      this.btnAdvancedOpts.Text = "&Edit";
      this.btnAdvancedOpts.UseVisualStyleBackColor = true;
      this.btnAdvancedOpts.Click += new System.EventHandler(this.btnAdvancedOpts_Click);
      this.grpConstVertical.Controls.Add((System.Windows.Forms.Control) this.txtABO);
      this.grpConstVertical.Controls.Add((System.Windows.Forms.Control) this.label44);
      this.grpConstVertical.Controls.Add((System.Windows.Forms.Control) this.txtAVO);
      this.grpConstVertical.Controls.Add((System.Windows.Forms.Control) this.label45);
      this.grpConstVertical.Location = new System.Drawing.Point(14, 108);
      this.grpConstVertical.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.grpConstVertical.Name = "grpConstVertical";
      this.grpConstVertical.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.grpConstVertical.Size = new System.Drawing.Size(707, 88);
      this.grpConstVertical.TabIndex = 99;
      this.grpConstVertical.TabStop = false;
      this.grpConstVertical.Text = "Constant Vertical Eddy Viscosity and Diffusivity";
      this.txtABO.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.txtABO.Location = new System.Drawing.Point(565, 52);
      this.txtABO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.txtABO.Name = "txtABO";
      this.txtABO.Size = new System.Drawing.Size(116, 23);
      this.txtABO.TabIndex = 27;
      this.txtABO.Text = "1.0e-8";
      this.txtABO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.label44.Location = new System.Drawing.Point(245, 52);
      this.label44.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label44.Name = "label44";
      this.label44.Size = new System.Drawing.Size(316, 23);
      this.label44.TabIndex = 26;
      this.label44.Text = "Eddy Diffusivity (m²/s):";
      this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.txtAVO.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.txtAVO.Location = new System.Drawing.Point(565, 22);
      this.txtAVO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.txtAVO.Name = "txtAVO";
      this.txtAVO.Size = new System.Drawing.Size(116, 23);
      this.txtAVO.TabIndex = 25;
      this.txtAVO.Text = "1.0e-6";
      this.txtAVO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.label45.Location = new System.Drawing.Point(251, 22);
      this.label45.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label45.Name = "label45";
      this.label45.Size = new System.Drawing.Size(310, 23);
      this.label45.TabIndex = 24;
      this.label45.Text = "Eddy Viscosity (m²/s):";
      this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.pnlGeneralOcean.Controls.Add((System.Windows.Forms.Control) this.lblAVBO);
      this.pnlGeneralOcean.Controls.Add((System.Windows.Forms.Control) this.groupBox21);
      this.pnlGeneralOcean.Controls.Add((System.Windows.Forms.Control) this.grpCustomTurb);
      this.pnlGeneralOcean.Controls.Add((System.Windows.Forms.Control) this.grpCustomPar);
      this.pnlGeneralOcean.Controls.Add((System.Windows.Forms.Control) this.btnAVBOEdit);
      this.pnlGeneralOcean.Location = new System.Drawing.Point(728, 108);
      this.pnlGeneralOcean.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.pnlGeneralOcean.Name = "pnlGeneralOcean";
      this.pnlGeneralOcean.Size = new System.Drawing.Size(718, 340);
      this.pnlGeneralOcean.TabIndex = 102;
      this.lblAVBO.Location = new System.Drawing.Point(211, 305);
      this.lblAVBO.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.lblAVBO.Name = "lblAVBO";
      this.lblAVBO.Size = new System.Drawing.Size(316, 23);
      this.lblAVBO.TabIndex = 97;
      this.lblAVBO.Text = "Vertical Eddy Viscosity and Diffusivity:";
      this.lblAVBO.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.groupBox21.Controls.Add((System.Windows.Forms.Control) this.chkCustomMod);
      this.groupBox21.Controls.Add((System.Windows.Forms.Control) this.cbxClosureModel);
      this.groupBox21.Controls.Add((System.Windows.Forms.Control) this.label71);
      this.groupBox21.Controls.Add((System.Windows.Forms.Control) this.label72);
      this.groupBox21.Controls.Add((System.Windows.Forms.Control) this.btnAdvGOTMOpts);
      this.groupBox21.Location = new System.Drawing.Point(0, 0);
      this.groupBox21.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.groupBox21.Name = "groupBox21";
      this.groupBox21.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.groupBox21.Size = new System.Drawing.Size(707, 136);
      this.groupBox21.TabIndex = 26;
      this.groupBox21.TabStop = false;
      this.groupBox21.Text = "GOTM Presets and Customization";
      this.chkCustomMod.AutoSize = true;
      this.chkCustomMod.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.chkCustomMod.Location = new System.Drawing.Point(346, 108);
      this.chkCustomMod.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.chkCustomMod.Name = "chkCustomMod";
      this.chkCustomMod.Size = new System.Drawing.Size(156, 19);
      this.chkCustomMod.TabIndex = 89;
      this.chkCustomMod.Text = "Customize GOTM model";
      this.chkCustomMod.UseVisualStyleBackColor = true;
      this.chkCustomMod.CheckedChanged += new System.EventHandler(this.chkCustomMod_CheckedChanged);
      this.cbxClosureModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxClosureModel.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.cbxClosureModel.FormattingEnabled = true;
      this.cbxClosureModel.Items.AddRange(new object[4]
      {
        (object) "Mellor-Yamada",
        (object) "k-epsilon",
        (object) "k-omega",
        (object) "Generic"
      });
      this.cbxClosureModel.Location = new System.Drawing.Point(295, 74);
      this.cbxClosureModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.cbxClosureModel.Name = "cbxClosureModel";
      this.cbxClosureModel.Size = new System.Drawing.Size(214, 23);
      this.cbxClosureModel.TabIndex = 19;
      this.cbxClosureModel.SelectedIndexChanged += new System.EventHandler(this.cbxClosureModel_SelectedIndexChanged);
      this.label71.Location = new System.Drawing.Point(117, 74);
      this.label71.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label71.Name = "label71";
      this.label71.Size = new System.Drawing.Size(172, 23);
      this.label71.TabIndex = 18;
      this.label71.Text = "Closure Model Presets:";
      this.label71.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.label72.Location = new System.Drawing.Point(7, 18);
      this.label72.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label72.Name = "label72";
      this.label72.Size = new System.Drawing.Size(693, 53);
      this.label72.TabIndex = 7;
      this.label72.Text = componentResourceManager.GetString("label72.Text");
      this.btnAdvGOTMOpts.Location = new System.Drawing.Point(534, 72);
      this.btnAdvGOTMOpts.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnAdvGOTMOpts.Name = "btnAdvGOTMOpts";
      this.btnAdvGOTMOpts.Size = new System.Drawing.Size(163, 27);
      this.btnAdvGOTMOpts.TabIndex = 87;
      this.btnAdvGOTMOpts.Text = "Advanced Computation";
      this.btnAdvGOTMOpts.UseVisualStyleBackColor = true;
      this.btnAdvGOTMOpts.Click += new System.EventHandler(this.btnAdvGOTMOpts_Click);
      this.grpCustomTurb.Controls.Add((System.Windows.Forms.Control) this.cbxstab_method);
      this.grpCustomTurb.Controls.Add((System.Windows.Forms.Control) this.label76);
      this.grpCustomTurb.Controls.Add((System.Windows.Forms.Control) this.cbxlen_scale_method);
      this.grpCustomTurb.Controls.Add((System.Windows.Forms.Control) this.label75);
      this.grpCustomTurb.Controls.Add((System.Windows.Forms.Control) this.cbxTKEEq);
      this.grpCustomTurb.Controls.Add((System.Windows.Forms.Control) this.label74);
      this.grpCustomTurb.Controls.Add((System.Windows.Forms.Control) this.cbxTurbClosure);
      this.grpCustomTurb.Controls.Add((System.Windows.Forms.Control) this.label73);
      this.grpCustomTurb.Location = new System.Drawing.Point(0, 141);
      this.grpCustomTurb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.grpCustomTurb.Name = "grpCustomTurb";
      this.grpCustomTurb.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.grpCustomTurb.Size = new System.Drawing.Size(517, 156);
      this.grpCustomTurb.TabIndex = 26;
      this.grpCustomTurb.TabStop = false;
      this.grpCustomTurb.Text = "GOTM Turbulence Options ";
      this.label76.Location = new System.Drawing.Point(124, 119);
      this.label76.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label76.Name = "label76";
      this.label76.Size = new System.Drawing.Size(164, 23);
      this.label76.TabIndex = 18;
      this.label76.Text = "Stability Method:";
      this.label76.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.label75.Location = new System.Drawing.Point(44, 85);
      this.label75.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label75.Name = "label75";
      this.label75.Size = new System.Drawing.Size(164, 23);
      this.label75.TabIndex = 18;
      this.label75.Text = "Length Scale Method:";
      this.label75.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.cbxTKEEq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxTKEEq.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.cbxTKEEq.FormattingEnabled = true;
      this.cbxTKEEq.Items.AddRange(new object[3]
      {
        (object) "Algebraic Length Scale Equation",
        (object) "Differential Equation for TKE (k-epsilon style)",
        (object) "Differential Equation for q^2/2 (Mellor-Yamada style)"
      });
      this.cbxTKEEq.Location = new System.Drawing.Point(127, 52);
      this.cbxTKEEq.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.cbxTKEEq.Name = "cbxTKEEq";
      this.cbxTKEEq.Size = new System.Drawing.Size(382, 23);
      this.cbxTKEEq.TabIndex = 19;
      this.label74.Location = new System.Drawing.Point(7, 52);
      this.label74.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label74.Name = "label74";
      this.label74.Size = new System.Drawing.Size(113, 23);
      this.label74.TabIndex = 18;
      this.label74.Text = "TKE Equation:";
      this.label74.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.cbxTurbClosure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxTurbClosure.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 0);
      this.cbxTurbClosure.FormattingEnabled = true;
      this.cbxTurbClosure.Items.AddRange(new object[2]
      {
        (object) "First-Order",
        (object) "Second-Order"
      });
      this.cbxTurbClosure.Location = new System.Drawing.Point(295, 18);
      this.cbxTurbClosure.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.cbxTurbClosure.Name = "cbxTurbClosure";
      this.cbxTurbClosure.Size = new System.Drawing.Size(214, 23);
      this.cbxTurbClosure.TabIndex = 19;
      this.cbxTurbClosure.SelectedIndexChanged += new System.EventHandler(this.cbxTurbClosure_SelectedIndexChanged);
      this.label73.Location = new System.Drawing.Point(120, 18);
      this.label73.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label73.Name = "label73";
      this.label73.Size = new System.Drawing.Size(168, 23);
      this.label73.TabIndex = 18;
      this.label73.Text = "Turbulence Closure:";
      this.label73.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.grpCustomPar.Controls.Add((System.Windows.Forms.Control) this.btnSecondOrderModel);
      this.grpCustomPar.Controls.Add((System.Windows.Forms.Control) this.btnModelParameters);
      this.grpCustomPar.Controls.Add((System.Windows.Forms.Control) this.btnTurbParams);
      this.grpCustomPar.Controls.Add((System.Windows.Forms.Control) this.btnGOTM_BC);
      this.grpCustomPar.Location = new System.Drawing.Point(524, 141);
      this.grpCustomPar.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.grpCustomPar.Name = "grpCustomPar";
      this.grpCustomPar.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.grpCustomPar.Size = new System.Drawing.Size(183, 156);
      this.grpCustomPar.TabIndex = 26;
      this.grpCustomPar.TabStop = false;
      this.grpCustomPar.Text = "GOTM Module Parameters";
      this.btnSecondOrderModel.Location = new System.Drawing.Point(10, 118);
      this.btnSecondOrderModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnSecondOrderModel.Name = "btnSecondOrderModel";
      this.btnSecondOrderModel.Size = new System.Drawing.Size(163, 27);
      this.btnSecondOrderModel.TabIndex = 87;
      this.btnSecondOrderModel.Text = "Second-Order Model";
      this.btnSecondOrderModel.UseVisualStyleBackColor = true;
      this.btnSecondOrderModel.Click += new System.EventHandler(this.btnSecondOrderModel_Click);
      this.btnModelParameters.Location = new System.Drawing.Point(10, 84);
      this.btnModelParameters.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnModelParameters.Name = "btnModelParameters";
      this.btnModelParameters.Size = new System.Drawing.Size(163, 27);
      this.btnModelParameters.TabIndex = 87;
      this.btnModelParameters.Text = "Model Parameters";
      this.btnModelParameters.UseVisualStyleBackColor = true;
      this.btnModelParameters.Click += new System.EventHandler(this.btnModelOptions_Click);
      this.btnTurbParams.Location = new System.Drawing.Point(10, 51);
      this.btnTurbParams.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnTurbParams.Name = "btnTurbParams";
      this.btnTurbParams.Size = new System.Drawing.Size(163, 27);
      this.btnTurbParams.TabIndex = 87;
      this.btnTurbParams.Text = "Turbulence Parameters";
      this.btnTurbParams.UseVisualStyleBackColor = true;
      this.btnTurbParams.Click += new System.EventHandler(this.btnTurbParams_Click);
      this.btnGOTM_BC.Location = new System.Drawing.Point(10, 17);
      this.btnGOTM_BC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnGOTM_BC.Name = "btnGOTM_BC";
      this.btnGOTM_BC.Size = new System.Drawing.Size(163, 27);
      this.btnGOTM_BC.TabIndex = 87;
      this.btnGOTM_BC.Text = "&Boundary Condition";
      this.btnGOTM_BC.UseVisualStyleBackColor = true;
      this.btnGOTM_BC.Click += new System.EventHandler(this.btnGOTM_BC_Click);
      this.btnAVBOEdit.Location = new System.Drawing.Point(534, 303);
      this.btnAVBOEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnAVBOEdit.Name = "btnAVBOEdit";
      this.btnAVBOEdit.Size = new System.Drawing.Size(163, 27);
      this.btnAVBOEdit.TabIndex = 101;
      this.btnAVBOEdit.Text = "&Edit";
      this.btnAVBOEdit.UseVisualStyleBackColor = true;
      this.btnAVBOEdit.Click += new System.EventHandler(this.btnAVBOEdit_Click);
      this.grpOptions.Controls.Add((System.Windows.Forms.Control) this.rbnGeneral);
      this.grpOptions.Controls.Add((System.Windows.Forms.Control) this.rbnEFDC_Org);
      this.grpOptions.Controls.Add((System.Windows.Forms.Control) this.rbnConstant);
      this.grpOptions.Controls.Add((System.Windows.Forms.Control) this.rbnDisable);
      this.grpOptions.Location = new System.Drawing.Point(14, 14);
      this.grpOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.grpOptions.Name = "grpOptions";
      this.grpOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.grpOptions.Size = new System.Drawing.Size(707, 88);
      this.grpOptions.TabIndex = 100;
      this.grpOptions.TabStop = false;
      this.grpOptions.Text = "Turbulence Module Selection";
      this.rbnGeneral.AutoSize = true;
      this.rbnGeneral.Location = new System.Drawing.Point(411, 48);
      this.rbnGeneral.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.rbnGeneral.Name = "rbnGeneral";
      this.rbnGeneral.Size = new System.Drawing.Size(210, 19);
      this.rbnGeneral.TabIndex = 0;
      this.rbnGeneral.Text = "General Ocean Turbulence (GOTM)";
      this.rbnGeneral.UseVisualStyleBackColor = true;
      this.rbnGeneral.CheckedChanged += new System.EventHandler(this.rbnGeneral_CheckedChanged);
      this.rbnEFDC_Org.AutoSize = true;
      this.rbnEFDC_Org.Location = new System.Drawing.Point(411, 22);
      this.rbnEFDC_Org.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.rbnEFDC_Org.Name = "rbnEFDC_Org";
      this.rbnEFDC_Org.Size = new System.Drawing.Size(198, 19);
      this.rbnEFDC_Org.TabIndex = 0;
      this.rbnEFDC_Org.Text = "EFDC+ Original (Mellor-Yamada)";
      this.rbnEFDC_Org.UseVisualStyleBackColor = true;
      this.rbnEFDC_Org.CheckedChanged += new System.EventHandler(this.rbnEFDC_Org_CheckedChanged);
      this.rbnConstant.AutoSize = true;
      this.rbnConstant.Location = new System.Drawing.Point(28, 48);
      this.rbnConstant.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.rbnConstant.Name = "rbnConstant";
      this.rbnConstant.Size = new System.Drawing.Size(209, 19);
      this.rbnConstant.TabIndex = 0;
      this.rbnConstant.Text = "Constant Eddy Viscosity/Diffusivity";
      this.rbnConstant.UseVisualStyleBackColor = true;
      this.rbnConstant.CheckedChanged += new System.EventHandler(this.rbnConstant_CheckedChanged);
      this.rbnDisable.AutoSize = true;
      this.rbnDisable.Location = new System.Drawing.Point(28, 22);
      this.rbnDisable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.rbnDisable.Name = "rbnDisable";
      this.rbnDisable.Size = new System.Drawing.Size(193, 19);
      this.rbnDisable.TabIndex = 0;
      this.rbnDisable.Text = "Disable (Depth-Integrated Only)";
      this.rbnDisable.UseVisualStyleBackColor = true;
      this.rbnDisable.CheckedChanged += new System.EventHandler(this.rbnDisable_CheckedChanged);
      this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
      this.ClientSize = new System.Drawing.Size(1455, 496);
      this.Controls.Add((System.Windows.Forms.Control) this.lblAdvanced);
      this.Controls.Add((System.Windows.Forms.Control) this.grpVertical);
      this.Controls.Add((System.Windows.Forms.Control) this.lblNoteKC);
      this.Controls.Add((System.Windows.Forms.Control) this.btnAdvancedOpts);
      this.Controls.Add((System.Windows.Forms.Control) this.grpConstVertical);
      this.Controls.Add((System.Windows.Forms.Control) this.pnlGeneralOcean);
      this.Controls.Add((System.Windows.Forms.Control) this.grpOptions);
      this.Controls.Add((System.Windows.Forms.Control) this.pnlOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.MaximizeBox = false;
      this.Name = nameof (frmHydroVerticalTurb);
      this.Tag = (object) "240288479";
      this.Text = "Vertical Turbulence Mixing";
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmHydroTurb_HelpButtonClicked);
      this.Load += new System.EventHandler(this.frmHydroTurb_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmHydroTurb_HelpRequested);
      this.pnlOK.ResumeLayout(false);
      this.grpVertical.ResumeLayout(false);
      this.grpVertical.PerformLayout();
      this.grpConstVertical.ResumeLayout(false);
      this.grpConstVertical.PerformLayout();
      this.pnlGeneralOcean.ResumeLayout(false);
      this.groupBox21.ResumeLayout(false);
      this.groupBox21.PerformLayout();
      this.grpCustomTurb.ResumeLayout(false);
      this.grpCustomPar.ResumeLayout(false);
      this.grpOptions.ResumeLayout(false);
      this.grpOptions.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
