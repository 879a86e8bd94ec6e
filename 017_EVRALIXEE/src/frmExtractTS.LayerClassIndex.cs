/*
 * Converts in both directions between the form's layer and class controls and the integer codes
 * that describe a layer. The Get methods read m_par and the current selections into codes. They
 * fall back to fixed defaults when a combo is hidden, has no selection or holds items of another
 * key type. The Set methods take stored codes and put the same controls back, and SetLayerIdx
 * routes by parameter group to a water-column helper or a bed helper. The combos hold KeyValuePair
 * items keyed by an enum or an int, so some lists are set by SelectedValue and others by position.
 * cbxLayerOpt_SelectedIndexChanged decides which of nudLayer and txtFixedDepth is visible, and the
 * water-column helper calls it directly after changing the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
    /// <summary>
    /// Time Series creation
    /// </summary>
    public partial class frmExtractTS : frmBase
    {
        /// <summary>
        /// Builds the caption of a composed layer from m_kind: the layer name comes first, then the
        /// two IDs in brackets joined by the operator. Minuend puts the base ID first and
        /// Subtrahend puts the compare ID first. With layer "TEM", base "A" and compare "B",
        /// Minuend gives "TEM [A] - [B]" and Subtrahend gives "TEM [B] - [A]". Dividend and Divisor
        /// swap in the same way.
        /// </summary>
        private string GetLayerName(string layerName, string baseID, string compareID)
        {
            switch (m_kind)
            {
                case ComposeType.Addition:
                    return string.Format("{2} [{0}] + [{1}]", baseID, compareID, layerName);
                case ComposeType.Minuend:
                    return string.Format("{2} [{0}] - [{1}]", baseID, compareID, layerName);
                case ComposeType.Subtrahend:
                    return string.Format("{2} [{1}] - [{0}]", baseID, compareID, layerName);
                case ComposeType.Multiplication:
                    return string.Format("{2} [{0}] × [{1}]", baseID, compareID, layerName);
                case ComposeType.Dividend:
                    return string.Format("{2} [{0}] / [{1}]", baseID, compareID, layerName);
                case ComposeType.Divisor:
                    return string.Format("{2} [{1}] / [{0}]", baseID, compareID, layerName);
                case ComposeType.Hypot:
                    return string.Format("{2} √([{0}]² + [{1}]²)", baseID, compareID, layerName);
                default:
                    return string.Format("{2} [{1}] - [{2}])", baseID, compareID, layerName);
            }
        }

        /// <summary>
        /// Reads the layer code for m_par from the layer controls into layIdx, and for some
        /// parameters reads the depth or thickness text into depth. layIdx starts at -999 and keeps
        /// it when m_par is null, for LPT, and for diagenesis or prop-wash parameters not listed
        /// below. depth keeps the caller's value on every path that does not reach TryParse.
        /// </summary>
        private void GetLayerIdx(ref int layIdx, ref Single depth)
        {
            layIdx = -999;
            if (m_par == null)
                return;

            switch (m_par.Group)
            {
                case Group.SedimentBed:
                case Group.SEDZLJ:
                    if (m_par.ID == Parameters.Bed_Top)
                    {
                        // The bed top is always layer 1, whatever the layer combo shows, and depth
                        // is not read.
                        layIdx = 1;
                    }
                    else
                    {
                        var layer = GetSelectedBEDOption();
                        // A specific layer yields the number in nudLayer; any other choice yields
                        // the BedOption's own integer value as the code.
                        layIdx = layer == BedOption.SpecificLayer ? (int)nudLayer.Value : (int)layer;

                        // float.TryParse writes 0 into depth when the text is empty or not a
                        // number, so a blank box replaces the caller's depth with 0.
                        float.TryParse(txtFixedDepth.Text, out depth);
                    }
                    break;

                case Group.SedimentDiagenesis:
                case Group.PropWash:
                    switch (m_par.ID)
                    {
                        case Parameters.SD_SM_NH4:
                        case Parameters.SD_SM_NO3:
                        case Parameters.SD_SM_PO4:

                        case Parameters.SD_SM_H2S:
                        case Parameters.SD_SM_SI:
                        case Parameters.SD_SM_SOD:
                        case Parameters.PropWashMesh:
                            // A zero-based position in the diagenesis layer list; with nothing
                            // selected this is -1.
                            layIdx = cbxSedSD.SelectedIndex;
                            break;
                    }
                    break;

                case Group.LPT:
                    break;

                default:
                    switch (m_par.ID)
                    {
                        case Parameters.Toxics:
                            // Toxics uses the water-column option but does not read the depth box,
                            // so depth stays as passed in.
                            var layerWC = GetSelectedWCOption();
                            layIdx = layerWC == WCOption.SpecificLayer ? (int)nudLayer.Value : (int)layerWC;
                            break;
                        case Parameters.Bed_Toxics:
                            var layerBed = GetSelectedBEDOption();
                            layIdx = layerBed == BedOption.SpecificLayer ? (int)nudLayer.Value : (int)layerBed;
                            float.TryParse(txtFixedDepth.Text, out depth);
                            break;
                        case Parameters.ToxicsPartition:
                        case Parameters.Bed_ToxicsPartition:
                            // The combo position is shifted to one-based, so the first entry gives
                            // 1 and an empty selection gives 0.
                            layIdx = cbxLayerOpt.SelectedIndex + 1;
                            break;
                        default:
                            var layer = GetSelectedWCOption();
                            layIdx = layer == WCOption.SpecificLayer ? (int)nudLayer.Value : (int)layer;

                            float.TryParse(txtFixedDepth.Text, out depth);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the key of the selected layer option when cbxLayerOpt holds BedOption pairs. A
        /// hidden combo, no selection, or an item of another type (the cast throws and is caught)
        /// all give EntireBed.
        /// </summary>
        private BedOption GetSelectedBEDOption()
        {
            try
            {
                if (!cbxLayerOpt.Visible )
                    return BedOption.EntireBed;
                if (cbxLayerOpt.SelectedItem == null)
                    return BedOption.EntireBed;

                var pair = (KeyValuePair<BedOption, string>)cbxLayerOpt.SelectedItem;
                return pair.Key;
            }
            catch
            {
                return BedOption.EntireBed;
            }
        }

        /// <summary>
        /// Water-column twin of GetSelectedBEDOption: a hidden combo, no selection or an item that
        /// is not a WCOption pair all give Surface.
        /// </summary>
        private WCOption GetSelectedWCOption()
        {
            try
            {
                if (!cbxLayerOpt.Visible)
                    return WCOption.Surface;
                if (cbxLayerOpt.SelectedItem == null)
                    return WCOption.Surface;

                var pair = (KeyValuePair<WCOption, string>)cbxLayerOpt.SelectedItem;
                return pair.Key;
            }
            catch (Exception)
            {
                return WCOption.Surface;
            }

        }
        
            
        /// <summary>
        /// Shows the one input that the chosen layer option needs: nudLayer for a specific layer,
        /// or txtFixedDepth for a depth, elevation or thickness, with lblLayer relabelled to match.
        /// All three are hidden first, so options that need no input and groups not listed leave
        /// them hidden. The type of SelectedValue tells a water-column list from a bed list.
        /// </summary>
        private void cbxLayerOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            Group grp = GetSelectedGroup();
            nudLayer.Visible = false;
            lblLayer.Visible = false;

            txtFixedDepth.Visible = false;
            switch (grp)
            {
                case Group.SedimentBed:
                    // The sediment bed group reacts only to bed options; any other value type
                    // leaves the inputs hidden.
                    if (cbxLayerOpt.SelectedValue is BedOption)
                    {
                        switch ((BedOption)cbxLayerOpt.SelectedValue)
                        {
                            case BedOption.SpecificLayer:
                                lblLayer.Visible = true;
                                lblLayer.Text = "Layer:";
                                nudLayer.Visible = true;
                                break;
                            case BedOption.FixedLayer:
                                lblLayer.Visible = true;
                                lblLayer.Text = "Depth (m):";
                                txtFixedDepth.Visible = true;
                                break;
                            case BedOption.FixedLayerZ:
                            case BedOption.FixedLayerN:
                                lblLayer.Visible = true;
                                lblLayer.Text = "Thickness (m):";
                                txtFixedDepth.Visible = true;
                                break;
                        }
                    }
                    break;
                case Group.Hydrodynamics:
                case Group.Toxics:
                case Group.Velocities:
                case Group.WaterColumn:
                case Group.Thermal:
                case Group.WaterQuality:
                case Group.EFDCArrays:
                case Group.HAB:
                    // These groups may hold either list, so both value types are tested; the bed
                    // branch below repeats the sediment bed case.
                    if (cbxLayerOpt.SelectedValue is WCOption)  //This is the water column group
                    {
                        switch ((WCOption)cbxLayerOpt.SelectedValue)
                        {

                            case WCOption.SpecificLayer:
                                lblLayer.Visible = true;
                                lblLayer.Text = "Layer:";
                                nudLayer.Visible = true;
                                break;
                            case WCOption.FixedDepth:
                                lblLayer.Visible = true;
                                lblLayer.Text = "Depth (m):";
                                txtFixedDepth.Visible = true;
                                break;
                            case WCOption.FixedElevation:
                                lblLayer.Visible = true;
                                lblLayer.Text = "Elevation (m):";
                                txtFixedDepth.Visible = true;
                                break;

                        }
                    }
                    else if (cbxLayerOpt.SelectedValue is BedOption)
                    {
                        switch ((BedOption)cbxLayerOpt.SelectedValue)
                        {
                            case BedOption.SpecificLayer:
                                lblLayer.Visible = true;
                                lblLayer.Text = "Layer:";
                                nudLayer.Visible = true;
                                break;
                            case BedOption.FixedLayer:
                                lblLayer.Visible = true;
                                lblLayer.Text = "Depth (m):";
                                txtFixedDepth.Visible = true;
                                break;
                            case BedOption.FixedLayerZ:
                            case BedOption.FixedLayerN:
                                lblLayer.Visible = true;
                                lblLayer.Text = "Thickness (m):";
                                txtFixedDepth.Visible = true;
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the WCOption key of the item at a position in cbxLayerOpt. It falls back to
        /// SpecificLayer when the combo is hidden or the position is outside 0 to Count-1.
        /// </summary>
        private WCOption GetWCOptionItem(int idx)
        {
            if (!cbxLayerOpt.Visible)
                return WCOption.SpecificLayer;

            if (idx < 0 || idx >= cbxLayerOpt.Items.Count)
                return WCOption.SpecificLayer;

            return ((KeyValuePair<WCOption, string>)cbxLayerOpt.Items[idx]).Key;
        }

        /// <summary>
        /// Selects the class controls for par from a class code, the reverse of GetClassIdx.
        /// Several lists take a one-based code where 0 means the total box, while the series,
        /// diagenesis, ship and prop-wash lists take the code as a zero-based position. Parameters
        /// not listed are left untouched.
        /// </summary>
        private void SetClassIdx(Parameter par, int ClassIdx = 1)
        {
            switch (par.ID)
            {
                case Parameters.T_SFT:
                case Parameters.T_TEM:
                case Parameters.T_SAL:
                case Parameters.W_VEL:
                case Parameters.W_DYE:
                case Parameters.W_PH:
                    break;

                case Parameters.EFDCArrays:
                    // EFDCArrays stores the item key rather than a position, matching what
                    // GetClassIdxbyKey reads back.
                    cbxParameters.SelectedValue = ClassIdx;
                    break;

                case Parameters.Toxics:
                case Parameters.Bed_Mass:
                case Parameters.Bed_Frac:
                case Parameters.Bed_Toxics:
                    // 0 checks the total box, and 1 to Count selects position code-1, so 3 selects
                    // the third class. The checkbox is set even when the code is outside that
                    // range.
                    chkTotalClasses.Checked = (ClassIdx == 0);
                    if (ClassIdx > 0 && ClassIdx <= cbxClass.Items.Count)
                        cbxClass.SelectedIndex = ClassIdx - 1;
                    break;

                case Parameters.WSER:
                case Parameters.ASER:
                    // Here the code is the position itself, and only 1 to Count-1 are accepted, so
                    // 0 leaves the selection as it is.
                    if (ClassIdx > 0 && ClassIdx < cbxSeries.Items.Count)
                        cbxSeries.SelectedIndex = ClassIdx;
                    break;

                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    chkTotalClasses.Checked = (ClassIdx == 0);
                    // The list is set by item key (code-1) but GetClassIdx reads it back as
                    // position plus one. A code therefore returns unchanged when each item's key
                    // equals its position.
                    if (ClassIdx > 0)
                        cbxAlgClass.SelectedValue = (ClassIdx - 1);
                    break;

                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio_Height: // Bio fouling
                case Parameters.WQ_Bio_Layers:
                case Parameters.WQ_Bio:
                    // 0 means all phytoplankton and -1 means the attached total. A positive code
                    // selects key code-1, so 3 selects key 2, which GetClassIdx turns back into 3
                    // through GetPhytoClassIdx.
                    chkTolPhyto.Checked = (ClassIdx == 0);
                    chkTolAttached.Checked = (ClassIdx == -1);
                    if (ClassIdx > 0)
                        cbxAlgClass.SelectedValue = (ClassIdx - 1);
                    break;

                case Parameters.Dye:
                case Parameters.WQ_Zoo:
                    // Dye hides the total box, so the total can be checked here only for WQ_Zoo
                    // with code 0.
                    if (par.ID == Parameters.Dye)
                    {
                        chkTotalClasses.Visible = false;
                    }
                    else
                    {
                        chkTotalClasses.Visible = true;
                    }

                    if (chkTotalClasses.Visible)
                        chkTotalClasses.Checked = (ClassIdx == 0);
                    if (ClassIdx > 0 && ClassIdx <= cbxClass.Items.Count)
                        cbxClass.SelectedIndex = ClassIdx - 1;
                    break;

                case Parameters.Bed_LoadX:   //Toxics
                case Parameters.Bed_LoadY:   //Toxics
                case Parameters.Bed_NetRate:   //Toxics
                case Parameters.Bed_ErosionRate:   //Toxics
                case Parameters.Bed_DepositionRate:   //Toxics
                case Parameters.Bed_ToxicLoad:   //Toxics
                case Parameters.Bed_TAU:   //Toxics
                case Parameters.Bed_LoadFlux:   //Toxics
                case Parameters.Bed_CoreZone:
                    // One-based like the toxics case above, with 0 checking the total box.
                    chkTotalClasses.Checked = (ClassIdx == 0);
                    if (ClassIdx > 0)
                        cbxClass.SelectedIndex = ClassIdx - 1;
                    break;

                case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                case Parameters.SD_SMPOC:
                case Parameters.SD_SMDFN:
                case Parameters.SD_SMDFP:
                case Parameters.SD_SMDFC:
                    // The code is the zero-based layer position, so 0 selects the first sediment
                    // layer.
                    if (ClassIdx < cbxSedSD.Items.Count)
                        cbxSedSD.SelectedIndex = ClassIdx;
                    break;

                case Parameters.Ship_Track:
                case Parameters.PropWashMesh:
                    // Zero-based position. -1 fails this range test, so for Ship_Track it only
                    // checks the total box below.
                    if (ClassIdx >= 0 && ClassIdx < cbxClass.Items.Count)
                        cbxClass.SelectedIndex = ClassIdx;
                    if (par.ID == Parameters.Ship_Track)
                        chkTotalClasses.Checked = (ClassIdx == -1);
                    break;
            }
        }

        /// <summary>
        /// Restores the water-column layer controls from a code. A positive value is a specific
        /// layer, 0 surface, -1 specific layer, -2 fixed depth, -3 fixed elevation, -4 bottom, -5,
        /// -6 and -7 are the 50 cm, 1 m and 2 m totals. Any other code leaves the selection
        /// unchanged.
        /// </summary>
        /// <summary>
        /// Shows a stored layer option on the layer controls of the parameter's group (the list
        /// entry being edited): water-column groups through SedLayerIdxWC, bed groups through
        /// SedLayerIdxBed, diagenesis through its layer list, series through their column list.
        /// </summary>
        private void SetLayerIdx(Parameters parId, int layerIdx = -1, object depth = null)
        {
            // A null model or an unknown parameter returns without touching the controls.
            Parameter par = m_model?.GetParameter(parId);
            if (par == null) return;

            // Water-column groups, and Toxics whatever its group, are tested first and go through
            // SedLayerIdxWC. Sediment bed and SEDZLJ go to SedLayerIdxBed with the code unchanged.
            // Bed_Toxics maps 0 to -3, so a stored 0 shows as the entire bed and not the bed
            // surface. Diagenesis and series codes are zero-based positions, and codes outside the
            // list change nothing.
            Group[] grps = { Group.WaterColumn, Group.WaterQuality, Group.Velocities, Group.Thermal, Group.Hydrodynamics, Group.EFDCArrays, Group.ModelMetrics };
            if (grps.Contains(par.Group) || parId == Parameters.Toxics)
                SedLayerIdxWC(layerIdx, depth);
            else if (par.Group == Group.SedimentBed || par.Group == Group.SEDZLJ)
                SedLayerIdxBed(layerIdx, depth);
            else if (parId == Parameters.Bed_Toxics)
                SedLayerIdxBed(layerIdx == 0 ? -3 : layerIdx, depth);
            else if (par.Group == Group.SedimentDiagenesis && layerIdx >= 0 && layerIdx < cbxSedSD.Items.Count)
                cbxSedSD.SelectedIndex = layerIdx;
            else if ((parId == Parameters.WSER || parId == Parameters.ASER) && layerIdx >= 0 && layerIdx < cbxSeriesParams.Items.Count)
                cbxSeriesParams.SelectedIndex = layerIdx;
        }
        /// <summary>
        /// Hides the three layer inputs, selects the option, then calls
        /// cbxLayerOpt_SelectedIndexChanged directly. That rebuilds the visible inputs and labels
        /// from the new selection even when SelectedValue did not change and so raised no event.
        /// </summary>
        private void SedLayerIdxWC(int layerIdx, object depth = null)
        {
            nudLayer.Visible = false;
            lblLayer.Visible = false;
            txtFixedDepth.Visible = false;

            if (layerIdx > 0)
            {
                // NumericUpDown.Value throws when set above Maximum, so a larger code is clamped
                // first: 12 with a maximum of 10 shows layer 10.
                if (layerIdx > nudLayer.Maximum)
                    layerIdx = (int)nudLayer.Maximum;

                lblLayer.Visible = true;
                lblLayer.Text = "Layer:";
                nudLayer.Visible = true;
                cbxLayerOpt.SelectedValue = WCOption.SpecificLayer;
                nudLayer.Value = layerIdx;
            }
            else if (layerIdx == 0)
            {
                cbxLayerOpt.SelectedValue = WCOption.Surface;
            }
            else if (layerIdx == -2)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Depth:";
                cbxLayerOpt.SelectedValue = WCOption.FixedDepth;
                // depth may be any object; its ToString text goes into the box and null clears it.
                // The box is made visible by the handler call at the end, which for the
                // water-column groups also replaces this label.
                txtFixedDepth.Text = depth == null ? "" : depth.ToString();
            }
            else if (layerIdx == -3)
            {
                lblLayer.Visible = true;
                lblLayer.Text = "Elevation (m): ";
                cbxLayerOpt.SelectedValue = WCOption.FixedElevation;
                txtFixedDepth.Text = depth == null ? "" : depth.ToString();
            }
            else if (layerIdx == -4)
            {
                cbxLayerOpt.SelectedValue = WCOption.Bottom;
            }
            else if (layerIdx == -1)
            {
                cbxLayerOpt.SelectedValue = WCOption.SpecificLayer;
            }
            else if (layerIdx == -7)
            {
                cbxLayerOpt.SelectedValue = WCOption.Total2Meters;
            }
            else if (layerIdx == -6)
            {
                cbxLayerOpt.SelectedValue = WCOption.Total1Meter;
            }
            else if (layerIdx == -5)
            {
                cbxLayerOpt.SelectedValue = WCOption.Total50cm;
            }
            // Without this call txtFixedDepth would stay hidden for codes -2 and -3, since those
            // branches only show the label.
            cbxLayerOpt_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Bed counterpart of SedLayerIdxWC with its own code table. A positive code is a specific
        /// layer, 0 the surface, -2 burial, -3 the entire bed and -4 below active. -6 is the fixed
        /// depth, and -7 and -8 are the two thickness options; other codes leave the selection
        /// unchanged. layerLevel fills txtFixedDepth for -6, -7 and -8. No closing handler call is
        /// made, so the box becomes visible only if the selection change itself raises
        /// cbxLayerOpt_SelectedIndexChanged.
        /// </summary>
        private void SedLayerIdxBed(int layerIdx, object layerLevel)
        {
            nudLayer.Visible = false;
            lblLayer.Visible = false;
            txtFixedDepth.Visible = false;
            if (layerIdx > 0)
            {
                // Clamped for the same reason as in SedLayerIdxWC, since NumericUpDown.Value
                // throws above Maximum.
                if (layerIdx > nudLayer.Maximum)
                    layerIdx = (int)nudLayer.Maximum;

                lblLayer.Visible = true;
                lblLayer.Text = "Layer:";
                nudLayer.Visible = true;
                cbxLayerOpt.SelectedValue = BedOption.SpecificLayer;
                nudLayer.Value = layerIdx;
            }
            else if (layerIdx == -3)
            {
                cbxLayerOpt.SelectedValue = BedOption.EntireBed;
            }
            else if (layerIdx == 0)
            {
                cbxLayerOpt.SelectedValue = BedOption.Surface;
            }
            else if (layerIdx == -2)
            {
                cbxLayerOpt.SelectedValue = BedOption.Burial;
            }
            else if (layerIdx == -4)
            {
                cbxLayerOpt.SelectedValue = BedOption.BelowActive;
            }
            else if (layerIdx == -6)
            {
                cbxLayerOpt.SelectedValue = BedOption.FixedLayer;
                lblLayer.Visible = true;
                lblLayer.Text = "Depth (m):";
                txtFixedDepth.Text = layerLevel == null ? "" : layerLevel.ToString();
            }
            else if (layerIdx == -8)
            {
                cbxLayerOpt.SelectedValue = BedOption.FixedLayerZ;
                lblLayer.Visible = true;
                lblLayer.Text = "Thickness (m):";
                txtFixedDepth.Text = layerLevel == null ? "" : layerLevel.ToString();
            }
            else if (layerIdx == -7)
            {
                cbxLayerOpt.SelectedValue = BedOption.FixedLayerN;
                lblLayer.Visible = true;
                lblLayer.Text = "Thickness (m):";
                txtFixedDepth.Text = layerLevel == null ? "" : layerLevel.ToString();
            }

        }

        /// <summary>
        /// cbxWQUnitOpt is also read by GetSelectedBioOption. Only the method whose key type
        /// matches the combo's items returns the real choice; the other hits the caught cast
        /// failure. Here a hidden, empty or mismatched combo gives Concentration.
        /// </summary>
        private WQBioUnitOptions GetSelectedUnitOption()
        {
            try
            {
                if (!cbxWQUnitOpt.Visible)
                    return WQBioUnitOptions.Concentration;
                if (cbxWQUnitOpt.SelectedItem == null)
                    return WQBioUnitOptions.Concentration;

                var pair = (KeyValuePair<WQBioUnitOptions, string>)cbxWQUnitOpt.SelectedItem;
                return pair.Key;
            }
            catch
            {
                return WQBioUnitOptions.Concentration;
            }
        }

        /// <summary>
        /// Reads the same combo as growth-factor options, defaulting to Concentration_g_m3 when it
        /// is hidden, empty or filled with another key type.
        /// </summary>
        private WQBioGrowthFactorOptions GetSelectedBioOption()
        {
            try
            {
                if (!cbxWQUnitOpt.Visible)
                    return WQBioGrowthFactorOptions.Concentration_g_m3;
                if (cbxWQUnitOpt.SelectedItem == null)
                    return WQBioGrowthFactorOptions.Concentration_g_m3;

                var pair = (KeyValuePair<WQBioGrowthFactorOptions, string>)cbxWQUnitOpt.SelectedItem;
                return pair.Key;
            }
            catch
            {
                return WQBioGrowthFactorOptions.Concentration_g_m3;
            }
        }

        /// <summary>
        /// Returns the int key of the selected algal class, not its position. A hidden combo, no
        /// selection or a non-int item gives 0, which GetClassIdx turns into class code 1.
        /// </summary>
        private int GetPhytoClassIdx()
        {
            try
            {
                if (!cbxAlgClass.Visible)
                    return 0;
                if (cbxAlgClass.SelectedItem == null)
                    return 0;

                var pair = (KeyValuePair<int, string>)cbxAlgClass.SelectedItem;
                return pair.Key;
            }
            catch (Exception)
            {
                return 0;
            }
        }
      
        /// <summary>
        /// Reads the class code for m_par from the class controls, the reverse of SetClassIdx, so
        /// m_par must not be null. The first six parameters listed, and any parameter not listed,
        /// give 0.
        /// </summary>
        private int GetClassIdx()
        {
            int ret = 0;
            switch (m_par.ID)
            {
                case Parameters.T_SFT:
                case Parameters.T_TEM:
                case Parameters.T_SAL:
                case Parameters.W_VEL:
                case Parameters.W_PH:
                case Parameters.W_DYE:
                    break;
                case Parameters.EFDCArrays:
                    ret = GetClassIdxbyKey();
                    break;

                case Parameters.SED:
                case Parameters.SND:
                case Parameters.Toxics:
                case Parameters.Bed_Mass:
                case Parameters.Bed_MassSed:
                case Parameters.Bed_MassSnd:
                case Parameters.Bed_Frac:
                case Parameters.Bed_Toxics:
                case Parameters.Bed_LoadX:   //Toxics
                case Parameters.Bed_LoadY:   //Toxics
                case Parameters.Bed_NetRate:   //Toxics
                case Parameters.Bed_ErosionRate:   //Toxics
                case Parameters.Bed_DepositionRate:   //Toxics
                case Parameters.Bed_ToxicLoad:   //Toxics
                case Parameters.Bed_TAU:   //Toxics
                case Parameters.Bed_LoadFlux:   //Toxics
                case Parameters.Bed_CoreZone:
                    // 0 means all classes; otherwise the code is position plus one, so the second
                    // class gives 2 and no selection gives 0, the same as the total.
                    ret = chkTotalClasses.Checked ? 0 : cbxClass.SelectedIndex + 1;
                    break;

                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    // Position plus one; the total box is not read for these parameters.
                    ret = cbxAlgClass.SelectedIndex + 1;
                    break;

                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio_Height: // Bio fouling
                case Parameters.WQ_Bio_Layers:
                case Parameters.WQ_Bio:
                    // The attached total takes precedence over the phytoplankton total, so with
                    // both boxes checked the code is -1. Otherwise the code is the selected key
                    // plus one, so key 2 gives 3.
                    if (chkTolAttached.Checked)
                        ret = -1;
                    else if (chkTolPhyto.Checked)
                        ret = 0;
                    else
                        ret = GetPhytoClassIdx() + 1;
                    break;

                case Parameters.Dye:
                case Parameters.WQ_Zoo:
                    // Position plus one with no total case, so no selection gives 0.
                    ret = cbxClass.SelectedIndex + 1;
                    break;

                case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                case Parameters.SD_SMPOC:
                case Parameters.SD_SMDFN:
                case Parameters.SD_SMDFP:
                case Parameters.SD_SMDFC:

                    // Zero-based position, or -1 with nothing selected.
                    ret = cbxSedSD.SelectedIndex;
                    break;

                // Ship_Track uses -1 for the total and otherwise the zero-based position;
                // PropWashMesh always uses the position.
                case Parameters.Ship_Track:
                case Parameters.PropWashMesh:
                    if (m_par.ID == Parameters.Ship_Track)
                        ret = chkTotalClasses.Checked ? -1 : cbxClass.SelectedIndex;
                    else
                        ret = cbxClass.SelectedIndex;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Returns the int key of the selected array entry rather than its position. It gives -1
        /// when the combo is hidden, has no selection or holds another item type.
        /// </summary>
        private int GetClassIdxbyKey()
        {
            try
            {
                if (!cbxParameters.Visible)
                    return -1;
                if (cbxParameters.SelectedItem == null)
                    return -1;

                var pair = (KeyValuePair<int, string>)cbxParameters.SelectedItem;
                return pair.Key;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Shows a layer's stored WQOption on the water-quality option controls. The W_DO test uses
        /// the parameter selected on the form, while the other two tests use the layer's own
        /// parameter.
        /// </summary>
        private void BindWQOpt(EFDC_Layer layer)
        {
            var par = GetSelectedParameter();
            if (layer == null || par == null)
                return;
            // For W_DO, 0, 1 and 2 pick the three radio buttons, and other values leave them as
            // they are. For WQ_Bio and WQ_Bio_Density the value is cast to WQBioUnitOptions, and
            // for WQ_Growth_Factor to WQBioGrowthFactorOptions, then selected by value. These are
            // the same types GetSelectedUnitOption and GetSelectedBioOption read back.
            if (par.ID == Parameters.W_DO)
            {
                //Oxygenation rate
                if (layer.WQOption == 0)
                    rdConcentration.Checked = true;
                else if (layer.WQOption == 1)
                    rdStaturation.Checked = true;
                else if (layer.WQOption == 2)
                {
                    rdAnoxicVolume.Checked = true;
                    // Only the third option carries a cutoff, filled from the layer's DOCutoff.
                    txtDOCutoff.Text = layer.DOCutoff.ToString();
                }
            }
            else if (layer.Parameter.ID == Parameters.WQ_Bio || layer.Parameter.ID == Parameters.WQ_Bio_Density)
            {
                //Algal growth rate
                cbxWQUnitOpt.SelectedValue = (WQBioUnitOptions)layer.WQOption;
            }
            else if (layer.Parameter.ID == Parameters.WQ_Growth_Factor)
            {
                //Nutrient limitation factor
                cbxWQUnitOpt.SelectedValue = (WQBioGrowthFactorOptions)layer.WQOption;
            }
        }
    }
}
