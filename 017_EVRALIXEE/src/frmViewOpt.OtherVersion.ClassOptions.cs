/*
 * Fills the form's option combo boxes and lays out its group boxes. Bind_AlgClass loads the
 * phytoplankton classes into cbxAlgClass, and BindWQBioGrowthFactorOptions then reads that combo's
 * selection to decide whether to add the arc option, so it should run after the classes are bound.
 * BindWQUnitOpt and BindWQBioGrowthFactorOptions both rebind cbxWQUnitOpt, so the one called last
 * decides what it shows. Each enum entry is shown with its description as display text and the
 * enum value as key.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.EE;

namespace EVRALIX.EE
{
    public partial class frmViewOpt : frmBase
    {
        /// <summary>
        /// Nothing is rebound unless the model has algae and a phyto module; otherwise the combo
        /// keeps its current items.
        /// </summary>
        private void Bind_AlgClass(int mobility_flag = -1)
        {
            if (m_model.NALGAE > 0 && m_model.PhytoModule is not null)
            {
                cbxAlgClass.DataSource = null;
                // If no classes come back, the combo is left unbound and empty because its source
                // was cleared above.
                Dictionary<int, string> dict = GetPhytoClasses(mobility_flag);
                if (dict is not null && dict.Count > 0)
                {
                    cbxAlgClass.DataSource = new BindingSource(dict, null);
                    cbxAlgClass.DisplayMember = "Value";
                    cbxAlgClass.ValueMember = "Key";
                    cbxAlgClass.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Any iOpt other than 0 or 1 leaves the dictionary empty.
        /// </summary>
        private void BindWQUnitOpt(int iOpt = 0) // 0: farenheit/celsius; 1: kPa/mmHg/Pa
        {
            Dictionary<WQBioUnitOptions, string> opts = new();
            if (iOpt == 0)
            {
                opts.Add(WQBioUnitOptions.farenheight, Utilities.GetDescription<WQBioUnitOptions>(WQBioUnitOptions.farenheight));
                opts.Add(WQBioUnitOptions.celsius, Utilities.GetDescription<WQBioUnitOptions>(WQBioUnitOptions.celsius));
            }
            else if (iOpt == 1)
            {
                opts.Add(WQBioUnitOptions.kpa, Utilities.GetDescription<WQBioUnitOptions>(WQBioUnitOptions.kpa));
                opts.Add(WQBioUnitOptions.mmHg, Utilities.GetDescription<WQBioUnitOptions>(WQBioUnitOptions.mmHg));
                opts.Add(WQBioUnitOptions.pa, Utilities.GetDescription<WQBioUnitOptions>(WQBioUnitOptions.pa));
            }
            // The source is cleared before it is replaced so the combo rebinds fully.
            cbxWQUnitOpt.DataSource = null;
            cbxWQUnitOpt.DataSource = new BindingSource(opts, null);
            cbxWQUnitOpt.DisplayMember = "Value";
            cbxWQUnitOpt.ValueMember = "Key";
            cbxWQUnitOpt.SelectedIndex = 0;
        }

        private void BindWQBioGrowthFactorOptions()
        {
            Dictionary<WQBioGrowthFactorOptions, string> opts = new()
            {
                { WQBioGrowthFactorOptions.none, Utilities.GetDescription<WQBioGrowthFactorOptions>(WQBioGrowthFactorOptions.none) },
                { WQBioGrowthFactorOptions.salitiity, Utilities.GetDescription<WQBioGrowthFactorOptions>(WQBioGrowthFactorOptions.salitiity) },
                { WQBioGrowthFactorOptions.temperature, Utilities.GetDescription<WQBioGrowthFactorOptions>(WQBioGrowthFactorOptions.temperature) },
                { WQBioGrowthFactorOptions.barometricPressure, Utilities.GetDescription<WQBioGrowthFactorOptions>(WQBioGrowthFactorOptions.barometricPressure) },
                { WQBioGrowthFactorOptions.oxygenFromBenthicAlgae, Utilities.GetDescription<WQBioGrowthFactorOptions>(WQBioGrowthFactorOptions.oxygenFromBenthicAlgae) },
                { WQBioGrowthFactorOptions.extraLightAttenuationCausedByAlgae, Utilities.GetDescription<WQBioGrowthFactorOptions>(WQBioGrowthFactorOptions.extraLightAttenuationCausedByAlgae) }
            };
            if (cbxAlgClass.SelectedIndex >= 0)
            {
                int i = cbxAlgClass.SelectedIndex;
                // If the module or its class list is null, cnt is null and i < cnt is false, so
                // Classes is never indexed.
                int? cnt = m_model.PhytoModule?.Classes?.Count;
                // The combo index is used directly as the index into Classes. For example, with
                // three classes, index 1 and a mobility_flag of 0, arc becomes the seventh option.
                if (i < cnt && m_model.PhytoModule.Classes[cbxAlgClass.SelectedIndex].mobility_flag == 0)
                {
                    opts.Add(WQBioGrowthFactorOptions.arc, Utilities.GetDescription<WQBioGrowthFactorOptions>(WQBioGrowthFactorOptions.arc));
                }
            }
            cbxWQUnitOpt.DataSource = null;
            cbxWQUnitOpt.DataSource = new BindingSource(opts, null);
            cbxWQUnitOpt.DisplayMember = "Value";
            cbxWQUnitOpt.ValueMember = "Key";
            cbxWQUnitOpt.SelectedIndex = 0;
        }

        /// <summary>
        /// Shows grp directly below aboveGrp and returns the Top for the next group. For example,
        /// above Top 10, Height 50, gap 5 and grpHeight 40 give Top 65 and return 110.
        /// </summary>
        private int GetHeightForm(GroupBox grp, GroupBox aboveGrp, int gap, int grpHeight = 0)
        {
            grp.Visible = true;
            if (grpHeight > 0) grp.Height = grpHeight;
            grp.Top = aboveGrp.Top + aboveGrp.Height + gap;
            return grp.Top + grp.Height + gap;
        }

        private void ResizeControlGrpClass(bool showTox)
        {
            lblToxOpt.Visible = showTox;
            cbxToxOpt.Visible = showTox;
            // With grpLayer at 120 and cbxToxOpt at 21, the class group shrinks to 99 when the
            // toxic option is hidden.
            grpClass.Height = showTox ? grpLayer.Height : (grpLayer.Height - cbxToxOpt.Height);
        }
    }
}
