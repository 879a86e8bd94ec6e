/*
 * Edits the water-quality settings shared by the frmWQ partial class: solar radiation, wet and dry
 * atmospheric deposition, kinetics options, kinetic zones and initial conditions, working on the
 * form's wq, phyto and zooph modules and the edited class lists m_phytoClasses and m_ZooClasses.
 * Most option buttons follow one pattern: fill the static GenOpts caption, count, Prompt and Def
 * arrays, show frmOptionView modally, and on OK parse GenOpts.Def back into wq fields in the same
 * index order. Entries that fail to parse become 0, because TryParse writes the default on
 * failure. The boundary edit handler first runs ApplyChangeNWQV and then UpdateWQParamStatus, so
 * count and flag changes reach m_model before the solar-radiation series editor runs.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common.SystemHelpers;
using System.Windows.Forms;

namespace EVRALIX.EE
{

    public partial class frmWQ : frmBase
    {
        /// <summary>
        /// Each Def index must line up with its Prompt entry and with the parse-back block on OK.
        /// For example, index 6 holds PARadj in all three places; moving a prompt without moving
        /// its Def and TryParse lines would store the value in the wrong field.
        /// </summary>
        private void btnModifyData_Click(System.Object sender, System.EventArgs e)
        {
            EVRALIX.EE_General.GenOpts.Caption = "Solar Radiation Options";
            EVRALIX.EE_General.GenOpts.nOpts = 7;
            // The three arrays are allocated fresh at the size of nOpts, so entries left over from
            // an earlier dialog with a different count are discarded.
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Prompt[0] = "Initial Solar Radiation (Langley/day) at Water Surface:";
            EVRALIX.EE_General.GenOpts.Prompt[1] = "Minimum Optimum Solar Radiation (Langley/day):";
            EVRALIX.EE_General.GenOpts.Prompt[2] = "Fraction of Day that is Daylight:";
            EVRALIX.EE_General.GenOpts.Prompt[3] = "Weighting Factor for Solar Radiation at current day:";
            EVRALIX.EE_General.GenOpts.Prompt[4] = "Weighting Factor for Solar Radiation at (-1) days:";
            EVRALIX.EE_General.GenOpts.Prompt[5] = "Weighting Factor for Solar Radiation at (-2) days:";
            EVRALIX.EE_General.GenOpts.Prompt[6] = "Fraction of Solar Radiation Available for Algae Growth:";
            EVRALIX.EE_General.GenOpts.Def[0] = wq.I0.ToString();
            EVRALIX.EE_General.GenOpts.Def[1] = wq.IsMIN.ToString();
            EVRALIX.EE_General.GenOpts.Def[2] = wq.FD.ToString();
            EVRALIX.EE_General.GenOpts.Def[3] = wq.CIa.ToString();
            EVRALIX.EE_General.GenOpts.Def[4] = wq.CIb.ToString();
            EVRALIX.EE_General.GenOpts.Def[5] = wq.CIc.ToString();
            EVRALIX.EE_General.GenOpts.Def[6] = wq.PARadj.ToString();
            EVRALIX.frmOptionView frm = new EVRALIX.frmOptionView(null, false);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // If an entry does not parse, TryParse stores 0 in that field rather than keeping
                // the old value.
                float.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out wq.I0);
                float.TryParse(EVRALIX.EE_General.GenOpts.Def[1], out wq.IsMIN);
                float.TryParse(EVRALIX.EE_General.GenOpts.Def[2], out wq.FD);
                float.TryParse(EVRALIX.EE_General.GenOpts.Def[3], out wq.CIa);
                float.TryParse(EVRALIX.EE_General.GenOpts.Def[4], out wq.CIb);
                float.TryParse(EVRALIX.EE_General.GenOpts.Def[5], out wq.CIc);
                float.TryParse(EVRALIX.EE_General.GenOpts.Def[6], out wq.PARadj);
                // The two text boxes are refreshed because AggaeGetControls parses them back into
                // PARadj and I0. If they kept their old text, that later read would undo the
                // values just entered in the dialog.
                txtFracSR.Text = wq.PARadj.ToString();
                txtDailyAvg.Text = wq.I0.ToString();
            }
            else
            {
                // On cancel nothing is written back, so wq keeps the values it had before the
                // dialog opened.
                var _ = frm.DialogResult;
            }
        }

        /// <summary>
        /// Shows the algae group with counts of active phytoplankton and zooplankton classes and
        /// the total number of shellfish classes. It also clamps two flags: any IWQSTOX other than
        /// 1 becomes 0, and any nonzero IWQSI becomes 1. For example, IWQSTOX = 2 becomes 0 and
        /// IWQSI = 5 becomes 1.
        /// </summary>
        private void AlgaeSetControls()
        {
            grbAlgaeClasses.Visible = true;
            int nc = 0;
            if (phyto != null)
            {
                foreach (EVRALIX.EFDC.PhytoplanktonClass phytImp in phyto.Classes)
                {
                    if (phytImp.IsActive)
                        nc++;
                }
                txtNC.Text = nc.ToString();
            }
            if (zooph != null)
            {
                nc = 0;
                foreach (EVRALIX.EFDC.ZooplanktonClass zoImp in zooph.Classes)
                {
                    if (zoImp.IsActive)
                        nc++;
                }
                txtNCZoo.Text = nc.ToString();
            }
            if (m_model.SFLModule != null)
            {
                txtNCShf.Text = m_model.SFLModule.Classes.Count.ToString();
            }
            if (wq.IWQSTOX != 1)
                wq.IWQSTOX = 0;
            if (wq.IWQSI != 0)
                wq.IWQSI = 1;
            // The items must be bound before SelectedIndex is set. Clearing the list resets the
            // selection, so an index is only valid after the four items are added.
            BindcboSource();
            // An IWQSUN outside 0 to 3 makes the assignment throw. The exception is swallowed, the
            // combo stays unselected, and the next line then disables the daily average box.
            try
            {
                cboSource.SelectedIndex = (int)wq.IWQSUN;
            }
            catch
            {
            }
            // The daily average value can be typed only when the source is "Constant", which is
            // index 0.
            txtDailyAvg.Enabled = (cboSource.SelectedIndex == 0);
            txtDailyAvg.Text = wq.I0.ToString();
            txtFracSR.Text = wq.PARadj.ToString();
        }

        /// <summary>
        /// The position of each item is the IWQSUN code it stands for: 0 Constant, 1 SUNDAY.INP
        /// daily values, 2 ASER.INP radiation, 3 daily average computed from ASER.INP.
        /// </summary>
        private void BindcboSource()
        {
            cboSource.Items.Clear();
            cboSource.Items.Add("Constant");
            cboSource.Items.Add("Read Daily Avg (SUNDAY.INP)");
            cboSource.Items.Add("Use Solar Rad. in ASER.INP");
            cboSource.Items.Add("Compute Daily Avg From ASER.INP");
        }

        /// <summary>
        /// Reverses AlgaeSetControls for the source index, I0 and PARadj. An unselected combo
        /// stores -1 in IWQSUN, and unparsable text stores 0.
        /// </summary>
        private void AggaeGetControls()
        {
            wq.IWQSUN = cboSource.SelectedIndex;
            float.TryParse(txtDailyAvg.Text, out wq.I0);
            float.TryParse(txtFracSR.Text, out wq.PARadj);
        }

        /// <summary>
        /// Writes the single value GenOpts.Def[classID] into every cell l (0 to LC-1) and layer c
        /// (0 to KC-1) of wq.IC[classID]. A classID at or past the first dimension of IC is
        /// skipped, so nothing is written for it.
        /// </summary>
        private void assignConstantIC(int classID)
        {
            for (int l = 0; l < m_model.Grid.LC; l++)
            {
                for (int c = 0; c < m_model.Grid.KC; c++)
                {
                    if (classID < wq.IC.GetLength(0))
                    {
                        float.TryParse(EVRALIX.EE_General.GenOpts.Def[classID], out wq.IC[classID][l][c]);
                    }
                }
            }
        }

        /// <summary>
        /// Entries are laid out as the water-quality classes first, then the phytoplankton at
        /// offset wq.Classes.Count, then the zooplankton at the running nRec. With 19 classes, 3
        /// phytoplankton and 2 zooplankton, slots 0–18 are water quality, 19–21 phytoplankton and
        /// 22–23 zooplankton, for nOpts = 24. The prompt for water-quality class n comes from
        /// m_params[n + 9].
        /// </summary>
        private void btnBoundaryConditions_West_Click(System.Object sender, System.EventArgs e)
        {
            // The option count is 19 fixed water-quality variables plus one per phytoplankton
            // class plus NZOOP zooplankton. zooph is checked for null here, as in the loop further
            // down.
            int nOpts = 19 + ((m_phytoClasses != null) ? m_phytoClasses.Count : 0) + ((zooph != null) ? zooph.NZOOP : 0);
            EVRALIX.EE_General.GenOpts.Caption = "Constant Atmospheric Wet Deposition";
            EVRALIX.EE_General.GenOpts.nOpts = nOpts;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            // nRec counts the filled entries. It is both the next free slot and the number of
            // values written back on OK.
            int nRec = 0;
            for (int n = 0; n < wq.Classes.Count; n++)
            {
                EVRALIX.EE_General.GenOpts.Prompt[n] = m_params[n + 9].NameWithUnits();
                EVRALIX.EE_General.GenOpts.Def[n] = wq.WQATM[n].ToString();
                nRec += 1;
            }
            if (m_phytoClasses != null)
            {
                // At this point phytoOffset equals nRec, since each water-quality class added one
                // entry.
                int phytoOffset = wq.Classes.Count;
                for (int n = 0; n < m_phytoClasses.Count; n++)
                {
                    EVRALIX.EFDC.PhytoplanktonClass phyt = m_phytoClasses[n];
                    EVRALIX.EE_General.GenOpts.Prompt[n + phytoOffset] = phyt.NameWithUnits();
                    EVRALIX.EE_General.GenOpts.Def[n + phytoOffset] = wq.WQATM[n + phytoOffset].ToString();
                    nRec += 1;
                }
            }
            if (zooph != null)
            {
                for (int n = 0; n < m_ZooClasses.Count; n++)
                {
                    EVRALIX.EFDC.ZooplanktonClass ph = m_ZooClasses[n];
                    EVRALIX.EE_General.GenOpts.Prompt[nRec] = ph.NameWithUnits();
                    EVRALIX.EE_General.GenOpts.Def[nRec] = wq.WQATM[nRec].ToString();
                    nRec += 1;
                }
            }
            EVRALIX.frmOptionView frm = new EVRALIX.frmOptionView(null, false);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Every filled entry, water-quality, phytoplankton and zooplankton, is written
                // back to WQATM.
                for (int n = 0; n < nRec; n++)
                {
                    float.TryParse(EVRALIX.EE_General.GenOpts.Def[n], out wq.WQATM[n]);
                }
            }
            else
            {
                var _ = frm.DialogResult;
            }
        }

        /// <summary>
        /// Mirrors the wet deposition handler, but reads and writes XDSL and builds each prompt
        /// from the parameter description plus units.
        /// </summary>
        private void btnBoundaryConditions_Dry_Click(System.Object sender, System.EventArgs e)
        {
            int nOpts = 19 + ((m_phytoClasses != null) ? m_phytoClasses.Count : 0) + ((zooph != null) ? zooph.NZOOP : 0);
            EVRALIX.EE_General.GenOpts.Caption = "Constant Atmospheric Dry Deposition";
            EVRALIX.EE_General.GenOpts.nOpts = nOpts;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            int nRec = 0;
            for (int n = 0; n < wq.Classes.Count; n++)
            {
                // Class index 20 gets MPN units and every other class gets g/m²/day. Index 20 is
                // reached only when wq.Classes holds more than 20 classes.
                if (n == 20)
                {
                    EVRALIX.EE_General.GenOpts.Prompt[n] = m_params[n + 9].Desc + " (MPN/m²/day):";
                }
                else
                {
                    EVRALIX.EE_General.GenOpts.Prompt[n] = m_params[n + 9].Desc + " (g/m²/day):";
                }
                EVRALIX.EE_General.GenOpts.Def[n] = wq.XDSL[n].ToString();
                nRec += 1;
            }
            if (m_phytoClasses != null)
            {
                int phytoOffset = wq.Classes.Count;
                for (int n = 0; n < m_phytoClasses.Count; n++)
                {
                    EVRALIX.EFDC.PhytoplanktonClass phyt = m_phytoClasses[n];
                    EVRALIX.EE_General.GenOpts.Prompt[n + phytoOffset] = phyt.NameWithUnits();
                    EVRALIX.EE_General.GenOpts.Def[n + phytoOffset] = wq.XDSL[n + phytoOffset].ToString();
                    nRec += 1;
                }
            }
            if (zooph != null)
            {
                int num = phyto.NALGAE;
                for (int n = 0; n < m_ZooClasses.Count; n++)
                {
                    EVRALIX.EFDC.ZooplanktonClass ph = m_ZooClasses[n];
                    EVRALIX.EE_General.GenOpts.Prompt[nRec] = ph.NameWithUnits();
                    EVRALIX.EE_General.GenOpts.Def[nRec] = wq.XDSL[nRec].ToString();
                    nRec += 1;
                }
            }
            EVRALIX.frmOptionView frm = new EVRALIX.frmOptionView(null, false);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // As with wet deposition, every filled entry is written back to XDSL.
                for (int n = 0; n < nRec; n++)
                {
                    float.TryParse(EVRALIX.EE_General.GenOpts.Def[n], out wq.XDSL[n]);
                }
            }
            else
            {
                var _ = frm.DialogResult;
            }
        }

        /// <summary>
        /// Acts only when NWQV, IWQLVL or the phytoplankton or zooplankton class counts differ from
        /// m_model, and only if the user confirms. Cancel leaves m_model untouched. Otherwise it
        /// installs the edited class lists in phyto and zooph, resizes their arrays, assigns both
        /// modules to m_model, and resizes wq.
        /// </summary>
        private void ApplyChangeNWQV()
        {
            if (wq.NWQV != m_model.WQModule.NWQV || wq.IWQLVL != m_model.WQModule.IWQLVL
                    || (phyto != null && phyto.Classes.Count != m_model.PhytoModule.Classes.Count)
                    || (zooph != null && zooph.Classes.Count != m_model.ZoopModule.Classes.Count))
            {
                if (DialogService.Show("You have made a change in the number of water quality water column variables. Attempting to reassign water quality boundary conditions and settings!  Continue?", "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return;
                int num = 0;
                int numZoo = 0;
                if (phyto != null && m_phytoClasses != null)
                {
                    phyto.Classes = m_phytoClasses;
                    phyto.NALGAE = m_phytoClasses.Count;
                    // ResizeArrays runs after NALGAE is set to the new count.
                    phyto.ResizeArrays();
                    if (phyto != null)
                        m_model.NALGAE = phyto.NALGAE;
                }
                if (zooph != null && m_ZooClasses != null)
                {
                    zooph.Classes = m_ZooClasses;
                    zooph.NZOOP = m_ZooClasses.Count;
                    zooph.ResizeArrays();
                }
                m_model.PhytoModule = phyto;
                m_model.ZoopModule = zooph;
                if (zooph != null)
                    m_model.NZOOP = zooph.NZOOP;
                if (phyto != null)
                    m_model.NALGAE = phyto.NALGAE;
                // An absent module counts as 0 classes. The counts are taken after the class lists
                // are installed, so ResizeNWQVArrays sizes wq for the new phytoplankton and
                // zooplankton totals.
                num = phyto != null ? phyto.NALGAE : 0;
                numZoo = zooph != null ? zooph.NZOOP : 0;
                wq.ResizeNWQVArrays(wq.NWQV, num, numZoo);
                m_model.WQModule.GetDataFrom(wq);
                m_model.WQModule.IWQLVL = wq.IWQLVL;
            }
        }

        /// <summary>
        /// Returns true at the first difference between the form's edits and m_model: a
        /// phytoplankton or zooplankton IsActive flag, or a water-quality ISTRWQ or IsActive. Only
        /// indices present in both lists are compared, so extra entries on either side never count
        /// as a change.
        /// </summary>
        private bool CheckWQParamActiveStatus()
        {
            if (m_phytoClasses != null)
            {
                for (int n = 0; n < m_phytoClasses.Count; n++)
                {
                    if (n < m_model.PhytoModule.Classes.Count && m_model.PhytoModule.Classes[n].IsActive != m_phytoClasses[n].IsActive)
                        return true;
                }
            }
            if (wq.Classes != null)
            {
                for (int n = 0; n < wq.Classes.Count; n++)
                {
                    if (n < m_model.WQModule.Classes.Count)
                    {
                        if (m_model.WQModule.Classes[n].ISTRWQ != wq.Classes[n].ISTRWQ)
                            return true;
                        if (m_model.WQModule.Classes[n].IsActive != wq.Classes[n].IsActive)
                            return true;
                    }
                }
            }
            if (zooph != null && m_model.IsZooplanktonOn)
            {
                for (int n = 0; n < m_ZooClasses.Count; n++)
                {
                    if (n < m_model.ZoopModule.Classes.Count && m_model.ZoopModule.Classes[n].IsActive != m_ZooClasses[n].IsActive)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// If no flag changed, the copy runs without a prompt. If a flag changed and the user
        /// cancels, the method returns before copying, and m_model keeps its old flags.
        /// </summary>
        private void UpdateWQParamStatus()
        {
            if (CheckWQParamActiveStatus())
            {
                if (DialogService.Show("You updated the Kinetics Computation Option!  Continue?", "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return;
            }
            if (m_phytoClasses != null)
            {
                for (int n = 0; n < m_phytoClasses.Count; n++)
                {
                    if (n < m_model.PhytoModule.Classes.Count)
                        m_model.PhytoModule.Classes[n].IsActive = m_phytoClasses[n].IsActive;
                }
            }
            if (wq.Classes != null)
            {
                for (int n = 0; n < wq.Classes.Count; n++)
                {
                    if (n < m_model.WQModule.Classes.Count)
                    {
                        m_model.WQModule.Classes[n].ISTRWQ = wq.Classes[n].ISTRWQ;
                        m_model.WQModule.Classes[n].IsActive = wq.Classes[n].IsActive;
                    }
                }
            }
            if (zooph != null && m_model.IsZooplanktonOn)
            {
                for (int n = 0; n < m_ZooClasses.Count; n++)
                {
                    // Classes past the model's count are skipped, so ZoopModule.Classes is
                    // indexed only within its own count.
                    if (n < m_model.ZoopModule.Classes.Count)
                        m_model.ZoopModule.Classes[n].IsActive = m_ZooClasses[n].IsActive;
                }
            }
        }

        /// <summary>
        /// IWQLVL and a snapshot of the phytoplankton module are taken after ApplyChangeNWQV and
        /// UpdateWQParamStatus have pushed edits into m_model. Both are restored once the series
        /// editor returns. Any change the editor makes to these two is therefore discarded, and
        /// m_model.PhytoModule ends as the new module bk rather than the form's phyto object.
        /// </summary>
        private void btnBoundaryConditions_Edit_Click(System.Object sender, System.EventArgs e)
        {
            refreshMainMenu = true;
            int lvl = m_model.WQModule.IWQLVL;
            ApplyChangeNWQV();
            UpdateWQParamStatus();
            EVRALIX.EFDC.PhytoplanktonModule bk = new EVRALIX.EFDC.PhytoplanktonModule(m_model);
            bk.GetDataFrom(m_model.PhytoModule);
            // The refreshMainMenu value set to true above is replaced by the out value the editor
            // returns.
            if (wq.CWQSR.Count > 0)
                EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(this.m_parent, m_model, ref wq.CWQSR, EVRALIX.Common.Enums.DataSeriesType.SolarRad, 1, out refreshMainMenu);
            else
                EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(this.m_parent, m_model, ref wq.CWQSR, EVRALIX.Common.Enums.DataSeriesType.SolarRad, 0, out refreshMainMenu);
            wq.NWQCSR = DeepCopyByExpressionTrees.DeepClone<int[]>(m_model.WQModule.NWQCSR);
            txtWQTimeSerieNumML.Text = wq.CWQSR.Count.ToString();
            m_model.WQModule.IWQLVL = lvl;
            m_model.PhytoModule = bk;
        }

        private void btnBoundaryConditions_Import_Click(System.Object sender, System.EventArgs e)
        {
            ImportConvertPointSource(true);
        }

        /// <summary>
        /// Lists up to 19 water-quality ISTRWQ values (capped also by wq.Classes.Count), then each
        /// phytoplankton and zooplankton IsActive flag as "1" or "0". ni tracks the next free slot.
        /// </summary>
        private void btnKineticOption_Param_Click(System.Object sender, System.EventArgs e)
        {
            int ni = 0;
            int n = 0;
            int num = 19;
            EVRALIX.EE_General.GenOpts.Caption = string.Format("Kinetics Computation Option");
            EVRALIX.EE_General.GenOpts.nOpts = 19 + ((m_phytoClasses != null) ? m_phytoClasses.Count : 0) + m_ZooClasses.Count;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            for (int n_ = 0; n_ < num; n_++)
            {
                if (n_ < wq.Classes.Count)
                {
                    EVRALIX.EE_General.GenOpts.Prompt[n_] = m_params[n_ + 9].Desc;
                    EVRALIX.EE_General.GenOpts.Def[n_] = wq.Classes[n_].ISTRWQ.ToString();
                    ni++;
                }
            }
            if (m_phytoClasses != null)
            {
                n = wq.Classes.Count;
                for (int n_ = 0; n_ < m_phytoClasses.Count; n_++)
                {
                    EVRALIX.EE_General.GenOpts.Prompt[n_ + n] = m_phytoClasses[n_].Name;
                    EVRALIX.EE_General.GenOpts.Def[n_ + n] = m_phytoClasses[n_].IsActive ? "1" : "0";
                    ni++;
                }
            }
            if (zooph != null)
            {
                for (int n_ = 0; n_ < m_ZooClasses.Count; n_++)
                {
                    EVRALIX.EE_General.GenOpts.Prompt[ni] = m_ZooClasses[n_].Name;
                    EVRALIX.EE_General.GenOpts.Def[ni] = m_ZooClasses[n_].IsActive ? "1" : "0";
                    ni++;
                }
            }
            EVRALIX.frmOptionView frm = new EVRALIX.frmOptionView(null, false);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // n is reused as the running index into Def and moves through the three groups in
                // the same order they were filled.
                n = 0;
                for (int n_ = 0; n_ < wq.Classes.Count; n_++)
                {
                    // An ISTRWQ outside 0..1 is forced to 1, so entering 5 stores 1. Text that
                    // does not parse yields 0, which is in range and kept.
                    int.TryParse(EVRALIX.EE_General.GenOpts.Def[n_], out wq.Classes[n_].ISTRWQ);
                    if (wq.Classes[n_].ISTRWQ < 0 || wq.Classes[n_].ISTRWQ > 1)
                        wq.Classes[n_].ISTRWQ = 1;
                    n += 1;
                }
                for (int n_ = 0; n_ < ((m_phytoClasses != null) ? m_phytoClasses.Count : 0); n_++)
                {
                    int.TryParse(EVRALIX.EE_General.GenOpts.Def[n], out ni);
                    // A class is active only when the entry parses to exactly 1. "2" or unparsable
                    // text makes it inactive.
                    m_phytoClasses[n_].IsActive = ni == 1;
                    n += 1;
                }
                if (zooph != null)
                {
                    for (int n_ = 0; n_ < m_ZooClasses.Count; n_++)
                    {
                        int.TryParse(EVRALIX.EE_General.GenOpts.Def[n], out ni);
                        m_ZooClasses[n_].IsActive = ni == 1;
                        n += 1;
                    }
                }
                // For WQ102 with more than 22 options, entry 22 is read as IDNOTRVA. When it
                // changes, WQALGMP is resized to LC columns if positive, or to 0 otherwise. Any
                // nonzero value is then stored as NWQV + 1 (IsWQ102 is true here), so NWQV = 22
                // stores 23.
                if (wq.IsWQ102 && EVRALIX.EE_General.GenOpts.nOpts > 22)
                {
                    int nIDNOTRVA = 0;
                    int.TryParse(EVRALIX.EE_General.GenOpts.Def[22], out nIDNOTRVA);
                    if (nIDNOTRVA != wq.IDNOTRVA)
                    {
                        if (nIDNOTRVA > 0)
                            ResizeWQArray(m_model.Grid.LC);
                        else
                            ResizeWQArray(0);
                    }
                    wq.IDNOTRVA = nIDNOTRVA;
                    if (wq.IDNOTRVA != 0)
                        wq.IDNOTRVA = wq.IsWQ102 ? wq.NWQV + 1 : wq.NWQV;
                }
                // After OK, the form is rebuilt in this order with isloading raised; on cancel no
                // rebuild happens.
                cboKineticOption_SelectedValueChanged(sender, e);
                isloading = true;
                InititizeData(false);
                BindGridIC();
                KineticSetControls();
                NutrientSetControls();
                AlgaeSetControls();
                BenthicSetControl();
                CloneData();
                isloading = false;
            }
            else
            {
                var _ = frm.DialogResult;
            }
        }

        /// <summary>
        /// WQALGMP becomes a 9 by size array.
        /// </summary>
        private void ResizeWQArray(int size)
        {
            ArrayResize.Resize2D<float>(ref wq.WQALGMP, 9, size);
        }

        /// <summary>
        /// The zones dialog receives wq, phyto and the first edited phytoplankton class, or null
        /// when there is none. On OK, the zone arrays in phyto, zooph and wq are resized to the new
        /// NWQZ before zone 0's reaeration option, KRO and adjustment are read from KineticZones
        /// rows 0, 1 and 3.
        /// </summary>
        private void btnKineticZoneModify_Click(System.Object sender, System.EventArgs e)
        {
            EVRALIX.EFDC.PhytoplanktonClass phy = (phyto == null || m_phytoClasses == null || m_phytoClasses.Count <= 0) ? null : m_phytoClasses[0];
            frmWQZones frm = new frmWQZones(wq, phyto, phy);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                txtKineticNumZones.Text = wq.NWQZ.ToString();
                if (phyto != null)
                    phyto.ResizeArraysNWQZ(wq.NWQZ);
                if (zooph != null)
                    zooph.ResizeArraysNWQZ(wq.NWQZ);
                if (wq != null)
                {
                    wq.ResizeNWQZArrays(wq.m_NWQZ);
                    cbxReaerationOpt.SelectedIndex = (int)wq.KineticZones[0, 0];
                    txtKRO.Text = wq.KineticZones[1, 0].ToString();
                    txtReadAdj.Text = wq.KineticZones[3, 0].ToString();
                }
            }
        }

        /// <summary>
        /// Names are built in IC class order: 19 descriptions from m_params[9] to m_params[27],
        /// then each phytoplankton and zooplankton class. On OK, IC is replaced by the dialog's
        /// results and the averages grid is rebound.
        /// </summary>
        private void btnInitialConditions_Varying_Click(System.Object sender, System.EventArgs e)
        {
            System.Collections.Generic.List<string> aNames = new System.Collections.Generic.List<string>();
            int num = 19;
            for (int n = 0; n < num; n++)
                aNames.Add(m_params[n + 9].Desc);
            if (phyto.Classes != null)
            {
                for (int n = 0; n < phyto.Classes.Count; n++)
                {
                    EVRALIX.EFDC.PhytoplanktonClass ph = phyto.Classes[n];
                    aNames.Add(ph.ToString());
                }
            }
            if (zooph != null)
            {
                for (int n = 0; n < zooph.Classes.Count; n++)
                {
                    EVRALIX.EFDC.ZooplanktonClass ph = zooph.Classes[n];
                    aNames.Add(ph.ToString());
                }
            }
            frmInterpClass<string> frm = new frmInterpClass<string>(m_model.Grid, wq.IC, aNames, 0, 8);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                wq.IC = frm.Results;
                BindWQAVG();
            }
        }

        /// <summary>
        /// When IC is null, a 1 by LC by KC array is created first, so there is always at least one
        /// class to average. ICStats is cleared, and each class's water-column average from
        /// WCAverage is passed to BindGridAVG.
        /// </summary>
        private void BindWQAVG()
        {
            if (wq.IC == null)
            {
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref wq.IC, 1, m_model.Grid.LC, m_model.Grid.KC);
            }
            wq.ICStats = null;
            float[][] avgs = new float[wq.IC.Length][];
            for (int n = 0; n < wq.IC.Length; n++)
            {
                avgs[n] = wq.WCAverage(wq.IC[n], -1);
            }
            BindGridAVG(avgs);
        }

        /// <summary>
        /// On OK, 0.0f is written into classes 0 to NWQV-1 only. IC entries past NWQV keep their
        /// values. Cancel changes nothing.
        /// </summary>
        private void btnInitialConditions_Init_Click(System.Object sender, System.EventArgs e)
        {
            if (DialogService.Show("Initializing the water column IC's to the constant values.", EVRALIX.EE.EE_Config.ApplicationName(), MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                for (int j = 0; j < m_model.Grid.LC; j++)
                {
                    for (int k = 0; k < m_model.Grid.KC; k++)
                    {
                        for (int n = 0; n < wq.NWQV; n++)
                        {
                            // Only layers below the cell's KL are reset, each at its own layer.
                            if (k < m_model.Grid.Cells[j].KL)
                                wq.IC[n][j][k] = 0.0f;
                        }
                    }
                }
                BindWQAVG();
                DialogService.Show("Finished Initializing WQ variables.", EVRALIX.EE.EE_Config.ApplicationName());
            }
        }
    }
}
