/*
 * Lays out and fills the option panels of a time-series or vertical-profile extraction dialog for
 * whichever parameter is chosen, then checks the user's choices when OK is pressed.
 * DisplayViewOption is the centre: it hides and realigns every option group, picks the groups the
 * parameter needs, and stacks them with GetHeightForm. It then places the checkboxes and the
 * update button and resizes the form to fit. ResizeControlGrpClass, CheckIncludedIce and
 * BindWQBioGrowthFactorOptions adjust single groups, and all of them read the shared model
 * m_model, the isVPPlot mode flag and the spacing gap. btnOK_Click stops the dialog from closing
 * when no cells or no parameters are selected, and GetSelectedSEDOption reads the bed option back
 * out of its combo.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVRALIX.EE;

public partial class frmExtractTS : frmBase
{
    /// <summary>
    /// Builds the list for the growth-factor combo, pairing each option with its description text.
    /// Six entries are always present, and the salinity switch is added only for a suitable algae
    /// class.
    /// </summary>
    private void BindWQBioGrowthFactorOptions()
    {
        Dictionary<WQBioGrowthFactorOptions, string> itemSource = new Dictionary<WQBioGrowthFactorOptions, string>
        {
            {
                WQBioGrowthFactorOptions.Tkinlimits,
                Utilities.GetDescription(WQBioGrowthFactorOptions.Tkinlimits)
            },
            {
                WQBioGrowthFactorOptions.Limits1,
                Utilities.GetDescription(WQBioGrowthFactorOptions.Limits1)
            },
            {
                WQBioGrowthFactorOptions.Limits2,
                Utilities.GetDescription(WQBioGrowthFactorOptions.Limits2)
            },
            {
                WQBioGrowthFactorOptions.ZERO,
                Utilities.GetDescription(WQBioGrowthFactorOptions.ZERO)
            },
            {
                WQBioGrowthFactorOptions.LightOnly,
                Utilities.GetDescription(WQBioGrowthFactorOptions.LightOnly)
            },
            {
                WQBioGrowthFactorOptions.FALGL,
                Utilities.GetDescription(WQBioGrowthFactorOptions.FALGL)
            }
        };
        // SalSwitch is offered only when an algae class is selected and that class has
        // mobility_flag 0.
        if (cbxAlgClass.SelectedIndex >= 0)
        {
            int selectedIndex = cbxAlgClass.SelectedIndex;
            // num is null when Phyto or its Classes list is null. GetValueOrDefault then gives 0,
            // and the HasValue test stops the short-circuit before the Classes indexer runs.
            int? num = m_model.WQModule.SubModules.Phyto?.Classes?.Count;
            if (selectedIndex <= num.GetValueOrDefault() && num.HasValue && m_model.WQModule.SubModules.Phyto.Classes[cbxAlgClass.SelectedIndex].mobility_flag == 0)
            {
                itemSource.Add(WQBioGrowthFactorOptions.SalSwitch, Utilities.GetDescription(WQBioGrowthFactorOptions.SalSwitch));
            }
        }
        // Clearing DataSource first makes the combo rebind to the new list instead of keeping the
        // old items.
        cbxWQUnitOpt.DataSource = null;
        cbxWQUnitOpt.DataSource = new BindingSource(itemSource, null);
        // Each item is a KeyValuePair: the description is shown, and the enum key comes back as
        // SelectedValue.
        cbxWQUnitOpt.DisplayMember = "Value";
        cbxWQUnitOpt.ValueMember = "Key";
        // Index 0 is Tkinlimits, which is always in the list, so this selection never falls on an
        // empty list.
        cbxWQUnitOpt.SelectedIndex = 0;
    }

    /// <summary>
    /// Shows or hides the toxic-option row of grpClass. Hiding it shrinks the group by the combo
    /// height plus one gap. The shrink is taken from the current height, so it relies on
    /// DisplayViewOption restoring the full height first. For example, with a height of 80, a combo
    /// height of 21 and a gap of 6, the group drops to 53. Showing the row leaves the height as it
    /// is.
    /// </summary>
    private void ResizeControlGrpClass(bool showTox)
    {
        lblToxOpt.Visible = showTox;
        cbxToxOpt.Visible = showTox;
        grpClass.Height = (showTox ? grpClass.Height : (grpClass.Height - cbxToxOpt.Height - gap));
    }

    /// <summary>
    /// Decides whether an ice option applies to a parameter group. The listed sediment, silica,
    /// exploratory and option groups never get one. Every other group follows the model's ice
    /// switch.
    /// </summary>
    private bool CheckIncludedIce(Group group)
    {
        switch (group)
        {
        case Group.EXPLORATORY:
        case Group.OPTION:
        case Group.SEDIMENT:
        case Group.SEDDIAGFLUX:
        case Group.SUSPSOLIDS:
        case Group.SILICA1:
        case Group.SILICA2:
        case Group.SEDMODULE:
        case Group.SEDDIAG:
        case Group.SEDDZLZ:
            return false;
        default:
            return m_model.IsIceOn;
        }
    }

    /// <summary>
    /// Shows only the option groups the chosen parameter needs and stacks them from top to bottom.
    /// nextTop is the running top edge: it starts one gap below grpGroup, each GetHeightForm call
    /// places a group and moves it on, and the form height is worked out from it at the end.
    /// </summary>
    private void DisplayViewOption(Parameters parId)
    {
        // Fetched once, because the Group, Layers, Classes and ID values used further down all
        // come from this parameter.
        EVRALIX.EFDC.Parameter.Parameter parameter = m_model.GetParameter(parId);
        // Every group is hidden and moved back to the left margin, so nothing from the previous
        // parameter's layout stays on screen.
        grpLayer.Visible = false;
        grpClass.Visible = false;
        grbSeries.Visible = false;
        groupDiagenesis.Visible = false;
        grpSEDZLJ.Visible = false;
        cbxParameters.Enabled = true;
        grpBioOptions.Visible = false;
        grpBioOptions.Left = gap;
        grpIceOption.Visible = false;
        grpIceOption.Left = gap;
        grpGroup.Left = gap;
        grpLayer.Left = gap;
        grpClass.Left = gap;
        grpDO.Left = gap;
        groupDiagenesis.Left = gap;
        grpSEDZLJ.Left = gap;
        // The fixed-depth text box sits exactly over the layer spinner, in the same place.
        txtFixedDepth.Left = nudLayer.Left;
        txtFixedDepth.Top = nudLayer.Top;
        grpDO.Visible = false;
        grpIrrad.Visible = false;
        grpIrrad.Left = gap;
        grbSeries.Left = gap;
        cbxToxOpt.Visible = false;
        lblToxOpt.Visible = false;
        int nextTop = grpGroup.Top + grpGroup.Height + gap;
        // By default the layer spinner stops at the grid's layer count KC. The EFDCArrays case
        // replaces this with a per-class count.
        nudLayer.Maximum = m_model.Grid.KC;
        // Restores the full class-group height, including the toxic-option row, before any case
        // shrinks it with ResizeControlGrpClass.
        grpClass.Height = cbxToxOpt.Top + cbxToxOpt.Height + gap * 2;
        switch (parId)
        {
        // Time, record and Julian-date outputs need no option group, so nextTop stays just below
        // grpGroup.
        case Parameters.JULIAN:
        case Parameters.RECORD:
        case Parameters.TIME:
            break;
        case Parameters.ICEST:
        case Parameters.ICETH:
        case Parameters.ICESAL:
        case Parameters.ICET:
            // Ice parameters get the ice group here only for a time series with ice on. For
            // vertical profiles, the ice group is added after the switch.
            if (!isVPPlot && m_model.IsIceOn)
            {
                nextTop = GetHeightForm(grpIceOption, grpGroup, gap, 0);
            }
            break;
        case Parameters.WSER:
            // The wind series list is bound in both modes, but the column choices are filled only
            // for a time series.
            cbxSeries.DataSource = null;
            cbxSeries.DataSource = new BindingSource(m_model.WindModule.WSER, null);
            if (!isVPPlot)
            {
                nextTop = GetHeightForm(grbSeries, grpGroup, gap);
                cbxSeriesParams.Items.Clear();
                // The series that is selected once binding finishes decides which columns fill
                // cbxSeriesParams. The first column is then preselected.
                WindDataSeries windDataSeries = m_model.WindModule.WSER[cbxSeries.SelectedIndex];
                for (int i = 0; i < windDataSeries.Columns.Length; i++)
                {
                    cbxSeriesParams.Items.Add(windDataSeries.Columns[i]);
                }
                cbxSeriesParams.SelectedIndex = 0;
            }
            break;
        case Parameters.ASER:
            if (!isVPPlot)
            {
                // Unlike the wind case, the atmospheric series are bound only when the view is not
                // a vertical profile.
                cbxSeries.DataSource = null;
                cbxSeries.DataSource = new BindingSource(m_model.AtmModule.ASER, null);
                nextTop = GetHeightForm(grbSeries, grpGroup, gap);
                cbxSeriesParams.Items.Clear();
                AtmosphericDataSeries atmosphericDataSeries = m_model.AtmModule.ASER[cbxSeries.SelectedIndex];
                for (int j = 0; j < atmosphericDataSeries.Columns.Length; j++)
                {
                    cbxSeriesParams.Items.Add(atmosphericDataSeries.Columns[j]);
                }
                cbxSeriesParams.SelectedIndex = 0;
            }
            break;
        case Parameters.SALT:
        case Parameters.Temperature:
        case Parameters.SSED:
        case Parameters.BOT:
            if (!isVPPlot)
            {
                nextTop = GetHeightForm(grpLayer, grpGroup, gap);
            }
            BindViewOption(parId);
            break;
        case Parameters.VEL:
            // Velocity uses the class group without the toxic-option row.
            ResizeControlGrpClass(showTox: false);
            if (!isVPPlot)
            {
                nextTop = GetHeightForm(grpLayer, grpGroup, gap);
                // In a time series the class group stacks under the layer group. In a vertical
                // profile there is no layer group, so the class group sits directly under
                // grpGroup.
                nextTop = GetHeightForm(grpClass, grpLayer, gap);
            }
            else
            {
                nextTop = GetHeightForm(grpClass, grpGroup, gap);
            }
            BindViewOption(parId);
            break;
        case Parameters.TOX:
            cbxToxOpt.Visible = true;
            lblToxOpt.Visible = true;
            // Passing true keeps the full height set earlier, so the toxic-option row fits inside
            // the group.
            ResizeControlGrpClass(showTox: true);
            if (!isVPPlot)
            {
                nextTop = GetHeightForm(grpLayer, grpGroup, gap);
                nextTop = GetHeightForm(grpClass, grpLayer, gap);
            }
            else
            {
                nextTop = GetHeightForm(grpClass, grpGroup, gap);
            }
            BindViewOption(parId);
            break;
        case Parameters.TAU:
        case Parameters.WVHT:
            BindViewOption(parId);
            if (!isVPPlot)
            {
                nextTop = GetHeightForm(grpLayer, grpGroup, gap);
            }
            ResizeControlGrpClass(showTox: false);
            if (!isVPPlot)
            {
                nextTop = GetHeightForm(grpClass, grpLayer, gap);
            }
            else
            {
                nextTop = GetHeightForm(grpClass, grpGroup, gap);
            }
            break;
        case Parameters.HS:
            if (!isVPPlot)
            {
                nextTop = GetHeightForm(grpLayer, grpGroup, gap);
            }
            BindViewOption(parId);
            break;
        case Parameters.DYEC:
        case Parameters.PARTMOBILE:
        case Parameters.AGE:
            BindViewOption(parId);
            ResizeControlGrpClass(showTox: false);
            if (!isVPPlot)
            {
                nextTop = GetHeightForm(grpLayer, grpGroup, gap);
                // Age gets only the layer group. Dye and mobile particles also get the class
                // group.
                if (parId != Parameters.AGE)
                {
                    nextTop = GetHeightForm(grpClass, grpLayer, gap);
                }
            }
            else if (parId != Parameters.AGE)
            {
                nextTop = GetHeightForm(grpClass, grpGroup, gap);
            }
            break;
        case Parameters.ExtinctionCoeff:
            if (!isVPPlot)
            {
                nextTop = GetHeightForm(grpLayer, grpGroup, gap);
            }
            break;
        case Parameters.IrradWater:
            // The irradiance group is shown in both modes, and it is prefilled with the model's
            // current irradiance depth.
            nextTop = GetHeightForm(grpIrrad, grpGroup, gap);
            txtIrradianceDepth.Text = m_model.IrradianceDepth.ToString();
            break;
        case Parameters.DO:
        case Parameters.SU:
        case Parameters.SA:
        case Parameters.COD:
        case Parameters.DOP:
        case Parameters.TP4D:
        case Parameters.NHx:
        case Parameters.NO3:
        case Parameters.DOC:
        case Parameters.POC:
        case Parameters.BODC:
        case Parameters.TIC:
        case Parameters.TAMIC:
        case Parameters.CO2T:
        case Parameters.HCO3T:
        case Parameters.CO3T:
        case Parameters.PH:
        case Parameters.HST:
        case Parameters.EH:
        case Parameters.PN:
            BindViewOption(parId);
            // Of this water-quality block, only DO binds the extra options for m_layer and shows
            // grpDO.
            if (parId == Parameters.DO)
            {
                BindWQOpt(m_layer);
            }
            if (!isVPPlot)
            {
                nextTop = GetHeightForm(grpLayer, grpGroup, gap);
                if (parId == Parameters.DO)
                {
                    nextTop = GetHeightForm(grpDO, grpLayer, gap);
                }
            }
            else if (parId == Parameters.DO)
            {
                nextTop = GetHeightForm(grpDO, grpGroup, gap);
            }
            break;
        case Parameters.FCB1:
        case Parameters.FCB2:
        case Parameters.FCB3:
        case Parameters.FCB4:
        case Parameters.FCB5:
        case Parameters.ZOO:
        case Parameters.WQ_Bio_Density:
            BindViewOption(parId);
            BindWQOpt(m_layer);
            // Biological parameters always show grpBioOptions. The layer group goes below it only
            // for a time series, and never for WQ_Bio_Density.
            nextTop = GetHeightForm(grpBioOptions, grpGroup, gap);
            if (!isVPPlot && parameter.ID != Parameters.WQ_Bio_Density)
            {
                nextTop = GetHeightForm(grpLayer, grpBioOptions, gap);
            }
            break;
        case Parameters.BFLX:
        case Parameters.BFGE:
        case Parameters.BFNH:
        case Parameters.BFNO:
        case Parameters.BFPO4D:
        case Parameters.BFCOD:
        case Parameters.BFDO:
        case Parameters.BFCH4:
        case Parameters.BFSO4:
        case Parameters.BFHS:
            BindViewOption(parId);
            // Benthic fluxes have no layers, so they show only the bio options group.
            nextTop = GetHeightForm(grpBioOptions, grpGroup, gap);
            break;
        case Parameters.SED:
        case Parameters.SND:
            BindViewOption(parId);
            ResizeControlGrpClass(showTox: false);
            // Here the class group comes first and the layer group goes below it, in both modes.
            nextTop = GetHeightForm(grpClass, grpGroup, gap);
            nextTop = GetHeightForm(grpLayer, grpClass, gap);
            break;
        case Parameters.SEDB:
        case Parameters.SEDB1:
        case Parameters.SEDB2:
        case Parameters.SEDB3:
        case Parameters.SEDT:
        case Parameters.SEDF:
        case Parameters.SEDF1:
        case Parameters.SEDF2:
        case Parameters.SEDLPOC:
        case Parameters.SEDRPOC:
        case Parameters.SEDALG:
        case Parameters.SEDLDOM:
        case Parameters.SEDNH4:
        case Parameters.SEDNO3:
        case Parameters.SEDPO4:
        case Parameters.SEDRDOM:
        case Parameters.SEDHS:
        case Parameters.SEDCH4:
        case Parameters.SEDSO4:
        case Parameters.SEDBi:
            // The diagenesis group reuses one label and one combo for every sediment-diagenesis
            // case, and only the label text and the choices differ. Index 0, the total or average
            // entry, is always selected first.
            lblSedSD.Text = "Sed Class:";
            cbxSedSD.Items.Clear();
            cbxSedSD.Items.Add("Total");
            cbxSedSD.Items.Add("G-Class 1");
            cbxSedSD.Items.Add("G-Class 2");
            cbxSedSD.Items.Add("G-Class 3");
            groupDiagenesis.Visible = true;
            cbxSedSD.SelectedIndex = 0;
            nextTop = GetHeightForm(groupDiagenesis, grpGroup, gap);
            break;
        case Parameters.ZOOPREF1:
        case Parameters.ZOOPREF2:
        case Parameters.ZOOPREF3:
        case Parameters.ZOOPREF4:
        case Parameters.ZOOPREF5:
            lblSedSD.Text = "Sed Class:";
            cbxSedSD.Items.Clear();
            cbxSedSD.Items.Add("Total");
            cbxSedSD.Items.Add("G-Class 1");
            cbxSedSD.Items.Add("G-Class 2");
            cbxSedSD.Items.Add("G-Class 3");
            groupDiagenesis.Visible = true;
            cbxSedSD.SelectedIndex = 0;
            nextTop = GetHeightForm(groupDiagenesis, grpGroup, gap);
            break;
        case Parameters.SD_SM_SI:
            // For silica, the first choice is the particulate biogenic silica entry rather than an
            // average.
            lblSedSD.Text = "Layer:";
            cbxSedSD.Items.Clear();
            cbxSedSD.Items.Add("P Bio Si");
            cbxSedSD.Items.Add("Layer 1");
            cbxSedSD.Items.Add("Layer 2");
            groupDiagenesis.Visible = true;
            cbxSedSD.SelectedIndex = 0;
            nextTop = GetHeightForm(groupDiagenesis, grpGroup, gap);
            break;
        case Parameters.JDSAT:
            lblSedSD.Text = "Layer:";
            cbxSedSD.Items.Clear();
            cbxSedSD.Items.Add("Avg.");
            cbxSedSD.Items.Add("Layer 1");
            cbxSedSD.Items.Add("Layer 2");
            groupDiagenesis.Visible = true;
            cbxSedSD.SelectedIndex = 0;
            nextTop = GetHeightForm(groupDiagenesis, grpGroup, gap);
            break;
        case Parameters.PSed:
            lblSedSD.Text = "Layer:";
            cbxSedSD.Items.Clear();
            cbxSedSD.Items.Add("Avg.");
            cbxSedSD.Items.Add("Layer 1");
            cbxSedSD.Items.Add("Layer 2");
            groupDiagenesis.Visible = true;
            cbxSedSD.SelectedIndex = 0;
            nextTop = GetHeightForm(groupDiagenesis, grpGroup, gap);
            break;
        case Parameters.R15N:
        case Parameters.R15NH4:
        case Parameters.R15NO3:
            lblSedSD.Text = "Layer:";
            cbxSedSD.Items.Clear();
            cbxSedSD.Items.Add("Avg.");
            cbxSedSD.Items.Add("Layer 1");
            cbxSedSD.Items.Add("Layer 2");
            groupDiagenesis.Visible = true;
            cbxSedSD.SelectedIndex = 0;
            nextTop = GetHeightForm(groupDiagenesis, grpGroup, gap);
            break;
        case Parameters.SD_SM_SOD:
            // For oxygen demand, the combo chooses between the total value and the carbon-only or
            // nitrogen-only parts.
            lblSedSD.Text = "Oxygen Option:";
            cbxSedSD.Items.Clear();
            cbxSedSD.Items.Add("Total");
            cbxSedSD.Items.Add("C Only");
            cbxSedSD.Items.Add("N Only");
            groupDiagenesis.Visible = true;
            cbxSedSD.SelectedIndex = 0;
            nextTop = GetHeightForm(groupDiagenesis, grpGroup, gap);
            break;
        case Parameters.BEDLOAD:
        case Parameters.EROSION:
        case Parameters.DEPOSITION:
            // Sediment transport outputs show a layer group only when the parameter has more than
            // one layer, and a class group only when it has more than one class. For example, with
            // 1 layer and 3 classes, only the class group is shown, directly under grpGroup. With
            // 1 layer and 1 class, nothing is shown or bound.
            if (parameter.Layers > 1)
            {
                nextTop = GetHeightForm(grpLayer, grpGroup, gap);
                if (parameter.Classes > 1)
                {
                    ResizeControlGrpClass(showTox: false);
                    nextTop = GetHeightForm(grpClass, grpLayer, gap);
                }
            }
            else if (parameter.Classes > 1)
            {
                ResizeControlGrpClass(showTox: false);
                nextTop = GetHeightForm(grpClass, grpGroup, gap);
            }
            if (parameter.Layers > 1 || parameter.Classes > 1)
            {
                BindViewOption(parId);
            }
            break;
        case Parameters.EFDCArrays:
        {
            // The layer count of an EFDC array depends on the selected class. The spinner limit is
            // therefore set from that count, and the layer group is shown only in a time series
            // with more than one layer.
            int classIdx = GetClassIdx();
            if (parameter is EVRALIX.EFDC.Parameter.EFDCArrays efdcArrays)
            {
                nudLayer.Maximum = efdcArrays.VariableLayerCount(classIdx);
                if (!isVPPlot && nudLayer.Maximum > decimal.One)
                {
                    nextTop = GetHeightForm(grpLayer, grpGroup, gap);
                }
            }
            break;
        }
        // These parameters are listed so that they deliberately add no option group.
        case Parameters.iDNHh:
        case Parameters.iDNSH1:
        case Parameters.iHPO4:
        case Parameters.iHS1:
        case Parameters.ALTVH:
        case Parameters.ALTHS:
        case Parameters.ALTVHS:
        case Parameters.VDRAG:
        case Parameters.TCND:
        case Parameters.DPSED:
        case Parameters.PFLUX:
        case Parameters.DPSFLD:
        case Parameters.DPSF:
        case Parameters.DPSFC:
        case Parameters.EMPSFS:
        case Parameters.IDNOTVN:
        case Parameters.VWIND:
        case Parameters.STRESS:
        case Parameters.ATEMP:
        case Parameters.SOLR:
        case Parameters.EVAP:
        case Parameters.RAIN:
        case Parameters.AWEATHER:
        case Parameters.BLDTMP:
        case Parameters.SHADE:
        case Parameters.SFLX:
        case Parameters.BBLT:
        case Parameters.BBLTD:
        case Parameters.BBLSLPE:
        case Parameters.CBTMPL:
        case Parameters.CBTMPLP1:
        case Parameters.CBTMPLP2:
        case Parameters.CBTMPLP3:
        case Parameters.CBTMPLP4:
        case Parameters.CBTMPLP5:
        case Parameters.CBTMPLP6:
        case Parameters.CBTMPLP7:
        case Parameters.CBTMPLP8:
        case Parameters.CBTMPLP9:
        case Parameters.VSIF:
        case Parameters.SKEW:
        case Parameters.ASYM:
            break;
        }
        // For vertical profiles, the ice group goes after whichever groups the switch placed,
        // whenever the parameter's group allows ice.
        bool hasIce = CheckIncludedIce(parameter.Group);
        if (isVPPlot && hasIce)
        {
            grpIceOption.Visible = true;
            grpIceOption.Top = nextTop;
            nextTop = grpIceOption.Top + grpIceOption.Height + gap;
        }
        // Cell averaging applies only to time series, and the water-surface/bed-elevation box only
        // to vertical profiles. nextTop moves past the checkbox even while it is hidden.
        chkAvgCells.Visible = !isVPPlot;
        chkAvgCells.Top = nextTop;
        nextTop += chkAvgCells.Height + gap;
        chkAddWS_BLEV.Visible = isVPPlot;
        if (isVPPlot)
        {
            chkAddWS_BLEV.Top = nextTop;
            nextTop += chkAddWS_BLEV.Height + gap;
        }
        // The update button closes the stack. grpParams grows to hold it, and the next top edge
        // becomes whichever bottom is lower, grpParams or grpList, plus a gap. For example,
        // bottoms of 400 and 420 with a gap of 6 give 426.
        btnUpdate.Top = nextTop;
        grpParams.Height = btnUpdate.Top + btnUpdate.Height + gap;
        nextTop = Math.Max(grpParams.Top + grpParams.Height, grpList.Top + grpList.Height) + gap;
        // titleHeight is the non-client part of the window (border and caption), so the client
        // area comes out as nextTop plus panel2.
        titleHeight = base.Height - base.ClientRectangle.Height;
        base.Height = titleHeight + nextTop + panel2.Height;
    }

    /// <summary>
    /// Reads the user's choices and keeps the dialog open when they cannot be used. A time text
    /// that fails to parse leaves TimeStart or TimeEnd at 0.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
        double.TryParse(tbxTimeStart.Text, out TimeStart);
        double.TryParse(tbxTimeStop.Text, out TimeEnd);
        m_listCells = GetCells();
        EVRALIX.EFDC.Parameter.Parameter selectedParameter = GetSelectedParameter();
        // With no parameter selected, the method returns before any check, and DialogResult is
        // left unchanged.
        if (selectedParameter == null)
        {
            return;
        }
        if (m_listCells == null || m_listCells.Count < 1)
        {
            // Wind speed and the wind and atmospheric series may be plotted with no cells. Every
            // other parameter needs at least one cell.
            if (selectedParameter.ID != Parameters.WSPD && selectedParameter.ID != Parameters.WSER && selectedParameter.ID != Parameters.ASER)
            {
                DialogService.Show("No cells selected for plotting. Please select the cells to be used for plotting.");
                txtCellCnt.Focus();
                // Setting DialogResult to None cancels the close that the OK button would
                // otherwise cause.
                base.DialogResult = DialogResult.None;
                return;
            }
        }
        // When m_layers is null this check is skipped. When it holds an empty Layers list, the
        // dialog stays open after the message.
        if (m_layers != null && m_layers.Layers.Count < 1)
        {
            base.DialogResult = DialogResult.None;
            DialogService.Show("There are no parameters selected for plotting!  Try again.");
        }
    }

    /// <summary>
    /// Returns the bed option chosen in cbxLayerOpt, or NONE when the combo is hidden, has nothing
    /// selected, or holds an item that is not a KeyValuePair&lt;BedOption, string&gt;. A failed
    /// cast throws and is caught.
    /// </summary>
    private EVRALIX.EFDC.BedOption GetSelectedSEDOption()
    {
        try
        {
            if (!cbxLayerOpt.Visible || cbxLayerOpt.SelectedItem == null)
            {
                return BedOption.NONE;
            }
            return ((KeyValuePair<BedOption, string>)cbxLayerOpt.SelectedItem).Key;
        }
        catch (Exception)
        {
            return BedOption.NONE;
        }
    }
}
