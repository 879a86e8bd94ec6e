using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;

namespace EVRALIX.EE
{
    public partial class frmHabitat : frmBase
    {
        /// <summary>
        /// Reacts only to user selection. Focused is false while code binds or sets the combo, so
        /// loading a file does not re-run this cascade.
        /// </summary>
        private void cbxCParam3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxCParam3.Focused)
            {
                VisiableControls(3);
                // Index 0 disables the next row's parameter, so rows are filled in order.
                cbxCParam4.Enabled = cbxCParam3.SelectedIndex != 0;
                txtCLayer3.Enabled = EnableCLayer(cbxCParam3);
            }
        }

        private void cbxCParam4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxCParam4.Focused)
            {
                VisiableControls(4);
                cbxCParam5.Enabled = cbxCParam4.SelectedIndex != 0;
                txtCLayer4.Enabled = EnableCLayer(cbxCParam4);
            }
        }

        /// <summary>
        /// Focused stops programmatic tab switches from resetting the controls. SetControls runs
        /// only after m_selectedTabItem matches the chosen tab.
        /// </summary>
        private void tabControlHabitat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlHabitat.Focused)
            {
                if (tabControlHabitat.SelectedTab == tabPageCLS)
                {
                    m_selectedTabItem = MainMenuItems.CriticalLimitsTimeSeries;
                }
                else
                {
                    m_selectedTabItem = MainMenuItems.HabitatSuitabilityAnalysis;
                }

                SetControls(m_model);
            }
        }

        private void cbxHParam1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxHParam1.Focused)
            {
                VisiableControls(1);
                // The habitat file controls are refreshed before the next row is enabled, on every
                // parameter change in this tab.
                EnableHSCHabitatFile();
                cbxHParam2.Enabled = cbxHParam1.SelectedIndex != 0;
                txtHLayer1.Enabled = EnableHParamLayer(cbxHParam1);
            }
        }

        private void cbxHParam2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxHParam2.Focused)
            {
                VisiableControls(2);
                EnableHSCHabitatFile();
                cbxHParam3.Enabled = cbxHParam2.SelectedIndex != 0;
                txtHLayer2.Enabled = EnableHParamLayer(cbxHParam2);
            }
        }

        private void cbxHParam3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxHParam3.Focused)
            {
                VisiableControls(3);
                EnableHSCHabitatFile();
                cbxHParam4.Enabled = cbxHParam3.SelectedIndex != 0;
                txtHLayer3.Enabled = EnableHParamLayer(cbxHParam3);
            }
        }

        private void cbxHParam4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxHParam4.Focused)
            {
                VisiableControls(4);
                EnableHSCHabitatFile();
                cbxHParam5.Enabled = cbxHParam4.SelectedIndex != 0;
                txtHLayer4.Enabled = EnableHParamLayer(cbxHParam4);
            }
        }

        private void cbxHParam5_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxHParam5.Focused)
            {
                VisiableControls(5);
                EnableHSCHabitatFile();
                txtHLayer5.Enabled = EnableHParamLayer(cbxHParam5);
            }
        }

        private void txtSuitabilityCurve1_KeyDown(object sender, KeyEventArgs e)
        {
            // Return opens the XY editor for the curve, titled with row 1's parameter. The text is
            // replaced only when the dialog returns OK, so Cancel keeps the old curve.
            if (e.KeyCode == Keys.Return)
            {
                var frm = new frmXYEdit(m_model, txtSuitabilityCurve1.Text, cbxHParam1.Text);
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve1.Text = frm.Result;
                }
            }
        }

        /// <summary>
        /// Remaps a criterion's iParam between two numbering schemes; each branch tests the value
        /// as it stands on entry, so at most one of the first-level branches fires. For example,
        /// iParam 4 becomes -4 with Class 1, and iParam 9 with Desc "Salinity" becomes 2.
        /// </summary>
        private void UpdateTypeParam(EVRALIX.EFDC.HabitatType hType)
        {
            if (hType.iParam == 1)
            {
                hType.iParam = 1000;
            }
            else if (hType.iParam == 2)
            {
                hType.iParam = -3;
            }
            else if (hType.iParam == 3)
            {
                hType.iParam = 0;
            }
            else if (hType.iParam == 4)
            {
                hType.iParam = -4;
                hType.Class = 1;
            }
            else if (hType.iParam == 5)
            {
                hType.iParam = 106;
                hType.Other = 0;
                hType.Class = 1;
            }
            else if (hType.iParam == 6)
            {
                hType.iParam = -10;
                hType.Class = 1;
            }
            else if (hType.Desc == "TSS")
            {
                hType.iParam = -6;
                hType.Class = 0;
            }

            else if (hType.iParam > 6)
            {
                if (hType.Desc == "Discharge")
                {
                    hType.iParam = 1;
                }
                else if (hType.Desc == "Salinity")
                {
                    hType.iParam = 2;
                }
                else if (hType.Desc == "Temperature")
                {
                    hType.iParam = 3;
                }
                else if (hType.Desc == "Dye")
                {
                    hType.iParam = 4;
                }
                else if (hType.Desc == "Chemical Fate and Transport")
                {
                    hType.iParam = 5;
                }
                else if (hType.Desc == "Cohesives")
                {
                    hType.iParam = 6;
                }
                else if (hType.Desc == "Non-Cohes")
                {
                    hType.iParam = 7;
                }

                // This also catches an iParam of 6 or 7 left over from an unmatched description,
                // not only Cohesives and Non-Cohes.
                if (hType.iParam == 6 || hType.iParam == 7)
                {
                    hType.Class = 1;
                }

                // Indexing with i assumes the list has at least NWQV entries; a shorter list
                // throws here.
                var quantGroupsWQ = m_model.Parameters.QuantityGroupsWQ(false);
                if (m_model.IsWaterQualityOn)
                {
                    for (var i = 0; i < m_model.WQModule.NWQV; i++)
                    {
                        // The loop keeps going after a match, so if labels repeat, the last match
                        // sets Class. Class is the zero-based position in the list.
                        if (hType.Desc == "WQ: " + quantGroupsWQ[i])
                        {
                            hType.Class = i;
                        }
                    }
                }

                // IndexOf == 0 means the description starts with "WQ". This runs after the Class
                // loop, so a "WQ: " entry gets iParam 8 whether or not water quality is on.
                if (hType.Desc.IndexOf("WQ") == 0)
                {
                    hType.iParam = 8;
                }
            }
        }
    }
}
