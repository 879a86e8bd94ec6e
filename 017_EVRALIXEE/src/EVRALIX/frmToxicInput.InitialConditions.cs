/*
 * Edits the chemical fate (contaminant) settings of one model and writes the edits back to it. The
 * contaminant count drives the size of the working concentration arrays and of the contaminant
 * list shown in the selector. Two grids show partition coefficients and fractional POC values for
 * the selected class, and the text boxes, radio buttons and grid edits write straight into the
 * model objects. `_mEntities` with index `iTox` is the selected contaminant, and `m_Loading` is
 * set during programmatic updates so that `dgvToxic_0_CellValueChanged` ignores them. On OK,
 * values are gathered into `m_ToxMod`, quantities are activated and subscribers are told to
 * refresh.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.EFDC.Parameter;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX
{
    public partial class frmToxicInput : frmBase
    {
        #region Form events

        private void ChangeNTOX()
        {
            int NTOX;

            // Starts at 0 so that text which fails to parse leaves a count of zero.
            NTOX = 0;

            //Check to make sure # of scalars is valid
            if (!DataValid.NumericTextValid(errSed, tbxnToxics, "The number of Chemical Fate and Transport is invalid.", null, -1, 0f, 100))
                return;

            // Text that does not parse as an int gives 0, which empties the contaminant list
            // below.
            NTOX = tbxnToxics.Text.ParseTo<int>(0);

            // An unchanged count skips the array resize and list rebuild, so existing classes and
            // the selection are kept.
            if (NTOX == this.m_NTOX)
                return;

            this.m_NTOX = NTOX;

            var newList = new EntityRepository<ChemFateClass>();

            // The message is only a warning; the method keeps going and resizes to the new count.
            if (m_NTOX > 100)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("The number of Chemical Fate and Transport is too big!",
                    "Number of Chemical Fate and Transport", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                tbxnToxics.Focus();
            }

            // Water column concentrations are sized contaminants × `m_LC` × `m_KC`, and bed
            // concentrations use `m_model.KB` as the last dimension.
            ArrayResize.Resize3D(ref ToxWC, this.m_NTOX, this.m_LC, this.m_KC);
            ArrayResize.Resize3D(ref SLayTox, this.m_NTOX, this.m_LC, this.m_model.KB);

            // The class counts of these parameters follow the contaminant count. A parameter the
            // model lacks is skipped.
            // left out: the current Parameters enum has no OCDEP or TOXCom member
            // var parameter = m_model.GetParameter(Parameters.OCDEP);
            // if (parameter != null)
            // {
                // parameter.Classes = m_NTOX;
            // }

            // parameter = m_model.GetParameter(Parameters.TOXCom);
            // if (parameter != null)
            // {
                // parameter.Classes = m_NTOX;
            // }

            for (int i = 0; i < this.m_NTOX; i++)
            {
                // Existing classes are kept by position and new ones are appended. Going from 2 to
                // 4 keeps classes 1–2 and adds "Contaminant 3" and "Contaminant 4"; going from 4
                // to 2 keeps only the first two.
                if (i >= _mEntities.Count)
                {
                    var newClass = new ChemFateClass(i + 1);
                    // A new class gets its per-sediment arrays sized for `m_NSED` cohesive and
                    // `m_NSND` non-cohesive classes.
                    newClass.Resize(ResizeKind.COPY, new int[] { m_NSED, m_NSND });
                    newClass.Name = "Contaminant " + (i + 1);

                    newList.Add(newClass);
                }
                else
                {
                    newList.Add(_mEntities[i]);
                }
            }
            _mEntities = newList;

            // Keeps the selection but clamps it to the last valid index. With item 3 selected and
            // a new count of 2, `iTox` becomes 1.
            this.iTox = Math.Min(this.cbxToxic.SelectedIndex, this.m_NTOX - 1);
            // Clearing the data source first makes the combo box rebind to the new class list
            // instead of keeping the old binding.
            cbxToxic.DataSource = null;
            this.cbxToxic.DataSource = _mEntities.ClassList;
            this.cbxToxic.SelectedIndex = this.iTox;

            // Writes the parsed count back, so text such as "03" is shown as "3".
            this.tbxnToxics.Text = this.m_NTOX.ToString();
        }

        /// <summary>
        /// Applies per-option POC control enable rules based on selected POC sorption model.
        /// </summary>
        private void ApplyPocOptionEnableRules()
        {
            // WC POC controls
            btnAssignPOCW.Enabled = rdbPOCPVary.Checked || rdbPOCPwVaryfPOC.Checked;
            // A constant POC value is typed in only when the constant option is chosen. Otherwise
            // the assign button handles spatial values.
            tbxSTPOCWC.Enabled = rdbPOCCons.Checked;
            // The average box is enabled together with the assign button, so it is active only for
            // the spatially varying options.
            txtAvgPOCWC.Enabled = btnAssignPOCW.Enabled;

            // Bed POC controls
            btnAssignPOCB.Enabled = rdbPOCBPVary.Checked || rdbPOCBPwVaryfPOC.Checked;
            // The same rules as the water column, applied to the bed controls.
            tbxSTPOCSedB.Enabled = rdbPOCBCons.Checked;
            txtAvgPOCB.Enabled = btnAssignPOCB.Enabled;
        }

        /// <summary>
        /// Builds the partition coefficient grid for `m_toxClass`. Rows are fixed: WC coefficient,
        /// WC flag, WC exponent and bed coefficient. The columns depend on the ISTOC setting.
        /// </summary>
        private void BindDgvToxic_0()
        {
            DataTable oTable = new DataTable("dgvToxic_0");
            DataRow row = null;
            // ISTOC 0, 2 and 3 use sediment-based coefficients, one column per sediment class.
            // Every other value shows only the organic carbon DOC and POC pair.
            if (m_toxClass.Partitioning.ISTOC == 0 || m_toxClass.Partitioning.ISTOC == 2 || m_toxClass.Partitioning.ISTOC == 3)
            {
                oTable.Columns.Add("Parameter");

                for (int i = 0; i < m_NSXD; ++i)
                {
                    // Cohesive classes come first. With `m_NSED` = 2 and `m_NSXD` = 3, the columns
                    // are Co1, Co2, NCo1.
                    if (i >= m_NSED)
                    {
                        oTable.Columns.Add($"NCo{i - m_NSED + 1}");
                    }
                    else
                    {
                        oTable.Columns.Add($"Co{i + 1}");
                    }
                }
                // ISTOC 2 adds a DOC column after the sediment columns, at index `m_NSXD` + 1.
                if (m_toxClass.Partitioning.ISTOC == 2)
                {
                    oTable.Columns.Add("DOC");
                }

                for (int i = 0; i < 4; ++i)
                {
                    row = oTable.NewRow();
                    oTable.Rows.Add(row);
                }

                oTable.Rows[0][0] = "WC Partition Coeff (l/mg)";
                oTable.Rows[1][0] = "WC Solids Based Flag (0 or 1)";
                oTable.Rows[2][0] = "WC Solids Exponent (if Flag=1) ";
                oTable.Rows[3][0] = "Bed Partition Coeff (l/mg)";


                for (int i = 0; i < m_NSXD; ++i)
                {
                    // Classes beyond the length of the stored coefficient list get no values, so
                    // their cells stay empty.
                    if (i < m_toxClass.Partitioning.SedimentBased.WcCoefficient.Count)
                    {
                        // The grid shows the absolute value of each coefficient, and every value
                        // is formatted with a leading space.
                        oTable.Rows[0][i + 1] = $" {Math.Abs(m_toxClass.Partitioning.SedimentBased.WcCoefficient[i]):G6}";
                        // There is a single flag value, so every column repeats it.
                        oTable.Rows[1][i + 1] = $" {Convert.ToSingle(m_toxClass.Partitioning.SedimentBased.WcOption):G6}";
                        oTable.Rows[2][i + 1] = $" {Convert.ToSingle(m_toxClass.Partitioning.SedimentBased.Exponent[i]):G6}";
                        oTable.Rows[3][i + 1] = $" {Math.Abs(m_toxClass.Partitioning.SedimentBased.BedCoefficient[i]):G6}";
                    }

                }
                if (m_toxClass.Partitioning.ISTOC == 2)
                {
                    var col = m_NSXD + 1;
                    oTable.Rows[0][col] = $" {m_toxClass.Partitioning.OrganicCarbonBased.WcCoefficient[0]:G6}";
                    // The flag and exponent do not apply to the DOC column and are shown as NA.
                    // The cell handler never reads them back.
                    oTable.Rows[1][col] = "NA";
                    oTable.Rows[2][col] = "NA";
                    oTable.Rows[3][col] = $" {m_toxClass.Partitioning.OrganicCarbonBased.BedCoefficient[0]:G6}";

                }
            }
            else
            {
                oTable.Columns.Add("Parameter");
                for (int i = 0; i < 2; ++i)
                {
                    if (i == 0)
                        oTable.Columns.Add("DOC");
                    else
                        oTable.Columns.Add("POC");
                }

                for (int i = 0; i < 4; ++i)
                {
                    row = oTable.NewRow();
                    oTable.Rows.Add(row);
                }

                oTable.Rows[0][0] = "WC Partition Coeff (l/mg)";
                oTable.Rows[1][0] = "WC Solids Based Flag (0 or 1)";
                oTable.Rows[2][0] = "WC Solids Exponent (if Flag=1) ";
                oTable.Rows[3][0] = "Bed Partition Coeff (l/mg)";

                for (int i = 1; i < 3; ++i)
                {
                    // Column 1 maps to organic carbon index 0 (DOC) and column 2 to index 1 (POC).
                    oTable.Rows[0][i] = $" {m_toxClass.Partitioning.OrganicCarbonBased.WcCoefficient[i - 1]:G6}";
                    oTable.Rows[1][i] = $" {Convert.ToSingle(m_toxClass.Partitioning.OrganicCarbonBased.WcOption):G6}";
                    oTable.Rows[2][i] = $" {Convert.ToSingle(m_toxClass.Partitioning.OrganicCarbonBased.Exponent[i - 1]):G6}";
                    oTable.Rows[3][i] = $" {Convert.ToSingle(m_toxClass.Partitioning.OrganicCarbonBased.BedCoefficient[i - 1]):G6}";
                }
            }

            // Row header selection is set before binding because the new columns default to
            // automatic sorting. Column header selection is not allowed while any column can sort
            // automatically.
            this.dgvToxic_0.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

            this.dgvToxic_0.DataSource = oTable;

            //The Sorting needs to be disabled
            this.dgvToxic_0.Columns[0].ReadOnly = true;
            dgvToxic_0.RowHeadersDefaultCellStyle.BackColor = SystemColors.Control;
            dgvToxic_0.RowHeadersVisible = false;
            // Every column must be non-sortable before the switch to column header selection
            // below, or the grid throws.
            dgvToxic_0.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);

            this.dgvToxic_0.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
        }

        private void UpdateFractionalPocGrid()
        {
            // With no organic carbon options loaded there is nothing to show, and the grid's
            // visibility is left unchanged.
            OrganicCarbonOptions orgCarb = m_ToxMod?.ControlData?.OrganicCarbonOptions;
            if (orgCarb == null)
                return;

            int istoc = m_toxClass?.Partitioning?.ISTOC ?? 0;
            // The fractional POC grid is needed when ISTOC is above 1 or when water or bed POC
            // uses option 2. For example, ISTOC 0 with bed POC option 2 shows it.
            var show = istoc > 1 || orgCarb.PocWater.Icflag == 2 || orgCarb.PocBed.Icflag == 2;

            dgvToxic_1.Visible = show;

            if (show)
                BindDgvToxic_1();

        }

        /// <summary>
        /// Builds the two-row fractional POC grid (water column and bed) with one column per
        /// sediment class. Values come from the model's organic carbon options.
        /// </summary>
        private void BindDgvToxic_1()
        {
            DataTable oTable = new DataTable("dgvToxic_1");
            DataRow row = null;

            oTable.Columns.Add("FOC's");

            for (int i = 0; i < this.m_NSXD; ++i)
            {
                // Column naming matches the partition grid, but the cohesive count is read from
                // `m_model.NSED`.
                if (i > m_model.NSED - 1)
                {
                    oTable.Columns.Add($"NCo{i - m_model.NSED + 1}");
                }
                else
                {
                    oTable.Columns.Add($"Co{i + 1}");
                }
            }

            for (int i = 0; i < 2; ++i)
            {
                row = oTable.NewRow();
                oTable.Rows.Add(row);
            }

            oTable.Rows[0][0] = "Water Column ";
            oTable.Rows[1][0] = "Sediment Bed ";
            var orgCarb = m_model.ChemFate.ControlData.OrganicCarbonOptions;
            for (int i = 0; i < m_NSXD; ++i)
            {
                // Each row is filled only as far as its fraction list reaches, so shorter lists
                // leave trailing cells empty.
                if (i < orgCarb.PocWater.Fraction.Count)
                {
                    oTable.Rows[0][i + 1] = $" {orgCarb.PocWater.Fraction[i]:G6}";
                }
                if (i < orgCarb.PocBed.Fraction.Count)
                {
                    oTable.Rows[1][i + 1] = $" {orgCarb.PocBed.Fraction[i]:G6}";
                }
            }
            this.dgvToxic_1.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

            this.dgvToxic_1.DataSource = oTable;
            this.dgvToxic_1.Columns[0].ReadOnly = true;
            // Sets the minimum width on columns 1 through `m_NSED` + `m_NSND`.
            for (int i = 1; i <= m_NSED + m_NSND; i++)
            {
                dgvToxic_1.Columns[i].MinimumWidth = 50;
            }

            dgvToxic_1.RowHeadersDefaultCellStyle.BackColor = SystemColors.Control;

            // As in the partition grid, sorting is turned off before switching to column header
            // selection.
            dgvToxic_1.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
            dgvToxic_1.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
        }

        private void tbxWCIC_TextChanged(object sender, EventArgs e)
        {
            // Text that does not parse leaves the stored constant unchanged, so partial input such
            // as "-" does not clear it.
            if (float.TryParse(tbxWCIC.Text, out float value))
                _mEntities[iTox].InitialConditionsWater.IcConstant = value;
        }

        private void tbxBedIC_TextChanged(object sender, EventArgs e)
        {
            if (float.TryParse(tbxBedIC.Text, out float value))
                _mEntities[iTox].InitialConditionsBed.IcConstant = value;
        }

        private void rdbBedMass_CheckedChanged(object sender, EventArgs e)
        {
            // The same handler serves all bed unit radio buttons and fires on both the uncheck and
            // the check. The loop finds whichever button is checked now.
            foreach (Control ctrl in grbBedSpec.Controls)
            {
                if (ctrl is RadioButton && ((RadioButton)ctrl).Checked)
                {
                    // Each button's Tag holds its unit code. A Tag that does not parse keeps the
                    // current units.
                    m_ToxMod.ControlData.BedInputUnits = Parse.ParseInt(ctrl.Tag.ToString(), m_ToxMod.ControlData.BedInputUnits);
                    break;
                }
            }
        }

        /// <summary>
        /// Sets "C-9.  Initial Bed and Water Column Concentrations: dialog elements from Toxic Model
        /// </summary>
        private void SetICTab()
        {
            // Checking a button here raises its CheckedChanged event, which writes the same unit
            // code straight back.
            m_Loading = true;
            foreach (Control ctrl in grbBedSpec.Controls)
            {
                if (ctrl is RadioButton && ctrl.Tag != null && m_ToxMod.ControlData.BedInputUnits == Parse.ParseInt(ctrl.Tag.ToString(), 0))
                {
                    ((RadioButton)ctrl).Checked = true;
                    break;
                }
            }
            m_Loading = false;

            // Flag 0 means a constant initial condition; any other flag means spatial values.
            chkConstantWC.Checked = m_toxClass.InitialConditionsWater.Icflag == 0 ? true : false;
            // The handlers are called directly because CheckedChanged does not fire when the state
            // is already correct, and dependent controls must still be refreshed.
            chkConstantWC_CheckedChanged(null, null);
            chkConstantBed.Checked = m_toxClass.InitialConditionsBed.Icflag == 0 ? true : false;
            chkConstantBed_CheckedChanged(null, null);
            // Runs last so that the no-bed-layer rules override the state just loaded.
            ApplyBedLayerAvailability();
        }

        private void ApplyBedLayerAvailability()
        {
            // Applies only when a model exists and has no bed layers.
            if (m_model == null || m_model.KB > 0)
                return;

            // Beds cannot be stored without bed layers, so keep the page warning-free and use constant IC only.
            chkConstantBed.Checked = true;
            // Locked after being forced to constant, so spatial bed input cannot be chosen.
            chkConstantBed.Enabled = false;
            tbxBedIC.Enabled = true;
            btnAssignBedIC.Enabled = false;

            toolTip1.SetToolTip(chkConstantBed, "No sediment bed layers (Sediment Layers = 0). Spatial bed values cannot be stored.");
            toolTip1.SetToolTip(btnAssignBedIC, "No sediment bed layers (Sediment Layers = 0). Spatial bed values cannot be stored.");
            toolTip1.SetToolTip(txtAvg, "No sediment bed layers (Sediment Layers = 0). Spatial bed values cannot be stored.");
        }

        /// <summary>
        /// Sets values updated in "C-9.  Initial Bed and Water Column Concentrations: dialog elements from Toxic Model
        /// </summary>
        private void GetICTab()
        {
            // The reverse of `SetICTab`: unchecked gives flag 1 (spatial) and checked gives flag 0
            // (constant).
            m_toxClass.InitialConditionsBed.Icflag = !chkConstantBed.Checked ? 1 : 0;
            m_toxClass.InitialConditionsWater.Icflag = !chkConstantWC.Checked ? 1 : 0;

            foreach (Control ctrl in grbBedSpec.Controls)
            {
                if (ctrl is RadioButton && ctrl.Tag != null && ((RadioButton)ctrl).Checked)
                {
                    m_ToxMod.ControlData.BedInputUnits = Parse.ParseInt(ctrl.Tag.ToString(), m_ToxMod.ControlData.BedInputUnits);
                    break;
                }
            }

            // These write to `m_toxClass`, unlike the text-changed handlers, which write to
            // `_mEntities[iTox]`.
            if (float.TryParse(tbxBedIC.Text, out var bedIc))
                m_toxClass.InitialConditionsBed.IcConstant = bedIc;
            if (float.TryParse(tbxWCIC.Text, out var wcIc))
                m_toxClass.InitialConditionsWater.IcConstant = wcIc;
        }

        // Assigns the value only when the text parses; otherwise the previous value stays.
        private void TryAssign(string text, Action<float> assign)
        {
            if (float.TryParse(text, out var val))
                assign(val);
        }

        private void tbxSTDOCWC_TextChanged(object sender, EventArgs e)
        {
            TryAssign(tbxSTDOCWC.Text, val => m_ToxMod.ControlData.OrganicCarbonOptions.DocWater.IcConstant = val);
        }

        private void tbxSTDOCSedB_TextChanged(object sender, EventArgs e)
        {
            TryAssign(tbxSTDOCSedB.Text, val => m_ToxMod.ControlData.OrganicCarbonOptions.DocBed.IcConstant = val);
        }

        private void tbxSTPOCWC_TextChanged(object sender, EventArgs e)
        {
            TryAssign(tbxSTPOCWC.Text, val => m_ToxMod.ControlData.OrganicCarbonOptions.PocWater.IcConstant = val);
        }

        private void tbxSTPOCSedB_TextChanged(object sender, EventArgs e)
        {
            TryAssign(tbxSTPOCSedB.Text, val => m_ToxMod.ControlData.OrganicCarbonOptions.PocBed.IcConstant = val);
        }

        private void rdbWCDOC_CheckedChanged(object sender, EventArgs e)
        {
            // A null sender (a direct call) is allowed through. Among buttons sharing this
            // handler, the one being unchecked returns early, so the work runs once per switch.
            var radioButton = sender as RadioButton;

            if (radioButton != null && radioButton.Checked == false)
                return;

            btnAssignDOCW.Enabled = !rdbWCDOC_Const.Checked;
            // Constant DOC enables the value box. Spatial DOC enables the assign button and its
            // average box.
            tbxSTDOCWC.Enabled = !btnAssignDOCW.Enabled;
            txtAvgDOCWC.Enabled = btnAssignDOCW.Enabled;
            // Stores 0 for constant and 1 for spatial, matching the initial condition flags.
            this.m_ToxMod.ControlData.OrganicCarbonOptions.DocWater.Icflag = rdbWCDOC_Const.Checked ? 0 : 1;

            UpdateDocAverages();
        }

        #endregion

        #region Toxic Tab Events

        private void dgvToxic_0_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores changes made while the form is loading or a key handler is updating the
            // grid.
            if (m_Loading)
                return;

            // Reads the whole grid back into the selected class on every change, not just the
            // edited cell.
            var tc = _mEntities[iTox];
            float val = 0;
            int val2 = 0;

            if (tc.Partitioning.ISTOC == 0 || tc.Partitioning.ISTOC == 3 || tc.Partitioning.ISTOC == 2)
            {
                for (int i = 0; i < m_NSXD; ++i)
                {

                    // A cell that is empty or does not parse leaves the stored value unchanged.
                    if (float.TryParse(this.dgvToxic_0.Rows[0].Cells[i + 1].Value.ToString(), out val))
                        tc.Partitioning.SedimentBased.WcCoefficient[i] = val;

                    // The single flag is set from each column in turn, so the last column that
                    // parses wins.
                    if (int.TryParse(this.dgvToxic_0.Rows[1].Cells[i + 1].Value.ToString(), out val2))
                        tc.Partitioning.SedimentBased.WcOption = val2;

                    if (float.TryParse(this.dgvToxic_0.Rows[2].Cells[i + 1].Value.ToString(), out val))
                        tc.Partitioning.SedimentBased.Exponent[i] = val;

                    if (float.TryParse(this.dgvToxic_0.Rows[3].Cells[i + 1].Value.ToString(), out val))
                        tc.Partitioning.SedimentBased.BedCoefficient[i] = val;

                }
                if (tc.Partitioning.ISTOC == 2)
                {

                    // For ISTOC 2 only the DOC coefficients are read back; the NA cells are
                    // skipped.
                    if (float.TryParse(this.dgvToxic_0.Rows[0].Cells[m_NSXD + 1].Value.ToString(), out val))
                        tc.Partitioning.OrganicCarbonBased.WcCoefficient[0] = val;

                    if (float.TryParse(this.dgvToxic_0.Rows[3].Cells[m_NSXD + 1].Value.ToString(), out val))
                        tc.Partitioning.OrganicCarbonBased.BedCoefficient[0] = val;
                }
            }
            else
            {
                // Column i + 1 maps to organic carbon index i, as in `BindDgvToxic_0`.
                for (int i = 0; i < 2; ++i)
                {
                    if (float.TryParse(this.dgvToxic_0.Rows[0].Cells[i + 1].Value.ToString(), out val))
                        tc.Partitioning.OrganicCarbonBased.WcCoefficient[i] = val;

                    if (int.TryParse(this.dgvToxic_0.Rows[1].Cells[i + 1].Value.ToString(), out val2))
                        tc.Partitioning.OrganicCarbonBased.WcOption = val2;

                    if (float.TryParse(this.dgvToxic_0.Rows[2].Cells[i + 1].Value.ToString(), out val))
                        tc.Partitioning.OrganicCarbonBased.Exponent[i] = val;

                    if (float.TryParse(this.dgvToxic_0.Rows[3].Cells[i + 1].Value.ToString(), out val))
                        tc.Partitioning.OrganicCarbonBased.BedCoefficient[i] = val;

                }

            }
            // For ISTOC 2 and above, the index 1 coefficients are overwritten with the index 0
            // values, so they always match after an edit.
            if (tc.Partitioning.ISTOC >= 2)
            {
                tc.Partitioning.OrganicCarbonBased.WcCoefficient[1] = tc.Partitioning.OrganicCarbonBased.WcCoefficient[0];
                tc.Partitioning.OrganicCarbonBased.Exponent[1] = tc.Partitioning.OrganicCarbonBased.Exponent[0];
                tc.Partitioning.OrganicCarbonBased.BedCoefficient[1] = tc.Partitioning.OrganicCarbonBased.BedCoefficient[0];
            }
        }

        private void dgvToxic_1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_Loading)
                return;
        }

        private void dgvToxic_1_KeyDown(object sender, KeyEventArgs e)
        {
            // Sets the loading flag while the shared helper runs, so any cell changes it makes
            // skip the cell-change write-back.
            m_Loading = true;
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvToxic_1);
            m_Loading = false;
        }

        private void dgvToxic_0_KeyDown(object sender, KeyEventArgs e)
        {
            m_Loading = true;
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvToxic_0);
            m_Loading = false;
        }

        #endregion
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Toxic Tab
            GetValues(m_ToxMod);

            // Runs after `GetValues` so that quantities are activated from the updated settings.
            m_model.Parameters.ActivateQuantities();

            // Subscribers get the original sender and null event args.
            if (OnRefreshData != null)
                OnRefreshData(sender, null);
        }

        #region IC's


        private void GetIC_DOC_POC()
        {
            // Copies the form's working arrays into the model, both contaminant concentrations and
            // organic carbon fields.
            OrganicCarbonOptions orgCarb = m_ToxMod.ControlData.OrganicCarbonOptions;

            // set Water Column Data
            m_ToxMod.SetWaterInitialConditions(this.ToxWC);

            // set Sediment Bed Data
            m_ToxMod.SetBedInitialConditions(this.SLayTox);

            // Set Initial conditions for DOC and POC
            orgCarb.DocWater.Data.ReplaceValues(this.DOCW);
            // The DOC and POC fields for water and bed take their values from the `DOCW`, `POCW`,
            // `DOCB` and `POCB` arrays.
            orgCarb.PocWater.Data.ReplaceValues(this.POCW);
            orgCarb.DocBed.Data.ReplaceValues(this.DOCB);
            orgCarb.PocBed.Data.ReplaceValues(this.POCB);

            // The spatial fractional POC values for water and bed come from `FPOCW` and `FPOCB`.
            orgCarb.SpatialFractionalPOCWater.ReplaceValues(this.FPOCW);
            orgCarb.SpatialFractionalPOCBed.ReplaceValues(this.FPOCB);

        }



        #endregion
    }
}
