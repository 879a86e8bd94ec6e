/*
 * Adapts the extraction form's option controls to the parameter picked in it. BindViewOption
 * switches on the parameter id: it caps the nudLayer spinner at m_model.Grid.KC or m_model.KB,
 * binds cbxClass to class lists taken from the model's modules, fills cbxLayerOpt from enum
 * descriptions, and shows, hides or resizes the biology option group. Bind_AlgClass,
 * GetPhytoClasses and BindWQUnitOpt fill the phyto class and unit combos for the water quality
 * cases. Every step reads the shared m_model, so BindViewOption stops right after re-enabling
 * cbxAlgClass when no model is set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
    public partial class frmExtractTS : frmBase
    {
        /// <summary>
        /// Controls a case doesn't touch keep whatever an earlier call bound, so switching
        /// parameters can leave an older class list or layer maximum in place.
        /// </summary>
        private void BindViewOption(Parameters parId)
        {
            // Runs before the model check, so cbxAlgClass is enabled again even when no model is
            // loaded.
            cbxAlgClass.Enabled = true;
            // Every case below reads m_model, so without one nothing else is rebound.
            if (m_model == null) return;
            switch (parId)
            {
                // These water-column parameters only cap the layer spinner at Grid.KC; cbxClass is
                // left bound to its previous source.
                case Parameters.Temperature:
                case Parameters.Salinity:
                case Parameters.DYE_TR:
                case Parameters.TOX_DIS:
                case Parameters.TOX_SPM:
                case Parameters.TOX_WATER:
                case Parameters.SAND_WATER:
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;
                // Tracer classes are bound only when NDYE > 0 and TracerModule exists; otherwise
                // cbxClass keeps its earlier list.
                case Parameters.Dye:
                    nudLayer.Maximum = m_model.Grid.KC;
                    if (m_model.NDYE > 0 && m_model.TracerModule != null)
                    {
                        cbxClass.DataSource = m_model.TracerModule.Classes;
                    }
                    break;
                // TSS leaves nudLayer.Maximum unchanged and binds the full sediment class list
                // when NSXD > 0.
                case Parameters.TSS:
                    if (m_model.NSXD > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes;
                    }
                    break;
                case Parameters.SED:
                    // When NSED2 exceeds NSED the class list comes from the fast settling classes;
                    // otherwise only the first NSED classes are offered. Like the other class
                    // cases, this one binds nothing when SedimentModule is null.
                    if (m_model.SedimentModule == null) break;
                    // With NSED = 2 and NSED2 = 3 the fast settling list is shown; with NSED =
                    // NSED2 = 2 the first two entries of Classes are offered.
                    if (m_model.NSED2 > m_model.NSED)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.CohesiveClassesWithFastSettling;
                    }
                    else
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList();
                    }
                    break;
                // Skip(NSED) keeps the entries after the first NSED; with five classes and NSED =
                // 2, the last three are offered.
                case Parameters.SND:
                    if (m_model.NSND > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList();
                    }
                    break;
                case Parameters.SFL:
                case Parameters.BER:
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;
                // These parameters change no control, so the layer maximum and class list stay as
                // they were.
                case Parameters.HMDX:
                case Parameters.HMU:
                case Parameters.HMDY:
                case Parameters.HMV:
                case Parameters.LBPG:
                case Parameters.QWPG:
                case Parameters.QSUM:
                    break;

                case Parameters.SAV_BL:
                case Parameters.SAV_HT:
                case Parameters.SAV_HTT:
                case Parameters.SAV_BM:
                case Parameters.SAV_BA:
                case Parameters.SAV_DEN:
                case Parameters.SAV_POC:
                case Parameters.SAV_BMG:
                case Parameters.SAV_BMR:
                case Parameters.SAV_BMB:
                case Parameters.SAV_BMT:
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;

                case Parameters.BEN_CP1:
                case Parameters.BEN_CP2:
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;

                // Zooplankton classes are bound only when NZOOP > 0 and the Zoop submodule is
                // present.
                case Parameters.WQ_Zoo:
                    nudLayer.Maximum = m_model.Grid.KC;
                    if (m_model.NZOOP > 0 && m_model.WQModule.SubModules.Zoop != null)
                    {
                        cbxClass.DataSource = m_model.WQModule.SubModules.Zoop.Classes;
                    }
                    break;
                // Bed parameters cap the layer spinner at KB instead of Grid.KC, reset cbxToxOpt
                // to its first entry and rebind the sediment classes before building the layer
                // options.
                case Parameters.Bed_Porosity:
                case Parameters.Bed_D50:
                    cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = m_model.KB;
                    BindSedimentClass();
                    var dic = new Dictionary<BedOption, string>();
                    dic.Add(BedOption.Sediment, Utilities.GetDescription(BedOption.Sediment));
                    dic.Add(BedOption.Water, Utilities.GetDescription(BedOption.Water));
                    dic.Add(BedOption.SAV, Utilities.GetDescription(BedOption.SAV));
                    // A ComboBox can't bind a Dictionary directly; the BindingSource exposes its
                    // KeyValuePair items, so "Value" shows the description and "Key" returns the
                    // BedOption.
                    cbxLayerOpt.DataSource = new BindingSource(dic, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    break;
                // Markers takes the place of Sediment here, and only Bed_Frac adds Flux, giving it
                // four options while the other five parameters get three.
                case Parameters.Bed_Frac:
                case Parameters.Bed_Change:
                case Parameters.Bed_WetDensity:
                case Parameters.Bed_FracSed:
                case Parameters.Bed_FracSnd:
                case Parameters.Bed_Thick:
                    cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = m_model.KB;
                    BindSedimentClass();

                    var dic001 = new Dictionary<BedOption, string>();
                    dic001.Add(BedOption.Markers, Utilities.GetDescription(BedOption.Markers));
                    dic001.Add(BedOption.Water, Utilities.GetDescription(BedOption.Water));
                    dic001.Add(BedOption.SAV, Utilities.GetDescription(BedOption.SAV));
                    if (parId == Parameters.Bed_Frac)
                    {
                        dic001.Add(BedOption.Flux, Utilities.GetDescription(BedOption.Flux));
                    }
                    cbxLayerOpt.DataSource = new BindingSource(dic001, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";

                    break;
                // Mass parameters get the same three options as above plus FluxCoefficient as a
                // fourth.
                case Parameters.Bed_Mass:
                case Parameters.Bed_MassSed:
                case Parameters.Bed_MassSnd:
                    cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = m_model.KB;
                    BindSedimentClass();

                    var dicDiag = new Dictionary<BedOption, string>();
                    dicDiag.Add(BedOption.Markers, Utilities.GetDescription(BedOption.Markers));
                    dicDiag.Add(BedOption.Water, Utilities.GetDescription(BedOption.Water));
                    dicDiag.Add(BedOption.SAV, Utilities.GetDescription(BedOption.SAV));
                    dicDiag.Add(BedOption.FluxCoefficient, Utilities.GetDescription(BedOption.FluxCoefficient));
                    cbxLayerOpt.DataSource = new BindingSource(dicDiag, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";

                    break;
                // Bed toxics offer five layer options and chemical classes, but unlike the other
                // bed cases they don't call BindSedimentClass.
                case Parameters.Bed_Toxics:

                    var dic2 = new Dictionary<BedOption, string>();
                    dic2.Add(BedOption.Markers, Utilities.GetDescription(BedOption.Markers));
                    dic2.Add(BedOption.SAV, Utilities.GetDescription(BedOption.SAV));
                    dic2.Add(BedOption.Water, Utilities.GetDescription(BedOption.Water));
                    dic2.Add(BedOption.Flux, Utilities.GetDescription(BedOption.Flux));
                    dic2.Add(BedOption.TotalFlux, Utilities.GetDescription(BedOption.TotalFlux));
                    cbxLayerOpt.DataSource = new BindingSource(dic2, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";

                    nudLayer.Maximum = m_model.KB;
                    cbxToxOpt.SelectedIndex = 0;
                    // Chemical classes are bound only when NTOX > 0 and ChemFate exists; otherwise
                    // cbxClass keeps its previous source.
                    if (m_model.NTOX > 0 && m_model.ChemFate != null)
                    {
                        cbxClass.DataSource = m_model.ChemFate.Classes;
                    }

                    break;
                // Water-column toxics build their option list from WCOption rather than BedOption
                // and cap layers at Grid.KC instead of KB.
                case Parameters.Toxics:
                    
                    var dic3 = new Dictionary<WCOption, string>();
                    dic3.Add(WCOption.Markers, Utilities.GetDescription(WCOption.Markers));
                    dic3.Add(WCOption.ExtinctionCoefficient, Utilities.GetDescription(WCOption.ExtinctionCoefficient));
                    dic3.Add(WCOption.Water, Utilities.GetDescription(WCOption.Water));
                    cbxLayerOpt.DataSource = new BindingSource(dic3, null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";

                    nudLayer.Maximum = m_model.Grid.KC;
                    cbxToxOpt.SelectedIndex = 0;
                    if (m_model.NTOX > 0 && m_model.ChemFate != null)
                    {
                        cbxClass.DataSource = m_model.ChemFate.Classes;
                    }

                    break;
                case Parameters.BMC_PB:
                case Parameters.BMC_ZN:
                case Parameters.BMC_CD:
                case Parameters.BMC_AS:
                case Parameters.BMC_HG:
                case Parameters.BMC_FDM:
                case Parameters.BMC_BMT:
                case Parameters.BMC_COT:
                case Parameters.BMC_CBI:
                case Parameters.BI_PBM:
                case Parameters.BI_ZNM:
                case Parameters.BI_CDM:
                case Parameters.BI_ASM:
                case Parameters.BI_HGM:
                case Parameters.BI_COT:
                case Parameters.BI_UMC:
                case Parameters.SAV_MB2:
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;
                // These three hide both checkboxes and the class group and show grpBioOptions;
                // only WQ_Bio_MetaTempEff also shows the option combo, moved up into the row the
                // hidden checkboxes would use.
                case Parameters.WQ_Growth_Factor: 
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    
                    chkTolPhyto.Visible = false;
                    chkTolAttached.Visible = false;
                    grpBioOptions.Visible = true;
                    grpClass.Visible = false;
                    if(parId == Parameters.WQ_Bio_MetaTempEff)
                    {
                        label11.Text = "Option:";
                        // Putting the label at chkTolPhyto.Top and the combo 2 pixels higher lines
                        // up their text on the now empty checkbox row.
                        label11.Top = chkTolPhyto.Top;
                        cbxWQUnitOpt.Top = chkTolPhyto.Top - 2;
                        label11.Visible = true;
                        cbxWQUnitOpt.Visible = true;
                        // The group ends 6 pixels below the label; with chkTolPhyto.Top = 20 and a
                        // 13 pixel label the height becomes 39.
                        grpBioOptions.Height = label11.Top + label11.Height + 6;
                        BindWQBioGrowthFactorOptions();
                    }
                    else
                    {
                        label11.Visible = false;
                        cbxWQUnitOpt.Visible = false;
                        // Cutting the height to chkTolPhyto.Top hides everything from the checkbox
                        // row down.
                        grpBioOptions.Height = chkTolPhyto.Top;
                    }
                    
                    // The default flag of -1 lists every phyto class without filtering.
                    Bind_AlgClass(); //bind phyto class to combobox

                    break;
                // Both checkboxes are shown and the unit option row sits 6 pixels below them, with
                // the group resized to end 6 pixels under the label.
                case Parameters.WQ_Bio_Density: //bed flux
                case Parameters.WQ_Bio: //water column
                    chkTolPhyto.Visible = true;
                    chkTolAttached.Visible = true;
                    grpBioOptions.Visible = true;
                    grpClass.Visible = false;
                    label11.Text = "Unit Option:";
                    label11.Top = chkTolPhyto.Top + chkTolPhyto.Height + 6;
                    cbxWQUnitOpt.Top = label11.Top - 2;
                    grpBioOptions.Height = label11.Top + label11.Height + 6;
                    // WQ_Bio gets unit list 1 (Carbon, Chlorophyll, Dry_Biomass_mgC_m2);
                    // WQ_Bio_Density gets list 0 (Frond_Biomass, BenthicPlusFrond).
                    int iOpt = parId == Parameters.WQ_Bio ? 1 : 0;
                    BindWQUnitOpt(iOpt);
                    Bind_AlgClass(); //bind phyto class to combobox
                    break;
                // Only chkTolAttached stays visible; grpBioOptions' own Visible flag is not set
                // here, so it keeps its earlier state.
                case Parameters.WQ_Bio_Height: //benthic phyto
                case Parameters.WQ_Bio_Layers:
                    chkTolPhyto.Visible = false;
                    chkTolAttached.Visible = true;
                    grpClass.Visible = false;
                    label11.Visible = false;
                    cbxWQUnitOpt.Visible = false;
                    grpBioOptions.Height = chkTolPhyto.Top + chkTolPhyto.Height + 6;
                    // A flag of 0 keeps only the phyto classes whose mobility_flag is 0.
                    Bind_AlgClass(0); //bind benthic phyto class to combobox
                    break;
                // These parameters only need the layer spinner capped at Grid.KC.
                case Parameters.QWPG1:
                case Parameters.QWPG2:
                case Parameters.BOTDEP:
                case Parameters.BOTSTR:
                case Parameters.BOTVEL:
                case Parameters.CIFBLB:
                case Parameters.CIFBLE:
                case Parameters.CIFBLI:
                case Parameters.EVAP:
                case Parameters.EVPT:
                case Parameters.HPLC:
                case Parameters.HPRC:
                case Parameters.PA:
                case Parameters.PATM:
                case Parameters.PCD:
                case Parameters.PE:
                case Parameters.PI:
                case Parameters.PQD:
                case Parameters.PR:
                case Parameters.QSSE:
                case Parameters.QSTR:
                case Parameters.QTWW:
                case Parameters.QTWWL:
                case Parameters.QTWYK:
                case Parameters.QWIND:
                case Parameters.PAI:
                case Parameters.PARTICLE:
                case Parameters.PCHP:
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;
                case Parameters.SAV_TBM2:
                    nudLayer.Maximum = m_model.Grid.KC;
                    break;
                // Options here depend on the parameter's own metadata: layer options and the KB
                // cap only when it has more than one layer, and a class list only when it has more
                // than one class.
                case Parameters.SED_BED_MASS:
                case Parameters.SED_BED_FRAC:
                case Parameters.SED_BED_THICK:
                case Parameters.SED_BED_POR:
                case Parameters.SED_BED_BULK:
                case Parameters.SED_BED_D50:
                case Parameters.SED_BED_TAU:
                case Parameters.SED_BED_ERO:
                case Parameters.SED_BED_DEP:

                    var param = m_model.GetParameter(parId);
                    // Returns rather than breaks, so nothing further is bound when the model has
                    // no such parameter.
                    if (param == null) return;

                    if (param.Layers > 1)
                    {
                        var dicLayer = new Dictionary<BedOption, string>();
                        dicLayer.Add(BedOption.Markers, Utilities.GetDescription(BedOption.Markers));
                        dicLayer.Add(BedOption.SAV, Utilities.GetDescription(BedOption.SAV));
                        dicLayer.Add(BedOption.Water, Utilities.GetDescription(BedOption.Water));
                        dicLayer.Add(BedOption.FluxCoefficient, Utilities.GetDescription(BedOption.FluxCoefficient));

                        cbxLayerOpt.DataSource = null; //unbind first
                        cbxLayerOpt.DataSource = new BindingSource(dicLayer, null);
                        cbxLayerOpt.DisplayMember = "Value";
                        cbxLayerOpt.ValueMember = "Key";

                        nudLayer.Maximum = m_model.KB;
                    }

                    // Cohesive classes, with fast settling ones, come first and non-cohesive ones
                    // follow; IsSedZLJ adds both groups whatever the Enabled flags say, and with
                    // neither flag set an empty list is bound.
                    if (param.Classes > 1 && m_model.SedimentModule != null)
                    {
                        var classList = new List<EVRALIX.Data.InputDataModels.Sediment.SedimentBase>();

                        if (m_model.SedimentModule.IsSedZLJ || m_model.SedimentModule.SedOrg.Cohesives.Enabled)
                            classList.AddRange(m_model.SedimentModule.CohesiveClassesWithFastSettling);

                        if (m_model.SedimentModule.IsSedZLJ || m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
                            classList.AddRange(m_model.SedimentModule.NonCohesiveClasses);

                        cbxClass.DataSource = classList;
                    }

                    break;
                // The layer maximum depends on the class chosen, taken from GetClassIdx; if the
                // parameter isn't an EFDCArrays the maximum is left unchanged.
                case Parameters.EFDCArrays:
                    int classIdx = GetClassIdx();
                    var arrParam = m_model.GetParameter(parId);
                    if (arrParam is EFDCArrays arrays)
                    {
                        nudLayer.Maximum = arrays.VariableLayerCount(classIdx);
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Does nothing when NALGAE is 0 or no Phyto submodule exists; otherwise rebinds
        /// cbxAlgClass and selects the first class listed.
        /// </summary>
        private void Bind_AlgClass(int mobility_flag = -1)
        {
            if (m_model.NALGAE > 0 && m_model.WQModule.SubModules.Phyto != null)
            {
                // Clearing before the rebind makes the combo end up empty, not showing the old
                // list, when the filter leaves no classes.
                cbxAlgClass.DataSource = null;
                Dictionary<int, string> dicPhytoClass = GetPhytoClasses(mobility_flag);
                if (dicPhytoClass != null && dicPhytoClass.Count > 0)
                {
                    // Wrapping the dictionary in a BindingSource lets the combo show class names
                    // while its value is the class index.
                    cbxAlgClass.DataSource = new BindingSource(dicPhytoClass, null);
                    cbxAlgClass.DisplayMember = "Value";
                    cbxAlgClass.ValueMember = "Key";
                    cbxAlgClass.SelectedIndex = 0; 
                }
            }
        }


        /// <summary>
        /// Keys are positions in the full Phyto.Classes list, not in the filtered result; with
        /// flags [1, 0, 0] and a filter of 0 the result is {1, 2}. A flag of -1 keeps all classes
        /// and any other negative value keeps none.
        /// </summary>
        private Dictionary<int, string> GetPhytoClasses(int mobility_flag = -1)
        {
            var dic = new Dictionary<int, string>();
            var iClass = 0;
            foreach (var phytoClass in m_model.WQModule.SubModules.Phyto.Classes)
            {
                if (mobility_flag >= 0 && phytoClass.mobility_flag == mobility_flag) //filter
                {
                    dic.Add(iClass, phytoClass.Name);
                }
                else if (mobility_flag == -1)
                {
                    dic.Add(iClass, phytoClass.Name);
                }
                // Counts every class, kept or not, so the keys stay aligned with Phyto.Classes.
                iClass++;
            }

            return dic;
        }

        /// <summary>
        /// An iOpt of 0 gives two unit options and 1 gives three; BindViewOption passes 1 for
        /// WQ_Bio and 0 for WQ_Bio_Density.
        /// </summary>
        private void BindWQUnitOpt(int iOpt = 0)
        {
            var dic = new Dictionary<WQBioUnitOptions, string>();
            if (iOpt == 0)
            {
                dic.Add(WQBioUnitOptions.Frond_Biomass, Utilities.GetDescription(WQBioUnitOptions.Frond_Biomass));
                dic.Add(WQBioUnitOptions.BenthicPlusFrond,
                    Utilities.GetDescription(WQBioUnitOptions.BenthicPlusFrond));
            }
            else if (iOpt == 1)
            {
                dic.Add(WQBioUnitOptions.Carbon, Utilities.GetDescription(WQBioUnitOptions.Carbon));
                dic.Add(WQBioUnitOptions.Chlorophyll, Utilities.GetDescription(WQBioUnitOptions.Chlorophyll));
                dic.Add(WQBioUnitOptions.Dry_Biomass_mgC_m2, Utilities.GetDescription(WQBioUnitOptions.Dry_Biomass_mgC_m2));
            }

            //unbind
            cbxWQUnitOpt.DataSource = null;
            // The same BindingSource wrapping as the other combos, so the enum description is
            // shown and the WQBioUnitOptions key is the value.
            cbxWQUnitOpt.DataSource = new BindingSource(dic, null);
            cbxWQUnitOpt.DisplayMember = "Value";
            cbxWQUnitOpt.ValueMember = "Key";
            // Selects the first unit in the list, Frond_Biomass for option 0 or Carbon for option
            // 1.
            cbxWQUnitOpt.SelectedIndex = 0;
        }

    }
}
