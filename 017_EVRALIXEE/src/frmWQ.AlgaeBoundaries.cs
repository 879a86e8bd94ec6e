/*
 * Edits the water-quality settings for nutrient sorption, light extinction, solar radiation, algae
 * class counts and atmospheric deposition, then checks whether the edits must be pushed into the
 * model module. Each button handler fills the shared GenOpts object (Caption, nOpts and Prompt,
 * Def and DefToolTips arrays sized to nOpts) and then shows frmOptionView modally. Only when the
 * dialog returns OK does it parse the strings left in GenOpts.Def back into fields of wq or of
 * m_model's modules. Because every handler overwrites GenOpts, it must be filled right before
 * ShowDialog and read right after. AlgaeSetControls and AggaeGetControls copy the solar settings
 * between wq and the form's controls, while ApplyChangeNWQV and CheckWQParamActiveStatus compare
 * the form's copies with m_model.WQModule.
 */
using System;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Extensions;

using EVRALIX.EFDC;

using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;

using EVRALIX.EFDC.Modules;

using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.Components;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.Common.Enums;
using static EVRALIX.EE_General;


namespace EVRALIX.EE
{
    public partial class frmWQ : frmBase
    {
        /// <summary>
        /// Builds the nutrient sorption dialog; how many parameters it shows depends on which
        /// nutrient radio button is checked.
        /// </summary>
        private void btnNutrients_ModifyParameters_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Nutrient Sorption Parameters";

            // The Total option adds six TAM release parameters after the two partition
            // coefficients, giving 8 slots; every other option gets just the two coefficients.
            if (rdNutrients_Total.Checked) GenOpts.nOpts = 8;
            else GenOpts.nOpts = 2;

            // New arrays are allocated on every click, so nothing left over from a previous dialog
            // with a different nOpts can leak into this one.
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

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

            frmOptionView frm = new frmOptionView(null, false);

            Utilities.SetControlCenter(this, frm);
            // Cancel leaves every wq field unchanged; values are written back only on OK.
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                if (rdNutrients_None.Checked || rdNutrients_Conhensive.Checked)
                {
                    // float.TryParse sets its out field to 0 when the text does not parse, so an
                    // entry like "abc" sets KPO4p to 0 rather than keeping the previous value. The
                    // same holds for every direct TryParse into a field below.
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
        /// Gathers light extinction coefficients from three places: background extinction from the
        /// temperature module's solar radiation data, the TSS coefficient from the sediment
        /// module's control data, and the chlorophyll, POC and DOC terms from wq.
        /// </summary>
        private void btnLightExtinctionOpt_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Light Extinction Options";
            GenOpts.nOpts = 6;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Background Light Extinction Coefficient (1/m):";
            GenOpts.Prompt[1] = "Light Extinction due to TSS (1/m per mg/L):";
            GenOpts.Prompt[2] = "Light Extinction due to Chlorophyll (1/m per mg/L) (use Riley's eq. if < 0):";
            GenOpts.Prompt[3] = "Chlorophyll Light Extinction Exponent (ignored if using Riley's eq.):";
            GenOpts.Prompt[4] = "Light Extinction due to POC (POM) (1/m per mg/L):";
            GenOpts.Prompt[5] = "Light Extinction due to DOC (DOM) (1/m per mg/L):";

            GenOpts.Def[0] = m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast.ToString();
            GenOpts.Def[1] = m_model.SedimentModule.ControlData.KeTss.ToString();
            GenOpts.Def[2] = wq.KeChl.ToString();
            GenOpts.Def[3] = wq.KeChle.ToString();
            GenOpts.Def[4] = wq.KePOC.ToString();
            GenOpts.Def[5] = wq.KeDOC.ToString();

            frmOptionView frm = new frmOptionView(null, false);

            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                float x;
                // Parsing into the local x first means a bad background entry keeps the old
                // ExtinctionFast, unlike the wq fields below, which fall to 0 on a failed parse.
                if (float.TryParse(GenOpts.Def[0], out x))
                {
                    m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast = x;
                }
                m_model.SedimentModule.ControlData.KeTss = GenOpts.Def[1].ParseTo(0f);
                float.TryParse(GenOpts.Def[2], out wq.KeChl);
                float.TryParse(GenOpts.Def[3], out wq.KeChle);
                float.TryParse(GenOpts.Def[4], out wq.KePOC);
                float.TryParse(GenOpts.Def[5], out wq.KeDOC);
            }
        }

        /// <summary>
        /// Edits the solar radiation inputs: surface radiation, the minimum optimum, the daylight
        /// fraction, three day weighting factors and the fraction available to algae.
        /// </summary>
        private void btnModifyData_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Solar Radiation Options";
            GenOpts.nOpts = 7;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];
            GenOpts.Prompt[0] = "Initial Solar Radiation (Langley/day) at Water Surface:";
            GenOpts.Prompt[1] = "Minimum Optimum Solar Radiation (Langley/day):";
            GenOpts.Prompt[2] = "Fraction of Day that is Daylight:";
            GenOpts.Prompt[3] = "Weighting Factor for Solar Radiation at current day:";
            GenOpts.Prompt[4] = "Weighting Factor for Solar Radiation at (-1) days:";
            GenOpts.Prompt[5] = "Weighting Factor for Solar Radiation at (-2) days:";
            GenOpts.Prompt[6] = "Fraction of Solar Radiation Available for Algae Growth:";
            GenOpts.Def[0] = wq.I0.ToString();
            GenOpts.Def[1] = wq.IsMIN.ToString();
            GenOpts.Def[2] = wq.FD.ToString();
            GenOpts.Def[3] = wq.CIa.ToString();
            GenOpts.Def[4] = wq.CIb.ToString();
            GenOpts.Def[5] = wq.CIc.ToString();
            GenOpts.Def[6] = wq.PARadj.ToString();


            frmOptionView frm = new frmOptionView(null, false);

            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                float.TryParse(GenOpts.Def[0], out wq.I0);
                float.TryParse(GenOpts.Def[1], out wq.IsMIN);
                float.TryParse(GenOpts.Def[2], out wq.FD);
                float.TryParse(GenOpts.Def[3], out wq.CIa);
                float.TryParse(GenOpts.Def[4], out wq.CIb);
                float.TryParse(GenOpts.Def[5], out wq.CIc);
                float.TryParse(GenOpts.Def[6], out wq.PARadj);

                // These text boxes mirror PARadj and I0. Without this refresh, a later
                // AggaeGetControls would read the stale text back and overwrite the values just
                // entered.
                this.txtFracSR.Text = wq.PARadj.ToString();
                this.txtDailyAvg.Text = wq.I0.ToString();
            }
        }

        /// <summary>
        /// Loads the algae section of the form from wq and the model, counting classes and
        /// selecting the solar source.
        /// </summary>
        private void AlgaeSetControls()
        {
            this.grbAlgaeClasses.Visible = true;

            int cnt = 0;

            // Only classes with IsActive set are counted, so a list of five phytoplankton classes
            // with two active shows 2.
            if (phyto != null)
            {
                foreach (PhytoplanktonClass p in phyto.Classes)
                {
                    if (p.IsActive) cnt++;
                }
                this.txtNC.Text = cnt.ToString();
            }

            if (zooph != null)
            {
                cnt = 0;
                foreach (ZooplanktonClass p in zooph.Classes)
                {
                    if (p.IsActive) cnt++;
                }
                this.txtNCZoo.Text = cnt.ToString();
            }

            if (m_model.SFLModule != null)
            {
                this.txtNCShf.Text = m_model.SFLModule.Classes.Count.ToString();
            }

            // Normalises the flags: any IWQSTOX other than 1 becomes 0, and any nonzero IWQSI
            // becomes 1.
            if (wq.IWQSTOX != 1)
            {
                wq.IWQSTOX = 0;
            }
            if (wq.IWQSI != 0)
            {
                wq.IWQSI = 1;
            }
            // The items must be bound before SelectedIndex is set, since the index refers to item
            // positions.
            BindcboSource();
            // An IWQSUN outside 0 to 3 throws ArgumentOutOfRangeException, which is swallowed. The
            // box then has no selection (index -1 after the Clear), so the daily average box below
            // is disabled.
            try { this.cboSource.SelectedIndex = wq.IWQSUN; }
            catch { }

            // The daily average text can be edited only when the source is the first item,
            // Constant.
            this.txtDailyAvg.Enabled = (this.cboSource.SelectedIndex == 0);
            this.txtDailyAvg.Text = wq.I0.ToString();
            this.txtFracSR.Text = wq.PARadj.ToString();
        }

        /// <summary>
        /// Item order is significant: the selected position is stored directly as IWQSUN, so the
        /// items correspond to codes 0 through 3 in the order added.
        /// </summary>
        private void BindcboSource()
        {
            this.cboSource.Items.Clear();
            this.cboSource.Items.Add("Constant");
            this.cboSource.Items.Add("Read Daily Avg (SUNDAY.INP)");
            this.cboSource.Items.Add("Use Solar Rad. in ASER.INP");
            this.cboSource.Items.Add("Compute Daily Avg From ASER.INP");
        }

        /// <summary>
        /// Inverse of AlgaeSetControls for the solar fields; with nothing selected, IWQSUN receives
        /// -1, and unparsable text sets I0 or PARadj to 0.
        /// </summary>
        private void AggaeGetControls()
        {
            wq.IWQSUN = this.cboSource.SelectedIndex;
            float.TryParse(this.txtDailyAvg.Text, out wq.I0);
            float.TryParse(this.txtFracSR.Text, out wq.PARadj);
        }

        /// <summary>
        /// Writes one constant initial value to every cell n below Grid.LC and every layer k below
        /// Grid.KC for the given class. The value is read from GenOpts.Def[classID], so GenOpts
        /// must already hold entries indexed by class. A classID at or beyond the first dimension
        /// of wq.IC writes nothing.
        /// </summary>
        private void assignConstantIC(int classID)
        {
            for (int n = 0; n < m_model.Grid.LC; n++)
            {
                for (int k = 0; k < m_model.Grid.KC; k++)
                {
                    if (classID < wq.IC.GetLength(0))
                    {
                        float.TryParse(GenOpts.Def[classID], out wq.IC[classID][n][k]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the constant wet deposition dialog over WQATM. Eutrophication classes fill the
        /// first slots, phytoplankton classes follow, then zooplankton classes, and i counts how
        /// many slots were filled.
        /// </summary>
        private void btnBoundaryConditions_West_Click(object sender, EventArgs e)
        {
            // The prompt for class c uses m_params[c + 9], so the parameter list is offset by 9
            // from the class index.
            int globalParamIndexOffset = 9;

            // Array size is 19 fixed slots plus one per phytoplankton entity (none when
            // MPhytoEntities is null) plus one per zooplankton class.
            int n_optionsCount = 2 + 17;
            n_optionsCount += this.MPhytoEntities?.Count ?? 0;
            n_optionsCount += this.zooph.Classes.Count;


            GenOpts.Caption = "Constant Atmospheric Wet Deposition";
            GenOpts.nOpts = n_optionsCount;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;
            // Example: with 19 eutrophication classes, two phytoplankton entities and one
            // zooplankton entity, slots 0 to 18 hold classes, 19 and 20 hold phytoplankton, 21
            // holds zooplankton, and i ends at 22.
            for (int c = 0; c < wq.Classes.Count; c++)
            {
                GenOpts.Prompt[c] = m_params[c + globalParamIndexOffset].NameWithUnits();
                GenOpts.Def[c] = wq.WQATM[c].ToString();
                i += 1;
            }

            if (MPhytoEntities != null)
            {
                var offset = wq.Classes.Count;

                for (int c = 0; c < MPhytoEntities.Count; c++)
                {
                    PhytoplanktonClass phy = MPhytoEntities[c];
                    GenOpts.Prompt[c + offset] = phy.NameWithUnits();
                    GenOpts.Def[c + offset] = wq.WQATM[c + offset].ToString();
                    i += 1;
                }
            }
            if (this.zooph != null)
            {
                // Zooplankton slots are indexed by the running i, both in the dialog and in WQATM,
                // so they follow directly after whatever slots were filled before them.
                for (int c = 0; c < MZooEntities.Count; c++)
                {
                    ZooplanktonClass zoo = MZooEntities[c];
                    GenOpts.Prompt[i] = zoo.NameWithUnits();
                    GenOpts.Def[i] = wq.WQATM[i].ToString();
                    i += 1;
                }
            }

            frmOptionView frm = new frmOptionView(null, false);

            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // Only the first i slots, the ones actually filled, are parsed back into WQATM.
                for (int c = 0; c < i; c++)
                {
                    float.TryParse(GenOpts.Def[c], out wq.WQATM[c]);
                }
            }
        }

        /// <summary>
        /// Dry deposition mirrors the wet handler but reads and writes XDSL. Eutrophication prompts
        /// are built from Desc plus a unit suffix instead of NameWithUnits.
        /// </summary>
        private void btnBoundaryConditions_Dry_Click(object sender, EventArgs e)
        {

            int globalParamIndexOffset = 9; 

            int n_optionsCount = 2 + 17;
            n_optionsCount += this.MPhytoEntities?.Count ?? 0;
            n_optionsCount += this.zooph.Classes.Count;

            GenOpts.Caption = "Constant Atmospheric Dry Deposition";
            GenOpts.nOpts = n_optionsCount;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;

            //Eutrophication Classes
            for (int c = 0; c < wq.Classes.Count; c++)
            {
                // Class index 20 is labelled in MPN/m²/day; every other eutrophication class is
                // labelled in g/m²/day.
                if (c == 20) { GenOpts.Prompt[c] = this.m_params[c + globalParamIndexOffset].Desc + " (MPN/m²/day):"; }
                else { GenOpts.Prompt[c] = this.m_params[c + globalParamIndexOffset].Desc + " (g/m²/day):"; }
                GenOpts.Def[c] = wq.XDSL[c].ToString();
                i += 1;
            }

            //Phytoplankton Classes
            if (this.MPhytoEntities != null)
            {
                var offset = wq.Classes.Count;

                for (int c = 0; c < this.MPhytoEntities.Count; c++)
                {
                    PhytoplanktonClass phy = this.MPhytoEntities[c];
                    GenOpts.Prompt[c + offset] = phy.NameWithUnits();
                    GenOpts.Def[c + offset] = wq.XDSL[c + offset].ToString();
                    i += 1;
                }
            }

            //Zooplankton Classes
            if (this.zooph != null)
            {
                // Same running index as in the wet handler, so zooplankton entries take the XDSL
                // slots right after the phytoplankton ones.
                for (int c = 0; c < this.MZooEntities.Count; c++)
                {
                    ZooplanktonClass zoo = this.MZooEntities[c];
                    GenOpts.Prompt[i] = zoo.NameWithUnits();
                    GenOpts.Def[i] = wq.XDSL[i].ToString();
                    i += 1;
                }
            }

            frmOptionView frm = new frmOptionView(null, false);

            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                for (int c = 0; c < i; c++)
                {
                    float.TryParse(GenOpts.Def[c], out wq.XDSL[c]);
                }
            }
        }

        /// <summary>
        /// Pushes the edited class layout into m_model.WQModule, but only when NWQV, IWQLVL or the
        /// phytoplankton or zooplankton class counts differ from the module's.
        /// </summary>
        private void ApplyChangeNWQV()
        {
            if ((wq.NWQV != m_model.WQModule.NWQV) ||
                (wq.IWQLVL != m_model.WQModule.IWQLVL)  ||
                (phyto.Classes.Count != m_model.WQModule.SubModules.Phyto.Classes.Count) ||
                (zooph.Classes.Count != m_model.WQModule.SubModules.Zoop.Classes.Count)
                )
            {
                // Choosing Cancel returns before anything is changed, so the module keeps its old
                // layout.
                if (DialogService.Show("You have made a change in the number of water "
                    + "quality water column variables. Attempting to reassign "
                    + "water quality boundary conditions and settings!  Continue?", "",
                    MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;

                int nPhyto = 0;
                int nZoo = 0;
                if (this.phyto != null)
                {
                    if (this.MPhytoEntities != null)
                    {
                        // The editor lists replace the existing classes, and ResizeIcArrays is
                        // called afterwards so the initial condition arrays match the new class
                        // count.
                        this.phyto.Classes = this.MPhytoEntities;
                        this.phyto.ResizeIcArrays();
                    }
                }
                if (this.zooph != null)
                {
                    if (this.MZooEntities != null)
                    {
                        this.zooph.Classes = this.MZooEntities;
                        this.zooph.ResizeIcArrays();
                    }
                }
                // The submodules are assigned before wq is resized, so the counts used below come
                // from the same objects the module now holds.
                m_model.WQModule.SubModules.Phyto = this.phyto;
                m_model.WQModule.SubModules.Zoop = this.zooph;
                
                nPhyto = this.phyto?.Classes.Count ?? 0;
                nZoo = this.zooph?.Classes.Count ?? 0;

                // wq must be resized to the final phytoplankton and zooplankton counts before
                // GetDataFrom copies it into the module.
                wq.Resize(ResizeKind.Fixed, wq.NWQV, nPhyto, nZoo);
                m_model.WQModule.GetDataFrom(wq);
                m_model.WQModule.IWQLVL = wq.IWQLVL;
            }
        }

        /// <summary>
        /// Returns true on the first difference in active status, or in ISTRWQ for eutrophication
        /// classes, between the form's copies and m_model.WQModule. Each loop compares only indices
        /// present in both lists, so a change in count by itself does not make it return true.
        /// </summary>
        private bool CheckWQParamActiveStatus()
        {
            if (MPhytoEntities != null)
                for (int i = 0; i < MPhytoEntities.Count && i < m_model.WQModule.SubModules.Phyto.Classes.Count; i++) // Checking the number allowed in GUI from those in the model module
                    if (m_model.WQModule.SubModules.Phyto.Classes[i].IsActive != MPhytoEntities[i].IsActive)
                        return true;

            if (wq.Classes != null)
            {
                for (int i = 0; i < wq.Classes.Count && i < m_model.WQModule.Classes.Count; i++)
                {
                    if (m_model.WQModule.Classes[i].ISTRWQ != wq.Classes[i].ISTRWQ) return true;
                    if (m_model.WQModule.Classes[i].IsActive != wq.Classes[i].IsActive) return true;
                }
            }

            // Zooplankton is compared only when zooph exists and the model reports zooplankton as
            // on.
            if (zooph != null && m_model.IsZooplanktonOn)
                for (int i = 0; i < MZooEntities.Count && i < m_model.WQModule.SubModules.Zoop.Classes.Count; i++)
                    if (m_model.WQModule.SubModules.Zoop.Classes[i].IsActive != MZooEntities[i].IsActive)
                        return true;

            // Reached only when every overlapping entry matched.
            return false;
        }


    }
}
