/*
 * Smooths spatial model data over a selection of grid cells by blending each selected cell's value
 * toward the mean of its existing north, south, east and west neighbours. The user picks a group,
 * which refills the parameter list. The parameter choice sets m_par and enables the class and
 * layer boxes that decide which array slots are touched. btnAssign_Click runs ModifySelection once
 * per pass; ModifySelection switches on m_par.ID to an inline loop or an UpdateIC overload, and
 * each of these calls the matching GetSmoothValue overload. Every completed pass refreshes the
 * open 2D and 3D views, and OnDataUpdated fires after the last pass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.Data.InputDataModels.RunControl;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
  public partial class frmSmoothOpt : Form
  {
    /// <summary>
    /// Model whose cells, module settings and initial-condition arrays are read and overwritten in
    /// place by every smoothing pass.
    /// </summary>
    private Model m_model;
    /// <summary>
    /// Enumerated for Cell objects only; any other object in it is skipped. When it is null,
    /// btnAssign_Click and ModifySelection return without changing anything.
    /// </summary>
    private EE_Selection m_selection;
    /// <summary>
    /// Used only by Redraw. It stays null with the first constructor, and Redraw then does nothing.
    /// </summary>
    private frmMain m_frmMain;
    /// <summary>
    /// Boxed Parameters value supplied by the caller. It is cast back to Parameters to preselect
    /// both the group and the parameter; null means no preselection.
    /// </summary>
    private object m_parameter;
    /// <summary>
    /// Set from cbxGroups. GetSelectedParameter checks it for Group.EFDCArrays, where the list
    /// items are not Parameter objects.
    /// </summary>
    protected Group m_group;
    /// <summary>
    /// Current parameter. Its ID picks the branch in cbxParameter_SelectedIndexChanged,
    /// GetSmoothValue and ModifySelection, and every UpdateIC overload passes smoothed values
    /// through its ValueInRange(value, false) before storing them.
    /// </summary>
    protected Parameter m_par;

    /// <summary>
    /// Raised once after all passes, with the Assign button's sender and arguments, whether or not
    /// any cell changed.
    /// </summary>
    public event EventHandler OnDataUpdated;

    /// <summary>
    /// Used when no main form is supplied, so Redraw cannot refresh any views after a pass.
    /// </summary>
    public frmSmoothOpt(Model model, EE_Selection selection, object parameter)
    {
      InitializeComponent();

      Icons.ApplyDialogIcon(this);

      // The fields are set before BindGroup because binding the groups can raise
      // cbxGroups_SelectedIndexChanged, which reads m_model and m_parameter.
      m_model = model;
      m_selection = selection;
      m_parameter = parameter;

      BindGroup(model);
    }

    /// <summary>
    /// Same set-up as the other constructor, but keeps the main form so Redraw can refresh its MDI
    /// 2D and 3D views after each pass.
    /// </summary>
    public frmSmoothOpt(Model model, EE_Selection selection, object parameter, frmMain frmMain)
    {
      InitializeComponent();

      Icons.ApplyDialogIcon(this);

      m_model = model;
      m_selection = selection;
      m_parameter = parameter;
      m_frmMain = frmMain;

      BindGroup(model);
    }

    /// <summary>
    /// Left empty; all binding happens in the constructors, before the form is shown.
    /// </summary>
    private void frm_frmSmoothOpt_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Binds the editable 2DH quantity groups to cbxGroups. If a parameter was requested, it
    /// selects that parameter's group, and that selection change refills cbxParameter through
    /// cbxGroups_SelectedIndexChanged.
    /// </summary>
    private void BindGroup(Model model)
    {
      var groups = model.Parameters.QuantityGroupsEdiable2DH();
      // Each item is addressed through Key and Value, the same KeyValuePair<Group, string> shape
      // that GetSelectedGroup casts back to.
      cbxGroups.DataSource = new BindingSource(groups, null);
      cbxGroups.DisplayMember = "Value";
      cbxGroups.ValueMember = "Key";

      // SelectedValue is matched against the Key member, so the requested parameter's Group
      // chooses the entry.
      if (m_parameter != null)
        cbxGroups.SelectedValue = model.GetParameter((Parameters)m_parameter).Group;
    }

    /// <summary>
    /// Builds a fixed list of ComboboxItem entries, each holding a display text and a Parameters
    /// value. Entries tied to a module are added only when the model has that module switched on.
    /// The caller's parameter is then preselected when it is present in the list.
    /// </summary>
    public void BindParameterList(Model model)
    {
      cbxParameter.Items.Clear();
      // With a null model, the list is left empty and nothing is selected.
      if (model == null) return;

      //Geometry
      cbxParameter.Items.Add(new ComboboxItem("Bottom Elevation", Parameters.BottomElevation));
      cbxParameter.Items.Add(new ComboboxItem("Bottom Roughness", Parameters.Roughness));
      // Bottom Active Layer is offered only for the SigmaZedUserLayers vertical grid option.
      if (model.Grid.ControlData.GridVertical.Option == VerticalGridOption.SigmaZedUserLayers)
        cbxParameter.Items.Add(new ComboboxItem("Bottom Active Layer", Parameters.BELV));

      //EH
      cbxParameter.Items.Add(new ComboboxItem("Initial Water Depth", Parameters.Deptho));
      // Depth and surface elevation entries are always present, unlike the module entries that
      // follow.
      cbxParameter.Items.Add(new ComboboxItem("Initial Water Surface Elevation", Parameters.WSEL));
      //SAL
      if (model.IsSalinityOn) cbxParameter.Items.Add(new ComboboxItem("Initial Salinity", Parameters.SALINITY));
      //TEM
      if (model.IsTemperatureOn) cbxParameter.Items.Add(new ComboboxItem("Initial Temperature", Parameters.TEMP));
      //TR
      if (model.TracerModule.Enabled) cbxParameter.Items.Add(new ComboboxItem("Initial Tracer Concentration", Parameters.TRAC));
      //SFL
      if (model.IsShellfishOn) cbxParameter.Items.Add(new ComboboxItem("Initial Shellfish Larvae", Parameters.SHLF));
      //SD
      if (model.IsSedimentOn) cbxParameter.Items.Add(new ComboboxItem("Initial Sediment", Parameters.SEDBEDO));
      //TOX
      if (model.ChemFate.Enabled) cbxParameter.Items.Add(new ComboboxItem("Initial Chemical Fate and Transport", Parameters.TOX));
      //WQ
      if (model.IsWaterQualityOn)
      {
        cbxParameter.Items.Add(new ComboboxItem("Initial Water Quality", Parameters.WQ));
        cbxParameter.Items.Add(new ComboboxItem("Initial RPEM", Parameters.RPEM));
        cbxParameter.Items.Add(new ComboboxItem("Initial Sediment Diagenesis", Parameters.SD));
      }

      //HD
      cbxParameter.Items.Add(new ComboboxItem("Initial Hydrodynamics", Parameters.Hydrodynamics));

      //WD501 and WD502
      if (model.WindModule.NWSER > 1)
      {
        // These two wind entries are added only when model.WindModule.NWSER is above 1.
        cbxParameter.Items.Add(new ComboboxItem("Wind Sheltering Factor", Parameters.WINDSHLT));
        cbxParameter.Items.Add(new ComboboxItem("Wind Weighting Factor", Parameters.WINDWEIGHT));
      }

      //AT510 and AT511
      if (model.AtmModule.NASER > 1)
      {
        // These two atmospheric entries are added only when model.AtmModule.NASER is above 1.
        cbxParameter.Items.Add(new ComboboxItem("Solar Shading Factor", Parameters.ATMSHD));
        cbxParameter.Items.Add(new ComboboxItem("Atmospheric Weighting Factor", Parameters.AWEIGHT));
      }

      //WV
      if (model.IsWaveOn)
      {
        cbxParameter.Items.Add(new ComboboxItem("Wave Cells", Parameters.WAVEPEAK));
      }

      if (model.IsVegetationOn)
      {
        cbxParameter.Items.Add(new ComboboxItem("Vegetation Cells", Parameters.VEGTYP));
      }

      // Index 0 always exists because Bottom Elevation is added unconditionally. It stays selected
      // when the requested parameter is absent from the list.
      cbxParameter.SelectedIndex = 0;

      if (m_parameter != null)
      {
        foreach (ComboboxItem item in cbxParameter.Items)
        {
          // Matches on the enum value; the loop stops at the first hit.
          if ((Parameters)item.Value == (Parameters)m_parameter)
          {
            cbxParameter.SelectedItem = item;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Fills cbxClass with the classes of concentration or group parameters. IDs without a case
    /// leave cbxClass as it was. In this form it is reached for SEDBEDO, TRAC and TOX.
    /// </summary>
    private void BindDataToCbxClass(Parameter param)
    {
      switch (param.ID)
      {
        case Parameters.WQ:
          BindWaterQualityClasses();
          break;

        case Parameters.SEDBEDO:
          // Sediment classes are counted by m_model.NSXD, the same count that ModifySelection
          // passes to UpdateIC for sed.IC.
          BindConcentrationClasses(m_model.NSXD);
          break;

        case Parameters.TOX:
          BindConcentrationClasses(m_model.ChemFate.ClassCount);
          break;

        case Parameters.TRAC:
          BindConcentrationClasses(m_model.TracerModule.ClassCount);
          break;

        case Parameters.RPEM: //WQFINI
          BindClasses(Group.RPEM);
          break;

        case Parameters.SD: //SED
          BindClasses(Group.Sediment);
          break;

        case Parameters.Hydrodynamics:
          BindClasses(Group.Hydrodynamics);
          break;
      }
    }

    /// <summary>
    /// Binds the group's 2DH quantities through DataSource, while the other Bind methods fill Items
    /// directly.
    /// </summary>
    private void BindClasses(Group group)
    {
      // This returns early whenever WQModule is null, whichever group is asked for.
      if (m_model == null || m_model.WQModule == null) return;
      cbxClass.DataSource = m_model.Parameters.GetQuatities(group, Parameter.VIEW_2DH);
    }

    /// <summary>
    /// Relies on the water quality IDs in Parameters running consecutively from RPOC, so
    /// entry i maps to RPOC + i. Item values are one-based.
    /// </summary>
    private void BindWaterQualityClasses()
    {
      // Returning here keeps the items from the previous parameter, because the list is only
      // cleared after this check.
      if (m_model == null || m_model.WQModule == null) return;

      cbxClass.Items.Clear();
      for (int i = 0; i < m_model.WQModule.NWQV; i++)
      {
        var p = m_model.Parameters[Parameters.RPOC + i];
        cbxClass.Items.Add(new ComboboxItem(p.Desc, i + 1));
      }

      // Unlike BindConcentrationClasses, there is no empty check here, so NWQV is expected to be
      // at least 1.
      cbxClass.SelectedIndex = 0;
    }

    /// <summary>
    /// Labels the entries "Class 1" to "Class n" with one-based values. ModifySelection uses the
    /// zero-based SelectedIndex, not these values.
    /// </summary>
    private void BindConcentrationClasses(int count)
    {
      if (m_model == null) return;
      cbxClass.Items.Clear();
      for (int i = 0; i < count; i++)
      {
        cbxClass.Items.Add(new ComboboxItem(string.Format("Class {0}", i + 1), i + 1));
      }

      // With a count of 0, nothing is selected and cbxClass.SelectedIndex stays -1.
      if (cbxClass.Items.Count > 0) cbxClass.SelectedIndex = 0;
    }

    /// <summary>
    /// Reads the new parameter, resets the class captions, then enables the class and layer boxes
    /// and sets nudLayer.Maximum according to the ID. An ID without a case keeps the enabled state
    /// left by the previous selection. ModifySelection later reads these enabled flags and radio
    /// buttons to decide which indices to smooth.
    /// </summary>
    private void cbxParameter_SelectedIndexChanged(object sender, EventArgs e)
    {
      m_par = GetSelectedParameter();
      // m_par is null when nothing is selected, for example after the DataSource is cleared. The
      // captions are then left as they were.
      if (m_par == null) return;

      // Resets the captions so that the station wording set for WINDWEIGHT and AWEIGHT does not
      // carry over to other parameters.
      grpClass.Text = "Class to Modify";
      rdbAllClasses.Text = "All Classes";
      rdbOneClass.Text = "Specify Class:";

      switch (m_par.ID)
      {

        #region No Layer Parameters

        case Parameters.BottomElevation:
        case Parameters.Roughness:
        case Parameters.WSEL:
        case Parameters.Deptho:
        case Parameters.VEL:
        case Parameters.WINDSHLT:
        case Parameters.ATMSHD:
        case Parameters.VEGTYP:
        case Parameters.WAVEPEAK:
          grpClass.Enabled = false;
          grpLayer.Enabled = false;
          break;
        #endregion

        #region Stations

        case Parameters.WINDWEIGHT:
        case Parameters.AWEIGHT:
          // Stations reuse the class controls; only the captions change.
          grpClass.Text = "Station to Modify";
          rdbAllClasses.Text = "All Stations";
          rdbOneClass.Text = "Specify Station:";
          grpClass.Enabled = true;
          grpLayer.Enabled = false;
          break;

        #endregion

        #region Layer

        case Parameters.BEDDENSITY:
        case Parameters.BEDVOID:
        case Parameters.BOTTHK:
        case Parameters.TOXB:
          grpClass.Enabled = false;
          grpLayer.Enabled = true;
          // Bed parameters are limited to m_model.KB layers. nudLayer is one-based, and
          // ModifySelection subtracts 1 from its value.
          nudLayer.Maximum = (decimal)m_model.KB;
          break;

        case Parameters.SALINITY:
        case Parameters.TEMP:
        case Parameters.SHLF:
          grpClass.Enabled = false;
          grpLayer.Enabled = true;
          // Water-column parameters are limited to m_model.Grid.KC layers.
          nudLayer.Maximum = (decimal)m_model.Grid.KC;
          break;

        case Parameters.SEDBEDO:
        case Parameters.TRAC:
          grpClass.Enabled = true;
          grpLayer.Enabled = true;
          nudLayer.Maximum = (decimal)m_model.Grid.KC;
          // The class list is rebuilt on every selection, so the class count always matches the
          // chosen module.
          BindDataToCbxClass(m_par);
          break;

        case Parameters.WQ:
        case Parameters.RPOC:
        case Parameters.LPOC:
        case Parameters.DOC:
        case Parameters.RPOP:
        case Parameters.LPOP:
        case Parameters.DOP:
        case Parameters.PO4:
        case Parameters.RPON:
        case Parameters.LPON:
        case Parameters.DON:
        case Parameters.NH4:
        case Parameters.NO3:
        case Parameters.PSI:
        case Parameters.EVRALIX:
        case Parameters.COD:
        case Parameters.DO:
        case Parameters.TALRT:
        case Parameters.FCLN:
        case Parameters.CO2:
        case Parameters.RP_Shoot:
        case Parameters.SD_WQBFNH4:
          // Water quality constituents have layers but no classes. Because grpClass is disabled,
          // only the layer radio buttons matter for them.
          grpClass.Enabled = false;
          grpLayer.Enabled = true;
          nudLayer.Maximum = (decimal)m_model.Grid.KC;
          break;
        case Parameters.TOX:
          grpClass.Enabled = true;
          grpLayer.Enabled = true;
          nudLayer.Maximum = (decimal)m_model.Grid.KC;
          BindDataToCbxClass(m_par);
          break;

        case Parameters.CAR:
        case Parameters.CAL:
        case Parameters.CAE:
        case Parameters.CAS:
          // These parameters are smoothed as a single value per cell, with neither a class nor a
          // layer choice.
          grpClass.Enabled = false;
          grpLayer.Enabled = false;
          break;

        #endregion

        #region Turbulence

        case Parameters.BAHARB:
        case Parameters.CSMAGORIN:
        case Parameters.AVO:
        case Parameters.AVB:
        case Parameters.CAHOA:
        case Parameters.AHOMF:
          grpClass.Enabled = false;
          grpLayer.Enabled = false;
          break;

        #endregion

        #region Sediment Diagenesis

        case Parameters.SD_SMPOC:
        case Parameters.SD_SMPON:
        case Parameters.SD_SMPOP:
        case Parameters.SD_SMDFC:
        case Parameters.SD_SMDFN:
        case Parameters.SD_SMDFP:
          grpClass.Enabled = true;
          grpLayer.Enabled = false;
          // Adds three plain string entries. In the SD branch of ModifySelection, "all classes"
          // smooths one SD block per entry, from shift to shift+2.
          cbxClass.Items.Clear();
          for (int i = 0; i < 3; i++)
          {
            cbxClass.Items.Add(string.Format("G-Class {0}", i + 1));
          }
          cbxClass.SelectedIndex = 0;
          break;

        case Parameters.SD_SM_NH4:
        case Parameters.SD_SM_NO3:
        case Parameters.SD_SM_PO4:
        case Parameters.SD_SM_H2S:
        case Parameters.SD_SM_SI:
          grpClass.Enabled = false;
          grpLayer.Enabled = true;
          // Two layers, which ModifySelection maps to the blocks SD[shift] and SD[shift+1].
          nudLayer.Maximum = 2;
          break;

        case Parameters.SD_WQBFNO3:
          grpClass.Enabled = true;
          grpLayer.Enabled = false;
          cbxClass.Items.Clear();
          // Two entries, so classID 0 or 1 selects SD[shift] or SD[shift+1].
          cbxClass.Items.Add(string.Format("C Only"));
          cbxClass.Items.Add(string.Format("N Only"));
          cbxClass.SelectedIndex = 0;
          break;

        case Parameters.SD_WQBFO2:
        case Parameters.SD_WQBFCOD:
        case Parameters.SD_SMPSI:
        case Parameters.SD_SMBST:
        case Parameters.SD_SMT:
        case Parameters.SD_SM_SOD:
        case Parameters.SD_SMCSOD:
        case Parameters.SD_SMNSOD:
          grpClass.Enabled = false;
          grpLayer.Enabled = false;
          break;

        #endregion
      }
    }

    /// <summary>
    /// Validates the smoothing factor, runs the requested number of passes, then notifies
    /// listeners. Each pass starts from the values written by the previous one. For example, a cell
    /// at 10 with fixed neighbours averaging 20 and a weight of 0.5 becomes 15 after one pass and
    /// 17.5 after two.
    /// </summary>
    private void btnAssign_Click(object sender, EventArgs e)
    {
      if (cbxParameter.SelectedItem == null || m_selection == null) return;

      float weight = 0f;
      // When the text does not parse, TryParse leaves weight at 0. That passes the range check,
      // and each pass then writes back unchanged values, since 1·v + 0·mean = v.
      float.TryParse(txtWeight.Text, out weight);
      if (weight < 0 || weight > 1)
      {
        DialogService.Show("The weighting must be between 0 and 1!");
        return;
      }

      // The designer sets nudPasses.Minimum to 1, so the control itself supplies at least one
      // pass.
      int passes = (int)nudPasses.Value;
      if (passes < 0)
      {
        DialogService.Show("Invalid number of passes!");
      }

      for (int i = 0; i < passes; i++)
      {
        // Only the last pass is allowed to show the "Modified n cells" message.
        ModifySelection(weight, i == passes - 1);
      }

      if (OnDataUpdated != null)
        OnDataUpdated(sender, e);
    }

    private bool IsRangeValid(float value)
    {
      // Expects cbxParameter to hold ComboboxItem entries, as BindParameterList fills it, and
      // delegates the range check to the model's Parameter for that ID.
      var par = (Parameters)((ComboboxItem)cbxParameter.SelectedItem).Value;
      return m_model.GetParameter(par).IsRangeValid(value);
    }

    /// <summary>
    /// Averages the cell-level property selected by m_par.ID over the neighbours that exist, then
    /// blends: (1 - weight) · own + weight · mean. For example, BELV 10 with three neighbours at
    /// 12, 14 and 16 and weight 0.25 gives a mean of 14 and a result of 7.5 + 3.5 = 11. Neighbours
    /// already updated earlier in the same pass contribute their new values.
    /// </summary>
    private float GetSmoothValue(Cell cell, float weight)
    {
      float value = 0;

      List<Cell> cells = new List<Cell>();
      if (cell.North != null) cells.Add(cell.North);
      if (cell.South != null) cells.Add(cell.South);
      if (cell.East != null) cells.Add(cell.East);
      if (cell.West != null) cells.Add(cell.West);

      // -999 is the skip marker that every caller checks. It is returned for a cell with no
      // neighbours and for any ID not handled below. A blended result that happens to equal -999
      // is skipped as well.
      if (cells.Count == 0) return -999;

      switch (m_par.ID)
      {
        case Parameters.BottomElevation:
          for (int i = 0; i < cells.Count; i++)
          {
            value += cells[i].BELV;
          }
          value = value / cells.Count;
          return (1 - weight) * cell.BELV + weight * value;

        // Averages the integer KL layer indices as floats; the caller truncates the result. For
        // example, KL 3 with neighbours at 4, 4 and 5 and weight 0.5 gives 0.5·3 + 0.5·4.333 =
        // 3.667, which is stored as 3.
        case Parameters.BELV:
          for (int i = 0; i < cells.Count; i++)
          {
            value += cells[i].KL;
          }
          value = value / cells.Count;
          return (1 - weight) * cell.KL + weight * value;

        case Parameters.Roughness:
          for (int i = 0; i < cells.Count; i++)
          {
            value += cells[i].Rough;
          }
          value = value / cells.Count;
          return (1 - weight) * cell.Rough + weight * value;

        // The surface elevation is not stored directly; it is derived as BELV + Depth for the cell
        // and for each neighbour.
        case Parameters.WSEL:
          for (int i = 0; i < cells.Count; i++)
          {
            value += cells[i].BELV + cells[i].Depth;
          }
          value = value / cells.Count;
          return (1 - weight) * (cell.BELV + cell.Depth) + weight * value;

        case Parameters.Deptho:
          for (int i = 0; i < cells.Count; i++)
          {
            value += cells[i].Depth;
          }
          value = value / cells.Count;
          return (1 - weight) * cell.Depth + weight * value;

        case Parameters.VEGTYP:
          for (int i = 0; i < cells.Count; i++)
          {
            value += cells[i].Veg;
          }
          value = value / cells.Count;
          return (1 - weight) * cell.Veg + weight * value;

        // Reads the same Rough field as the Roughness case, so both IDs smooth one value.
        case Parameters.BotRough:
          for (int i = 0; i < cells.Count; i++)
          {
            value += cells[i].Rough;
          }
          value = value / cells.Count;
          return (1 - weight) * cell.Rough + weight * value;
      }

      return -999;
    }

    /// <summary>
    /// Blends an int array that is indexed by zero-based cell number, hence the ID - 1 that
    /// converts from one-based cell IDs. The average and the blend are computed in float, and
    /// callers convert back.
    /// </summary>
    private float GetSmoothValue(int[] IC, Cell cell, float weight)
    {
      float value = 0;
      List<Cell> cells = new List<Cell>();
      if (cell.North != null) cells.Add(cell.North);
      if (cell.South != null) cells.Add(cell.South);
      if (cell.East != null) cells.Add(cell.East);
      if (cell.West != null) cells.Add(cell.West);

      if (cells.Count == 0) return -999;

      int id;
      for (int i = 0; i < cells.Count; i++)
      {
        id = cells[i].ID - 1;
        value += IC[id];
      }
      value = value / cells.Count;
      id = cell.ID - 1;
      return (1 - weight) * IC[id] + weight * value;
    }

    /// <summary>
    /// Same neighbour blend as the int overload, for a float array indexed by cell ID - 1.
    /// </summary>
    private float GetSmoothValue(float[] IC, Cell cell, float weight)
    {
      float value = 0;
      List<Cell> cells = new List<Cell>();
      if (cell.North != null) cells.Add(cell.North);
      if (cell.South != null) cells.Add(cell.South);
      if (cell.East != null) cells.Add(cell.East);
      if (cell.West != null) cells.Add(cell.West);

      if (cells.Count == 0) return -999;

      int id;
      for (int i = 0; i < cells.Count; i++)
      {
        id = cells[i].ID - 1;
        value += IC[id];
      }
      value = value / cells.Count;
      id = cell.ID - 1;
      return (1 - weight) * IC[id] + weight * value;
    }

    /// <summary>
    /// The array is indexed [cell][layer]; only the given layer of each neighbour is averaged.
    /// </summary>
    private float GetSmoothValue(float[][] IC, int lyrId, Cell cell, float weight)
    {
      float value = 0;
      List<Cell> cells = new List<Cell>();
      if (cell.North != null) cells.Add(cell.North);
      if (cell.South != null) cells.Add(cell.South);
      if (cell.East != null) cells.Add(cell.East);
      if (cell.West != null) cells.Add(cell.West);

      if (cells.Count == 0) return -999;

      int id;
      for (int i = 0; i < cells.Count; i++)
      {
        id = cells[i].ID - 1;
        value += IC[id][lyrId];
      }
      value = value / cells.Count;
      id = cell.ID - 1;
      return (1 - weight) * IC[id][lyrId] + weight * value;
    }

    /// <summary>
    /// The array is indexed [class][cell][layer]; only the given class and layer of each neighbour
    /// are averaged.
    /// </summary>
    private float GetSmoothValue(float[][][] IC, int clsId, int lyrId, Cell cell, float weight)
    {
      float value = 0;
      List<Cell> cells = new List<Cell>();
      if (cell.North != null) cells.Add(cell.North);
      if (cell.South != null) cells.Add(cell.South);
      if (cell.East != null) cells.Add(cell.East);
      if (cell.West != null) cells.Add(cell.West);

      if (cells.Count == 0) return -999;

      int id;
      for (int i = 0; i < cells.Count; i++)
      {
        id = cells[i].ID - 1;
        value += IC[clsId][id][lyrId];
      }
      value = value / cells.Count;
      id = cell.ID - 1;
      return (1 - weight) * IC[clsId][id][lyrId] + weight * value;
    }

    /// <summary>
    /// Applies one smoothing pass to every selected cell for the current m_par.ID, writing results
    /// in place. The switch either loops over the selection directly or hands an array to UpdateIC.
    /// The count collected here feeds the final message, and the views are redrawn at the end of
    /// every pass, including passes that changed nothing.
    /// </summary>
    private void ModifySelection(float weight, bool showMsg)
    {
      if (cbxParameter.SelectedItem == null || m_selection == null) return;

      Cell cl;
      int id;

      // nudLayer is one-based, so a value of 1 gives layerID 0. Only the layer-aware branches use
      // it.
      int layerID = (int)nudLayer.Value - 1;
      // classID is -1 when cbxClass has no selection.
      int classID = cbxClass.SelectedIndex;
      var sed = m_model.SedimentModule;
      float newValue;

      int count = 0;

      switch (m_par.ID)
      {
        case Parameters.BottomElevation:
          foreach (var obj in m_selection)
          {
            if (obj is Cell)
            {
              cl = (Cell)obj;
              newValue = GetSmoothValue(cl, weight);
              if (newValue != -999f)
              {
                // The new bottom is passed together with the cell's current depth and
                // m_model.HOFF, so the cell updates both values together.
                cl.UpdateBottomDepth(newValue, cl.Depth, m_model.HOFF);
                count++;
              }
            }
          }
          break;

        case Parameters.BELV:
          foreach (var obj in m_selection)
          {
            if (obj is Cell)
            {
              cl = (Cell)obj;
              newValue = GetSmoothValue(cl, weight);
              if (newValue != -999)
              {
                // The (int) cast truncates toward zero, so a fractional result such as 3.667
                // becomes layer 3.
                cl.KL = (int)newValue;
                count++;
              }
            }
          }
          break;
        case Parameters.Roughness:
          foreach (var obj in m_selection)
          {
            if (obj is Cell)
            {
              cl = (Cell)obj;
              newValue = GetSmoothValue(cl, weight);
              if (newValue != -999f)
              {
                cl.Rough = newValue;
                count++;
              }
            }
          }
          break;
        case Parameters.WSEL:
          foreach (var obj in m_selection)
          {
            if (obj is Cell)
            {
              cl = (Cell)obj;
              newValue = GetSmoothValue(cl, weight);
              if (newValue != -999f)
              {
                // The bottom is kept and the depth becomes the new surface minus BELV. For
                // example, BELV 2 and a smoothed surface of 5.5 give a depth of 3.5.
                cl.UpdateBottomDepth(cl.BELV, newValue - cl.BELV, m_model.HOFF);
                count++;
              }
            }
          }
          break;
        case Parameters.Deptho:
          foreach (var obj in m_selection)
          {
            if (obj is Cell)
            {
              cl = (Cell)obj;
              newValue = GetSmoothValue(cl, weight);
              if (newValue != -999f)
              {
                // Depth is assigned first and then passed again to UpdateBottomDepth with the
                // unchanged bottom.
                cl.Depth = newValue;
                cl.UpdateBottomDepth(cl.BELV, newValue, m_model.HOFF);
                count++;
              }
            }
          }
          break;
        case Parameters.WINDSHLT:
          // The count returned here is not stored, so this branch never shows the "Modified"
          // message.
          UpdateIC(m_model.WindModule.Sheltering, weight);
          break;

        case Parameters.WINDWEIGHT:
          DialogService.Show("Not implemented yet!");
          break;
        case Parameters.ATMSHD:
          UpdateIC(m_model.AtmModule.PShade, weight);
          break;
        case Parameters.AWEIGHT:
          DialogService.Show("Not implemented yet!");
          break;

        case Parameters.WAVEPEAK:
          foreach (var obj in m_selection)
          {
            if (obj is Cell)
            {
              cl = (Cell)obj;
            }
          }
          break;

        case Parameters.VEGTYP:
          foreach (var obj in m_selection)
          {
            if (obj is Cell)
            {
              cl = (Cell)obj;
              newValue = GetSmoothValue(cl, weight);
              if (newValue != -999f)
              {
                // The vegetation type is truncated to an int, so small blends can leave it
                // unchanged. For example, 2 blended toward 2.8 with weight 0.5 gives 2.4, which is
                // stored as 2.
                cl.Veg = (int)newValue;
              }
            }
          }
          break;
        case Parameters.BotRough:
          foreach (var obj in m_selection)
          {
            if (obj is Cell)
            {
              cl = (Cell)obj;
              newValue = GetSmoothValue(cl, weight);
              if (newValue != -999f)
              {
                cl.Rough = newValue;
              }
            }
          }
          break;
        case Parameters.CSMAGORIN:
          var smag1 = m_model.HydroModule.ControlData.Turbulence.Horizontal.Smagorinsky;
          // A SpatiallyVary value of 0 means one model-wide constant. That constant is multiplied
          // by weight instead of averaged, and the cell selection is ignored. Every pass
          // multiplies again, so two passes at 0.5 leave a quarter of the original value.
          if (smag1.SpatiallyVary == 0) //Everywhere
          {
            smag1.Constant *= weight;
          }
          else
          {
            foreach (var obj in m_selection)
            {
              if (obj is Cell)
              {
                cl = (Cell)obj;

                id = cl.ID - 1;
                // isHMD takes the zero-based cell index. Cells for which it is false are left
                // unchanged.
                if (m_model.HydroModule.isHMD(id))
                {
                  newValue = GetSmoothValue(m_model.HydroModule.MapAHD, cl, weight);
                  if (newValue != -999f) m_model.HydroModule.MapAHD[id] = newValue;
                }
              }
            }
          }
          break;
        case Parameters.BAHARB:
          var smag2 = m_model.HydroModule.ControlData.Turbulence.Horizontal.Smagorinsky;
          var bk = m_model.HydroModule.ControlData.Turbulence.Horizontal.Background;
          if (smag2.SpatiallyVary == 0) //Everywhere
          {
            // The background multiplier is scaled when it is positive; otherwise the background
            // constant is scaled.
            if (bk.Multiplier > 0)
            {
              bk.Multiplier *= weight;
            }
            else
            {
              bk.Constant *= weight;
            }
          }
          else
          {
            foreach (var obj in m_selection)
            {
              if (obj is Cell)
              {
                cl = (Cell)obj;

                id = cl.ID - 1;
                if (m_model.HydroModule.isHMD(id))
                {
                  newValue = GetSmoothValue(m_model.HydroModule.MapAHO, cl, weight);
                  if (newValue != -999f) m_model.HydroModule.MapAHO[id] = newValue;
                }
              }
            }
          }
          break;
        case Parameters.AVB:
          if (m_model.HydroModule.ControlData.Turbulence.Vertical.Background.SpatiallyVary == 0) //Everywhere
          {
            // Same rule as the other constants: with SpatiallyVary equal to 0, the single
            // diffusivity is scaled by weight on each pass.
            m_model.HydroModule.ControlData.Turbulence.Vertical.Background.ConstantDiffusivity *= weight;
          }
          else
          {
            foreach (var obj in m_selection)
            {
              if (obj is Cell)
              {
                cl = (Cell)obj;

                id = cl.ID - 1;
                if (m_model.HydroModule.isHMD(id))
                {
                  newValue = GetSmoothValue(m_model.HydroModule.MapABO, cl, weight);
                  if (newValue != -999f) m_model.HydroModule.MapABO[id] = newValue;
                }
              }
            }
          }
          break;
        case Parameters.AVO:
          if (m_model.HydroModule.ControlData.Turbulence.Vertical.Background.SpatiallyVary == 0) //Everywhere
          {
            m_model.HydroModule.ControlData.Turbulence.Vertical.Background.ConstantViscosity *= weight;
          }
          else
          {
            foreach (var obj in m_selection)
            {
              if (obj is Cell)
              {
                cl = (Cell)obj;

                id = cl.ID - 1;
                if (m_model.HydroModule.isHMD(id))
                {
                  newValue = GetSmoothValue(m_model.HydroModule.MapAVO, cl, weight);
                  if (newValue != -999f) m_model.HydroModule.MapAVO[id] = newValue;
                }
              }
            }
          }
          break;
        case Parameters.SALINITY:
          // Salinity uses the first IC block, indexed [cell][layer] with Grid.KC layers.
          // TransportOption is set to 1 after the pass whether or not any cell changed.
          count = UpdateIC(m_model.SaltModule.IC[0], m_model.Grid.KC, layerID, weight);
          m_model.SaltModule.ControlData.TransportOption = 1;
          break;
        case Parameters.TEMP:
          count = UpdateIC(m_model.TempModule.IC[0], m_model.Grid.KC, layerID, weight);
          m_model.TempModule.ControlData.TransportOption = 1;
          break;

        case Parameters.TRAC:
          // Tracer values are smoothed per class and layer, as chosen by the radio buttons, across
          // TracerModule.ClassCount classes.
          count = UpdateIC(m_model.TracerModule.IC, m_model.TracerModule.ClassCount, m_model.Grid.KC, classID, layerID, weight);
          m_model.TracerModule.ControlData.TransportOption = 1;
          break;
        case Parameters.SHLF:
          count = UpdateIC(m_model.SFLModule.IC[0], m_model.Grid.KC, layerID, weight);
          m_model.SFLModule.ControlData.TransportOption = 1;
          break;

        case Parameters.SEDBEDO:
        case Parameters.SEDDIA:
        case Parameters.SNDDIA:
          // SEDBEDO, SEDDIA and SNDDIA all smooth the same sed.IC array, with NSXD classes and
          // Grid.KC layers.
          count = UpdateIC(sed.IC, m_model.NSXD, m_model.Grid.KC, classID, layerID, weight);
          break;

        case Parameters.RPOC:
          // The water quality constituents map in enum order, RPOC through CO2, to the fixed
          // WQModule.IC indices 0 through 18.
          count = UpdateIC(m_model.WQModule.IC[0], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.LPOC:
          count = UpdateIC(m_model.WQModule.IC[1], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.DOC:
          count = UpdateIC(m_model.WQModule.IC[2], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.RPOP:
          count = UpdateIC(m_model.WQModule.IC[3], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.LPOP:
          count = UpdateIC(m_model.WQModule.IC[4], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.DOP:
          count = UpdateIC(m_model.WQModule.IC[5], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.PO4:
          count = UpdateIC(m_model.WQModule.IC[6], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.RPON:
          count = UpdateIC(m_model.WQModule.IC[7], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.LPON:
          count = UpdateIC(m_model.WQModule.IC[8], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.DON:
          count = UpdateIC(m_model.WQModule.IC[9], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.NH4:
          count = UpdateIC(m_model.WQModule.IC[10], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.NO3:
          count = UpdateIC(m_model.WQModule.IC[11], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.PSI:
          count = UpdateIC(m_model.WQModule.IC[12], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.EVRALIX:
          count = UpdateIC(m_model.WQModule.IC[13], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.COD:
          count = UpdateIC(m_model.WQModule.IC[14], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.DO:
          count = UpdateIC(m_model.WQModule.IC[15], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.TALRT:
          count = UpdateIC(m_model.WQModule.IC[16], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.FCLN:
          count = UpdateIC(m_model.WQModule.IC[17], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.CO2:
          count = UpdateIC(m_model.WQModule.IC[18], m_model.Grid.KC, layerID, weight);
          break;
        case Parameters.CAR:
          // These plant arrays are smoothed as one value per cell, with no class or layer choice.
          count = UpdateIC(m_model.WQModule.SubModules.RPEM.RP_Shoot, weight);
          break;
        case Parameters.CAL:
          count = UpdateIC(m_model.WQModule.SubModules.RPEM.RP_Root, weight);
          break;
        case Parameters.CAE:
          count = UpdateIC(m_model.WQModule.SubModules.RPEM.RP_Epiphyte, weight);
          break;
        case Parameters.CAS:
          count = UpdateIC(m_model.WQModule.SubModules.RPEM.RP_Detritus, weight);
          break;
        case Parameters.SD_SMPOC:
        case Parameters.SD_SMPON:
        case Parameters.SD_SMPOP:
        case Parameters.SD_SM_NH4:
        case Parameters.SD_SM_NO3:
        case Parameters.SD_SM_PO4:
        case Parameters.SD_SM_H2S:
        case Parameters.SD_SM_SI:
        case Parameters.SD_WQBFO2:
        case Parameters.SD_WQBFCOD:
        case Parameters.SD_WQBFNO3:
        case Parameters.SD_SMDFC:
        case Parameters.SD_SMDFN:
        case Parameters.SD_SMDFP:
        case Parameters.SD_SMPSI:
        case Parameters.SD_SMBST:
        case Parameters.SD_SMT:
        case Parameters.SD_SM_SOD:
        case Parameters.SD_SMCSOD:
        case Parameters.SD_SMNSOD:
          // Sediment diagenesis data is a list of blocks, each indexed [cell][0]. shift is the
          // first block of this parameter, taken from PosIC when m_par is SedimentDiagenesis and 0
          // otherwise. Layers and classes select consecutive blocks after shift.
          int shift = 0;
          if (m_par is SedimentDiagenesis)
          {
            shift = (m_par as SedimentDiagenesis).PosIC;
          }

          foreach (var obj in m_selection)
          {
            if (obj is Cell)
            {
              cl = (Cell)obj;
              id = cl.ID - 1;

              // The branch follows the enabled state that cbxParameter_SelectedIndexChanged set
              // for this ID.
              if (!grpLayer.Enabled && !grpClass.Enabled)
              {
                newValue = GetSmoothValue(m_model.WQModule.SubModules.SD.SD[shift], 0, cl, weight);
                if (newValue != -999f)
                {
                  m_model.WQModule.SubModules.SD.SD[shift][id][0] = newValue;
                  count++;
                }
              }
              else if (grpLayer.Enabled && !grpClass.Enabled)
              {
                // "All layers" smooths both blocks, shift and shift+1, but the cell is counted
                // only when the first block changes.
                if (rdbAllLayers.Checked)
                {
                  newValue = GetSmoothValue(m_model.WQModule.SubModules.SD.SD[shift], 0, cl, weight);
                  if (newValue != -999f)
                  {
                    m_model.WQModule.SubModules.SD.SD[shift][id][0] = newValue;
                    count++;
                  }
                  newValue = GetSmoothValue(m_model.WQModule.SubModules.SD.SD[shift + 1], 0, cl, weight);
                  if (newValue != -999f)
                  {
                    m_model.WQModule.SubModules.SD.SD[shift + 1][id][0] = newValue;
                  }
                }
                else
                {
                  // For example, a nudLayer value of 2 gives layerID 1, which selects block
                  // SD[shift + 1].
                  layerID = (int)nudLayer.Value - 1;
                  newValue = GetSmoothValue(m_model.WQModule.SubModules.SD.SD[shift + layerID], 0, cl, weight);
                  if (newValue != -999f)
                  {
                    m_model.WQModule.SubModules.SD.SD[shift + layerID][id][0] = newValue;
                    count++;
                  }
                }
              }
              else if (grpClass.Enabled)
              {
                if (rdbAllClasses.Checked)
                {
                  // All classes means one block per cbxClass entry, three for the G-Class entries.
                  // Here count rises per block, so one cell can add up to 3.
                  for (int i = 0; i < cbxClass.Items.Count; i++)
                  {
                    newValue = GetSmoothValue(m_model.WQModule.SubModules.SD.SD[shift + i], 0, cl, weight);
                    if (newValue != -999f)
                    {
                      m_model.WQModule.SubModules.SD.SD[shift + i][id][0] = newValue;
                      count++;
                    }
                  }
                }
                else
                {
                  // classID indexes the blocks after shift directly: 0 to 2 for the G-Class
                  // entries, or 0 to 1 for C Only and N Only.
                  newValue = GetSmoothValue(m_model.WQModule.SubModules.SD.SD[shift + classID], 0, cl, weight);
                  if (newValue != -999f)
                  {
                    m_model.WQModule.SubModules.SD.SD[shift + classID][id][0] = newValue;
                    count++;
                  }
                }
              }
            }
          }
          break;
        case Parameters.SD_Zone:
          count = UpdateIC(m_model.WQModule.SubModules.SD.WQSedZn, weight);
          break;

        case Parameters.TOX:
          // Water-column chemical values use Grid.KC layers, while TOXB below uses the bed layer
          // count KB on ICBed.
          count = UpdateIC(m_model.ChemFate.ICWater, m_model.ChemFate.ClassCount, m_model.Grid.KC, classID, layerID, weight);
          break;
        case Parameters.TOXB:
          count = UpdateIC(m_model.ChemFate.ICBed, m_model.ChemFate.ClassCount, m_model.KB, classID, layerID, weight);
          break;
        case Parameters.SED:
          count = UpdateIC(m_model.SedimentModule.TopLayerIC, weight);
          break;
        case Parameters.BOTTHK:
          count = UpdateIC(m_model.SedimentModule.ThicknessIC, m_model.KB, layerID, weight);
          break;
        case Parameters.BEDVOID:
          count = UpdateIC(m_model.SedimentModule.PorosityIC, m_model.KB, layerID, weight);
          break;
        case Parameters.BEDDENSITY:
          count = UpdateIC(m_model.SedimentModule.WetDensityIC, m_model.KB, layerID, weight);
          break;
        case Parameters.BedMap:
          count = UpdateIC(m_model.SedimentBed.BedMap, weight);
          break;
        case Parameters.SedCoreZone:
          count = UpdateIC(m_model.SedimentModule.SedZLJ.LCORENO, weight);
          break;
        case Parameters.DQH:
          count = UpdateIC(m_model.AtmModule.TBedThk, weight);
          break;
      }

      // The message is shown only on the last pass, and only when at least one cell was counted.
      if (showMsg && count > 0)
      {
        DialogService.Show(string.Format("Modified {0} cells!", count));
      }
      // The redraw runs on every pass, so the views show the intermediate results.
      Redraw();
    }

    /// <summary>
    /// Smooths a [class][cell][layer] array for every selected cell, according to the class and
    /// layer radio buttons, and stores each result through m_par.ValueInRange. It returns the
    /// number of cells that changed at least once; a cell counts once even when several classes or
    /// layers changed.
    /// </summary>
    private int UpdateIC(float[][][] IC, int nClass, int nLayer, int clsId, int lyrId, float weight)
    {
      Cell cl;
      int id;
      int j, k;
      int count = 0;
      float newValue;
      bool updated;

      foreach (var obj in m_selection)
      {
        if (obj is Cell)
        {
          cl = (Cell)obj;
          id = cl.ID - 1;
          updated = false;
          // The radio state is read even when grpClass is disabled. rdbAllClasses starts checked,
          // so a disabled class box means that every class is processed.
          if (rdbAllClasses.Checked)
          {
            if (rdbAllLayers.Checked)
            {
              for (k = 0; k < nClass; k++)
              {
                for (j = 0; j < nLayer; j++)
                {
                  newValue = GetSmoothValue(IC, k, j, cl, weight);
                  if (newValue != -999f)
                  {
                    IC[k][id][j] = m_par.ValueInRange(newValue, false);
                    updated = true;
                  }
                }
              }
            }
            else if (rdbOneLayer.Checked)
            {
              for (k = 0; k < nClass; k++)
              {
                newValue = GetSmoothValue(IC, k, lyrId, cl, weight);
                if (newValue != -999f)
                {
                  IC[k][id][lyrId] = m_par.ValueInRange(newValue, false);
                  updated = true;
                }
              }
            }
            else if (rdbBottomLayer.Checked)
            {
              for (k = 0; k < nClass; k++)
              {
                // The bottom layer is taken per cell from KL, which is one-based. For example, KL
                // 1 gives layer index 0.
                newValue = GetSmoothValue(IC, k, cl.KL - 1, cl, weight);
                if (newValue != -999f)
                {
                  IC[k][id][cl.KL - 1] = m_par.ValueInRange(newValue, false);
                  updated = true;
                }
              }
            }
          }
          else
          {
            if (rdbAllLayers.Checked)
            {
              for (j = 0; j < nLayer; j++)
              {
                newValue = GetSmoothValue(IC, clsId, j, cl, weight);
                if (newValue != -999f)
                {
                  IC[clsId][id][j] = m_par.ValueInRange(newValue, false);
                  updated = true;
                }
              }
            }
            else if (rdbOneLayer.Checked)
            {
              newValue = GetSmoothValue(IC, clsId, lyrId, cl, weight);
              if (newValue != -999f)
              {
                IC[clsId][id][lyrId] = m_par.ValueInRange(newValue, false);
                updated = true;
              }
            }
            else if (rdbBottomLayer.Checked)
            {
              newValue = GetSmoothValue(IC, clsId, cl.KL - 1, cl, weight);
              if (newValue != -999f)
              {
                IC[clsId][id][cl.KL - 1] = m_par.ValueInRange(newValue, false);
                updated = true;
              }
            }
          }

          if (updated) count++;
        }
      }

      return count;
    }

    /// <summary>
    /// Smooths a [cell][layer] array across nLayer layers, either Grid.KC or KB, following the
    /// layer radio buttons. It returns the number of cells with at least one stored value.
    /// </summary>
    private int UpdateIC(float[][] IC, int nLayer, int lyrId, float weight)
    {
      Cell cl;
      int id;
      int j;
      int count = 0;
      float newValue;
      bool updated;
      foreach (var obj in m_selection)
      {
        if (obj is Cell)
        {
          cl = (Cell)obj;
          id = cl.ID - 1;
          updated = false;

          if (rdbAllLayers.Checked)
          {
            for (j = 0; j < nLayer; j++)
            {
              newValue = GetSmoothValue(IC, j, cl, weight);
              if (newValue != -999f)
              {
                IC[id][j] = m_par.ValueInRange(newValue, false);
                updated = true;
              }
            }
          }
          else if (rdbOneLayer.Checked)
          {
            newValue = GetSmoothValue(IC, lyrId, cl, weight);
            if (newValue != -999f)
            {
              IC[id][lyrId] = m_par.ValueInRange(newValue, false);
              updated = true;
            }
          }
          else if (rdbBottomLayer.Checked)
          {
            newValue = GetSmoothValue(IC, cl.KL - 1, cl, weight);
            if (newValue != -999f)
            {
              IC[id][cl.KL - 1] = m_par.ValueInRange(newValue, false);
              updated = true;
            }
          }
          if (updated) count++;
        }
      }
      return count;
    }

    /// <summary>
    /// Smooths a single float per cell and counts every cell whose result is stored.
    /// </summary>
    private int UpdateIC(float[] IC, float weight)
    {
      Cell cl;
      int id;
      int count = 0;
      float newValue;
      foreach (var obj in m_selection)
      {
        if (obj is Cell)
        {
          cl = (Cell)obj;
          id = cl.ID - 1;
          newValue = GetSmoothValue(IC, cl, weight);
          if (newValue != -999f)
          {
            IC[id] = m_par.ValueInRange(newValue, false);
            count++;
          }
        }
      }
      return count;
    }

    /// <summary>
    /// The result passes through ValueInRange and is then truncated, so 2.7 is stored as 2.
    /// </summary>
    private int UpdateIC(int[] IC, float weight)
    {
      Cell cl;
      int id;
      int count = 0;
      float newValue;
      foreach (var obj in m_selection)
      {
        if (obj is Cell)
        {
          cl = (Cell)obj;
          id = cl.ID - 1;
          newValue = GetSmoothValue(IC, cl, weight);
          if (newValue != -999f)
          {
            IC[id] = (int)m_par.ValueInRange(newValue, false);
            count++;
          }
        }
      }
      return count;
    }

    /// <summary>
    /// Refreshes only the MDI children that are frmView2D or frmView3D, calling UpdateTime with the
    /// run's base date. Other child windows are left alone.
    /// </summary>
    private void Redraw()
    {
      if (m_frmMain == null) return;

      foreach (var child in m_frmMain.MdiChildren)
      {
        if (child is frmView2D)
        {
          var timing = m_model.JsonInputData.RunControl.Timing;
          (child as frmView2D).UpdateTime(true, timing.BaseDate, false);
        }
        else if (child is frmView3D)
        {
          var timing = m_model.JsonInputData.RunControl.Timing;
          (child as frmView3D).UpdateTime(true, timing.BaseDate, false);
        }
      }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      Close();
    }

    private Group GetSelectedGroup()
    {
      // The cast requires the KeyValuePair<Group, string> items that BindGroup binds.
      return ((KeyValuePair<Group, string>)cbxGroups.SelectedItem).Key;
    }

    /// <summary>
    /// Rebinds cbxParameter for the chosen group. EFDCArrays lists output arrays, WaterQuality
    /// preselects DO, and the other groups bind their quantities and refresh the class and layer
    /// boxes directly. Afterwards, the caller's requested parameter overrides the default and m_par
    /// is read again.
    /// </summary>
    private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cbxGroups.SelectedItem != null)
      {
        this.Cursor = Cursors.WaitCursor;
        m_group = GetSelectedGroup();
        if (m_group == Group.EFDCArrays)
        {
          cbxParameter.DataSource = m_model.Results.OutputArray.ListArray;
        }
        else if (m_group == Group.WaterQuality)
        {
          var prams = m_model.Parameters.GetQuatities(m_group, Parameter.VIEW_2DH, false, false, true);
          cbxParameter.DataSource = prams;
          // FindIndex returns -1 when DO is not in the list, and setting that index leaves nothing
          // selected.
          cbxParameter.SelectedIndex = prams.FindIndex(a => a.ID == Parameters.DO);
        }
        else
        {
          var prams = m_model.Parameters.GetQuatities(m_group, Parameter.VIEW_2DH, false, false, true);
          cbxParameter.DataSource = prams;
          // Called directly so that the class and layer boxes match the newly bound first item.
          cbxParameter_SelectedIndexChanged(sender, e);

        }

        // The caller's preselection is applied after binding, so it overrides the DO default for
        // water quality.
        if (m_parameter != null)
          cbxParameter.SelectedItem = m_model.GetParameter((Parameters)m_parameter);

        m_par = GetSelectedParameter();
        this.Cursor = Cursors.Default;
      }
      else
      {
        // Clearing the source empties the parameter list when no group is selected.
        cbxParameter.DataSource = null;
      }
    }

    private Parameter GetSelectedParameter()
    {
      // For output arrays, the single EFDCArrays parameter is returned whichever array is
      // selected.
      if (m_group == Group.EFDCArrays)
      {
        return m_model.GetParameter(Parameters.EFDCArrays);
      }

      // Returns null when nothing is selected; otherwise it expects Parameter items, as bound from
      // GetQuatities.
      return (Parameter)cbxParameter.SelectedItem;
    }

    /// <summary>
    /// All three layer radio buttons share this handler. The number box is enabled only while
    /// "Specific Layer" is checked.
    /// </summary>
    private void rdbOneLayer_CheckedChanged(object sender, EventArgs e)
    {
      nudLayer.Enabled = rdbOneLayer.Checked;
    }
  }
}
