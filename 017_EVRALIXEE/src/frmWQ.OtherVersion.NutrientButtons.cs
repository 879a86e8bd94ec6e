/*
 * Handles the water quality dialog's OK action, its startup state, and the buttons that edit
 * groups of kinetic and light parameters. Each parameter button shares one pattern through the
 * static EE_General.GenOpts holder: it sets a caption and count, allocates the Prompt, Def and
 * DefToolTips arrays, fills prompts and current values as text, and shows frmOptionView modally.
 * On OK it parses Def back into the same fields in the same index order. btnOK_Click validates the
 * form, pulls control values into local structures, and pushes phytoplankton, zooplankton and
 * water quality data into m_model. It then rebuilds point sources from the flow boundary cells and
 * closes the dialog with OK.
 */
namespace EVRALIX.EE;

public partial class frmWQ : EVRALIX.Common.frmBase
{
  #region btnEvents
  /// <summary>
  /// Event handle for the OK button click event.
  /// </summary>
  /// <param name="sender">Object that triggered this event.</param>
  /// <param name="e">Event arguments.</param>
  private void btnOK_Click(object sender, System.EventArgs e)
  {
    // Check to make sure everything is ok
    if (ValidateData() == false)
      return;

    // These two calls must run after validation and before any transfer below, because the
    // transfers read the local structures they fill (wq, phyto class lists and related fields).
    GetControls();      // Update local structures
    AggaeGetControls(); // Update Aggae local structures

    // Copies the dialog's SD object into wq's SD before wq is resized and copied into the model
    // further down.
    wq.SD.GetDataFrom(SD);

    //ZooPhyt: Transfer Phy Variables                
    if (phyto != null) phyto.Classes = m_phytoClasses;

    // Both the module and its class list must exist before counts are taken from the list, so a
    // null list leaves NALGAE and the phyto arrays as they were.
    if (phyto != null && m_phytoClasses != null)
    {
      // The algae count is taken from the list before ResizeArrays, so the per-class arrays are
      // sized to match it. For example, three classes give NALGAE = 3 and arrays resized to 3.
      phyto.NALGAE = m_phytoClasses.Count;
      phyto.ResizeArrays();

      // Keeps the model's algae count equal to the phyto module's count just computed.
      if (phyto != null) m_model.NALGAE = phyto.NALGAE;

      //ZooPhyt: need to set m_model.wq.Isi
      if (wq.Classes[13].IsActive)
      {
        // IWQSI is first cleared, then set to 1 if at least one class has silica_active_flag equal
        // to 1. With classes flagged 0, 1, 0 the result is 1, and with all 0 it stays 0. When
        // wq.Classes[13] is inactive this block is skipped and IWQSI keeps its earlier value.
        m_model.WQModule.IWQSI = 0;
        foreach (EFDC.PhytoplanktonClass p in phyto.Classes)
        {
          if (p.silica_active_flag == 1)

            m_model.WQModule.IWQSI = 1; // Use Phyto silica.

        }

      }

    }

    //ZooPhyt: Transfer Zoo Variables                
    if (zooph != null && m_ZooClasses != null)
    {
      // Same pattern as the phyto block: assign the class list, take its count, then resize the
      // per-class arrays to that count.
      zooph.Classes = m_ZooClasses;
      zooph.NZOOP = m_ZooClasses.Count;
      zooph.ResizeArrays();
    }

    // These assignments run even when a module is null, so a null phyto or zooph clears the
    // model's reference to it.
    m_model.PhytoModule = phyto;
    m_model.ZoopModule = zooph;
    // zooph is read here only when it exists.
    if (zooph != null) m_model.NZOOP = zooph.NZOOP;

    // Resize (if needed)
    wq.SD.ResizeISMTSArrays(wq.SD.ISMTS, wq.NTSSMV);
    // Resizes the wq arrays to the current variable and zone counts before wq is copied into the
    // model, so the copied arrays match NWQV, NSMZ and NWQZ.
    wq.ResizeWQArrays(wq.NWQV, wq.NSMZ, wq.NWQZ);

    // The SD copy comes before the WQ copy. Both read from the freshly resized local structures.
    m_model.WQModule.SD.GetDataFrom(SD);
    m_model.WQModule.GetDataFrom(wq);

    // Check IWQNC setting
    m_model.NCSER[8] = m_model.WQModule.CWQSR.Count;
    m_model.ResizeBoundaryArrays(m_model.NDYE, m_model.NSED, m_model.NSND, m_model.NTOX);

    m_model.WQModule.IWQNC = cbxOutputNegativeConc.Checked ? 1 : 0;
    m_model.WQModule.IWQNC = cbxOutputNegativeConc.Checked && cbxZeroNegativeConcenstration.Checked ? 2 : m_model.WQModule.IWQNC;

    // Each flow boundary cell in every flow group becomes one water quality point source at the
    // same I,J location.
    foreach (EVRALIX.EFDC.BoundaryConditions.BoundaryGroup bg in m_model.BcGroupFlow)
    {
      foreach (EVRALIX.EFDC.BoundaryConditions.BcFlowCell cell in bg.Cells)
      {
        // N takes the cell's series index from ICSER slot 8, matching the NCSER[8] count set
        // above.
        var p = new EVRALIX.EFDC.WQ_PointSource()
        {
          I = cell.IPS,
          J = cell.JPS,
          N = cell.ICSER[8] // WQ value
        };

        // XPSL gets one entry per water quality variable, so its length follows NWQV as resized
        // above.
        int nWQV = wq.NWQV;
        EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref p.XPSL, nWQV);

        wq.psCells.Add(p);
      }
    }

    // Lets any listener refresh from the updated model. The event arguments are passed as null.
    if (OnRefreshData != null)
      OnRefreshData(sender, null);

    // Setting DialogResult on a modal WinForms dialog closes it and returns OK to the caller. A
    // failed validation returns earlier and leaves the dialog open.
    DialogResult = System.Windows.Forms.DialogResult.OK;

  }

  /// <summary>
  /// Initiialize the dialog structures data.
  /// </summary>
  /// <param name="isInit">True to fill the option lists with their items.</param>
  private void InititizeData(bool isInit = false)
  {
    // Fixed variable count used for aggregation. nWCParams becomes 9 + 55 = 64.
    nWQVars = 55;
    nWCParams = 9 + nWQVars; // Number of Params needed for Aggregation

    // The parameter set chosen depends on whether wq is flagged IsWQ102. The argument passed is
    // the negation of that flag.
    m_params = EVRALIX.EFDC.WaterQuality.GetParametersWQ(!wq.IsWQ102);
    txtKineticNumZones.Text = wq.NWQZ.ToString();

    // The combo lists are only rebuilt when isInit is true, so later calls do not duplicate items
    // but still reselect from current data. Item order matters: each list's index is the stored
    // option value.
    if (isInit)
    {
      cboKineticOption.Items.Clear();
      cboKineticOption.Items.Add("Module 0 (Only DOP,NHX,DO)");
      cboKineticOption.Items.Add("Module 1 (Standard)");
      cboKineticOption.Items.Add("Module 2");
      cboKineticOption.Items.Add("Module 3 (GVC)");
      cboKineticOption.Items.Add("Module 4");

      cboInitialConditions.Items.Clear();
      cboInitialConditions.Items.Add("Spatially Constant");
      cboInitialConditions.Items.Add("Spatially Varying IC's (ICIFN Format)");
      cboInitialConditions.Items.Add("Spatially Varying IC's (WQWCRST.INP)");

      cboBoundaryCondition.Items.Clear();
      cboBoundaryCondition.Items.Add("Use CONSTANT Point Source Loads");
      cboBoundaryCondition.Items.Add("Use Time Variable Point Source MASS Loadings");
      cboBoundaryCondition.Items.Add("Use Time Variable Point Source CONCENTRATIONS");

    }
    // Selection indices come straight from the stored options. IWQLVL must be 0 to 4 and IWQICI 0
    // to 2 to match the item counts added above.
    cboKineticOption.SelectedIndex = wq.IWQLVL;
    cboInitialConditions.SelectedIndex = m_model.WQModule.IWQICI;

    txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
    txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

    // Both initial-condition buttons start disabled here regardless of the selected
    // initial-condition option.
    btnInitialConditions_Varying.Enabled = false;
    btnInitialConditions_Init.Enabled = false;

    txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
    txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

    // Out-of-range boundary options are reset before selection, so the combo index is always
    // valid. For example, -1 or 3 both become 2.
    if (wq.IWQPSL < 0 || wq.IWQPSL > 2)
      wq.IWQPSL = 2;  // default to option '2'
    cboBoundaryCondition.SelectedIndex = wq.IWQPSL;

    // Append and override are only available for option 2, the time-variable concentration series.
    btnAppendSeries.Enabled = (cboBoundaryCondition.SelectedIndex == 2);
    btnOverrideSeries.Enabled = (cboBoundaryCondition.SelectedIndex == 2);
  }


  /// <summary>
  /// Edits seven carbon rates and constants through the shared option popup. Prompt, Def and parse
  /// indices 0 to 6 must stay in the same order, since x is reset to 0 before each pass.
  /// </summary>
  private void btnNutrients_Carbon_Click(object sender, System.EventArgs e)
  {
    EVRALIX.EE_General.GenOpts.Caption = "Carbon Parameters";
    EVRALIX.EE_General.GenOpts.nOpts = 7;
    EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

    //Carbon
    int x = 0;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Minimum Hydrolysis Rate of RPOC (1/day):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Minimum Hydrolysis Rate of LPOC (1/day):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Minimum Heterotrophic Mineralization Rate of DOC (1/day):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Constant relating RPOC Hydrolysis Rate to total Chl-a:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Constant relating LPOC Hydrolysis Rate to total Chl-a:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Constant relating  DOC Mineralization Rate to total Chl-a:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Oxygen Half-Sat Constant for Denitrification (gO₂‌/m³):"; x = 0;

    // Current values are shown as text using ToString. The parse on OK uses float.TryParse with
    // the same current culture, so unchanged text converts back to the same value.
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KRC.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KLC.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KDC.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KRCalg.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KLCalg.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KDCalg.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KHORDO.ToString(); x = 0;

    EVRALIX.frmOptionView frmOptPop = new EVRALIX.frmOptionView(null, false);
    EVRALIX.Common.Utilities.SetControlCenter(this, frmOptPop);
    // Fields are only written on OK, so cancelling leaves wq untouched. float.TryParse writes 0 on
    // text it cannot parse, so a blank entry sets that field to 0.
    if (frmOptPop.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
    {
      x = 0;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KRC); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KLC); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KDC); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KRCalg); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KLCalg); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KDCalg); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KHORDO); x++;

      // Also copy to main zone
      wq.KineticZones[4, 0] = wq.KDC;

      // Recheck Fraction parameters            
      wq.CheckFractions(1, false); // Check Kinetic Options
    }
  }

  /// <summary>
  /// Edits fifteen nitrogen parameters through the shared popup, with indices 0 to 14 matched
  /// across Prompt, Def and the parse block. Unlike carbon and COD, nothing is copied into
  /// KineticZones and no fraction check follows.
  /// </summary>
  private void btnNutrients_Nitrogen_Click(object sender, System.EventArgs e)
  {
    EVRALIX.EE_General.GenOpts.Caption = "Nitrogen Parameters";
    EVRALIX.EE_General.GenOpts.nOpts = 15;
    EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

    //Nitrogen
    int x = 0;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Maximum Nitrification Rate (1/day):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Minimum Hydrolysis Rate of RPON (1/day):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Minimum Hydrolysis Rate of LPON (1/day):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Minimum Mineralization Rate of  DON (1/day):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Constant relating Hydrolysis Rate of RPON to Algae:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Constant relating Hydrolysis Rate of LPON to Algae:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Constant relating Mineralization Rate of  DON to Algae:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Mass NO₃‌⁻ Reduced per DOC oxidized (gN/gC):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Oxygen Half-Sat Constant for Nitrification (gO₂‌/m³):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "NH₄⁺ Half-Sat Constant for Nitrification (gN/m³):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "NO₃⁺ Half-Sat Constant for Denitrification (gN/m³):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Ratio of Denitrification Rate to Oxic DOC Respiration Rate:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Reference temperature for Nitrification (°C):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Suboptimal Temperature Coefficient for Nitrification:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Superoptimal Temperature Coefficient for Nitrification:"; x = 0;

    EVRALIX.EE_General.GenOpts.Def[x] = wq.rNitM.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KRN.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KLN.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KDN.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KRNalg.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KLNalg.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KDNalg.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.ANDC.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KHNitDO.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KHNitN.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KHDNN.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.AANOX.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.TNit.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KNit1.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.Knit2.ToString(); x = 0;

    EVRALIX.frmOptionView frmOptPop = new EVRALIX.frmOptionView(null, false);
    EVRALIX.Common.Utilities.SetControlCenter(this, frmOptPop);
    // Only OK writes back. Any entry that fails to parse becomes 0 in its field.
    if (frmOptPop.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
    {
      x = 0;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.rNitM); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KRN); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KLN); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KDN); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KRNalg); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KLNalg); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KDNalg); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.ANDC); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KHNitDO); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KHNitN); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KHDNN); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.AANOX); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.TNit); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KNit1); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.Knit2); x++;
    }
  }

  /// <summary>
  /// Edits ten phosphorus parameters. KPO4p at index 9 is the same field edited as index 0 of the
  /// sorption dialog, so either dialog's OK overwrites it.
  /// </summary>
  private void btnNutrients_Phosphorus_Click(object sender, System.EventArgs e)
  {
    EVRALIX.EE_General.GenOpts.Caption = "Phosphorus Parameters";
    EVRALIX.EE_General.GenOpts.nOpts = 10;
    EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

    //Phosphorus
    int x = 0;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Minimum Hydrolysis Rate of RPOP (1/day):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Minimum Hydrolysis Rate of LPOP (1/day):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Minimum Mineralization Rate of DOP (1/day):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Constant relating Hydrolysis Rate of RPOP to Algae:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Constant relating Hydrolysis Rate of LPOP to Algae:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Constant relating Mineralization Rate of DOP to Algae:"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Minimum Algae Carbon to Phosphorus Ratio (g C/g P):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Difference Between Minimum and Maximum Algae C:P Ratio (g C/g P):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Exponential Constant of PO4 Effect for Algae C:P Ratio (m³/g P):"; x++;
    EVRALIX.EE_General.GenOpts.Prompt[x] = "Partition Coefficient for Sorbed/Dissolved PO4 (to TSS or TAM):"; x = 0;

    EVRALIX.EE_General.GenOpts.Def[x] = wq.KRP.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KLP.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KDP.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KRPalg.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KLPalg.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KDPalg.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.CPprm1.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.CPprm2.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.CPprm3.ToString(); x++;
    EVRALIX.EE_General.GenOpts.Def[x] = wq.KPO4p.ToString(); x = 0;

    EVRALIX.frmOptionView frmOptPop = new EVRALIX.frmOptionView(null, false);
    EVRALIX.Common.Utilities.SetControlCenter(this, frmOptPop);
    // Only OK writes back, in the same index order used to fill Def. Unparseable entries become 0.
    if (frmOptPop.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
    {
      x = 0;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KRP); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KLP); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KDP); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KRPalg); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KLPalg); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KDPalg); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.CPprm1); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.CPprm2); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.CPprm3); x++;
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[x], out wq.KPO4p); x++;
    }
  }

  /// <summary>
  /// Edits five COD and dissolved oxygen constants using fixed indices 0 to 4 rather than a running
  /// counter.
  /// </summary>
  private void btnNutrients_COD_Click(object sender, System.EventArgs e)
  {
    EVRALIX.EE_General.GenOpts.Caption = "Constant Parameters for COD & DO";
    EVRALIX.EE_General.GenOpts.nOpts = 5;
    EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

    //DO & COD
    EVRALIX.EE_General.GenOpts.Prompt[0] = "Temperature Rate constant for Reaeration:";
    EVRALIX.EE_General.GenOpts.Prompt[1] = "Oxygen Half-Sat Constant for COD Decay (mg/L O2):";
    EVRALIX.EE_General.GenOpts.Prompt[2] = "COD Decay Rate (per day):";
    EVRALIX.EE_General.GenOpts.Prompt[3] = "Reference Temperature for COD Decay (°C):";
    EVRALIX.EE_General.GenOpts.Prompt[4] = "Temperature Rate Constant for COD Decay:";

    EVRALIX.EE_General.GenOpts.Def[0] = wq.KTR.ToString();
    EVRALIX.EE_General.GenOpts.Def[1] = wq.KHCOD.ToString();
    EVRALIX.EE_General.GenOpts.Def[2] = wq.KCD.ToString();
    EVRALIX.EE_General.GenOpts.Def[3] = wq.TRCOD.ToString();
    EVRALIX.EE_General.GenOpts.Def[4] = wq.KTCOD.ToString();

    EVRALIX.frmOptionView frmOptPop = new EVRALIX.frmOptionView(null, false);
    EVRALIX.Common.Utilities.SetControlCenter(this, frmOptPop);
    if (frmOptPop.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
    {
      // Each index here must match the Def slot filled above. Text that fails to parse is stored
      // as 0.
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out wq.KTR);
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[1], out wq.KHCOD);
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[2], out wq.KCD);
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[3], out wq.TRCOD);
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[4], out wq.KTCOD);

      // Also copy to main zone
      wq.KineticZones[2, 0] = wq.KTR;
      wq.KineticZones[5, 0] = wq.KCD;
      wq.KineticZones[6, 0] = wq.KHCOD;
    }
  }

  #endregion

  /// <summary>
  /// The number of entries depends on the sorption option: 8 when rdNutrients_Total is checked,
  /// otherwise 2. The fill and parse branches below test the same radio buttons, so the shown
  /// entries and the written fields stay paired.
  /// </summary>
  private void btnNutrients_ModifyParameters_Click(object sender, System.EventArgs e)
  {
    EVRALIX.EE_General.GenOpts.Caption = "Nutrient Sorption Parameters";
    if (rdNutrients_Total.Checked)
      EVRALIX.EE_General.GenOpts.nOpts = 8;
    else
      EVRALIX.EE_General.GenOpts.nOpts = 2; //Basic or none

    EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

    // With None or Conhensive checked, only the PO4 and silica partition coefficients are edited.
    // These are the first two slots of the Total layout too.
    if (rdNutrients_None.Checked || rdNutrients_Conhensive.Checked)
    {
      EVRALIX.EE_General.GenOpts.Prompt[0] = "Partition Coefficient for Sorbed/Dissolved PO4:";
      EVRALIX.EE_General.GenOpts.Prompt[1] = "Partition Coefficient for Sorbed/Dissolved Silica:";

      EVRALIX.EE_General.GenOpts.Def[0] = wq.KPO4p.ToString();
      EVRALIX.EE_General.GenOpts.Def[1] = wq.KSAp.ToString();

    }
    else if (rdNutrients_Total.Checked)
    {
      EVRALIX.EE_General.GenOpts.Prompt[0] = "Partition Coefficient for Sorbed/Dissolved PO₄‌³⁻:";
      EVRALIX.EE_General.GenOpts.Prompt[1] = "Partition Coefficient for Sorbed/Dissolved Silica:";
      EVRALIX.EE_General.GenOpts.Prompt[2] = "DO Conc. where TAM release is 1/2 the Anoxic Rate (mg/L):";
      EVRALIX.EE_General.GenOpts.Prompt[3] = "Anoxic Release Rate of TAM (mol/m²/day):";
      EVRALIX.EE_General.GenOpts.Prompt[4] = "Reference Temperature for TAM release (°C):";
      EVRALIX.EE_General.GenOpts.Prompt[5] = "Temperature Effect Constant for TAM Release:";
      EVRALIX.EE_General.GenOpts.Prompt[6] = "TAM Solubility at Anoxic Conditions (mol/m³):";
      EVRALIX.EE_General.GenOpts.Prompt[7] = "Constant Relating TAM Solubility to DO:";

      EVRALIX.EE_General.GenOpts.Def[0] = wq.KPO4p.ToString();
      EVRALIX.EE_General.GenOpts.Def[1] = wq.KSAp.ToString();
      EVRALIX.EE_General.GenOpts.Def[2] = wq.KHbmf.ToString();
      EVRALIX.EE_General.GenOpts.Def[3] = wq.BFTAM.ToString();
      EVRALIX.EE_General.GenOpts.Def[4] = wq.Ttam.ToString();
      EVRALIX.EE_General.GenOpts.Def[5] = wq.Ktam.ToString();
      EVRALIX.EE_General.GenOpts.Def[6] = wq.TAMdmx.ToString();
      EVRALIX.EE_General.GenOpts.Def[7] = wq.Kdotam.ToString();
    }

    EVRALIX.frmOptionView frmOptPop = new EVRALIX.frmOptionView(null, false);
    EVRALIX.Common.Utilities.SetControlCenter(this, frmOptPop);
    // The popup is modal, so the radio buttons cannot change while it is open. The same branch
    // chosen for filling is chosen again for parsing. Unparseable entries become 0.
    if (frmOptPop.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
    {
      if (rdNutrients_None.Checked || rdNutrients_Conhensive.Checked)
      {
        float.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out wq.KPO4p);
        float.TryParse(EVRALIX.EE_General.GenOpts.Def[1], out wq.KSAp);
      }
      else if (rdNutrients_Total.Checked)
      {
        float.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out wq.KPO4p);
        float.TryParse(EVRALIX.EE_General.GenOpts.Def[1], out wq.KSAp);
        float.TryParse(EVRALIX.EE_General.GenOpts.Def[2], out wq.KHbmf);
        float.TryParse(EVRALIX.EE_General.GenOpts.Def[3], out wq.BFTAM);
        float.TryParse(EVRALIX.EE_General.GenOpts.Def[4], out wq.Ttam);
        float.TryParse(EVRALIX.EE_General.GenOpts.Def[5], out wq.Ktam);
        float.TryParse(EVRALIX.EE_General.GenOpts.Def[6], out wq.TAMdmx);
        float.TryParse(EVRALIX.EE_General.GenOpts.Def[7], out wq.Kdotam);
      }
    }
  }


  /// <summary>
  /// Edits six light extinction values. Indices 0 and 1 belong to m_model.AtmModule and indices 2
  /// to 5 to wq, so one dialog updates two different modules.
  /// </summary>
  private void btnLightExtinctionOpt_Click(object sender, System.EventArgs e)
  {
    EVRALIX.EE_General.GenOpts.Caption = "Light Extinction Options";
    EVRALIX.EE_General.GenOpts.nOpts = 6;
    EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
    EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

    EVRALIX.EE_General.GenOpts.Prompt[0] = "Background Light Extinction Coefficient (1/m):";
    EVRALIX.EE_General.GenOpts.Prompt[1] = "Light Extinction due to TSS (1/m per mg/L):";
    EVRALIX.EE_General.GenOpts.Prompt[2] = "Light Extinction due to Chlorophyll (1/m per mg/L) (use Riley's eq. if < 0):";
    EVRALIX.EE_General.GenOpts.Prompt[3] = "Chlorophyll Light Extinction Exponent (ignored if using Riley's eq.):";
    EVRALIX.EE_General.GenOpts.Prompt[4] = "Light Extinction due to POC (POM) (1/m per mg/L):";
    EVRALIX.EE_General.GenOpts.Prompt[5] = "Light Extinction due to DOC (DOM) (1/m per mg/L):";

    EVRALIX.EE_General.GenOpts.Def[0] = m_model.AtmModule.SWRATNF.ToString();
    EVRALIX.EE_General.GenOpts.Def[1] = m_model.AtmModule.KeTSS.ToString();
    EVRALIX.EE_General.GenOpts.Def[2] = wq.KeChl.ToString();
    EVRALIX.EE_General.GenOpts.Def[3] = wq.KeChle.ToString();
    EVRALIX.EE_General.GenOpts.Def[4] = wq.KePOC.ToString();
    EVRALIX.EE_General.GenOpts.Def[5] = wq.KeDOC.ToString();

    EVRALIX.frmOptionView frmOptPop = new EVRALIX.frmOptionView(null, false);
    EVRALIX.Common.Utilities.SetControlCenter(this, frmOptPop);
    // Writes go to the same objects the defaults came from. Each index maps to its field as in the
    // fill block, and failed parses store 0.
    if (frmOptPop.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
    {
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out m_model.AtmModule.SWRATNF);
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[1], out m_model.AtmModule.KeTSS);
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[2], out wq.KeChl);
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[3], out wq.KeChle);
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[4], out wq.KePOC);
      float.TryParse(EVRALIX.EE_General.GenOpts.Def[5], out wq.KeDOC);
    }
  }

}
