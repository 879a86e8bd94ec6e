using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmHabitat : frmBase
    {
        private void UpdateHSCTypeParam(HSCType hscType)
        {
            // Combo indices 1–6 are mapped to internal parameter codes. Each branch returns at
            // once, so the later Desc-based mapping applies only to values not handled here.
            if (hscType.iParam == 1)
            {
                hscType.iParam = 1000;
                return;
            }
            if (hscType.iParam == 2)
            {
                hscType.iParam = -3;
                return;
            }
            if (hscType.iParam == 3)
            {
                hscType.iParam = 0;
                return;
            }
            if (hscType.iParam == 4)
            {
                hscType.iParam = -4;
                hscType.Class = 1;
                return;
            }
            if (hscType.iParam == 5)
            {
                hscType.iParam = 106;
                hscType.Other = 0.0f;
                hscType.Class = 1;
                return;
            }
            if (hscType.iParam == 6)
            {
                hscType.iParam = -10;
                hscType.Class = 1;
                return;
            }
            // The TSS check comes after the index checks, so it applies only when iParam is not
            // one of 1–6.
            if (hscType.Desc == "TSS")
            {
                hscType.iParam = -6;
                hscType.Class = 0;
                return;
            }
            if (hscType.iParam > 6)
            {
                switch (hscType.Desc)
                {
                    case "Discharge":
                        hscType.iParam = 1;
                        break;
                    case "Salinity":
                        hscType.iParam = 2;
                        break;
                    case "Temperature":
                        hscType.iParam = 3;
                        break;
                    case "Dye":
                        hscType.iParam = 4;
                        break;
                    case "Chemical Fate and Transport":
                        hscType.iParam = 5;
                        break;
                    case "Cohesives":
                        hscType.iParam = 6;
                        break;
                    case "Non-Cohes":
                        hscType.iParam = 7;
                        break;
                }
                if (hscType.iParam == 6 || hscType.iParam == 7)
                {
                    hscType.Class = 1;
                }

                List<string> list = m_model.Parameters.QuantityGroupsWQ(false);
                if (m_model.IsWaterQualityOn)
                {
                    // Class is set to the position of the matching "WQ: " name in the
                    // water-quality group list. The loop runs only when water quality is on, and
                    // any later match overwrites an earlier one.
                    for (int Class = 0; Class < m_model.WQModule.NWQV; Class++)
                    {
                        if (hscType.Desc == "WQ: " + list[Class])
                        {
                            hscType.Class = Class;
                        }
                    }
                }
                // Any description starting with "WQ" is set to code 8, which overrides the value
                // set by the name switch above.
                if (hscType.Desc.IndexOf("WQ") == 0)
                {
                    hscType.iParam = 8;
                }
            }
        }
        private void SaveHabitatCriteria()
        {
            HabitatModule hab = m_hab;
            HabitatType critical = new();

            int num = 0;
            for (int i = 0; i < 5; i++)
            {
                // The first loop counts the criteria rows in use. It stops at the first row that
                // is missing, disabled or set to index 0, and its count sizes the array.
                if (!(base.Controls.Find(string.Format("cbxCParam{0}", i + 1), true).FirstOrDefault() is ComboBox cbxCParam) || !cbxCParam.Enabled || cbxCParam.SelectedIndex == 0)
                {
                    break;
                }

                num++;
            }

            Array.Resize(ref hab.HabitatCriteria, num);
            num = 0;
            // The second loop uses continue where the first used break. If a row after a gap is
            // filled in, num can reach the array length, and indexing HabitatCriteria[num++] would
            // then go out of range.
            for (int j = 0; j < 5; j++)
            {
                if (!(base.Controls.Find(string.Format("cbxCParam{0}", j + 1), true).FirstOrDefault() is ComboBox cbxCParam2) || !cbxCParam2.Enabled || cbxCParam2.SelectedIndex == 0)
                {
                    continue;
                }

                // Array.Resize keeps the existing entries, so earlier criteria objects are reused.
                // Only the new slots are null and get created here.
                critical = hab.HabitatCriteria[num++];
                if (critical == null)
                {
                    critical = new HabitatType();
                    hab.HabitatCriteria[num - 1] = critical;
                }

                critical.Desc = cbxCParam2.Text;
                // The combo index is shifted by one here. The HSC version at line 244 passes
                // SelectedIndex unshifted.
                critical.iParam = cbxCParam2.SelectedIndex + 1;
                UpdateTypeParam(critical);
                hab.UpdateParam(critical);
                double.TryParse((base.Controls.Find(string.Format("txtCMinimum{0}", j + 1), true).FirstOrDefault() as TextBox).Text, out critical.vMin);
                double.TryParse((base.Controls.Find(string.Format("txtCMaximum{0}", j + 1), true).FirstOrDefault() as TextBox).Text, out critical.vMax);
                CheckBox checkBox = base.Controls.Find(string.Format("cbxCSeries{0}", j + 1), true).FirstOrDefault() as CheckBox;
                critical.ShowValues = checkBox.Checked;
                TextBox textBox = base.Controls.Find(string.Format("txtCLayer{0}", j + 1), true).FirstOrDefault() as TextBox;
                // IndexOf > 0 means the separator must come after at least one character. A
                // leading '-' is therefore read as a negative single layer and falls through to
                // the range check below.
                if (textBox.Text.IndexOf('-') > 0 || textBox.Text.IndexOf(':') > 0)
                {
                    if (textBox.Text.IndexOf('-') > 0)
                    {
                        // Layer encodes the mode. -2 is a "a-b" range, -1 is an "a:b" range, 0
                        // means all layers from 1 to KC, and a positive value is a single layer.
                        string[] array = textBox.Text.Split('-');
                        int.TryParse(array[0], out critical.KMin);
                        int.TryParse(array[1], out critical.KMax);
                        critical.Layer = -2;
                    }
                    else
                    {
                        string[] array2 = textBox.Text.Split(':');
                        int.TryParse(array2[0], out critical.KMin);
                        int.TryParse(array2[1], out critical.KMax);
                        critical.Layer = -1;
                    }

                    // The range is normalised so that KMin <= KMax. This lets "5-2" and "2-5" give
                    // the same range.
                    if (critical.KMax < critical.KMin)
                    {
                        int kMax = critical.KMax;
                        critical.KMax = critical.KMin;
                        critical.KMin = kMax;
                    }

                    // Only KMax is checked against the valid layer range 1..KC. Returning here
                    // leaves the criteria partly updated and skips setting nHab and the times.
                    if (critical.KMax < 1 || critical.KMax > m_model.Grid.KC)
                    {
                        DialogService.Show("Bad layer number for criteria", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    int.TryParse((base.Controls.Find(string.Format("txtCLayer{0}", j + 1), true).FirstOrDefault() as TextBox).Text, out critical.Layer);
                    // Empty or non-numeric text makes TryParse give 0, which selects all layers.
                    if (critical.Layer == 0)
                    {
                        critical.KMax = m_model.Grid.KC;
                        critical.KMin = 1;
                    }
                    else if (critical.Layer >= 0 && critical.Layer <= m_model.Grid.KC)
                    {
                        critical.KMin = critical.Layer;
                        critical.KMax = critical.Layer;
                    }
                    else
                    {
                        DialogService.Show("Bad layer number for criteria", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }

            double.TryParse(txtHStartDate.Text, out hab.HabStart);
            double.TryParse(txtHEndDate.Text, out hab.HabEnd);
            hab.HabitatRun = txtCriteriaID.Text;
            hab.HabitatSubDomainFile = txtCSubset.Text;
            hab.HSCIndexFile = txtHabitatFile1.Text;
            hab.HabRAvg = cbxHabAvg.SelectedIndex;
            hab.nHab = num;
        }

        private void LoadPoly(string filename)
        {
            m_polygons.Clear();
            OverlayLayer overlayLayer = new OverlayLayer();
            overlayLayer.ReadFromFile(filename, true);
            // The file is read before the blank-name check. A blank name therefore leaves
            // m_polygons empty instead of adding an empty layer.
            if (!string.IsNullOrWhiteSpace(filename))
            {
                m_polygons.Add(overlayLayer);
            }
        }

        private void cbxHSeries1_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control control in panel3.Controls)
            {
                if (control is CheckBox)
                {
                    CheckBox checkBox = (CheckBox)control;
                    // The Tag values are compared as objects, so two checkboxes match only when
                    // both refer to the same Tag object. The Tag must convert to an integer from 1
                    // upward, because it is used as an index into isSeries below.
                    if (checkBox.Tag != ((CheckBox)sender).Tag)
                    {
                        checkBox.Checked = !((CheckBox)sender).Checked;
                    }
                }
            }

            isSeries[Convert.ToInt32(((CheckBox)sender).Tag) - 1] = ((CheckBox)sender).Checked;
        }

    }
}
