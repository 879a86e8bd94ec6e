/*
 * Lets the user edit a model's water-quality nutrient kinetic constants, then either commit them
 * or roll them back as one dialog session. The model constructor takes the water-quality module
 * and its phytoplankton and zooplankton submodules from the model. It sets the sorption radio
 * buttons from IWQSRP, then takes a snapshot of the nutrient values through WQData. Each parameter
 * button fills the shared GenOpts Prompt and Def arrays from wq fields, opens frmOptionView, and
 * on OK parses Def back into those same fields, so accepted edits reach the live module at once.
 * OK then writes the radio choice into IWQSRP and resizes module, submodule, boundary and
 * point-source arrays to the current counts, while Cancel restores the snapshot.
 */
using System;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.Common.Graphics;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using EVRALIX.Common.SystemHelpers;


namespace EVRALIX.EE
{
    public partial class frmNutrients : Form
    {
        protected bool isloading;
        /// <summary>
        /// Set by SetControls. It stays null when only the parameterless constructor is used, and
        /// btnOK_Click then skips all of its model work.
        /// </summary>
        protected Model m_model;
        /// <summary>
        /// Same object as m_model.WQModule. Every parameter handler reads and writes its fields
        /// directly, so an accepted sub-dialog changes the model before this dialog's OK is
        /// pressed.
        /// </summary>
        protected WaterQualityModule wq;
        protected PhytoplanktonModule phyto;
        protected ZooplanktonModule zooph;
        /// <summary>
        /// Callback supplied by the caller. It is raised at the end of a completed OK, with the OK
        /// button's sender and null event args.
        /// </summary>
        private EventHandler OnRefreshData;
        /// <summary>
        /// Snapshot holder created only by the model constructor; btnCancel_Click restores from it.
        /// </summary>
        private WQData data;

        /// <summary>
        /// Builds the controls and applies the dialog icon. Used alone, it leaves m_model, wq and
        /// data unset.
        /// </summary>
        public frmNutrients()
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
        }

        /// <summary>
        /// Order matters here. SetControls runs before the backup but only moves radio buttons, so
        /// the snapshot holds the values as they were when the dialog opened.
        /// </summary>
        public frmNutrients(Model model, EventHandler OnRefreshEventHandler) : this()
        {
            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
            data = new WQData(model);
            data.BackupNutrients();
        }

        /// <summary>
        /// A null model is a no-op. Phyto and zooph are read through m_model.WQModule.SubModules,
        /// so WQModule must be non-null here.
        /// </summary>
        public void SetControls(Model model)
        {
            if (model == null)
                return;

            m_model = model;
            wq = m_model.WQModule;
            phyto = m_model.WQModule.SubModules.Phyto;
            zooph = m_model.WQModule.SubModules.Zoop;
            // Checking a radio here raises its CheckedChanged handler, which sets the Modify
            // Parameters button's Enabled state to match the stored option.
            NutrientSetControls();
        }

        /// <summary>
        /// Writes the radio choice into IWQSRP: None gives 0, TAM gives 1 and cohesive gives 2. It
        /// also copies IWQKA, KRO and ReaAdj into the first column of KineticZones rows 0, 1 and 3,
        /// which requires at least four rows.
        /// </summary>
        private void NutrientGetControls()
        {
            if (rdNutrients_None.Checked) wq.IWQSRP = 0;
            if (rdNutrients_Total.Checked) wq.IWQSRP = 1;
            if (rdNutrients_Conhensive.Checked) wq.IWQSRP = 2;
            wq.KineticZones[0, 0] = wq.IWQKA;
            wq.KineticZones[1, 0] = wq.KRO;
            wq.KineticZones[3, 0] = wq.ReaAdj;
            // Recomputed here as well as in the CheckedChanged handlers, so the button ends
            // enabled exactly when a sorption option other than None is chosen.
            btnNutrients_ModifyParameters.Enabled = (!rdNutrients_None.Checked);

        }
        /// <summary>
        /// Values other than 0, 1 and 2 match no branch and leave the designer default, None,
        /// checked. For example, IWQSRP = 5 shows None, and pressing OK then stores 0.
        /// </summary>
        private void NutrientSetControls()
        {
            if (wq.IWQSRP == 0) rdNutrients_None.Checked = true;
            if (wq.IWQSRP == 1) rdNutrients_Total.Checked = true;
            if (wq.IWQSRP == 2) rdNutrients_Conhensive.Checked = true;
 
        }
        /// <summary>
        /// Every parameter handler follows one pattern. It sizes Prompt, Def and DefToolTips to
        /// nOpts, puts a label in Prompt[k] and the current value as text in Def[k], shows
        /// frmOptionView modally, and on OK parses Def[k] back into the same field. Prompt order
        /// and Def order must stay aligned, because the index is the only link between a label, its
        /// value and the field written back.
        /// </summary>
        private void btnNutrients_Carbon_Click(System.Object sender, System.EventArgs e)
        {
            EE_General.GenOpts.Caption = "Carbon Parameters";
            EE_General.GenOpts.nOpts = 7;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            // Offsets from i pair each prompt with its value; i is reset to 0 before the
            // read-back.
            short i = 0;
            EE_General.GenOpts.Prompt[i] = "Minimum Hydrolysis Rate of RPOC (1/day):";
            EE_General.GenOpts.Prompt[i + 1] = "Minimum Hydrolysis Rate of LPOC (1/day):";
            EE_General.GenOpts.Prompt[i + 2] = "Minimum Heterotrophic Mineralization Rate of DOC (1/day):";
            EE_General.GenOpts.Prompt[i + 3] = "Constant relating RPOC Hydrolysis Rate to total Chl-a:";
            EE_General.GenOpts.Prompt[i + 4] = "Constant relating LPOC Hydrolysis Rate to total Chl-a:";
            EE_General.GenOpts.Prompt[i + 5] = "Constant relating  DOC Mineralization Rate to total Chl-a:";
            EE_General.GenOpts.Prompt[i + 6] = "Oxygen Half-Sat Constant for Denitrification" + " (gO\u2082" + ((char)0x82).ToString() + "" + ((char)0x82).ToString() + "/m" + ((char)179).ToString() +"):";

            EE_General.GenOpts.Def[i] = wq.KRC.ToString();
            EE_General.GenOpts.Def[i + 1] = wq.KLC.ToString();
            EE_General.GenOpts.Def[i + 2] = wq.KDC.ToString();
            EE_General.GenOpts.Def[i + 3] = wq.KRCalg.ToString();
            EE_General.GenOpts.Def[i + 4] = wq.KLCalg.ToString();
            EE_General.GenOpts.Def[i + 5] = wq.KDCalg.ToString();
            EE_General.GenOpts.Def[i + 6] = wq.KHORDO.ToString();
            // GenOpts.Def, read after the dialog closes with OK, is the only channel back from it.
            // Closing any other way leaves every field unchanged.
            var genform = new frmOptionView(null, false);

            Common.Utilities.SetControlCenter(this, genform );
            if (genform.ShowDialog(this) == DialogResult.OK)
            {
                i = 0;
                // A value that fails to parse becomes 0 instead of keeping the old value; for
                // example, entering "abc" for the RPOC rate sets KRC to 0. Parsing uses the
                // current culture, as did the ToString that filled Def, so an untouched entry
                // parses back from the same text it was written as.
                this.wq.KRC = float.TryParse(EE_General.GenOpts.Def[i], out float value) ? value : 0.0f;
                this.wq.KLC = float.TryParse(EE_General.GenOpts.Def[i + 1], out value) ? value : 0.0f;
                this.wq.KDC = float.TryParse(EE_General.GenOpts.Def[i + 2], out value) ? value : 0.0f;
                this.wq.KRCalg = float.TryParse(EE_General.GenOpts.Def[i + 3], out value) ? value : 0.0f;
                this.wq.KLCalg = float.TryParse(EE_General.GenOpts.Def[i + 4], out value) ? value : 0.0f;
                this.wq.KDCalg = float.TryParse(EE_General.GenOpts.Def[i + 5], out value) ? value : 0.0f;
                this.wq.KHORDO = float.TryParse(EE_General.GenOpts.Def[i + 6], out value) ? value : 0.0f;
                // The first column of KineticZones row 4 mirrors KDC, so it is refreshed after KDC
                // may have changed. CheckFractions(1, false) then runs on the module.
                wq.KineticZones[4, 0] = wq.KDC;
                wq.CheckFractions(1, false);
            }
        }
        /// <summary>
        /// Fifteen entries, from index 0 for rNitM to index 14 for Knit2, in the same order on the
        /// way in and out. Unlike the carbon and COD handlers, this one copies nothing into
        /// KineticZones.
        /// </summary>
        private void btnNutrients_Nitrogen_Click(System.Object sender, System.EventArgs e)
        {
            EE_General.GenOpts.Caption = "Nitrogen Parameters";
            EE_General.GenOpts.nOpts = 15;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            short i = 0;
            EE_General.GenOpts.Prompt[i] = "Maximum Nitrification Rate (1/day):";
            EE_General.GenOpts.Prompt[i + 1] = "Minimum Hydrolysis Rate of RPON (1/day):";
            EE_General.GenOpts.Prompt[i + 2] = "Minimum Hydrolysis Rate of LPON (1/day):";
            EE_General.GenOpts.Prompt[i + 3] = "Minimum Mineralization Rate of  DON (1/day):";
            EE_General.GenOpts.Prompt[i + 4] = "Constant relating Hydrolysis Rate of RPON to Algae:";
            EE_General.GenOpts.Prompt[i + 5] = "Constant relating Hydrolysis Rate of LPON to Algae:";
            EE_General.GenOpts.Prompt[i + 6] = "Constant relating Mineralization Rate of  DON to Algae:";
            EE_General.GenOpts.Prompt[i + 7] = "Mass NO\u2083" + ((char)0x82).ToString() + "" + ((char)0x83).ToString() + " Reduced per DOC oxidized (gN/gC):";
            EE_General.GenOpts.Prompt[i + 8] = "Oxygen Half-Sat Constant for Nitrification" + " (gO\u2082" + ((char)0x82).ToString() + "" + ((char)0x82).ToString()  + "/m" + ((char)179).ToString()  + "):";
            EE_General.GenOpts.Prompt[i + 9] = "NH\u2084" + ((char)0x84).ToString() + " Half-Sat Constant for Nitrification" + " (gN/m" + ((char)179).ToString() + "):";
            EE_General.GenOpts.Prompt[i + 10] = "NO\u2083" + ((char)0x84).ToString() + " Half-Sat Constant for Denitrification" + " (gN/m" + ((char)179).ToString() + "):";
            EE_General.GenOpts.Prompt[i + 11] = "Ratio of Denitrification Rate to Oxic DOC Respiration Rate:";
            EE_General.GenOpts.Prompt[i + 12] = "Reference temperature for Nitrification (" + ((char)176) + "C):";
            EE_General.GenOpts.Prompt[i + 13] = "Suboptimal Temperature Coefficient for Nitrification:";
            EE_General.GenOpts.Prompt[i + 14] = "Superoptimal Temperature Coefficient for Nitrification:";

            EE_General.GenOpts.Def[i] = wq.rNitM.ToString();
            EE_General.GenOpts.Def[i + 1] = wq.KRN.ToString();
            EE_General.GenOpts.Def[i + 2] = wq.KLN.ToString();
            EE_General.GenOpts.Def[i + 3] = wq.KDN.ToString();
            EE_General.GenOpts.Def[i + 4] = wq.KRNalg.ToString();
            EE_General.GenOpts.Def[i + 5] = wq.KLNalg.ToString();
            EE_General.GenOpts.Def[i + 6] = wq.KDNalg.ToString();
            EE_General.GenOpts.Def[i + 7] = wq.ANDC.ToString();
            EE_General.GenOpts.Def[i + 8] = wq.KHNitDO.ToString();
            EE_General.GenOpts.Def[i + 9] = wq.KHNitN.ToString();
            EE_General.GenOpts.Def[i + 10] = wq.KHDNN.ToString();
            EE_General.GenOpts.Def[i + 11] = wq.AANOX.ToString();
            EE_General.GenOpts.Def[i + 12] = wq.TNit.ToString();
            EE_General.GenOpts.Def[i + 13] = wq.KNit1.ToString();
            EE_General.GenOpts.Def[i + 14] = wq.Knit2.ToString();
            var genform = new frmOptionView(null, false);

            Common.Utilities.SetControlCenter(this, genform);
            if (genform.ShowDialog(this) == DialogResult.OK)
            {
                i = 0;
                this.wq.rNitM = float.TryParse(EE_General.GenOpts.Def[i], out float value) ? value : 0.0f;
                this.wq.KRN = float.TryParse(EE_General.GenOpts.Def[i + 1], out value) ? value : 0.0f;
                this.wq.KLN = float.TryParse(EE_General.GenOpts.Def[i + 2], out value) ? value : 0.0f;
                this.wq.KDN = float.TryParse(EE_General.GenOpts.Def[i + 3], out value) ? value : 0.0f;
                this.wq.KRNalg = float.TryParse(EE_General.GenOpts.Def[i + 4], out value) ? value : 0.0f;
                this.wq.KLNalg = float.TryParse(EE_General.GenOpts.Def[i + 5], out value) ? value : 0.0f;
                this.wq.KDNalg = float.TryParse(EE_General.GenOpts.Def[i + 6], out value) ? value : 0.0f;
                this.wq.ANDC = float.TryParse(EE_General.GenOpts.Def[i + 7], out value) ? value : 0.0f;
                this.wq.KHNitDO = float.TryParse(EE_General.GenOpts.Def[i + 8], out value) ? value : 0.0f;
                this.wq.KHNitN = float.TryParse(EE_General.GenOpts.Def[i + 9], out value) ? value : 0.0f;
                this.wq.KHDNN = float.TryParse(EE_General.GenOpts.Def[i + 10], out value) ? value : 0.0f;
                this.wq.AANOX = float.TryParse(EE_General.GenOpts.Def[i + 11], out value) ? value : 0.0f;
                this.wq.TNit = float.TryParse(EE_General.GenOpts.Def[i + 12], out value) ? value : 0.0f;
                this.wq.KNit1 = float.TryParse(EE_General.GenOpts.Def[i +13], out value) ? value : 0.0f;
                this.wq.Knit2 = float.TryParse(EE_General.GenOpts.Def[i + 14], out value) ? value : 0.0f;

            }
        }
        /// <summary>
        /// Ten entries, ending with KPO4p. The sorption dialog also edits KPO4p, so whichever of
        /// the two is accepted last sets the field.
        /// </summary>
        private void btnNutrients_Phosphorus_Click(System.Object sender, System.EventArgs e)
        {
            EE_General.GenOpts.Caption = "Phosphorus Parameters";
            EE_General.GenOpts.nOpts = 10;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            short i = 0;
            EE_General.GenOpts.Prompt[i] = "Minimum Hydrolysis Rate of RPOP (1/day):";
            EE_General.GenOpts.Prompt[i + 1] = "Minimum Hydrolysis Rate of LPOP (1/day):";
            EE_General.GenOpts.Prompt[i + 2] = "Minimum Mineralization Rate of DOP (1/day):";
            EE_General.GenOpts.Prompt[i + 3] = "Constant relating Hydrolysis Rate of RPOP to Algae:";
            EE_General.GenOpts.Prompt[i + 4] = "Constant relating Hydrolysis Rate of LPOP to Algae:";
            EE_General.GenOpts.Prompt[i + 5] = "Constant relating Mineralization Rate of DOP to Algae:";
            EE_General.GenOpts.Prompt[i + 6] = "Minimum Algae Carbon to Phosphorus Ratio (g C/g P):";
            EE_General.GenOpts.Prompt[i + 7] = "Difference Between Minimum and Maximum Algae C:P Ratio (g C/g P):";
            EE_General.GenOpts.Prompt[i + 8] = "Exponential Constant of PO4 Effect for Algae C:P Ratio (m"+((char)179).ToString()+"/g P):";
            EE_General.GenOpts.Prompt[i + 9] = "Partition Coefficient for Sorbed/Dissolved PO4 (to TSS or TAM):";

            EE_General.GenOpts.Def[i] = wq.KRP.ToString();
            EE_General.GenOpts.Def[i + 1] = wq.KLP.ToString();
            EE_General.GenOpts.Def[i + 2] = wq.KDP.ToString();
            EE_General.GenOpts.Def[i + 3] = wq.KRPalg.ToString();
            EE_General.GenOpts.Def[i + 4] = wq.KLPalg.ToString();
            EE_General.GenOpts.Def[i + 5] = wq.KDPalg.ToString();
            EE_General.GenOpts.Def[i + 6] = wq.CPprm1.ToString();
            EE_General.GenOpts.Def[i + 7] = wq.CPprm2.ToString();
            EE_General.GenOpts.Def[i + 8] = wq.CPprm3.ToString();
            EE_General.GenOpts.Def[i + 9] = wq.KPO4p.ToString();

            var genform = new frmOptionView(null, false);

            Common.Utilities.SetControlCenter(this, genform);
            if (genform.ShowDialog(this) == DialogResult.OK)
            {
                i = 0;
                this.wq.KRP = float.TryParse(EE_General.GenOpts.Def[i], out float value) ? value : 0.0f;
                this.wq.KLP = float.TryParse(EE_General.GenOpts.Def[i + 1], out value) ? value : 0.0f;
                this.wq.KDP = float.TryParse(EE_General.GenOpts.Def[i + 2], out value) ? value : 0.0f;
                this.wq.KRPalg = float.TryParse(EE_General.GenOpts.Def[i + 3], out value) ? value : 0.0f;
                this.wq.KLPalg = float.TryParse(EE_General.GenOpts.Def[i + 4], out value) ? value : 0.0f;
                this.wq.KDPalg = float.TryParse(EE_General.GenOpts.Def[i + 5], out value) ? value : 0.0f;
                this.wq.CPprm1 = float.TryParse(EE_General.GenOpts.Def[i + 6], out value) ? value : 0.0f;
                this.wq.CPprm2 = float.TryParse(EE_General.GenOpts.Def[i + 7], out value) ? value : 0.0f;
                this.wq.CPprm3 = float.TryParse(EE_General.GenOpts.Def[i + 8], out value) ? value : 0.0f;
                this.wq.KPO4p = float.TryParse(EE_General.GenOpts.Def[i + 9], out value) ? value : 0.0f;
            }
        }
        /// <summary>
        /// Uses literal indices 0 to 4 instead of an offset. After the read-back, KTR, KCD and
        /// KHCOD are copied into the first column of KineticZones rows 2, 5 and 6. These writes
        /// have no row-count guard, unlike those in btnSettlingVelocity_Click.
        /// </summary>
        private void btnNutrients_COD_Click(System.Object sender, System.EventArgs e)
        {
            EE_General.GenOpts.Caption = "Constant Parameters for COD & DO";
            EE_General.GenOpts.nOpts = 5;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            EE_General.GenOpts.Prompt[0] = "Temperature Rate constant for Reaeration:";
            EE_General.GenOpts.Prompt[1] = "Oxygen Half-Sat Constant for COD Decay (mg/L O2):";
            EE_General.GenOpts.Prompt[2] = "COD Decay Rate (per day):";
            EE_General.GenOpts.Prompt[3] = "Reference Temperature for COD Decay (\u00b0C):";
            EE_General.GenOpts.Prompt[4] = "Temperature Rate Constant for COD Decay:";


            EE_General.GenOpts.Def[0] = wq.KTR.ToString();
            EE_General.GenOpts.Def[1] = wq.KHCOD.ToString();
            EE_General.GenOpts.Def[2] = wq.KCD.ToString();
            EE_General.GenOpts.Def[3] = wq.TRCOD.ToString();
            EE_General.GenOpts.Def[4] = wq.KTCOD.ToString();
            var genform = new frmOptionView(null, false);
            Common.Utilities.SetControlCenter(this, genform);
            if (genform.ShowDialog(this) == DialogResult.OK)
            {
                this.wq.KTR = float.TryParse(EE_General.GenOpts.Def[0], out float value) ? value : 0.0f;
                this.wq.KHCOD = float.TryParse(EE_General.GenOpts.Def[1], out value) ? value : 0.0f;
                this.wq.KCD = float.TryParse(EE_General.GenOpts.Def[2], out value) ? value : 0.0f;
                this.wq.TRCOD = float.TryParse(EE_General.GenOpts.Def[3], out value) ? value : 0.0f;
                this.wq.KTCOD = float.TryParse(EE_General.GenOpts.Def[4], out value) ? value : 0.0f;
                wq.KineticZones[2, 0] = wq.KTR;
                wq.KineticZones[5, 0] = wq.KCD;
                wq.KineticZones[6, 0] = wq.KHCOD;
            }
        }
        /// <summary>
        /// The entry count depends on the sorption radio: TAM gives 8 prompts and any other choice
        /// gives 2. The None and cohesive branches below share that 2-entry layout.
        /// </summary>
        private void btnNutrients_ModifyParameters_Click(System.Object sender, System.EventArgs e)
        {
            EE_General.GenOpts.Caption = "Nutrient Sorption Parameters";


            if (rdNutrients_Total.Checked)
            {
                EE_General.GenOpts.nOpts = 8;
            }
            else
            {
                EE_General.GenOpts.nOpts = 2;
            }

            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];
            // These branch tests must agree with the nOpts choice above. None or cohesive fill
            // indices 0 and 1, and TAM fills 0 to 7; a mismatch would index past the arrays.
            if (rdNutrients_None.Checked || rdNutrients_Conhensive.Checked)
            {
                EE_General.GenOpts.Prompt[0] = "Partition Coefficient for Sorbed/Dissolved PO4:";
                EE_General.GenOpts.Prompt[1] = "Partition Coefficient for Sorbed/Dissolved Silica:";
                EE_General.GenOpts.Def[0] = wq.KPO4p.ToString();
                EE_General.GenOpts.Def[1] = wq.KSAp.ToString();
            }
            else if (rdNutrients_Total.Checked)
            {
                EE_General.GenOpts.Prompt[0] = "Partition Coefficient for Sorbed/Dissolved PO\u2084" + ((char)0x82).ToString() + ((char)0x84).ToString() + ":";
                EE_General.GenOpts.Prompt[1] = "Partition Coefficient for Sorbed/Dissolved Silica:";
                EE_General.GenOpts.Prompt[2] = "DO Conc. where TAM release is 1/2 the Anoxic Rate (mg/L):";
                EE_General.GenOpts.Prompt[3] = "Anoxic Release Rate of TAM (mol/m" + ((char)178).ToString() + "/day):";
                EE_General.GenOpts.Prompt[4] = "Reference Temperature for TAM release (\u00b0C):";
                EE_General.GenOpts.Prompt[5] = "Temperature Effect Constant for TAM Release:";
                EE_General.GenOpts.Prompt[6] = "TAM Solubility at Anoxic Conditions (mol/m" + ((char)179).ToString() + "):";
                EE_General.GenOpts.Prompt[7] = "Constant Relating TAM Solubility to DO:";



                EE_General.GenOpts.Def[0] = wq.KPO4p.ToString();
                EE_General.GenOpts.Def[1] = wq.KSAp.ToString();
                EE_General.GenOpts.Def[2] = wq.KHbmf.ToString();
                EE_General.GenOpts.Def[3] = wq.BFTAM.ToString();
                EE_General.GenOpts.Def[4] = wq.Ttam.ToString();
                EE_General.GenOpts.Def[5] = wq.Ktam.ToString();
                EE_General.GenOpts.Def[6] = wq.TAMdmx.ToString();
                EE_General.GenOpts.Def[7] = wq.Kdotam.ToString();


            }


            var genform = new frmOptionView(null, false);
            Common.Utilities.SetControlCenter(this, genform);
            if (genform.ShowDialog(this) == DialogResult.OK)
            {

                // The radio state is read again after the dialog closes. The owner form takes no
                // input while frmOptionView is shown modally, so this branch matches the one that
                // filled Def.
                if (rdNutrients_None.Checked || rdNutrients_Conhensive.Checked)
                {
                    wq.KPO4p = float.TryParse(EE_General.GenOpts.Def[0], out float KPO4pValue) ? KPO4pValue : 0.0f;
                    wq.KSAp = float.TryParse(EE_General.GenOpts.Def[1], out float KSApValue) ? KSApValue : 0.0f;
                }
                else if (rdNutrients_Total.Checked)
                {
                    wq.KPO4p = float.TryParse(EE_General.GenOpts.Def[0], out float KPO4pValue) ? KPO4pValue : 0.0f;
                    wq.KSAp = float.TryParse(EE_General.GenOpts.Def[1], out float KSApValue) ? KSApValue : 0.0f;
                    wq.KHbmf = float.TryParse(EE_General.GenOpts.Def[2], out float KHbmfValue) ? KHbmfValue : 0.0f;
                    wq.BFTAM = float.TryParse(EE_General.GenOpts.Def[3], out float BFTAMValue) ? BFTAMValue : 0.0f;
                    wq.Ttam = float.TryParse(EE_General.GenOpts.Def[4], out float TtamValue) ? TtamValue : 0.0f;
                    wq.Ktam = float.TryParse(EE_General.GenOpts.Def[5], out float KtamValue) ? KtamValue : 0.0f;
                    wq.TAMdmx = float.TryParse(EE_General.GenOpts.Def[6], out float TAMdmxValue) ? TAMdmxValue : 0.0f;
                    wq.Kdotam = float.TryParse(EE_General.GenOpts.Def[7], out float KdotamValue) ? KdotamValue : 0.0f;

                }
            }
        }
        /// <summary>
        /// Four entries mapped in order to TRHDR, TRMNL, KTHDR and KTMNL. No KineticZones entry is
        /// touched.
        /// </summary>
        private void btnTemperature_Click(object sender, EventArgs e)
        {
            EE_General.GenOpts.Caption = "Temperature Effects";
            EE_General.GenOpts.nOpts = 4;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            short i = 0;
            EE_General.GenOpts.Prompt[i] = "Reference Temperature for Hydrolysis (\u00b0C):";
            EE_General.GenOpts.Prompt[i + 1] = "Reference Temperature for Mineralization (\u00b0C):";
            EE_General.GenOpts.Prompt[i + 2] = "Temperature Effect Coefficient for Hydrolysis:";
            EE_General.GenOpts.Prompt[i + 3] = "Temperature Effect Coefficient for Mineralization:";

            EE_General.GenOpts.Def[i] = wq.TRHDR.ToString();
            EE_General.GenOpts.Def[i + 1] = wq.TRMNL.ToString();
            EE_General.GenOpts.Def[i + 2] = wq.KTHDR.ToString();
            EE_General.GenOpts.Def[i + 3] = wq.KTMNL.ToString();
            var genform = new EVRALIX.frmOptionView(null, false);
            Common.Utilities.SetControlCenter(this, genform);
            if (genform.ShowDialog(this) == DialogResult.OK)
            {
                i = 0;
                this.wq.TRHDR = float.TryParse(EE_General.GenOpts.Def[i], out float value) ? value : 0.0f;
                this.wq.TRMNL = float.TryParse(EE_General.GenOpts.Def[i + 1], out value) ? value : 0.0f;
                this.wq.KTHDR = float.TryParse(EE_General.GenOpts.Def[i + 2], out value) ? value : 0.0f;
                this.wq.KTMNL = float.TryParse(EE_General.GenOpts.Def[i + 3], out value) ? value : 0.0f;
            }
        }

        /// <summary>
        /// The three radio handlers only toggle the Modify Parameters button. The chosen option
        /// reaches IWQSRP only through NutrientGetControls when OK is pressed.
        /// </summary>
        private void rdNutrients_None_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = false;
        }

        private void rdNutrients_Total_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = true;
        }

        private void rdNutrients_Conhensive_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The body runs however OK is pressed (click, mnemonic). The designer also gives this
            // button DialogResult.OK, so the dialog closes with OK.
            if (m_model != null)
            {
                if (m_model != null)
                {
                    // This is the only place IWQSRP and the KineticZones rows 0, 1 and 3 are
                    // written from this form, and it happens before any resizing.
                    NutrientGetControls();
                }

                // Only resize the phyto and zoop arrays AFTER the user clicks OK. If Cancel if pressed the data must be returned to its original dimensions.
                if (phyto != null && phyto.Classes != null)
                {
                    phyto.ResizeIcArrays();

                    // IWQSI is rebuilt only when phyto and its Classes exist and entry 13 of
                    // wq.Classes is active. It becomes 1 if any phytoplankton class has
                    // silica_active_flag equal to 1, and 0 otherwise. For example, flags 0, 1, 0
                    // give 1, and all zeros give 0. In every other case IWQSI keeps its previous
                    // value.
                    if (wq.Classes[13].IsActive)
                    {
                        m_model.WQModule.IWQSI = 0;
                        foreach (PhytoplanktonClass tphyto in phyto.Classes)
                        {
                            if (tphyto.silica_active_flag == 1)
                            {
                                m_model.WQModule.IWQSI = 1;
                            }
                        }
                    }
                }

                if (zooph != null && zooph.Classes != null)
                {
                    zooph.ResizeIcArrays();
                }

                m_model.WQModule.SubModules.Phyto = phyto;
                m_model.WQModule.SubModules.Zoop = zooph;

                //Re size arrays
                wq.Resize(EVRALIX.Common.Enums.ResizeKind.WqNutirentModule, new int[] { wq.NWQV, wq.NSMZ, wq.NWQZ });

                // Get Data
                m_model.WQModule.GetDataFrom(wq);
                // Keeps NumberOfTimeSeries equal to the CWQSR count after the module data is
                // taken, so three series give 3.
                m_model.WQModule.ControlData.NumberOfTimeSeries = m_model.WQModule.CWQSR.Count;

                // Boundary arrays are resized with the tracer and chemical-fate class counts,
                // NSED, NSND and NWQV, so they match the variable count left by the module resize
                // above.
                m_model.BoundaryConditionRepository.ResizeBoundaryArrays(m_model.TracerModule.ClassCount, m_model.NSED, m_model.NSND, m_model.ChemFate.ClassCount, m_model.WQModule.NWQV);
                // Adds a WQ_PointSource for each point-source cell location not yet in wq.psCells,
                // matching the cell column to IPS and the cell row to JPS. Existing entries are
                // left alone. A location shared by two cells gets one entry, because the first one
                // added makes Exists true for the second; for example, two cells at column 5, row
                // 7 yield a single entry.
                foreach (PointSourceBcGroup bcPointSourceGroup in m_model.BoundaryConditionRepository.BcGroupPointSource)
                {
                    foreach (BcPtSrcCell cell in bcPointSourceGroup.Cells)
                    {
                        if (wq.psCells.Exists(p => p.IPS == cell.Options.column_idx && p.JPS == cell.Options.row_idx)) continue;
                        WQ_PointSource psi = new WQ_PointSource();
                        psi.IPS = cell.Options.column_idx;
                        psi.JPS = cell.Options.row_idx;
                        // The series index comes from the cell's group under the Eutrophication
                        // key, so every new point source in one group gets the same ICSER8.
                        psi.ICSER8 = cell.Group.Options.SeriesIndices[EVRALIX.Common.Enums.SeriesKey.Eutrophication];

                        // ConWQ gets one slot per water-quality variable, NWQV, matching the
                        // boundary arrays resized above.
                        int length_0 = wq.NWQV;
                        ArrayResize.Resize1D(ref psi.ConWQ, length_0);

                        wq.psCells.Add(psi);
                    }
                }
      

                // The refresh callback runs only after all resizing and point-source updates, so
                // whatever it refreshes sees the final arrays. Setting DialogResult then closes
                // the form.
                if (OnRefreshData != null) OnRefreshData(sender, null);
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Restores the nutrient snapshot taken through WQData in the constructor, undoing
        /// parameter dialogs accepted earlier in this session. The button's DialogResult.Cancel
        /// closes the form. No array needs restoring, because resizing happens only in btnOK_Click.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            data.RestoreNutrients();
        }

        /// <summary>
        /// Three entries mapped in order to WSrp, WSlp and WSs.
        /// </summary>
        private void btnSettlingVelocity_Click(System.Object sender, EventArgs e)
        {
            EE_General.GenOpts.Caption = "Settling Velocity OM";
            EE_General.GenOpts.nOpts = 3;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            short i = 0;
            EE_General.GenOpts.Prompt[i] = "Settling Velocity RPOM (m/day):";
            EE_General.GenOpts.Prompt[i + 1] = "Settling Velocity LPOM (m/day):";
            EE_General.GenOpts.Prompt[i + 2] = "Settling Velocity TAM (m/day):";

            EE_General.GenOpts.Def[i] = wq.WSrp.ToString();
            EE_General.GenOpts.Def[i + 1] = wq.WSlp.ToString();
            EE_General.GenOpts.Def[i + 2] = wq.WSs.ToString();

            var genform = new frmOptionView(null, false);

            Common.Utilities.SetControlCenter(this, genform);
            if (genform.ShowDialog(this) == DialogResult.OK)
            {

                i = 0;
                this.wq.WSrp = float.TryParse(EE_General.GenOpts.Def[i], out float value) ? value : 0.0f;
                this.wq.WSlp = float.TryParse(EE_General.GenOpts.Def[i + 1], out value) ? value : 0.0f;
                this.wq.WSs = float.TryParse(EE_General.GenOpts.Def[i + 2], out value) ? value : 0.0f;

                // Each KineticZones write checks the row count first, so a shorter table is left
                // unchanged. For example, with 10 rows, rows 8 and 9 take WSrp and WSlp while WSs
                // is not copied.
                if (wq.KineticZones.GetLength(0) > 8)
                { wq.KineticZones[8, 0] = wq.WSrp; }
                if (wq.KineticZones.GetLength(0) > 9)
                { wq.KineticZones[9, 0] = wq.WSlp; }
                if (wq.KineticZones.GetLength(0) > 10)
                { wq.KineticZones[10, 0] = wq.WSs; }

            }
        }



       
    }
}
