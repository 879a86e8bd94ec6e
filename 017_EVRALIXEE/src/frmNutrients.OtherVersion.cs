/*
 * Edits the water-quality nutrient settings held on the model's WQ module. There is a sorption
 * mode chosen with three radio buttons, plus several groups of rate constants. Each group button
 * fills the shared GenOpts prompt and default arrays with labels and current values and shows
 * frmOptionView modally. On OK it parses the strings straight back into wq fields, copying some of
 * them into column 0 of wq.KineticZones. The model constructor takes a WQData backup before any of
 * these in-place edits, which is what Cancel restores from. The form's OK step writes the sorption
 * choice, resizes the phytoplankton, zooplankton and WQ arrays, adds WQ point sources for flow
 * boundary cells and raises the refresh callback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EE_General;

namespace EVRALIX.EE
{
    public partial class frmNutrients : Form
    {
        #region CLASS MEMBERS
        protected bool isloading;
        /// <summary>
        /// The three module fields below are filled by SetControls. The handlers change wq in place
        /// rather than working on a copy.
        /// </summary>
        protected Model m_model;    //References to the Model
        protected WaterQualityModule wq;     //Water quality module
        protected PhytoplanktonModule phyto;
        protected ZooplanktonModule zooph;

        /// <summary>
        /// Raised once at the end of a successful OK step; it may be null, in which case nothing is
        /// called.
        /// </summary>
        EventHandler OnRefreshData; //Event delegate to handle refreshing the tree

        /// <summary>
        /// Holds the nutrient backup that Cancel restores; only the model constructor assigns it.
        /// </summary>
        WQData data;

        #endregion

        #region CLASS CONSTRUCTORS

        /// <summary>
        /// Builds the controls and the window icon but binds no model, so SetControls must run
        /// before any handler that reads wq.
        /// </summary>
        public frmNutrients()   //Default
        {
            InitializeComponent();

            Icon = Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
        }
        /// <summary>
        /// The order matters here: this() creates the controls, SetControls then checks the radio
        /// button that matches IWQSRP, and only after that is the backup taken.
        /// </summary>
        public frmNutrients(Model model, EventHandler OnRefreshEventHandler)
            : this()
        {
            // A null model returns early from SetControls, leaving wq, phyto and zooph null.
            SetControls(model);

            OnRefreshData = OnRefreshEventHandler;
            data = new WQData(model);
            // Taken before any sub-dialog can write into wq, so a later RestoreNutrients brings
            // back the values as they were when the form opened.
            data.BackupNutrients();
        }
        #endregion    //CLASS CONSTRUCTORS

        #region NUTRIENT FORMS

        #region METHODS  
        /// <summary>
        /// Caches the model's WQ, phytoplankton and zooplankton modules and shows the current
        /// sorption mode; a null model changes nothing.
        /// </summary>
        public void SetControls(Model model)
        {
            if (model == null)
            {
                return;
            }

            m_model = model;
            wq = m_model.WQModule;
            phyto = m_model.PhytoModule;
            zooph = m_model.ZoopModule;

            // Checking a radio button here raises its CheckedChanged handler, which sets whether
            // Modify Parameters is enabled.
            NutrientSetControls();
        }
        /// <summary>
        /// Maps the checked radio button to IWQSRP: None gives 0, Total gives 1, Cohesive gives 2.
        /// Only the OK step calls it.
        /// </summary>
        private void NutrientGetControls()
        {
            if (rdNutrients_None.Checked)
            {
                wq.IWQSRP = 0;
            }
            if (rdNutrients_Total.Checked)
            {
                wq.IWQSRP = 1;
            }
            if (rdNutrients_Conhensive.Checked)
            {
                wq.IWQSRP = 2;
            }

            // Rows 0, 1 and 3 of zone column 0 are overwritten with the current scalar values,
            // even though this form does not edit IWQKA, KRO or ReaAdj.
            wq.KineticZones[0, 0] = wq.IWQKA;
            wq.KineticZones[1, 0] = wq.KRO;
            wq.KineticZones[3, 0] = wq.ReaAdj;

            // Same rule the CheckedChanged handlers apply: the button is enabled for any mode
            // except None.
            btnNutrients_ModifyParameters.Enabled = (rdNutrients_None.Checked == false);
        }
        /// <summary>
        /// An IWQSRP outside 0 to 2 matches no branch, so the designer default (None checked)
        /// stays. For example, IWQSRP = 5 shows None, and pressing OK would then store 0.
        /// </summary>
        private void NutrientSetControls()
        {
            if (wq.IWQSRP == 0)
            {
                rdNutrients_None.Checked = true;
            }
            if (wq.IWQSRP == 1)
            {
                rdNutrients_Total.Checked = true;
            }
            if (wq.IWQSRP == 2)
            {
                rdNutrients_Conhensive.Checked = true;
            }
        }
        #endregion METHODS
        #endregion NUTRIENT FORMS

        #region NUTRIENT EVENT HANDLERS    
        /// <summary>
        /// Edits seven carbon constants. The index used to fill Def must match the index parsed
        /// back; for example, index 6 is KHORDO in both places.
        /// </summary>
        private void btnNutrients_Carbon_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Carbon Parameters";
            GenOpts.nOpts = 7;
            // GenOpts is shared by every handler here. Each one resets the caption, the count and
            // all three arrays so that no entries from a previous group are left behind.
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;
            GenOpts.Prompt[i] = "Minimum Hydrolysis Rate of RPOC (1/day):";
            GenOpts.Prompt[i + 1] = "Minimum Hydrolysis Rate of LPOC (1/day):";
            GenOpts.Prompt[i + 2] = "Minimum Heterotrophic Mineralization Rate of DOC (1/day):";
            GenOpts.Prompt[i + 3] = "Constant relating RPOC Hydrolysis Rate to total Chl-a:";
            GenOpts.Prompt[i + 4] = "Constant relating LPOC Hydrolysis Rate to total Chl-a:";
            GenOpts.Prompt[i + 5] = "Constant relating  DOC Mineralization Rate to total Chl-a:";
            GenOpts.Prompt[i + 6] = "Oxygen Half-Sat Constant for Denitrification (gO₂\u0082\u0082/m³):";
            
            // Values are formatted with ToString and later read back with float.TryParse; both use
            // the current culture, so an unedited value reads back the same way it was written.
            GenOpts.Def[i] = wq.KRC.ToString();
            GenOpts.Def[i + 1] = wq.KLC.ToString();
            GenOpts.Def[i + 2] = wq.KDC.ToString();
            GenOpts.Def[i + 3] = wq.KRCalg.ToString();
            GenOpts.Def[i + 4] = wq.KLCalg.ToString();
            GenOpts.Def[i + 5] = wq.KDCalg.ToString();
            GenOpts.Def[i + 6] = wq.KHORDO.ToString();

            // Shown modally with this form as owner and centered over it. The edited strings are
            // read back from GenOpts.Def after it closes.
            frmOptionView fOpts = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, fOpts);
            DialogResult DR = fOpts.ShowDialog(this);
            // Any result other than OK leaves every wq field unchanged.
            if (DR == DialogResult.OK)
            {
                i = 0;
                // A blank or non-numeric entry stores 0 in the field, because float.TryParse sets
                // its out argument to 0 when it fails.
                float.TryParse(GenOpts.Def[i], out wq.KRC);
                float.TryParse(GenOpts.Def[i + 1], out wq.KLC);
                float.TryParse(GenOpts.Def[i + 2], out wq.KDC);

                float.TryParse(GenOpts.Def[i + 3], out wq.KRCalg);
                float.TryParse(GenOpts.Def[i + 4], out wq.KLCalg);
                float.TryParse(GenOpts.Def[i + 5], out wq.KDCalg);

                float.TryParse(GenOpts.Def[i + 6], out wq.KHORDO);
                
                // Of the carbon values, only KDC is copied into the zone table, into row 4 of
                // column 0.
                wq.KineticZones[4, 0] = wq.KDC;

                // Runs only after all seven new carbon values are stored, so the check sees the
                // edited state.
                int result = wq.CheckFractions(1, false);
            }
        }
        /// <summary>
        /// Edits fifteen nitrogen constants in the same prompt, show and parse pattern. None of
        /// them is copied into KineticZones.
        /// </summary>
        private void btnNutrients_Nitrogen_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Nitrogen Parameters";
            GenOpts.nOpts = 15;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;
            GenOpts.Prompt[i] = "Maximum Nitrification Rate (1/day):";                      
            GenOpts.Prompt[i + 1] = "Minimum Hydrolysis Rate of RPON (1/day):";               
            GenOpts.Prompt[i + 2] = "Minimum Hydrolysis Rate of LPON (1/day):";              
            GenOpts.Prompt[i + 3] = "Minimum Mineralization Rate of  DON (1/day):";               
            GenOpts.Prompt[i + 4] = "Constant relating Hydrolysis Rate of RPON to Algae:";       
            GenOpts.Prompt[i + 5] = "Constant relating Hydrolysis Rate of LPON to Algae:";       
            GenOpts.Prompt[i + 6] = "Constant relating Mineralization Rate of  DON to Algae:";  
            GenOpts.Prompt[i + 7] = "Mass NO₃\u0082\u0083 Reduced per DOC oxidized (gN/gC):";
            GenOpts.Prompt[i + 8] = "Oxygen Half-Sat Constant for Nitrification (gO₂\u0082\u0082/m³):";   
            GenOpts.Prompt[i + 9] = "NH₄\u0084 Half-Sat Constant for Nitrification (gN/m³):";   
            GenOpts.Prompt[i + 10] = "NO₃\u0084 Half-Sat Constant for Denitrification (gN/m³):";       
            GenOpts.Prompt[i + 11] = "Ratio of Denitrification Rate to Oxic DOC Respiration Rate:";        
            GenOpts.Prompt[i + 12] = "Reference temperature for Nitrification (°C):";        
            GenOpts.Prompt[i + 13] = "Suboptimal Temperature Coefficient for Nitrification:";       
            GenOpts.Prompt[i + 14] = "Superoptimal Temperature Coefficient for Nitrification:";     

            // Def order follows Prompt order; for example, index 7 holds ANDC and index 14 holds
            // Knit2.
            GenOpts.Def[i] = wq.rNitM.ToString();
            GenOpts.Def[i + 1] = wq.KRN.ToString();
            GenOpts.Def[i + 2] = wq.KLN.ToString();
            GenOpts.Def[i + 3] = wq.KDN.ToString();
            GenOpts.Def[i + 4] = wq.KRNalg.ToString();
            GenOpts.Def[i + 5] = wq.KLNalg.ToString();
            GenOpts.Def[i + 6] = wq.KDNalg.ToString();
            GenOpts.Def[i + 7] = wq.ANDC.ToString();
            GenOpts.Def[i + 8] = wq.KHNitDO.ToString();
            GenOpts.Def[i + 9] = wq.KHNitN.ToString();
            GenOpts.Def[i + 10] = wq.KHDNN.ToString();
            GenOpts.Def[i + 11] = wq.AANOX.ToString();
            GenOpts.Def[i + 12] = wq.TNit.ToString();
            GenOpts.Def[i + 13] = wq.KNit1.ToString();
            GenOpts.Def[i + 14] = wq.Knit2.ToString();
            frmOptionView fOpts = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, fOpts);
            DialogResult DR = fOpts.ShowDialog(this);
            if (DR == DialogResult.OK)
            {
                i = 0;
                float.TryParse(GenOpts.Def[i], out wq.rNitM);
                float.TryParse(GenOpts.Def[i + 1], out wq.KRN);
                float.TryParse(GenOpts.Def[i + 2], out wq.KLN);
                float.TryParse(GenOpts.Def[i + 3], out wq.KDN);
                float.TryParse(GenOpts.Def[i + 4], out wq.KRNalg);
                float.TryParse(GenOpts.Def[i + 5], out wq.KLNalg);
                float.TryParse(GenOpts.Def[i + 6], out wq.KDNalg);
                float.TryParse(GenOpts.Def[i + 7], out wq.ANDC);
                float.TryParse(GenOpts.Def[i + 8], out wq.KHNitDO);
                float.TryParse(GenOpts.Def[i + 9], out wq.KHNitN);
                float.TryParse(GenOpts.Def[i + 10], out wq.KHDNN);
                float.TryParse(GenOpts.Def[i + 11], out wq.AANOX);
                float.TryParse(GenOpts.Def[i + 12], out wq.TNit);
                float.TryParse(GenOpts.Def[i + 13], out wq.KNit1);
                float.TryParse(GenOpts.Def[i + 14], out wq.Knit2);
            }
        }
        /// <summary>
        /// Edits ten phosphorus constants. Index 9 is KPO4p, the same field the sorption dialog
        /// edits, so whichever dialog is confirmed last sets it.
        /// </summary>
        private void btnNutrients_Phosphorus_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Phosphorus Parameters";
            GenOpts.nOpts = 10;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;
            GenOpts.Prompt[i] = "Minimum Hydrolysis Rate of RPOP (1/day):";                       
            GenOpts.Prompt[i + 1] = "Minimum Hydrolysis Rate of LPOP (1/day):";                       
            GenOpts.Prompt[i + 2] = "Minimum Mineralization Rate of DOP (1/day):";                        
            GenOpts.Prompt[i + 3] = "Constant relating Hydrolysis Rate of RPOP to Algae:";                
            GenOpts.Prompt[i + 4] = "Constant relating Hydrolysis Rate of LPOP to Algae:";                
            GenOpts.Prompt[i + 5] = "Constant relating Mineralization Rate of DOP to Algae:";             
            GenOpts.Prompt[i + 6] = "Minimum Algae Carbon to Phosphorus Ratio (g C/g P):";                
            GenOpts.Prompt[i + 7] = "Difference Between Minimum and Maximum Algae C:P Ratio (g C/g P):";  
            GenOpts.Prompt[i + 8] = "Exponential Constant of PO4 Effect for Algae C:P Ratio (m³/g P):"; 
            GenOpts.Prompt[i + 9] = "Partition Coefficient for Sorbed/Dissolved PO4 (to TSS or TAM):";

            GenOpts.Def[i] = wq.KRP.ToString();
            GenOpts.Def[i + 1] = wq.KLP.ToString();
            GenOpts.Def[i + 2] = wq.KDP.ToString();
            GenOpts.Def[i + 3] = wq.KRPalg.ToString();
            GenOpts.Def[i + 4] = wq.KLPalg.ToString();
            GenOpts.Def[i + 5] = wq.KDPalg.ToString();
            GenOpts.Def[i + 6] = wq.CPprm1.ToString();
            GenOpts.Def[i + 7] = wq.CPprm2.ToString();
            GenOpts.Def[i + 8] = wq.CPprm3.ToString();
            GenOpts.Def[i + 9] = wq.KPO4p.ToString();

            frmOptionView fOpts = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, fOpts);
            DialogResult DR = fOpts.ShowDialog(this);
            if (DR == DialogResult.OK)
            {
                i = 0;
                float.TryParse(GenOpts.Def[i], out wq.KRP);
                float.TryParse(GenOpts.Def[i + 1], out wq.KLP);
                float.TryParse(GenOpts.Def[i + 2], out wq.KDP);
                float.TryParse(GenOpts.Def[i + 3], out wq.KRPalg);
                float.TryParse(GenOpts.Def[i + 4], out wq.KLPalg);
                float.TryParse(GenOpts.Def[i + 5], out wq.KDPalg);
                float.TryParse(GenOpts.Def[i + 6], out wq.CPprm1);
                float.TryParse(GenOpts.Def[i + 7], out wq.CPprm2);
                float.TryParse(GenOpts.Def[i + 8], out wq.CPprm3);
                float.TryParse(GenOpts.Def[i + 9], out wq.KPO4p);
            }
        }
        /// <summary>
        /// Edits five COD and DO constants using literal indices 0 to 4 instead of the i offset.
        /// </summary>
        private void btnNutrients_COD_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Constant Parameters for COD & DO";
            GenOpts.nOpts = 5;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Temperature Rate constant for Reaeration:";    
            GenOpts.Prompt[1] = "Oxygen Half-Sat Constant for COD Decay (mg/L O2):";       
            GenOpts.Prompt[2] = "COD Decay Rate (per day):";                           
            GenOpts.Prompt[3] = "Reference Temperature for COD Decay (°C):";                        
            GenOpts.Prompt[4] = "Temperature Rate Constant for COD Decay:";                               

            GenOpts.Def[0] = wq.KTR.ToString();
            GenOpts.Def[1] = wq.KHCOD.ToString();
            GenOpts.Def[2] = wq.KCD.ToString();
            GenOpts.Def[3] = wq.TRCOD.ToString();
            GenOpts.Def[4] = wq.KTCOD.ToString();

            frmOptionView fOpts = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, fOpts);
            DialogResult DR = fOpts.ShowDialog(this);
            if (DR == DialogResult.OK)
            {
                float.TryParse(GenOpts.Def[0], out wq.KTR);
                float.TryParse(GenOpts.Def[1], out wq.KHCOD);
                float.TryParse(GenOpts.Def[2], out wq.KCD);
                float.TryParse(GenOpts.Def[3], out wq.TRCOD);
                float.TryParse(GenOpts.Def[4], out wq.KTCOD);

                // KTR, KCD and KHCOD are copied into rows 2, 5 and 6 of zone column 0 so that the
                // zone table matches the scalars.
                wq.KineticZones[2, 0] = wq.KTR;
                wq.KineticZones[5, 0] = wq.KCD;
                wq.KineticZones[6, 0] = wq.KHCOD;
            }
        }
        /// <summary>
        /// Shows eight sorption fields when Total is checked and two otherwise. The radio state
        /// chooses both the count and which fields are shown.
        /// </summary>
        private void btnNutrients_ModifyParameters_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Nutrient Sorption Parameters";
            if (rdNutrients_Total.Checked)
            {
                GenOpts.nOpts = 8;
            }
            else
            {
                GenOpts.nOpts = 2;
            }

            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            // Exactly one radio button in the group is checked, so one branch fills every slot.
            // For example, Cohesive gives nOpts 2, with KPO4p at index 0 and KSAp at index 1.
            if (rdNutrients_None.Checked || rdNutrients_Conhensive.Checked)
            {
                GenOpts.Prompt[0] = "Partition Coefficient for Sorbed/Dissolved PO4:";
                GenOpts.Prompt[1] = "Partition Coefficient for Sorbed/Dissolved Silica:";

                GenOpts.Def[0] = wq.KPO4p.ToString();
                GenOpts.Def[1] = wq.KSAp.ToString();
            }
            else if (rdNutrients_Total.Checked)
            {
                GenOpts.Prompt[0] = "Partition Coefficient for Sorbed/Dissolved PO₄\u0082\u0084:";
                GenOpts.Prompt[1] = "Partition Coefficient for Sorbed/Dissolved Silica:";
                // Indices 2 to 7 exist only in the Total branch, where nOpts is 8.
                GenOpts.Prompt[2] = "DO Conc. where TAM release is 1/2 the Anoxic Rate (mg/L):";        
                GenOpts.Prompt[3] = "Anoxic Release Rate of TAM (mol/m²/day):";                                
                GenOpts.Prompt[4] = "Reference Temperature for TAM release (°C):";             
                GenOpts.Prompt[5] = "Temperature Effect Constant for TAM Release:";                           
                GenOpts.Prompt[6] = "TAM Solubility at Anoxic Conditions (mol/m³):";                
                GenOpts.Prompt[7] = "Constant Relating TAM Solubility to DO:";                              

                
                GenOpts.Def[0] = wq.KPO4p.ToString();
                GenOpts.Def[1] = wq.KSAp.ToString();
                GenOpts.Def[2] = wq.KHbmf.ToString();
                GenOpts.Def[3] = wq.BFTAM.ToString();
                GenOpts.Def[4] = wq.Ttam.ToString();
                GenOpts.Def[5] = wq.Ktam.ToString();
                GenOpts.Def[6] = wq.TAMdmx.ToString();
                GenOpts.Def[7] = wq.Kdotam.ToString();
            }
            frmOptionView fOpts = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, fOpts);
            DialogResult DR = fOpts.ShowDialog(this);
            if (DR == DialogResult.OK)
            {
                // The radio state cannot change while the modal dialog is open, so this branch
                // matches the one that filled Def.
                if (rdNutrients_None.Checked || rdNutrients_Conhensive.Checked)
                {
                    float.TryParse(GenOpts.Def[0], out wq.KPO4p);
                    float.TryParse(GenOpts.Def[1], out wq.KSAp);
                }
                else if (rdNutrients_Total.Checked)
                {
                    float.TryParse(GenOpts.Def[0], out wq.KPO4p);
                    float.TryParse(GenOpts.Def[1], out wq.KSAp);
                    float.TryParse(GenOpts.Def[2], out wq.KHbmf);
                    float.TryParse(GenOpts.Def[3], out wq.BFTAM);
                    float.TryParse(GenOpts.Def[4], out wq.Ttam);
                    float.TryParse(GenOpts.Def[5], out wq.Ktam);
                    float.TryParse(GenOpts.Def[6], out wq.TAMdmx);
                    float.TryParse(GenOpts.Def[7], out wq.Kdotam);
                }
            }
        }
        /// <summary>
        /// Edits four hydrolysis and mineralization temperature constants. None of them is copied
        /// into KineticZones.
        /// </summary>
        private void btnTemperature_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Temperature Effects";
            GenOpts.nOpts = 4;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;
            GenOpts.Prompt[i] = "Reference Temperature for Hydrolysis (°C):";                      
            GenOpts.Prompt[i + 1] = "Reference Temperature for Mineralization (°C):";               
            GenOpts.Prompt[i + 2] = "Temperature Effect Coefficient for Hydrolysis:";             
            GenOpts.Prompt[i + 3] = "Temperature Effect Coefficient for Mineralization:";          

            GenOpts.Def[i] = wq.TRHDR.ToString();
            GenOpts.Def[i + 1] = wq.TRMNL.ToString();
            GenOpts.Def[i + 2] = wq.KTHDR.ToString();
            GenOpts.Def[i + 3] = wq.KTMNL.ToString();
            frmOptionView fOpts = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, fOpts);
            DialogResult DR = fOpts.ShowDialog(this);
            if (DR == DialogResult.OK)
            {
                i = 0;
                float.TryParse(GenOpts.Def[i], out wq.TRHDR);
                float.TryParse(GenOpts.Def[i + 1], out wq.TRMNL);
                float.TryParse(GenOpts.Def[i + 2], out wq.KTHDR);
                float.TryParse(GenOpts.Def[i + 3], out wq.KTMNL);
            }
        }
        /// <summary>
        /// Disables Modify Parameters for the None mode, the same rule NutrientGetControls applies
        /// on OK.
        /// </summary>
        private void rdNutrients_None_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = false;
        }
        /// <summary>
        /// Enables Modify Parameters; in this mode the sorption dialog shows eight fields.
        /// </summary>
        private void rdNutrients_Total_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = true;
        }
        /// <summary>
        /// Enables Modify Parameters; in this mode the sorption dialog shows two fields.
        /// </summary>
        private void rdNutrients_Conhensive_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = true;
        }
        #endregion NUTRIENT EVENT HANDLERS

        /// <summary>
        /// Runs the apply step however OK is pressed (click, mnemonic). The designer also sets
        /// btnOK.DialogResult to OK, so the dialog closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Without a model nothing is applied, although btnOK's DialogResult still closes the
            // form with OK.
            if (m_model != null)
            {
                #region WQ Controls, Phyto, & ZOOP 
                if (m_model != null)
                {
                    NutrientGetControls();
                }

                if (phyto != null && phyto.Classes != null)
                {
                    // The algae count is taken from the number of phytoplankton classes, and the
                    // arrays are resized to match before the count is copied to the model.
                    phyto.NALGAE = phyto.Classes.Count;
                    phyto.ResizeArrays();
                    if (phyto != null)
                    {
                        m_model.NALGAE = phyto.NALGAE;
                    }

                    // When the WQ class at index 13 is active, IWQSI becomes 1 if any
                    // phytoplankton class has silica_active_flag 1, and 0 otherwise. For example,
                    // flags 0, 1, 0 give 1. When that class is inactive, IWQSI is left unchanged.
                    if (wq.Classes[13].IsActive)
                    {
                        m_model.WQModule.IWQSI = 0;
                        foreach (PhytoplanktonClass tmp in phyto.Classes)
                        {
                            if (tmp.silica_active_flag == 1) m_model.WQModule.IWQSI = 1;
                        }
                    }
                }

                if (zooph != null && zooph.Classes != null)
                {
                    // The zooplankton count follows the class list, and the arrays are resized to
                    // that count.
                    zooph.NZOOP = zooph.Classes.Count;

                    zooph.ResizeArrays();
                }
                #endregion

                #region CELL FLUXES!!

                // The module references are written back to the model, and NZOOP is copied only
                // when a zooplankton module exists.
                m_model.PhytoModule = phyto;
                m_model.ZoopModule = zooph;
                if (zooph != null) m_model.NZOOP = zooph.NZOOP;

                // The WQ arrays are resized to the current variable and zone counts before the
                // model's module copies its data from wq.
                wq.ResizeWQArrays(wq.NWQV, wq.NSMZ, wq.NWQZ);
                m_model.WQModule.GetDataFrom(wq);

                // Series slot 8 is set to the number of CWQSR entries before the boundary arrays
                // are resized.
                m_model.NCSER[8] = m_model.WQModule.CWQSR.Count;
                m_model.ResizeBoundaryArrays(m_model.NDYE, m_model.NSED, m_model.NSND, m_model.NTOX);
                // Adds one WQ point source per flow cell at each new I,J pair, so pressing OK
                // again adds no duplicates. For example, two cells at (5,7) produce a single
                // source.
                foreach (EVRALIX.EFDC.BoundaryConditions.BoundaryGroup g in m_model.BcGroupFlow)
                {
                    foreach (EVRALIX.EFDC.BoundaryConditions.BcFlowCell c in g.Cells)
                    {
                        #region WQ_PointSource
                        if (wq.psCells.Exists(p => p.I == c.IPS && p.J == c.JPS)) continue;
                        WQ_PointSource pSrc = new WQ_PointSource();

                        pSrc.I = c.IPS;
                        pSrc.J = c.JPS;
                        // The new source takes the cell's series index from slot 8, and its XPSL
                        // array gets one entry per WQ variable.
                        pSrc.N = c.ICSER[8];

                        int nWQV = wq.NWQV;
                        ArrayResize.Resize1D(ref pSrc.XPSL, nWQV);

                        wq.psCells.Add(pSrc);
                        #endregion WQ_PointSource (pSrc)
                    }
                }
                #endregion CELL FLUXES!!


                if (OnRefreshData != null)
                {
                    // Passes the OK button as sender and null event arguments.
                    OnRefreshData(sender, null);
                }

                this.DialogResult = DialogResult.OK;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Undoes edits that the sub-dialogs wrote directly into wq. btnCancel's DialogResult
            // then closes the form.
            data.RestoreNutrients();
        }

        /// <summary>
        /// Edits three settling velocities.
        /// </summary>
        private void btnSettlingVelocity_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Settling Velocity OM";
            GenOpts.nOpts = 3;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;
            GenOpts.Prompt[i] = "Settling Velocity RPOM (m/day):";
            GenOpts.Prompt[i + 1] = "Settling Velocity LPOM (m/day):";
            GenOpts.Prompt[i + 2] = "Settling Velocity TAM (m/day):";

            GenOpts.Def[i] = wq.WSrp.ToString();
            GenOpts.Def[i + 1] = wq.WSlp.ToString();
            GenOpts.Def[i + 2] = wq.WSs.ToString();

            frmOptionView fOpts = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, fOpts);
            DialogResult DR = fOpts.ShowDialog(this);
            if (DR == DialogResult.OK)
            {
                i = 0;
                float.TryParse(GenOpts.Def[i], out wq.WSrp);
                float.TryParse(GenOpts.Def[i + 1], out wq.WSlp);
                float.TryParse(GenOpts.Def[i + 2], out wq.WSs);

                // Each value is copied into the zone table only if the table has that row. For
                // example, with 10 rows, rows 8 and 9 get WSrp and WSlp, and WSs is not copied.
                if (wq.KineticZones.GetLength(0) > 8) wq.KineticZones[8, 0] = wq.WSrp;
                if (wq.KineticZones.GetLength(0) > 9) wq.KineticZones[9, 0] = wq.WSlp;
                if (wq.KineticZones.GetLength(0) > 10) wq.KineticZones[10, 0] = wq.WSs;
            }
        }
    }
}
