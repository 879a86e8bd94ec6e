/*
 * Configures the profile form's option controls for the parameter being viewed, using the loaded
 * model m_model. BindViewOption dispatches on the parameter. It sets the layer spinner's upper
 * bound, fills the layer-option and class combos from the model's modules, and lays out the
 * biological options group. Algae-related cases call Bind_AlgClass, which fills the algae combo
 * from GetPhytoClasses. A radio-button handler toggles the DO cutoff inputs through DoControls.
 * Each case writes only the controls it names, so any other control keeps whatever state an
 * earlier call left on it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
 

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        /// <summary>
        /// Parameters without a matching case change nothing except cbxAlgClass.Enabled. For
        /// example, cbxLayerOpt keeps the data source bound by the previous parameter until a case
        /// rebinds it.
        /// </summary>
        private void BindViewOption(Parameters parId)
        {
            // This runs before the null check, so the algae class combo is enabled even when no
            // model is loaded yet.
            cbxAlgClass.Enabled = true;
            if (m_model == null) return;

            switch (parId)
            {
                case Parameters.TEM:
                case Parameters.SAL:
                case Parameters.TSS:
                case Parameters.TEMB:
                case Parameters.TEMB2:
                case Parameters.SAL2:
                case Parameters.SAL3:
                    // Water-column parameters bound the layer spinner by the grid's KC.
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;

                case Parameters.DYE:
                case Parameters.SFLX2:
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;

                case Parameters.DYE1:
                case Parameters.SEDBD:
                    // Bed parameters select the first toxic option, bound the spinner by
                    // m_model.KB rather than Grid.KC, and rebind the sediment classes.
                    cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = m_model.KB;
                    BindSedimentClass();
                    // Each entry pairs a BedOption with its description text. With DisplayMember
                    // "Value" and ValueMember "Key", the combo shows the text and its
                    // SelectedValue is the BedOption itself.
                    var layers = new System.Collections.Generic.Dictionary<BedOption, string>();
                    layers.Add(BedOption.SelectedLayer, Utilities.GetDescription(BedOption.SelectedLayer));
                    layers.Add(BedOption.DepthAverage, Utilities.GetDescription(BedOption.DepthAverage));
                    layers.Add(BedOption.AllLayers, Utilities.GetDescription(BedOption.AllLayers));

                    cbxLayerOpt.DataSource = new System.Windows.Forms.BindingSource(layers, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    break;
                case Parameters.DYE2:
                case Parameters.SNDBP:
                case Parameters.SSBDO:
                    cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = m_model.KB;
                    BindSedimentClass();
                    // This group offers SurfaceLayer instead of SelectedLayer and adds PoreLayer
                    // to the other two options.
                    var layers2 = new System.Collections.Generic.Dictionary<BedOption, string>();
                    layers2.Add(BedOption.SurfaceLayer, Utilities.GetDescription(BedOption.SurfaceLayer));
                    layers2.Add(BedOption.DepthAverage, Utilities.GetDescription(BedOption.DepthAverage));
                    layers2.Add(BedOption.AllLayers, Utilities.GetDescription(BedOption.AllLayers));
                    layers2.Add(BedOption.PoreLayer, Utilities.GetDescription(BedOption.PoreLayer));

                    cbxLayerOpt.DataSource = new System.Windows.Forms.BindingSource(layers2, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    break;
                case Parameters.DYE3:
                case Parameters.SEDDIA:
                case Parameters.SNDDIA:
                case Parameters.SNDVSD:
                case Parameters.SEDMAP:
                case Parameters.TOXCFB:
                    cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = m_model.KB;
                    BindSedimentClass();
                    // This is the same surface, average and all-layers set as above, but without
                    // PoreLayer.
                    var layers3 = new System.Collections.Generic.Dictionary<BedOption, string>();
                    layers3.Add(BedOption.SurfaceLayer, Utilities.GetDescription(BedOption.SurfaceLayer));
                    layers3.Add(BedOption.DepthAverage, Utilities.GetDescription(BedOption.DepthAverage));
                    layers3.Add(BedOption.AllLayers, Utilities.GetDescription(BedOption.AllLayers));

                    cbxLayerOpt.DataSource = new System.Windows.Forms.BindingSource(layers3, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    break;

                case Parameters.DYE4:
                    // DYE4 adds SediementBal to the three bed options. Unlike the bed cases above,
                    // its spinner uses Grid.KC, and the class combo takes toxic classes, only when
                    // NTOX > 0 and a toxic module exists.
                    var layers4 = new System.Collections.Generic.Dictionary<BedOption, string>();
                    layers4.Add(BedOption.SurfaceLayer, Utilities.GetDescription(BedOption.SurfaceLayer));
                    layers4.Add(BedOption.DepthAverage, Utilities.GetDescription(BedOption.DepthAverage));
                    layers4.Add(BedOption.AllLayers, Utilities.GetDescription(BedOption.AllLayers));
                    layers4.Add(BedOption.SediementBal, Utilities.GetDescription(BedOption.SediementBal));

                    cbxLayerOpt.DataSource = new System.Windows.Forms.BindingSource(layers4, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = m_model.Grid.KC;
                    if (m_model.NTOX > 0 && m_model.ToxicModule != null)
                    {
                        cbxClass.DataSource = m_model.ToxicModule.Classes;
                    }
                    break;
                case Parameters.SCHL:
                    // SCHL binds WCOption keys, so cbxLayerOpt.SelectedValue is a WCOption here,
                    // not a BedOption. Code reading the selected value has to know which parameter
                    // is active.
                    var layers6 = new System.Collections.Generic.Dictionary<WCOption, string>();
                    layers6.Add(WCOption.SelectedLayer, Utilities.GetDescription(WCOption.SelectedLayer));
                    layers6.Add(WCOption.DepthAverage, Utilities.GetDescription(WCOption.DepthAverage));
                    layers6.Add(WCOption.VolumeAverage, Utilities.GetDescription(WCOption.VolumeAverage));
                    layers6.Add(WCOption.AnoxicVolume, Utilities.GetDescription(WCOption.AnoxicVolume));

                    cbxLayerOpt.DataSource = new System.Windows.Forms.BindingSource(layers6, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = m_model.Grid.KC;
                    if (m_model.NTOX > 0 && m_model.ToxicModule != null)
                    {
                        cbxClass.DataSource = m_model.ToxicModule.Classes;
                    }
                    break;
                case Parameters.DYEDA:

                    nudLayer.Maximum = m_model.Grid.KC;
                    // Dye classes are bound only when the model has dyes (NDYE > 0) and a dye
                    // module.
                    if (m_model.NDYE > 0 && m_model.DyeModule != null)
                    {
                        cbxClass.DataSource = m_model.DyeModule.Classes;
                    }
                    break;
                case Parameters.SND:
                    // SND leaves nudLayer.Maximum as it was and only rebinds the class list.
                    if (m_model.NSXD > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes;
                    }
                    break;
                case Parameters.SED:
                    if (m_model.NSED > 0 && m_model.SedimentModule != null)
                    {
                        // When NSED2 exceeds NSED, the combo lists the fast-settling classes.
                        // Otherwise it lists only the first NSED entries of Classes. For example,
                        // with NSED = 2, NSED2 = 2 and five classes, only the first two are shown.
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
                case Parameters.SNDFLUX:
                    if (m_model.NSND > 0 && m_model.SedimentModule != null)
                    {
                        // The classes after the first NSED are listed. With NSED = 2 and five
                        // classes, the entries at positions 2 to 4 are bound.
                        cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList();
                    }
                    break;

                case Parameters.SSANI:
                case Parameters.SSCNST:
                case Parameters.SSDOPT:
                case Parameters.SSERDEPTH:
                case Parameters.NOPT:
                case Parameters.SSFST:
                case Parameters.SSVST:
                case Parameters.WSEDF:
                case Parameters.VPF:
                case Parameters.SSBST:
                case Parameters.CHLPHYTO:
                case Parameters.CORGC:
                case Parameters.DO:
                case Parameters.SALT2:
                case Parameters.pH:
                case Parameters.phosphorus:
                case Parameters.SGNO3:
                case Parameters.SGNH4:
                case Parameters.NH4:
                case Parameters.nitrogen:
                case Parameters.nitrite:
                case Parameters.nitrate:
                case Parameters.CBOD:
                case Parameters.ORGN:
                case Parameters.ORGP:
                case Parameters.BCLAY:
                case Parameters.BPHYTO:
                case Parameters.PN:
                case Parameters.PP:
                case Parameters.BOD1:
                case Parameters.BOD2:
                case Parameters.POMMAS:
                case Parameters.SDBIO2:
                case Parameters.BPLKN:
                case Parameters.ROC:
                case Parameters.LOC:
                case Parameters.DOC:
                case Parameters.TAM:
                    // All of these parameters only reset the spinner bound to Grid.KC.
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;

                case Parameters.AVO:
                case Parameters.BOTALG:
                    // The class group is hidden and the bio options group is shown with both
                    // checkboxes and the unit combo. The unit label sits 8 pixels below
                    // chkTolPhyto, the combo 2 pixels higher than the label, and the group ends 8
                    // pixels below the combo. For example, a checkbox at Top 20 and Height 17 puts
                    // the label at 45 and the combo at 43; a 21-pixel combo then gives a group
                    // height of 72.
                    grpClass.Visible = false;
                    grpBioOptions.Visible = true;
                    chkTolPhyto.Visible = true;
                    chkTolAttached.Visible = true;
                    lblUnitOption.Visible = true;
                    cbxWQUnitOpt.Visible = true;
                    lblUnitOption.Text = @"Unit Option:";
                    lblUnitOption.Top = chkTolPhyto.Top + chkTolPhyto.Height + 8;
                    cbxWQUnitOpt.Top = lblUnitOption.Top - 2;
                    // BOTALG passes 0 and AVO passes 1 to BindWQUnitOpt, which picks the unit
                    // choices from this flag.
                    var flag = parId == Parameters.BOTALG ? 0 : 1;
                    grpBioOptions.Height = cbxWQUnitOpt.Top + cbxWQUnitOpt.Height + 8;
                    BindWQUnitOpt(flag);
                    Bind_AlgClass();
                    break;

                case Parameters.ClampAir:
                case Parameters.DOlocal:
                case Parameters.pH_Loc:
                    // Both tolerance checkboxes are hidden for these three parameters.
                    chkTolPhyto.Visible = false;
                    chkTolAttached.Visible = false;
                    grpBioOptions.Visible = true;
                    grpClass.Visible = false;
                    // For ClampAir, the label and combo move up into the hidden checkbox's row and
                    // are filled with growth-factor options. The group's height is taken from the
                    // label's bottom edge.
                    if (parId == Parameters.ClampAir)
                    {
                        lblUnitOption.Text = @"Option:";
                        lblUnitOption.Top = chkTolPhyto.Top;
                        cbxWQUnitOpt.Top = chkTolPhyto.Top - 2;
                        lblUnitOption.Visible = true;
                        cbxWQUnitOpt.Visible = true;
                        grpBioOptions.Height = lblUnitOption.Top + lblUnitOption.Height + 8;
                        BindWQBioGrowthFactorOptions();
                    }
                    else
                    {
                        // DOlocal and pH_Loc show no inner controls, so the group shrinks to end
                        // where the checkbox row starts.
                        lblUnitOption.Visible = false;
                        cbxWQUnitOpt.Visible = false;
                        grpBioOptions.Height = chkTolPhyto.Top;
                    }
                    Bind_AlgClass();
                    break;

                case Parameters.zOOc1:
                case Parameters.zOOc2:
                    // Only the attached-algae checkbox is shown. Bind_AlgClass(0) limits the algae
                    // list to classes whose mobility_flag is 0.
                    chkTolPhyto.Visible = false;
                    chkTolAttached.Visible = true;
                    grpClass.Visible = false;
                    lblUnitOption.Visible = false;
                    cbxWQUnitOpt.Visible = false;
                    grpBioOptions.Height = chkTolPhyto.Top + chkTolPhyto.Height + 8;
                    Bind_AlgClass(0);
                    break;

                case Parameters.zooPlankton:
                    nudLayer.Maximum = m_model.Grid.KC;
                    // Zooplankton classes are bound only when NZOOP > 0 and a zooplankton module
                    // exists.
                    if (m_model.NZOOP > 0 && m_model.ZoopModule != null)
                    {
                        cbxClass.DataSource = m_model.ZoopModule.Classes;
                    }
                    break;

                case Parameters.BENDO:
                case Parameters.PBPHY2:
                case Parameters.AMPG:
                case Parameters.FCB:
                case Parameters.TOXCMS:
                case Parameters.ITOXN:
                case Parameters.TOXTOT:
                case Parameters.SENRAT:
                case Parameters.SERATIO:
                    // The model's parameter entry decides the options. More than one layer brings
                    // the four bed options and a KB spinner bound. More than one class brings a
                    // filtered sediment class list.
                    var p = m_model.GetParameter(parId);
                    if (p != null && p.Layers > 1)
                    {
                        var layers8 = new Dictionary<BedOption, string>();
                        layers8.Add(BedOption.SurfaceLayer, Utilities.GetDescription(BedOption.SurfaceLayer));
                        layers8.Add(BedOption.AllLayers, Utilities.GetDescription(BedOption.AllLayers));
                        layers8.Add(BedOption.DepthAverage, Utilities.GetDescription(BedOption.DepthAverage));
                        layers8.Add(BedOption.PoreLayer, Utilities.GetDescription(BedOption.PoreLayer));

                        // Setting the source to null first releases the previous binding before
                        // the new BindingSource is attached.
                        cbxLayerOpt.DataSource = null;
                        cbxLayerOpt.DataSource = new System.Windows.Forms.BindingSource(layers8, null);
                        cbxLayerOpt.DisplayMember = "Value";
                        cbxLayerOpt.ValueMember = "Key";
                        nudLayer.Maximum = m_model.KB;
                    }
                    if (p != null && p.Classes > 1 && m_model.SedimentModule != null)
                    {
                        var model = new List<SedimentClass>();
                        // Cohesive fast-settling classes are added first, then non-cohesive ones.
                        // With IsSedZLJ set, both groups appear; otherwise each group depends on
                        // its own on-flag.
                        if (m_model.SedimentModule.IsSedZLJ || m_model.IsCohesiveOn)
                        {
                            model.AddRange(m_model.SedimentModule.FastSettlingClasses.Where(s => !s.IsNonCohesive).ToList());
                        }
                        if (m_model.SedimentModule.IsSedZLJ || m_model.IsNoncohesiveOn)
                        {
                            model.AddRange(m_model.SedimentModule.FastSettlingClasses.Where(s => s.IsNonCohesive).ToList());
                        }
                        cbxClass.DataSource = model;
                        
                    }
                    break;

                case Parameters.BEDGAS:
                    // The spinner bound comes from the layer count of the currently selected
                    // class. If the parameter is not an EFDCArrays, Maximum stays unchanged.
                    int cidx = GetClassIdx();
                    var obj = m_model.GetParameter(parId);
                    if (obj is EFDCArrays)
                    {
                        var param = obj as EFDCArrays;
                        nudLayer.Maximum = param.VariableLayerCount(cidx);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills cbxAlgClass with phytoplankton classes, optionally filtered by mobility flag. The
        /// method reads m_model without a null check, so it relies on callers having a loaded
        /// model. The source is cleared first, so when the filter leaves no classes the combo ends
        /// up empty. Otherwise the first class is selected.
        /// </summary>
        private void Bind_AlgClass(int mobility_flag = -1)
        {
            if (m_model.NALGAE > 0 && m_model.PhytoModule != null)
            {
                cbxAlgClass.DataSource = null;
                var classes = GetPhytoClasses(mobility_flag);
                if (classes != null && classes.Count > 0)
                {
                    cbxAlgClass.DataSource = new System.Windows.Forms.BindingSource(classes, null);
                    cbxAlgClass.DisplayMember = "Value";
                    cbxAlgClass.ValueMember = "Key";
                    cbxAlgClass.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Builds a map from each class's position in PhytoModule.Classes to its name. A flag of -1
        /// keeps all classes; a flag of 0 or more keeps only classes with that mobility_flag. Any
        /// other negative flag returns an empty map. For example, flags [1, 0, 0] filtered by 0
        /// give {1: second name, 2: third name}.
        /// </summary>
        private SortedDictionary<int, string> GetPhytoClasses(int mobility_flag = -1)
        {
            var classes = new SortedDictionary<int, string>();
            int count = 0;
            foreach (var phyto in m_model.PhytoModule.Classes)
            {
                if (mobility_flag >= 0 && phyto.mobility_flag == mobility_flag)
                {
                    classes.Add(count, phyto.Name);
                }
                else if (mobility_flag == -1)
                {
                    classes.Add(count, phyto.Name);
                }

                // The position counts every class, including skipped ones, so keys stay aligned
                // with the full class list and never repeat.
                count++;
            }
            return classes;
        }

        /// <summary>
        /// Re-runs DoControls whenever the radio selection changes, keeping the DO cutoff inputs in
        /// step with it.
        /// </summary>
        private void rdConcentration_CheckedChanged(object sender, EventArgs e)
        {
            DoControls();
        }

        private void DoControls()
        {
            // The DO cutoff label and text box are visible only while the anoxic-volume option is
            // checked.
            lblDOCutoff.Visible = rdAnoxicVolume.Checked;
            txtDOCutoff.Visible = rdAnoxicVolume.Checked;
        }


    }
}
