/*
 * Moves sediment settings between the form's controls and the sediment model. The SetControls_*
 * methods and BindGridSed0 fill the controls from the model. GetControls_General, GetGridSed0 and
 * GetGridSed1 read the controls back into the model. ApplyFormToModel runs the validators, then
 * the readers in a fixed order, resizes the sediment arrays and can optionally run a transport
 * check. Each grid has one description column, then one column per class, and its rows are
 * addressed by fixed indices that the bind and read code must share. The two activation checkboxes
 * use the isloading flag so that re-checking a box from code does not re-enter their handlers.
 */
using System;
using System.Linq;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Sediment;

namespace EVRALIX.EE
{
 public partial class frmSedORGInput : frmBase
 {
  /// <summary>
  /// Reads the general tab into SedOrg and the Sediments control data, converting the sediment
  /// timestep into a whole number of hydrodynamic steps.
  /// </summary>
  private void GetControls_General()
  {
   #region variables

   Sediments module = m_model.SedimentModule.ControlData;
   SedOrg sed = module.SedOrg;

   sed.IsBkEro = cbBank.SelectedIndex;
   double sedTimestepSeconds = 0.0;
   double sedTimestart = 0.0;
   double refTimePeriod = m_model.JsonInputData.RunControl.Timing.RefTimePeriod;
   // A non-positive reference period is replaced by 1 so the step-length division below has a
   // positive divisor.
   if (refTimePeriod <= 0) refTimePeriod = 1.0;

   #endregion

   sedTimestepSeconds = txtSedimentTimeStep.Text.ParseTo<double>();
   // ISEDDT is the timestep divided by the hydrodynamic step length (refTimePeriod / NTSPTC). For
   // example, 86400 / 8640 gives 10 s, so 60 s yields 6, and 55 s truncates to 5.
   m_bed.ISEDDT = (int)(sedTimestepSeconds / (refTimePeriod / (double)m_model.JsonInputData.RunControl.Timing.NTSPTC));

   sedTimestart = tbxTimeStart.Text.ParseTo<double>();

   module.SedtranStart = sedTimestart;

   // Stays 0 when no bed-shear radio button is checked.
   int options = 0;
   if (optBedShear0.Checked)
   {
    options = 0;
   }
   else if (optBedShear1.Checked)
   {
    options = 1;
   }
   else if (optBedShear2.Checked)
   {
    options = 2;
   }
   else if (optBedShear3.Checked)
   {
    options = 3;
   }
   else if (optBedShear4.Checked)
   {
    options = 4;
   }
   else if (optBedShear5.Checked)
   {
    options = 5;
   }

   sed.IsBedStr = options;
   sed.CoefTsBl = txtHSC.Text.ParseTo<double>();
   sed.VisMudSt = txtKVSCS.Text.ParseTo<double>();
   sed.IsBsDiam = cmbD50.SelectedIndex;
   // The timestep is kept in seconds here, while ISEDDT above holds the step count.
   module.BedInteractionTimestep = sedTimestepSeconds;

   // When checked, an existing nonzero IsBsDfuf such as 2 is kept, and only 0 becomes 1. When
   // unchecked, the value is cleared to 0.
   if (chkISBSDFUF.Checked)
   {
    if (sed.IsBsDfuf == 0)
    {
     sed.IsBsDfuf = 1;
    }
   }
   else
    sed.IsBsDfuf = 0;
  }


  /// <summary>
  /// Reads the non-cohesive grid into _mNonCohesiveClasses, with column i + 1 holding class i. Row
  /// 3 is not read. Integer option rows outside their allowed range fall back to a default.
  /// </summary>
  private void GetGridSed1()
  {
   // Bounded by both the grid and m_NSND: a grid with 4 columns (3 class columns) and m_NSND = 5
   // reads only 3 classes.
   int tmpNSND = Math.Min(gridSed1.Columns.Count - 1, m_NSND);
   for (int i = 0; i < tmpNSND; i++)
   {
    NonCohesiveClass nonCohClass = _mNonCohesiveClasses[i];
    {
     nonCohClass.EffectiveDiameter = gridSed1.Rows[0].Cells[i + 1].Value.ToString().ParseTo<double>();
     nonCohClass.SettlingSpeed = gridSed1.Rows[1].Cells[i + 1].Value.ToString().ParseTo<double>();
     nonCohClass.SpecificGravity = gridSed1.Rows[2].Cells[i + 1].Value.ToString().ParseTo<double>();

     nonCohClass.Erosion.ShearCritical = gridSed1.Rows[4].Cells[i + 1].Value.ToString().ParseTo<double>();
     nonCohClass.Erosion.CriticalShields = gridSed1.Rows[5].Cells[i + 1].Value.ToString().ParseTo<double>();
     nonCohClass.InitialConditionsWater.IcConstant = gridSed1.Rows[6].Cells[i + 1].Value.ToString().ParseTo<float>();
     nonCohClass.InitialConditionsBed.IcConstant = gridSed1.Rows[7].Cells[i + 1].Value.ToString().ParseTo<float>();
     nonCohClass.Erosion.LimitorOpt = gridSed1.Rows[8].Cells[i + 1].Value.ToString().ParseTo<int>();
     // Allowed range is 1–3, and anything else becomes 1. For example, an entry of 5 is stored as
     // 1.
     if (nonCohClass.Erosion.LimitorOpt < 1 || nonCohClass.Erosion.LimitorOpt > 3)
      nonCohClass.Erosion.LimitorOpt = 1;
     nonCohClass.Bedload.LimiterOption = gridSed1.Rows[9].Cells[i + 1].Value.ToString().ParseTo<int>();
     if (nonCohClass.Bedload.LimiterOption < 0 || nonCohClass.Bedload.LimiterOption > 1)
      nonCohClass.Bedload.LimiterOption = 0;
     nonCohClass.Erosion.RouseNumber = gridSed1.Rows[10].Cells[i + 1].Value.ToString().ParseTo<int>();
     if (nonCohClass.Erosion.RouseNumber < 0 || nonCohClass.Erosion.RouseNumber > 1)
      nonCohClass.Erosion.RouseNumber = 0;
     nonCohClass.Erosion.IsndM1 = gridSed1.Rows[11].Cells[i + 1].Value.ToString().ParseTo<int>();
     if (nonCohClass.Erosion.IsndM1 < 0 || nonCohClass.Erosion.IsndM1 > 4)
      nonCohClass.Erosion.IsndM1 = 0;
     nonCohClass.Erosion.IsndM2 = gridSed1.Rows[12].Cells[i + 1].Value.ToString().ParseTo<int>();
     if (nonCohClass.Erosion.IsndM2 < 0 || nonCohClass.Erosion.IsndM2 > 1)
      nonCohClass.Erosion.IsndM2 = 0;
     nonCohClass.Erosion.RsndM = gridSed1.Rows[13].Cells[i + 1].Value.ToString().ParseTo<double>();
     nonCohClass.WCLimit = gridSed1.Rows[14].Cells[i + 1].Value.ToString().ParseTo<float>();
    }
   }
  }

  /// <summary>
  /// Reads the cohesive grid, laid out by BindGridSed0, into _mCohesiveClasses. Row 3 (specific
  /// volume) is display-only and is skipped. Rows 7, 9, 10 and 11 write into one shared
  /// CohesiveErosion object, so the last class column wins: with Coh1 = 0.1 and Coh2 = 0.2 in row
  /// 7, ReferenceRate becomes 0.2.
  /// </summary>
  private void GetGridSed0()
  {
   CohesiveErosion erosion = m_model.SedimentModule.ControlData.SedOrg.Cohesives.Erosion;
   int tmpNSED = Math.Min(gridSed0.Columns.Count - 1, m_NSED);
   for (int i = 0; i < tmpNSED; i++)
   {
    CohesiveClass cohClass = _mCohesiveClasses[i];
    {
     cohClass.InitialConditionsWater.IcConstant = gridSed0.Rows[0].Cells[i + 1].Value.ToString().ParseTo<float>();
     cohClass.InitialConditionsBed.IcConstant = gridSed0.Rows[1].Cells[i + 1].Value.ToString().ParseTo<float>();
     cohClass.SpecificGravity = gridSed0.Rows[2].Cells[i + 1].Value.ToString().ParseTo<double>();
     cohClass.SettlingSpeed = gridSed0.Rows[4].Cells[i + 1].Value.ToString().ParseTo<double>();
     cohClass.Deposition.ShearDeposition = gridSed0.Rows[5].Cells[i + 1].Value.ToString().ParseTo<double>();
     cohClass.ClassErosion.CriticalShear = gridSed0.Rows[6].Cells[i + 1].Value.ToString().ParseTo<double>();
     // The warning is informational only; reading continues and the values are kept.
     if (cohClass.Deposition.ShearDeposition > cohClass.ClassErosion.CriticalShear)
     {
      DialogService.Show("Warning!\n Critical Stress for Deposition is > Critical Stress for Resuspension for SED" + (i + 1) + "!");
     }
     erosion.ReferenceRate = gridSed0.Rows[7].Cells[i + 1].Value.ToString().ParseTo<double>();
     cohClass.ClassErosion.Texp = gridSed0.Rows[8].Cells[i + 1].Value.ToString().ParseTo<double>();
     erosion.Option = gridSed0.Rows[9].Cells[i + 1].Value.ToString().ParseTo<int>();
     erosion.ReferenceVoidRatio = gridSed0.Rows[10].Cells[i + 1].Value.ToString().ParseTo<double>();
     erosion.HidingFactorExp = gridSed0.Rows[11].Cells[i + 1].Value.ToString().ParseTo<double>();
     cohClass.ISEDSCOR = gridSed0.Rows[12].Cells[i + 1].Value.ToString().ParseTo<int>();
     cohClass.Deposition.IsProbDep = gridSed0.Rows[13].Cells[i + 1].Value.ToString().ParseTo<int>();
     cohClass.EffectiveDiameter = gridSed0.Rows[14].Cells[i + 1].Value.ToString().ParseTo<double>();
     cohClass.WCLimit = gridSed0.Rows[15].Cells[i + 1].Value.ToString().ParseTo<float>();
    }
   }
  }

  /// <summary>
  /// The constant-phi box is editable only for option 0. The choice is stored on the class
  /// currently shown by hsbNonCohesive.
  /// </summary>
  private void cbxPhi_SelectedIndexChanged(object sender, EventArgs e)
  {
   txtConstantPhi.Enabled = (cbxPhi.SelectedIndex == 0);//constant

   // The scrollbar value is 1-based, so it is shifted to index the class list.
   int ibl = hsbNonCohesive.Value - 1;
   if (ibl < _mNonCohesiveClasses.Count)
   {
    _mNonCohesiveClasses[ibl].Bedload.PhiOption = cbxPhi.SelectedIndex;
   }
  }

  /// <summary>
  /// Applies the form without the transport check. On failure the dialog stays open; on success
  /// listeners are refreshed before the form closes with OK.
  /// </summary>
  private void btnOK_Click(object sender, EventArgs e)
  {
   if (!ApplyFormToModel(false)) return;
   if (OnRefreshData != null)
    OnRefreshData(sender, null);
   this.DialogResult = DialogResult.OK;
  }

  /// <summary>
  /// Returns false if there is no model, if any validator or GetControls_MajorSetting fails, or if
  /// the optional check fails. The validators short-circuit in the listed order, so the first
  /// failing tab stops the rest.
  /// </summary>
  private bool ApplyFormToModel(bool runQC)
  {
   if (m_model is null) return false;

   //----------------------------------------
   //validate
   //----------------------------------------
   if (!ValidateGeneral() ||
    !ValidateCohesive() ||
    !ValidateNonCohesive() ||
    !ValidateMorph() ||
    !ValidateBedload() ||
    !ValidateBedProcess()
    )
    return false;

   //----------------------------------------
   //get
   //----------------------------------------
   if (!GetControls_MajorSetting(true)) return false;
   Update_hsbNonConhesive();
   // Each tab reader writes straight into the model, so these run only after every validator has
   // passed.
   GetControls_General();
   GetControls_Cohesive();
   GetControls_NonCohSusp();
   GetControls_NonCohBedload();
   GetControls_MorphConsol();
   GetControls_BedProcesses();
   GetValues_Sed();   //Not needed just for consistency

   //----------------------------------------
   //resize arrays
   //----------------------------------------
   m_sed.ClassMax = this.m_ClassMax;
   // Runs after the readers, since the class and layer counts may have just changed.
   // GetControls_IC follows so initial conditions are written into arrays of the new size.
   m_sed.ResizeArrays(m_model.Grid.LC, m_KB, m_NSED, m_NSND, -1);
   GetControls_IC();

   //----------------------------------------
   //check param
   //----------------------------------------
   if (runQC)
   {
    // If this check fails, the values read above are already in the model and false is returned.
    if (!m_sed.CheckSedimentTransport(_mCohesiveClasses.ClassList, _mNonCohesiveClasses.ClassList))
     return false;
    GetValues_Sed();   //important to call again because above function recomputed bulk density properties
   }

   //----------------------------------------
   //activates
   //----------------------------------------
   m_model.Parameters.ActivateQuantities();
   return true;
  }

  /// <summary>
  /// Fills the general tab from the model. An IsBedStr outside 0–5 leaves the radio buttons as they
  /// were.
  /// </summary>
  private void SetControls_General()
  {
   #region variables

   Sediments module = m_model.SedimentModule.ControlData;
   SedOrg sed = module.SedOrg;

   #endregion

   chkActivate0.Checked = m_model.SedimentModule.SedOrg.Cohesives.ControlData.IsActive;
   chkActivate1.Checked = m_model.SedimentModule.SedOrg.NonCohesives.ControlData.IsActive;
   if (m_NSND > 0)
   {
    // The bedload box is only synced when non-cohesive classes exist.
    chkBedload.Checked = m_model.SedimentModule.ControlData.BedloadOption > 0;
   }

   // An out-of-range bank-erosion option is reset in the model itself before being shown, so the
   // combo index stays valid.
   if (sed.IsBkEro < 0 || sed.IsBkEro > 2) sed.IsBkEro = 0;
   cbBank.SelectedIndex = sed.IsBkEro;

   txtSedimentTimeStep.Text = module.BedInteractionTimestep.ToString();
   tbxTimeStart.Text = module.SedtranStart.ToString();
   cbxWriteDebugDiag.Checked = m_org.ISDTXBUG > 0;

   switch (sed.IsBedStr)
   {
    case 0: optBedShear0.Checked = true; break;
    case 1: optBedShear1.Checked = true; break;
    case 2: optBedShear2.Checked = true; break;
    case 3: optBedShear3.Checked = true; break;
    case 4: optBedShear4.Checked = true; break;
    case 5: optBedShear5.Checked = true; break;
   }

   // Any nonzero value shows as checked. GetControls_General then preserves that value when the
   // box is left checked.
   chkISBSDFUF.Checked = (sed.IsBsDfuf != 0);
   txtHSC.Text = sed.CoefTsBl.ToString();
   txtKVSCS.Text = sed.VisMudSt.ToString();
   cmbD50.SelectedIndex = sed.IsBsDiam;
  }

  /// <summary>
  /// Keeps at least one sediment type active. When cohesives are switched off while active in the
  /// model and both class types exist, the user may choose to zero the cohesive bed mass.
  /// </summary>
  private void chkActivate0_CheckedChanged(object sender, EventArgs e)
  {
   if (isloading) return;
   if (chkActivate0.Checked == false && chkActivate1.Checked == false)
   {
    DialogService.Show("Please select at least one of Cohesives and Non-Cohesives", "Sediment Transport");
    isloading = true;
    // Setting Checked raises this handler again, and isloading makes that inner call return at
    // once.
    chkActivate0.Checked = true;
    isloading = false;
    return;
   }
   // Uses the model's saved IsActive, so the prompt appears only when cohesives are being removed
   // from an active setup.
   if ((chkActivate0.Checked == false) && m_model.SedimentModule.SedOrg.Cohesives.ControlData.IsActive &&
    (m_NSED > 0) && (m_NSND > 0))
   {
    if (DialogService.Show("Do you want to update the sediment bed based on the removal of Cohesives from the model?",
     "Sediment", MessageBoxButtons.YesNo) == DialogResult.Yes)
    {
     for (int np = 0; np < m_model.Grid.LC; np++)
     {
      for (int kb = 0; kb < m_KB; kb++)
      {
       // Cohesive classes occupy the first m_NSED slots of MassIC, indexed [class][cell][layer].
       for (int ns = 0; ns < m_NSED; ns++)
        m_sed.MassIC[ns][np][kb] = 0;
      }
      // Layer thickness for a cell is recomputed after all of its cohesive masses are zeroed.
      m_bed.UpdateLayerThickness(np);
     }
     // Called once after all cells are updated, with a threshold of 0.001.
     m_bed.CleanSedimentBeds(0.001f);
    }
   }
  }

  /// <summary>
  /// Mirror of chkActivate0_CheckedChanged for non-cohesives, which also drives the bedload
  /// controls.
  /// </summary>
  private void chkActivate1_CheckedChanged(object sender, EventArgs e)
  {
   if (isloading) return;
   if (chkActivate0.Checked == false && chkActivate1.Checked == false)
   {
    DialogService.Show("Please select at least one of Cohesives and Non-Cohesives", "Sediment Transport");
    isloading = true;
    chkActivate1.Checked = true;
    isloading = false;
    return;
   }
   // Bedload is available only with non-cohesives active, and bedload exit only when bedload is
   // both enabled and checked.
   chkBedload.Enabled = ((chkActivate1.Checked == true) ? true : false);
   chkBLExit.Enabled = (chkBedload.Enabled && chkBedload.Checked);

   if ((chkActivate1.Checked == false) && m_model.SedimentModule.SedOrg.NonCohesives.ControlData.IsActive &&
    (m_NSED > 0) && (m_NSND > 0))
   {
    if (DialogService.Show("Do you want to update the sediment bed based on the removal of Non-Cohesives from the model?",
     "Sediment", MessageBoxButtons.YesNo) == DialogResult.Yes)
    {
     for (int np = 0; np < m_model.Grid.LC; np++)
     {
      for (int kb = 0; kb < m_KB; kb++)
      {
       for (int ns = 0; ns < m_NSND; ns++)
        m_sed.MassIC[m_NSED + ns][np][kb] = 0;
      }
      m_bed.UpdateLayerThickness(np);
     }
     m_bed.CleanSedimentBeds(0.001f);
    }
   }
  }

   #region variables
   #endregion
  /// <summary>
  /// Fills the cohesive tab controls and then rebuilds the cohesive grid.
  /// </summary>
  private void SetControls_Cohesive()
  {
   #region variables

   var module = m_model.SedimentModule.ControlData;
   CohesiveFluidMudOptions fluidMudControlParams = module.SedOrg.Cohesives.FluidMud;

   #endregion variables

   // Clamped to the combo range, so a stored option of 7 with 4 items selects index 3.
   cmbCohSettling.SelectedIndex = Math.Clamp(module.SedOrg.Cohesives.SettlingOption, 0, cmbCohSettling.Items.Count - 1);
   chkVDiff0.Checked = (module.TransportOption > 0);
   chkArmoring0.Checked = (m_org.ISEDAL != 0);
   chkMud.Checked = fluidMudControlParams.Enabled;
   txtMin.Text = fluidMudControlParams.MinMud.ToString();
   txtMax.Text = fluidMudControlParams.MaxMud.ToString();

   this.BindGridSed0();
  }

  /// <summary>
  /// Builds the cohesive grid as a DataTable with a Parameter column plus Coh1…CohN. The row order
  /// here must match the row indices read in GetGridSed0.
  /// </summary>
  private void BindGridSed0()
  {
   #region Bind DataGrid
   DataTable dt = new DataTable("gridSed0");
   dt.Columns.Add("Parameter");
   for (int i = 0; i < m_NSED; i++)
   {
    dt.Columns.Add(String.Format("Coh{0}", i + 1));
   }

   DataRow dr = null;
   // Sixteen rows, one per parameter labelled below.
   for (int ir = 0; ir < 16; ir++)
   {
    dr = dt.NewRow();
    dt.Rows.Add(dr);
   }

   dt.Rows[0][0] = "IC WC Concentration (mg/L)";//0
   dt.Rows[1][0] = "IC Bed Mass (g/m² per layer)";//1
   dt.Rows[2][0] = "Specific Gravity";//2
   dt.Rows[3][0] = "Specific Volume (m³/g)";//3
   dt.Rows[4][0] = "Settling Velocity (m/s)";//4
   dt.Rows[5][0] = "Tau Critical-Deposition (m²/s²)";//5
   dt.Rows[6][0] = "Tau Critical-Erosion (m²/s²)";//6
   dt.Rows[7][0] = "Reference Surface Erosion Rate (g/m²/s)";//7
   dt.Rows[8][0] = "Erosion Exponent";//8
   dt.Rows[9][0] = "Surface Erosion Option [IWRSP] (0-3)";//9
   dt.Rows[10][0] = "Reference Void Ratio (IWRSP=2,3)";//10
   dt.Rows[11][0] = "Cohesive Hiding Factor Exponent";//11
   dt.Rows[12][0] = "Correct Bottom Layer Concentations (0-1)";//12
   dt.Rows[13][0] = "Probability of Deposition (0-3)";//13
   dt.Rows[14][0] = "Diameter (μm) [Viewing Only]";//14
   dt.Rows[15][0] = "Transport Threshold (0.0 to Ignore) (mg/L)";//15

   CohesiveErosion erosion = m_model.SedimentModule.ControlData.SedOrg.Cohesives.Erosion;
   for (int j = 0; j < m_NSED; j++)
   {
    dt.Rows[0][j + 1] = _mCohesiveClasses[j].InitialConditionsWater.IcConstant.ToString(); //0
    dt.Rows[1][j + 1] = _mCohesiveClasses[j].InitialConditionsBed.IcConstant.ToString(); //1
    dt.Rows[2][j + 1] = _mCohesiveClasses[j].SpecificGravity.ToString(); //2
    dt.Rows[3][j + 1] = _mCohesiveClasses[j].SpecificVolume.ToString("G6"); //3
    dt.Rows[4][j + 1] = _mCohesiveClasses[j].SettlingSpeed.ToString(); //4
    dt.Rows[5][j + 1] = _mCohesiveClasses[j].Deposition.ShearDeposition.ToString(); //5
    dt.Rows[6][j + 1] = _mCohesiveClasses[j].ClassErosion.CriticalShear.ToString(); //6
    // Shared erosion settings are repeated in every class column.
    dt.Rows[7][j + 1] = erosion.ReferenceRate.ToString(); //7
    dt.Rows[8][j + 1] = _mCohesiveClasses[j].ClassErosion.Texp.ToString(); //8
    dt.Rows[9][j + 1] = erosion.Option.ToString(); //9
    dt.Rows[10][j + 1] = erosion.ReferenceVoidRatio.ToString(); //10
    dt.Rows[11][j + 1] = erosion.HidingFactorExp.ToString(); //11
    dt.Rows[12][j + 1] = _mCohesiveClasses[j].ISEDSCOR.ToString(); //12
    dt.Rows[13][j + 1] = _mCohesiveClasses[j].Deposition.IsProbDep.ToString(); //13
    dt.Rows[14][j + 1] = _mCohesiveClasses[j].EffectiveDiameter.ToString(); //14
    dt.Rows[15][j + 1] = _mCohesiveClasses[j].WCLimit.ToString(); //15
   }

   gridSed0.SelectionMode = DataGridViewSelectionMode.CellSelect;
   // Binding generates the grid columns, so the width and read-only settings must come after this
   // line.
   gridSed0.DataSource = dt;

   int width = 90;
   for (int j = 0; j < m_NSED; j++)
   {
    gridSed0.Columns[j + 1].Width = width;
    gridSed0.Columns[j + 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
   }
   gridSed0.Columns[0].ReadOnly = true;        //the description column
   // Specific volume is shown for reference and is not read back.
   gridSed0.Rows[3].ReadOnly = true;           //Sediment Specific Volume
   gridSed0.Columns[0].Width = 300;
   // Sorting a column would reorder rows, and GetGridSed0 reads rows by position.
   gridSed0.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
   #endregion

  }

 }
}
