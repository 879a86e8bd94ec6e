/*
 * Edits the zooplankton groups of a water-quality model in a dialog. A constructor stores the
 * module, and SetControls takes a working list of groups from Classes.Clone(), shows the group
 * count and binds a grid with one column per group. Changing the count in the text box adds or
 * removes entries in that working list. Edit Group briefly puts the working list into the module
 * so the group editor sees it. On OK, GetControls hands the working list to the module and
 * UpdateGroups reads the grid's rows, by fixed position, into each group. Every handler relies on
 * the state that SetControls sets up.
 */
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmZooplankton : frmBase
    {
        protected Form m_parent;
        protected Model m_model;
        /// <summary>
        /// Group count shown in txtNC, used as the number of group columns in the grid and as the
        /// loop bound in UpdateGroups.
        /// </summary>
        private int m_NC;
        private WaterQualityModule m_wq;
        private ZooplanktonModule m_zoomodule;
        /// <summary>
        /// Working list of groups edited by this form; the module receives it in GetControls and,
        /// for the length of the dialog only, in btnEdit_Click.
        /// </summary>
        private Common.Repositories.EntityRepository<ZooplanktonClass> _mEntities;

        private EventHandler OnRefreshData;

        /// <summary>
        /// Used By Designer
        /// </summary>
        public frmZooplankton()
        {
            this.InitializeComponent();
            Icons.ApplyDialogIcon(this);
            SetToolTips();
        }

        public frmZooplankton(Form parent, EventHandler OnRefreshEventHandler, WaterQualityModule wq, ZooplanktonModule module, MainMenuItems item)
            : this()
        {            
            this.m_parent = parent;
            m_wq = wq;     
            m_zoomodule = module;
            // With no module the constructor stops here, so the grid is never bound and the
            // refresh handler is never subscribed.
            if (m_zoomodule == null) return;
            this.m_model = m_zoomodule.Model;           
            this.SetControls(item);
            this.OnRefreshData += OnRefreshEventHandler;
        }

        /// <summary>
        /// Takes the module from the model, so model, its WQModule and that module's SubModules
        /// must be non-null.
        /// </summary>
        public frmZooplankton(Form parent, EventHandler OnRefreshEventHandler, Model model, MainMenuItems item) : this()
        {
            m_parent = parent;
            m_model = model;
            m_wq = m_model.WQModule;
            m_zoomodule = model.WQModule.SubModules.Zoop;
            if (m_zoomodule == null) return;
            
            this.SetControls(item);
            this.OnRefreshData += OnRefreshEventHandler;
        }

        public void SetControls(MainMenuItems item)
        {
            m_NC = m_zoomodule.Classes.Count;
            _mEntities = m_zoomodule.Classes.Clone();
            txtNC.Text = m_NC.ToString();
            // Value is set before Minimum so that the pair stays within range; for example, 3
            // groups give a range of 1 to 3 starting at 1.
            if (m_NC > 0)
            {
                nudNum.Value = 1;
                this.nudNum.Minimum = 1;
            }
            else
            {
                nudNum.Value = 0;
                this.nudNum.Minimum = 0;
            }
            // With zero groups Maximum keeps its previous value; it is only narrowed when there is
            // at least one group.
            if (m_NC > 0)
                nudNum.Maximum = m_NC;
            this.BindClassGrid();
            // Only the parameters tab stays visible.
            tabControl.TabPages.Remove(tabPageModelSetting);
            tabControl.TabPages.Remove(tabPageIC);
            tabControl.TabPages.Remove(tabPageBC);
            
        }

        public void GetControls()
        {
            // The working list must be assigned first, because UpdateGroups writes grid values
            // into m_zoomodule.Classes.
            m_zoomodule.Classes = _mEntities;
            UpdateGroups();
        }

        private void BindClassGrid()
        {
            // Column 0 of the returned table holds the row labels, and columns 1 to m_NC hold one
            // group each, so the table needs at least m_NC + 1 columns.
            var dt = m_zoomodule.SpeciesTable(_mEntities);
            dgvClass.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvClass.DataSource = dt;
            int width = 80;
            for (int i_ = 0; i_ < m_NC; i_++)
            {          
                dgvClass.Columns[i_ + 1].Width = width;
                dgvClass.Columns[i_ + 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            dgvClass.Columns[0].ReadOnly = true;
            dgvClass.Columns[0].Width = 310;
            //disables the sortable function of the datagridview
            dgvClass.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
        }

        void SetToolTips()
        {
            var tt = new ToolTip();
            tt.SetToolTip(this.txtNC, "Number of Zooplankton Groups");
        }

        private void txtNC_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the count the same way that leaving the box does.
            if (e.KeyCode == Keys.Enter)
                this.txtNC_Leave(sender, e);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // The spinner is 1-based, and the check requires that at least one group exists at
            // that position.
            int index = (int)nudNum.Value;
            if (index > 0 && index <= _mEntities.Count)
            {           
                // The module's own list is kept so that it can be restored after the dialog,
                // whatever the result.
                var savedClasses = m_zoomodule.Classes;
                m_zoomodule.Classes = _mEntities;
                // The phytoplankton class count is read from the model, so the Phyto submodule
                // must be set.
                var frm = new frmZooplanktonGroup(m_wq, m_zoomodule, m_model.WQModule.SubModules.Phyto.Classes.Count);  
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The group editor works on the working list, which is taken back after OK
                    // and the grid is rebuilt from it.
                    _mEntities = m_zoomodule.Classes;
                    m_NC = _mEntities.Count;
                    txtNC.Text = m_NC.ToString();
                    this.BindClassGrid();
                }
                // Restoring the list means the module only takes the edits when this form's OK
                // runs GetControls.
                m_zoomodule.Classes = savedClasses;
            }
        }

        /// <summary>
        /// Copies grid values into each group. Column i + 1 belongs to group i. Row 0 is the name,
        /// rows 1 and 2 are not read, and rows 3 to 11 are fixed fields. Rows 12 to 11 + NALGAE are
        /// algae utilizations, row 12 + NALGAE is the maximum ingestion rate, and the fields that
        /// follow run from NALGAE + 13 to NALGAE + 52. For example, with NALGAE = 3 the algae rows
        /// are 12 to 14, ingestion is row 15 and the last field is row 55. Every read cell must
        /// hold a non-null value, because ToString is called on it.
        /// </summary>
        private void UpdateGroups()
        {            
            for (int i = 0; i < m_NC; i++)
            {
                // After GetControls this is the working list, so the updates land in the list the
                // module now holds.
                Common.Repositories.EntityRepository<ZooplanktonClass> ec = m_zoomodule.Classes;
                ec[i].Name = this.dgvClass.Rows[0].Cells[i + 1].Value.ToString();
                ec[i].stoichiometry.silica_to_carbon_ratio = this.dgvClass.Rows[3].Cells[i + 1].Value.ToString().ParseTo(0f);
                ec[i].grazing.prey_threshold = this.dgvClass.Rows[4].Cells[i + 1].Value.ToString().ParseTo(0f);
                ec[i].grazing.halved_grazing_prey_density = this.dgvClass.Rows[5].Cells[i + 1].Value.ToString().ParseTo(0f);
                ec[i].death.critical_DO = this.dgvClass.Rows[6].Cells[i + 1].Value.ToString().ParseTo(0f);
                ec[i].death.zero_DO_rate = this.dgvClass.Rows[7].Cells[i + 1].Value.ToString().ParseTo(0f);
                ec[i].grazing.utilization_of_LPOC = this.dgvClass.Rows[8].Cells[i + 1].Value.ToString().ParseTo(0f);
                ec[i].grazing.utilization_of_RPOC = this.dgvClass.Rows[9].Cells[i + 1].Value.ToString().ParseTo(0f);
                ec[i].grazing.utilization_of_DOC = this.dgvClass.Rows[10].Cells[i + 1].Value.ToString().ParseTo(0f);
                ec[i].grazing.utilization_of_ZOOPL = this.dgvClass.Rows[11].Cells[i + 1].Value.ToString().ParseTo(0f);
                // utilization_of_algae needs at least NALGAE entries.
                for (int j = 0; j < m_model.NALGAE; j++)
                    ec[i].grazing.utilization_of_algae[j] = this.dgvClass.Rows[12 + j].Cells[i + 1].Value.ToString().ParseTo(0f);

                int row = m_model.NALGAE;
                ec[i].grazing.maximum_ingestion_rate = this.dgvClass.Rows[row + 12].Cells[i + 1].Value.ToString().ParseTo(0f);


                row = m_model.NALGAE + 1;
                // A cell that fails float.TryParse leaves that field at its current value instead
                // of overwriting it.
                float tempValue = 0;
                if (float.TryParse(this.dgvClass.Rows[row + 12].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].grazing.optimal_temperature.lower_temperature = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 13].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].grazing.optimal_temperature.upper_temperature = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 14].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].grazing.optimal_temperature.lower_coefficient = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 15].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].grazing.optimal_temperature.upper_coefficient = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 16].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].metabolism.reference_temperature = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 17].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].metabolism.effect_of_temperature = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 18].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].metabolism.reference_rate = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 19].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.reference_temperature = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 20].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.effect_of_temperature = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 21].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.reference_rate = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 22].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_carbon.DOC = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 23].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_carbon.LPOC = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 24].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_carbon.RPOC = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 25].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_carbon.DOC = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 26].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_carbon.LPOC = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 27].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_carbon.RPOC = tempValue; }

                if (float.TryParse(this.dgvClass.Rows[row + 28].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].metabolism.fraction_of_phosphorus.DOP = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 29].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].metabolism.fraction_of_phosphorus.PO4 = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 30].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_phosphorus.LPOP = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 31].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_phosphorus.RPOP = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 32].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_phosphorus.DOP = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 33].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_phosphorus.PO4 = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 34].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_phosphorus.LPOP = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 35].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_phosphorus.RPOP = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 36].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_phosphorus.DOP = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 37].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_phosphorus.PO4 = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 38].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].metabolism.fraction_of_nitrogen.DON = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 39].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].metabolism.fraction_of_nitrogen.NH4 = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 40].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_nitrogen.LPON = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 41].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_nitrogen.RPON = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 42].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_nitrogen.DON = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 43].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_nitrogen.NH4 = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 44].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_nitrogen.LPON = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 45].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_nitrogen.RPON = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 46].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_nitrogen.DON = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 47].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_nitrogen.NH4 = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 48].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_silica.SU = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 49].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].death.fraction_of_silica.SA = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 50].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_silica.SU = tempValue; }
                if (float.TryParse(this.dgvClass.Rows[row + 51].Cells[i + 1].Value.ToString(), out tempValue)) { ec[i].predation.fraction_of_silica.SA = tempValue; }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK also has DialogResult OK, so the form closes after this handler has copied the
            // values.
            GetControls();
        }

        private void dgvClass_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Cancelling keeps the cell in edit mode while the helper reports the value as
            // invalid.
            if (!Common.SystemHelpers.DataGrid.ValidateNumericDataGridView<float>(dgvClass, e.RowIndex, e.ColumnIndex))
            {
                e.Cancel = true;
            }
        }

        private void dgvClass_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Row 0 holds group names, which are text, so it is left out of the numeric check.
            if (e.RowIndex > 0)
                Common.SystemHelpers.DataGrid.ValidateNumericDataGridView<float>(dgvClass, e.RowIndex, e.ColumnIndex);
        }

        private void dgvClass_KeyDown(object sender, KeyEventArgs e)
        {
            // Row 0 is left out here as well, so the grid helper's key handling does not act on
            // the name row.
            if (dgvClass.CurrentRow != null && dgvClass.CurrentRow.Index != 0)
            {
                Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvClass);
            }
        }

        private void txtNC_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtNC_Leave(object sender, EventArgs e)
        {
            // Text that is not a number parses as 0, so with existing groups it goes to the delete
            // prompt for all groups above 0.
            int newValue = 0;
            Int32.TryParse(txtNC.Text, out newValue);
            if (newValue > m_NC)
            {
                // m_NC takes the new count, and the list is then grown to match it. New groups are
                // numbered from Count + 1, so entering 4 with 2 groups adds Group 3 and Group 4.
                if (int.TryParse(txtNC.Text, out m_NC))
                {
                    if (m_NC >= 0)
                    {
                        _mEntities = _mEntities ?? new Common.Repositories.EntityRepository<ZooplanktonClass>();

                        int i = _mEntities.Count;
                        for (; i > m_NC; i--)
                            _mEntities.RemoveAt(i - 1);
                        while (i < m_NC)
                        {
                            i++;
                            _mEntities.Add(new ZooplanktonClass(i, m_wq.NWQZ, m_model.NALGAE) { Name = string.Format("Group {0}", i) });
                        }

                    }
                }

            }
            else if (newValue < m_NC)//User is trying to reduce the number of zooplankton groups in the model
            {
                //Prompt the user if they actually want to delete the groups
                if (DialogService.Show(String.Format("Are you sure you want to delete all Zooplankton groups >{0}", newValue)
                    , EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question).Equals(DialogResult.OK))
                {
                    // Keeps the first newValue groups; for example, going from 5 to 2 removes 3
                    // entries starting at index 2. If the prompt is cancelled, m_NC and the list
                    // stay as they were.
                    int Total = _mEntities.Count - newValue;
                    _mEntities.RemoveRange(newValue, Total);
                    m_NC = _mEntities.Count;
                }

            }

            // Runs on every leave, even when the count is unchanged.
            m_zoomodule.ResizeIcArrays();

            // Rebuilds the grid so that its column count matches the new m_NC.
            this.BindClassGrid();
            if (nudNum.Value > m_NC)
            {
                // Minimum is lowered before Value is set, because a Value below Minimum throws;
                // for example, going from 3 to 0 groups moves Minimum from 1 to 0 and then sets
                // Value to 0.
                if (m_NC < nudNum.Minimum)
                    nudNum.Minimum = m_NC;
                nudNum.Value = m_NC;
            }
            if (m_NC > 0)
                nudNum.Maximum = m_NC;
            nudNum.Enabled = (m_NC > 0) ? true : false;
            // Going from zero groups to some groups moves the spinner to the first group; for
            // example, from 0 to 2 groups the range becomes 1 to 2 with Value 1.
            if (nudNum.Value == 0 && m_NC > 0)
            {
                nudNum.Value = 1;
                this.nudNum.Minimum = 1;
                
            }
            // With no groups, both grids are disabled.
            dgvClass.Enabled = m_NC > 0 ? true : false;
            this.dgvFarmPosition.Enabled = m_NC > 0 ? true : false;
            
        }
    }
}
