/*
 * Configures the view-option controls for whichever output parameter the user picks.
 * BindViewOption first resets the class controls and captions, then calls BindLayerOption with the
 * parameter's group. It then branches on the parameter ID. Depending on the case, it fills the
 * layer-option combo with enum/description pairs, caps the layer spinner from the model's bed or
 * water-column layer counts, and fills the class combo from the matching model module. It also
 * calls helpers such as BindSedimentClass, Bind_AlgClass and BindWQUnitOpt for further binding.
 * GetPhytoClasses maps phytoplankton class positions to names, optionally filtered by mobility
 * flag. All of it reads the shared m_model field, so nothing is bound while no model is loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmViewOpt : frmBase
    {
        #region Methods
        /// <summary>
        /// Returns without touching any control when m_model is null. Otherwise it restores
        /// class-control enabling and default captions first, so captions such as "All Ships" or
        /// "Contaminant Class" set for an earlier parameter are replaced before the per-parameter
        /// case runs.
        /// </summary>
        private void BindViewOption(EFDC.Parameter.Parameter par)
        {
            if (m_model == null)
            {
                return;
            }

            // Clearing the data source empties the class combo, so any case below that does not
            // bind cbxClass leaves it with no items.
            cbxClass.DataSource = null;
            cbxClass.Enabled = true;
            chkTotalClasses.Enabled = true;
            grpClass.Enabled = true;
            cbxAlgClass.Enabled = true;

            chkTotalClasses.Text = "Total";
            grpLayer.Text = "Layer Settings";
            grpClass.Text = "Class Settings";

            // Runs before the switch, so whatever the cases below assign to the same controls is
            // applied after it and wins.
            BindLayerOption(par.Group);

            switch (par.ID)
            {
                // Bed parameters get three layer options, with Strata added only for BMS, and the
                // layer spinner is capped at m_model.KB.
                case Parameters.BED:
                case Parameters.MASS:
                case Parameters.BMS:
                case Parameters.SBL:
                    {
                        // A BindingSource over a dictionary yields KeyValuePair items, so
                        // DisplayMember "Value" shows the description text and ValueMember "Key"
                        // returns the BedOption itself.
                        Dictionary<BedOption, string> layerOptions = new Dictionary<BedOption, string>();
                        layerOptions.Add(BedOption.TotalMass, Utilities.GetDescription(BedOption.TotalMass));
                        layerOptions.Add(BedOption.Thickness, Utilities.GetDescription(BedOption.Thickness));
                        layerOptions.Add(BedOption.LayerID, Utilities.GetDescription(BedOption.LayerID));
                        if (par.ID == Parameters.BMS) layerOptions.Add(BedOption.Strata, Utilities.GetDescription(BedOption.Strata));
                        // The source is set to null before rebinding so the previous parameter's
                        // list is dropped before the new one is attached.
                        cbxLayerOpt.DataSource = null; cbxLayerOpt.DataSource = (new System.Windows.Forms.BindingSource(layerOptions, null));
                        cbxLayerOpt.DisplayMember = "Value"; cbxLayerOpt.ValueMember = "Key";
                        nudLayer.Maximum = m_model.KB;
                        BindSedimentClass();
                    }
                    break;
                // Same as the bed case above, except MassSand takes the place of Strata and is
                // offered for every parameter in this group.
                case Parameters.QSBL:
                case Parameters.QBM:
                case Parameters.QSC:
                    {
                        Dictionary<BedOption, string> layerOptions = new Dictionary<BedOption, string>();
                        layerOptions.Add(BedOption.TotalMass, Utilities.GetDescription(BedOption.TotalMass));
                        layerOptions.Add(BedOption.Thickness, Utilities.GetDescription(BedOption.Thickness));
                        layerOptions.Add(BedOption.LayerID, Utilities.GetDescription(BedOption.LayerID));
                        layerOptions.Add(BedOption.MassSand, Utilities.GetDescription(BedOption.MassSand));
                        cbxLayerOpt.DataSource = null; cbxLayerOpt.DataSource = (new System.Windows.Forms.BindingSource(layerOptions, null));
                        cbxLayerOpt.DisplayMember = "Value"; cbxLayerOpt.ValueMember = "Key";
                        nudLayer.Maximum = m_model.KB;
                        BindSedimentClass();
                    }
                    break;
                // This group offers Sum instead of TotalMass as the first option, and lists
                // LayerID before Thickness.
                case Parameters.DEP:
                case Parameters.BVEL:
                case Parameters.SSBL:
                    {
                        Dictionary<BedOption, string> layerOptions = new Dictionary<BedOption, string>();
                        layerOptions.Add(BedOption.Sum, Utilities.GetDescription(BedOption.Sum));
                        layerOptions.Add(BedOption.LayerID, Utilities.GetDescription(BedOption.LayerID));
                        layerOptions.Add(BedOption.Thickness, Utilities.GetDescription(BedOption.Thickness));
                        cbxLayerOpt.DataSource = null; cbxLayerOpt.DataSource = (new System.Windows.Forms.BindingSource(layerOptions, null));
                        cbxLayerOpt.DisplayMember = "Value"; cbxLayerOpt.ValueMember = "Key";
                        nudLayer.Maximum = m_model.KB;
                        BindSedimentClass();
                    }
                    break;
                // QSBBL offers five layer options, including both SandLoad and Strata, and takes
                // its class list from the toxic module instead of calling BindSedimentClass.
                case Parameters.QSBBL:
                    nudLayer.Maximum = m_model.KB;
                    Dictionary<BedOption, string> layerOpts = new Dictionary<BedOption, string>();
                    layerOpts.Add(BedOption.TotalMass, Utilities.GetDescription(BedOption.TotalMass));
                    layerOpts.Add(BedOption.Thickness, Utilities.GetDescription(BedOption.Thickness));
                    layerOpts.Add(BedOption.LayerID, Utilities.GetDescription(BedOption.LayerID));
                    layerOpts.Add(BedOption.SandLoad, Utilities.GetDescription(BedOption.SandLoad));
                    layerOpts.Add(BedOption.Strata, Utilities.GetDescription(BedOption.Strata));
                    cbxLayerOpt.DataSource = null; cbxLayerOpt.DataSource = (new System.Windows.Forms.BindingSource(layerOpts, null));
                    cbxLayerOpt.DisplayMember = "Value"; cbxLayerOpt.ValueMember = "Key"; 
                    // Setting index 0 requires cbxToxOpt to already hold at least one item;
                    // WinForms throws ArgumentOutOfRangeException on an empty combo.
                    cbxToxOpt.SelectedIndex = 0;
                    // The class list is bound only when NTOX is positive and the module exists;
                    // otherwise cbxClass stays empty from the reset above.
                    if (m_model.NTOX > 0 && m_model.ToxicModule != null) cbxClass.DataSource = m_model.ToxicModule.Classes;
                    break;
                // Water-column concentration, so the spinner is capped at the grid's KC rather
                // than the bed's KB, and the layer choices are WCOption values.
                case Parameters.SSC:
                    nudLayer.Maximum = m_model.Grid.KC;
                    Dictionary<WCOption, string> layerWCOptions = new Dictionary<WCOption, string>();
                    layerWCOptions.Add(WCOption.AllLay, Utilities.GetDescription(WCOption.AllLay));
                    layerWCOptions.Add(WCOption.TopLayOnly, Utilities.GetDescription(WCOption.TopLayOnly));
                    layerWCOptions.Add(WCOption.AboveBed, Utilities.GetDescription(WCOption.AboveBed));
                    cbxLayerOpt.DataSource = null; cbxLayerOpt.DataSource = (new System.Windows.Forms.BindingSource(layerWCOptions, null));
                    cbxLayerOpt.DisplayMember = "Value"; cbxLayerOpt.ValueMember = "Key";
                    cbxToxOpt.SelectedIndex = 0;
                    if (m_model.NTOX > 0 && m_model.ToxicModule != null) cbxClass.DataSource = m_model.ToxicModule.Classes;
                    break;
                // Here the layer combo is reused to list contaminant classes, while the class
                // group holds sediment classes, which is why both group captions are replaced.
                case Parameters.TOX:
                case Parameters.SBLTOX:
                    if (m_model.NTOX > 0 && m_model.ToxicModule != null) cbxLayerOpt.DataSource = m_model.ToxicModule.Classes;
                    BindSedimentClass();
                    cbxToxOpt.Visible = false;
                    lblToxOpt.Visible = false;
                    grpLayer.Text = "Contaminant Class";
                    grpClass.Text = "Sediment Class";
                    break;
                // Dye shows only per-class selection: the toxic option and the Total checkbox are
                // hidden.
                case Parameters.DYE:
                    lblToxOpt.Visible = false;
                    cbxToxOpt.Visible = false;
                    chkTotalClasses.Visible = false;
                    if (m_model.NDYE > 0 && m_model.DyeModule != null) cbxClass.DataSource = m_model.DyeModule.Classes;
                    break;
                // These biology parameters hide the class group and show the bio options group
                // with both tolerance checkboxes hidden.
                case Parameters.PC:
                case Parameters.DTB:
                case Parameters.RMASAC:
                    {
                        chkTolPhyto.Visible = false;
                        chkTolAttached.Visible = false;
                        grpClass.Visible = false;
                        grpBioOptions.Visible = true;

                        // For PC the option label and combo take the row of the hidden phyto
                        // checkbox, with the combo 2 px higher to line up with the label. The
                        // group's height ends 6 px below the label; e.g. a label at Top 20 with
                        // Height 13 gives a height of 39.
                        if (par.ID == Parameters.PC) 
                        {
                            lblWQUnitOpt.Text = "Option:";
                            lblWQUnitOpt.Top = chkTolPhyto.Top;
                            cbxWQUnitOpt.Top = chkTolPhyto.Top - 2;
                            lblWQUnitOpt.Visible = true;
                            cbxWQUnitOpt.Visible = true;
                            grpBioOptions.Height = lblWQUnitOpt.Top + lblWQUnitOpt.Height + 6;
                            BindWQBioGrowthFactorOptions();
                        }
                        else 
                        {
                            lblWQUnitOpt.Visible = false;
                            cbxWQUnitOpt.Visible = false;
                            // Without an option row, the group is cut off at the top of the hidden
                            // checkbox row.
                            grpBioOptions.Height = chkTolPhyto.Top;
                        }

                        Bind_AlgClass();
                    }
                    break;
                // Both tolerance checkboxes are shown. The unit option row is placed 6 px below
                // the checkbox row, and the group ends 6 px below that row.
                case Parameters.PCCHL:
                case Parameters.PCVEG:
                    {
                        chkTolPhyto.Visible = true;
                        chkTolAttached.Visible = true;
                        grpBioOptions.Visible = true;
                        lblWQUnitOpt.Visible = true;
                        cbxWQUnitOpt.Visible = true;
                        grpClass.Visible = false;
                        lblWQUnitOpt.Text = "Unit Option:";
                        lblWQUnitOpt.Top = chkTolPhyto.Top + chkTolPhyto.Height + 6;
                        cbxWQUnitOpt.Top = lblWQUnitOpt.Top - 2;
                        grpBioOptions.Height = lblWQUnitOpt.Top + lblWQUnitOpt.Height + 6;

                        // Passes 1 for PCCHL and 0 for PCVEG to BindWQUnitOpt.
                        int hidePCType = par.ID == Parameters.PCCHL ? 1 : 0;
                        BindWQUnitOpt(hidePCType);
                        Bind_AlgClass();
                    }
                    break;
                // Only the attached checkbox is shown, so the group height stops 6 px below the
                // checkbox row and no unit option row is laid out.
                case Parameters.TOXZB:
                case Parameters.TOXMA:
                    {
                        chkTolPhyto.Visible = false;
                        chkTolAttached.Visible = true;
                        grpClass.Visible = false;
                        lblWQUnitOpt.Visible = false;
                        cbxWQUnitOpt.Visible = false;

                        grpBioOptions.Height = chkTolPhyto.Top + chkTolPhyto.Height + 6;

                        Bind_AlgClass(0);
                    }
                    break;
                // Zooplankton restores the Total checkbox and binds classes only when NZOOP is
                // positive and the module exists.
                case Parameters.ZOOC:
                    lblToxOpt.Visible = false;
                    cbxToxOpt.Visible = false;
                    chkTotalClasses.Visible = true;
                    if(m_model.NZOOP > 0 && m_model.ZoopModule != null) cbxClass.DataSource = (m_model.ZoopModule.Classes);
                    break;
                // Uses NSXD as the gate but binds every class in the sediment module.
                case Parameters.SAND:
                    if (m_model.NSXD > 0 && m_model.SedimentModule != null)
                        cbxClass.DataSource = m_model.SedimentModule.Classes;
                    break;
                // When NSED2 exceeds NSED the fast-settling class list is used. Otherwise only the
                // first NSED classes are used; e.g. NSED 3 with five classes binds classes 0 to 2.
                case Parameters.SED:
                    if (m_model.NSED > 0 && m_model.SedimentModule != null)
                    {
                        if (m_model.NSED2 > m_model.NSED)
                        {
                            cbxClass.DataSource = m_model.SedimentModule.FastSettlingClasses.ToList();
                        }
                        else
                        {
                            cbxClass.DataSource = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList();
                        }
                    }
                    break;
                // Skips the first NSED classes; with five classes and NSED 3, only classes 3 and 4
                // are bound.
                case Parameters.SND:
                    if (m_model.NSND > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList();
                    }
                    break;
                // Water-column style parameters with only two layer choices, All or Top, capped at
                // the grid's KC.
                case Parameters.BEDTX:
                case Parameters.BEDTY:
                case Parameters.BEDTKSAND:
                case Parameters.VCRIT:
                    nudLayer.Maximum = m_model.Grid.KC;
                    Dictionary<WCOption, string> layerOptions1 = new Dictionary<WCOption, string>()
                    {
                        { WCOption.AllLay, Utilities.GetDescription(WCOption.AllLay) },
                        { WCOption.TopLayOnly, Utilities.GetDescription(WCOption.TopLayOnly) },
                    };
                    cbxLayerOpt.DataSource = null; cbxLayerOpt.DataSource = (new System.Windows.Forms.BindingSource(layerOptions1, null));
                    cbxLayerOpt.DisplayMember = "Value"; cbxLayerOpt.ValueMember = "Key";
                    break;
                // Fills the weighting combos for the atmospheric map. The case is skipped when the
                // map or its time table is null, and it needs m_model.AtmModule to be non-null.
                case Parameters.A510:
                    if (m_model.AtmModule.AtmMap != null && m_model.AtmModule.AtmMap.Times != null)
                    {
                        cbxWeightingStation.Items.Clear();
                        // "Total Weight" sits at index 0, so station i appears at combo index i +
                        // 1.
                        cbxWeightingStation.Items.Add("Total Weight");
                        // Loops over the map's station count but adds a name only where an ASER
                        // entry exists, giving at most min(StationCount, ASER.Count) + 1 items.
                        for (int i = 0; i < m_model.AtmModule.AtmMap.StationCount; i++)
                        {
                            if (i < m_model.AtmModule.ASER.Count)
                                cbxWeightingStation.Items.Add(m_model.AtmModule.ASER[i].Name);
                        }
                        cbxWeightingStation.SelectedIndex = 0;
                        cbxWeightingTime.Items.Clear();
                        if (m_model.AtmModule.AtmMap.TimeCount > 0)
                        {
                            cbxWeightingTime.Enabled = true;
                            for (int i = 0; i < m_model.AtmModule.AtmMap.TimeCount; i++)
                            {
                                // Row 0 of Times holds each interval's start and row 1 its end,
                                // shown with two decimals; e.g. 0.5 and 1.25 become "0.50 to
                                // 1.25".
                                cbxWeightingTime.Items.Add(string.Format("{0:F2} to {1:F2}", m_model.AtmModule.AtmMap.Times[0, i], m_model.AtmModule.AtmMap.Times[1, i]));
                            }
                            cbxWeightingTime.SelectedIndex = 0;
                        }
                        else
                        {
                            // With no time intervals the time combo is left empty and disabled.
                            cbxWeightingTime.Enabled = false;
                        }
                    }
                    break;
                // Unlike the atmospheric case, station names come straight from WSER with no cap
                // from the map's station count.
                case Parameters.W501:
                    if (m_model.WindModule.WindMap != null && m_model.WindModule.WindMap.Times != null)
                    {
                        cbxWeightingStation.Items.Clear();
                        cbxWeightingStation.Items.Add("Total Weight");
                        for (int i = 0; i < m_model.WindModule.WSER.Count; i++)
                        {
                            cbxWeightingStation.Items.Add(m_model.WindModule.WSER[i].Name);
                        }
                        cbxWeightingStation.SelectedIndex = 0;
                        cbxWeightingTime.Items.Clear();
                        if (m_model.WindModule.WindMap.TimeCount > 0)
                        {
                            cbxWeightingTime.Enabled = true;
                            for (int i = 0; i < m_model.WindModule.WindMap.TimeCount; i++)
                            {
                                cbxWeightingTime.Items.Add(string.Format("{0:F2} to {1:F2}", m_model.WindModule.WindMap.Times[0, i], m_model.WindModule.WindMap.Times[1, i]));
                            }
                            cbxWeightingTime.SelectedIndex = 0;
                        }
                        else
                        {
                            cbxWeightingTime.Enabled = false;
                        }
                    }
                    break;
                // Same pattern as the atmospheric case, using ISER names capped by the ice map's
                // station count.
                case Parameters.ICE:
                    if (m_model.IceModule.IceMap != null && m_model.IceModule.IceMap.Times != null)
                    {
                        cbxWeightingStation.Items.Clear();
                        cbxWeightingStation.Items.Add("Total Weight");
                        for (int i = 0; i < m_model.IceModule.IceMap.StationCount; i++)
                        {
                            if (i < m_model.IceModule.ISER.Count)
                                cbxWeightingStation.Items.Add(m_model.IceModule.ISER[i].Name);
                        }
                        cbxWeightingStation.SelectedIndex = 0;
                        cbxWeightingTime.Items.Clear();
                        if (m_model.IceModule.IceMap.TimeCount > 0)
                        {
                            cbxWeightingTime.Enabled = true;
                            for (int i = 0; i < m_model.IceModule.IceMap.TimeCount; i++)
                            {
                                cbxWeightingTime.Items.Add(string.Format("{0:F2} to {1:F2}", m_model.IceModule.IceMap.Times[0, i], m_model.IceModule.IceMap.Times[1, i]));
                            }
                            cbxWeightingTime.SelectedIndex = 0;
                        }
                        else
                        {
                            cbxWeightingTime.Enabled = false;
                        }
                    }
                    break;
                // Ship-based parameters, bound only when prop wash is on and its data exists. The
                // Total checkbox is relabelled "All Ships".
                case Parameters.PSG:
                case Parameters.PSGS:
                    if (m_model.IsPropWashOn && m_model.PropWash != null)
                    {
                        chkTotalClasses.Text = "All Ships";
                        chkTotalClasses.Visible = true;

                        if (par.ID == Parameters.PSG)
                        {
                            // PSG lists ships with a positive active_flag, sorted by their
                            // ToString text.
                            cbxClass.DataSource = m_model.PropWash.Ships.Where(s => s.active_flag > 0).OrderBy(s => s.ToString()).ToList();
                        }
                        else
                        {
                            // PSGS lists only ships returned by GetShipsWithOutputMesh; when there
                            // are none, a tooltip on the class combo explains the empty list.
                            var shipInfo = m_model.PropWash.GetShipsWithOutputMesh();
                            if (shipInfo.Count < 1)
                            {
                                ToolTip toolTip1 = new ToolTip();
                                toolTip1.SetToolTip(this.cbxClass, "There is no ship has frequency output of the sub-grid values!");

                            }
                            cbxClass.DataSource = shipInfo;
                        }

                        // With no ships to pick, the class group is disabled.
                        if (cbxClass.Items.Count == 0) grpClass.Enabled = false;
                    }
                    break;

                // Lists active ships sorted by their ToString text, the same as PSG.
                case Parameters.DGPN:
                    if (m_model.IsPropWashOn && m_model.PropWash != null)
                    {
                        cbxClass.DataSource = m_model.PropWash.Ships.Where(s => s.active_flag > 0).OrderBy(s => s.ToString()).ToList();
                        chkTotalClasses.Text = "All Ships";
                        chkTotalClasses.Visible = true;
                    }
                    // This check sits outside the prop-wash test, so when prop wash is off the
                    // combo is still empty from the reset and the class group is disabled.
                    if (cbxClass.Items.Count == 0) grpClass.Enabled = false;

                    break;
                // Layer options are built only when the parameter has more than one layer;
                // otherwise the layer combo keeps what it had before the switch.
                case Parameters.QSPB:
                case Parameters.ASBLBV:
                case Parameters.ASBLBD:
                case Parameters.ASOXCB:
                case Parameters.ASNH4B:
                case Parameters.ASNH4F:
                case Parameters.ASNO3B:
                case Parameters.ASNO3F:
                case Parameters.ASPO4B:
                {
                    Dictionary<BedOption, string> layerOptions = new Dictionary<BedOption, string>();
                    if (par.Layers > 1)
                    {
                        layerOptions.Add(BedOption.TotalMass, Utilities.GetDescription(BedOption.TotalMass));
                        layerOptions.Add(BedOption.Thickness, Utilities.GetDescription(BedOption.Thickness));
                        layerOptions.Add(BedOption.LayerID, Utilities.GetDescription(BedOption.LayerID));
                        layerOptions.Add(BedOption.MassSand, Utilities.GetDescription(BedOption.MassSand));

                        cbxLayerOpt.DataSource = null; cbxLayerOpt.DataSource = (new System.Windows.Forms.BindingSource(layerOptions, null));
                        cbxLayerOpt.DisplayMember = "Value"; cbxLayerOpt.ValueMember = "Key";
                        nudLayer.Maximum = m_model.KB;
                    }
                    
                    
                    // Class choices are built only when there is more than one class. Cohesive
                    // fast-settling classes come first, then noncohesive ones. IsSedZLJ includes
                    // both groups regardless of the cohesive and noncohesive flags, and with none
                    // of these flags set the bound list is empty.
                    if (par.Classes > 1 && m_model.SedimentModule != null)
                    {
                        var clsOpts = new List<SedimentClass>();
                        if (m_model.SedimentModule.IsSedZLJ || m_model.IsCohesiveOn) clsOpts.AddRange(m_model.SedimentModule.FastSettlingClasses.Where(s => !s.IsNonCohesive).ToList());
                        if (m_model.SedimentModule.IsSedZLJ || m_model.IsNoncohesiveOn) clsOpts.AddRange(m_model.SedimentModule.FastSettlingClasses.Where(s => s.IsNonCohesive).ToList());

                        cbxClass.DataSource = clsOpts;
                    }


                    break;
                }
                // Caps the layer spinner at the layer count that the EFDCArrays parameter reports
                // for the class index from GetClassIdx; if par is not EFDCArrays, the maximum is
                // left unchanged.
                case Parameters.EFDCARRAYS:
                {
                    int cidx = GetClassIdx();
                    if (par is EFDC.Parameter.EFDCArrays Arr)
                        nudLayer.Maximum = Arr.VariableLayerCount(cidx);
                    break;
                }
            }
        }

        /// <summary>
        /// Keys are each class's position in PhytoModule.Classes, so a filtered result can skip
        /// numbers; e.g. mobility flags 0, 1, 0 with mobility_flag 0 give keys 0 and 2. The default
        /// of -1 returns every class, and any other negative value returns an empty dictionary.
        /// PhytoModule must be non-null.
        /// </summary>
        private Dictionary<int, string> GetPhytoClasses(int mobility_flag = -1)
        {
            var classes = new Dictionary<int, string>();

            int i = 0;
            foreach (var cl in m_model.PhytoModule.Classes)
            {
                if (mobility_flag >= 0 && cl.mobility_flag == mobility_flag)
                {
                    classes.Add(i, cl.Name);
                }
                else if(mobility_flag == -1)
                {
                    classes.Add(i, cl.Name);
                }
                // The index advances for every class, including those filtered out, which keeps
                // each key equal to the class's original position.
                i++;
            }
                
            return classes;
        }
        #endregion
    }
}
