/*
 * Lets the user pick grid cells by comparing one cell parameter against a typed number, then
 * merges the matches into a shared EE_Selection passed in by the caller. The Load handler
 * preselects the first parameter and operator. Apply runs GetCellByCriteria, which switches on the
 * parameter and operator combo indexes to build a list of matching cells. btnOK_Click then
 * combines that list with the current selection according to the "Apply to" and "Select Options"
 * radio buttons. The selection object is changed in place, so the caller sees the result without
 * reading anything back from the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.EFDC;

using System.Linq;
using EVRALIX.Common;


namespace EVRALIX.EE
{
    public class frmCellSelect : frmBase
    {
        /// <summary>
        /// Grid and results source; every search reads cells through Model.Grid.
        /// </summary>
        private Model m_model = null;
        /// <summary>
        /// Selection owned by the caller and edited in place by btnOK_Click; this form never
        /// replaces the reference.
        /// </summary>
        private EE_Selection m_selection = null;
        /// <summary>
        /// Optional per-cell values indexed like Grid.Cells, searched when the extra parameter
        /// entry (index 11) is chosen.
        /// </summary>
        private float[] m_data = null;
        /// <summary>
        /// Selects the depth source: 0 compares each cell's Depth property, any other value
        /// (including the constructor default -1) is passed to Results.GetWaterDepth.
        /// </summary>
        private int m_timeindex = 0;

        /// <summary>
        /// InitializeComponent must run first so the designer's eleven parameter items already
        /// exist; the optional layer item then lands at index 11, the case GetCellByCriteria routes
        /// to m_data.
        /// </summary>
        public frmCellSelect(Model model, EE_Selection selection, float[] data = null, string layerName= "Selected View Layer",  int timeIndex = -1)
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
            this.m_model = model;
            this.m_selection = selection;
            this.m_data = data;
            this.m_timeindex = timeIndex;
            // The extra entry is offered only when data holds exactly one value per cell (LC
            // values), so index 11 is never selectable for a null or mismatched array.
            if (m_data != null && m_data.Length == m_model.Grid.LC)
            {
                cbxParameter.Items.Add(layerName);
            }
        }

        /// <summary>
        /// Handles the "Apply to" radio group and keys only on the sender's Tag: Tag 1 is Selected
        /// Cells in the designer, and for it Add is disabled and Reset forced, since btnOK_Click
        /// always replaces the selection in that mode.
        /// </summary>
        private void radioButton4_CheckedChanged(object sender, EventArgs e)
        {
            int index = System.Convert.ToInt16((sender as RadioButton).Tag);

            if (index == 1)
            {
                rdbAdd.Enabled = false;
                rdbReset.Checked = true;
            }
            else
            {
                rdbAdd.Enabled = true;
            }
        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            int index = System.Convert.ToInt16((sender as RadioButton).Tag);

        }

        /// <summary>
        /// The guard matches the one in GetCellByCriteria, so the null list that method can return
        /// is not reached from here. With a modal ShowDialog, the button's DialogResult of OK also
        /// closes the form after this runs.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_model == null ||
                cbxParameter.SelectedIndex < 0 ||
                cbxOperator.SelectedIndex < 0)
                return;

            List<Cell> foundCell = GetCellByCriteria();

            // All Grid Cells: Reset empties the selection first; matches are then added, skipping
            // cells already present, so Add mode never duplicates a cell.
            if (rdbGrid.Checked) //all the grid cells
            {
                if (rdbReset.Checked)
                    m_selection.Clear(true);

                foreach (Cell c in foundCell)//Add found cells
                {
                    if (!m_selection.Contains(c))
                        m_selection.Add(c);
                }
                return;
            }

            // Selected Cells keeps only matches that are already selected, an intersection.
            // Example: selection {A,B,C}, matches {B,D} gives {B}. The result replaces the
            // selection in either option mode.
            if (rdbSelected.Checked) //in selection
            {
                EE_Selection selection = new EE_Selection();
                foreach (Cell c in foundCell)
                {
                    if (m_selection.Contains(c))
                        selection.Add(c);
                }
                m_selection.Clear(false);
                m_selection.AddRange(selection);

                return;
            }

            // Unselected Cells collects matches that are not yet selected. Reset makes those the
            // whole selection; Add appends them, which cannot duplicate because each was checked
            // against the current selection.
            if (rdbUnselected.Checked) //not in selection
            {
                EE_Selection selection = new EE_Selection();
                foreach (Cell c in foundCell)
                {
                    if (!m_selection.Contains(c))
                        selection.Add(c);
                }

                if (rdbReset.Checked)//reset
                {
                    m_selection.Clear(false);
                    m_selection.AddRange(selection);
                    return;
                }

                m_selection.AddRange(selection);
                return;
            }

        }

        /// <summary>
        /// Filters a flat per-cell array: entry i is tested and, on a match, Grid.Cells[i] is
        /// added, so data needs at least LC entries in Grid.Cells order.
        /// </summary>
        private List<Cell> AddCellToSelection(float[] data, int OperationIndex, float value)
        {
            List<Cell> foundCell = new List<Cell>();

            // The comparison comes from the operator combo, whose index order (=, <, >, ≤, ≥)
            // matches the cases below; an index outside 0–4 leaves the list empty.
            int opIndex = cbxOperator.SelectedIndex;

            switch (opIndex)
            {
                case 0://=

                    // Exact float equality. Example: data [1.0, 2.5, 2.5] with value 2.5 matches
                    // cells 1 and 2 only.
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        if (data[i] == value)
                        {
                            foundCell.Add(m_model.Grid.Cells[i]);
                        }
                    }
                    break;
                case 1://<
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        if (data[i] < value)
                        {
                            foundCell.Add(m_model.Grid.Cells[i]);
                        }
                    }
                    break;
                case 2://>
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        if (data[i] > value)
                        {
                            foundCell.Add(m_model.Grid.Cells[i]);
                        }
                    }
                    break;
                case 3://<=
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        if (data[i] <= value)
                        {
                            foundCell.Add(m_model.Grid.Cells[i]);
                        }
                    }
                    break;
                case 4://>=
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        if (data[i] >= value)
                        {
                            foundCell.Add(m_model.Grid.Cells[i]);

                        }
                    }
                    break;

            }
            return foundCell;
        }


        /// <summary>
        /// Builds the match list for the chosen parameter and operator. It returns null when the
        /// model or either combo selection is missing, and an empty list when nothing matches.
        /// </summary>
        private List<Cell> GetCellByCriteria()
        {
            List<Cell> foundCell = null;

            if (m_model == null ||
                cbxParameter.SelectedIndex < 0 ||
                cbxOperator.SelectedIndex < 0)
                return foundCell;


            float value = 0;
            // If the text does not parse under the current culture, TryParse leaves value at 0, so
            // the search runs against zero with no message.
            float.TryParse(txtValue.Text, out value);

            int paraIndex = cbxParameter.SelectedIndex;
            // Cases 0–10 follow the designer's parameter list order and case 11 is the item the
            // constructor may add; reordering either list changes which property is searched.
            switch (paraIndex)
            {
                case 0://BELV
                    switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                    {
                        case 0:
                            // Equality is exact, so a BELV stored as 10.0001 does not match a
                            // typed 10.
                            foundCell = m_model.Grid.Cells.Where(c => c.BELV == value).ToList();
                            break;
                        case 1:
                            foundCell = m_model.Grid.Cells.Where(c => c.BELV < value).ToList();
                            break;
                        case 2:
                            foundCell = m_model.Grid.Cells.Where(c => c.BELV > value).ToList();
                            break;
                        case 3:
                            foundCell = m_model.Grid.Cells.Where(c => c.BELV <= value).ToList();
                            break;
                        case 4:
                            foundCell = m_model.Grid.Cells.Where(c => c.BELV >= value).ToList();
                            break;

                    }
                    break;
                case 1://Rough
                    switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                    {
                        case 0:
                            foundCell = m_model.Grid.Cells.Where(c => c.Rough == value).ToList();
                            break;
                        case 1:
                            foundCell = m_model.Grid.Cells.Where(c => c.Rough < value).ToList();
                            break;
                        case 2:
                            foundCell = m_model.Grid.Cells.Where(c => c.Rough > value).ToList();
                            break;
                        case 3:
                            foundCell = m_model.Grid.Cells.Where(c => c.Rough <= value).ToList();
                            break;
                        case 4:
                            foundCell = m_model.Grid.Cells.Where(c => c.Rough >= value).ToList();
                            break;
                    }
                    break;
                case 2://Depth
                    // Time index 0 uses the Depth stored on each cell. Any other index reads a
                    // depth array from the results and filters it by position through
                    // AddCellToSelection.
                    if (m_timeindex == 0)//Initial condition
                    {
                        switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                        {
                            case 0:
                                foundCell = m_model.Grid.Cells.Where(c => c.Depth == value).ToList();
                                break;
                            case 1:
                                foundCell = m_model.Grid.Cells.Where(c => c.Depth < value).ToList();
                                break;
                            case 2:
                                foundCell = m_model.Grid.Cells.Where(c => c.Depth > value).ToList();
                                break;
                            case 3:
                                foundCell = m_model.Grid.Cells.Where(c => c.Depth <= value).ToList();
                                break;
                            case 4:
                                foundCell = m_model.Grid.Cells.Where(c => c.Depth >= value).ToList();
                                break;
                        }
                        break;
                    }
                    else
                    {
                        // Assumes the returned array is ordered like Grid.Cells and has at least
                        // LC entries, as AddCellToSelection indexes it that way.
                        float[] depth = m_model.Results.GetWaterDepth(0, m_timeindex);

                        foundCell = AddCellToSelection(depth, cbxOperator.SelectedIndex, value);
                    }
                    break;
                case 3://Xc
                    switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                    {
                        case 0:
                            foundCell = m_model.Grid.Cells.Where(c => c.Xc == value).ToList();
                            break;
                        case 1:
                            foundCell = m_model.Grid.Cells.Where(c => c.Xc < value).ToList();
                            break;
                        case 2:
                            foundCell = m_model.Grid.Cells.Where(c => c.Xc > value).ToList();
                            break;
                        case 3:
                            foundCell = m_model.Grid.Cells.Where(c => c.Xc <= value).ToList();
                            break;
                        case 4:
                            foundCell = m_model.Grid.Cells.Where(c => c.Xc >= value).ToList();
                            break;
                    }
                    break;
                case 4://Yc
                    switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                    {
                        case 0:
                            foundCell = m_model.Grid.Cells.Where(c => c.Yc == value).ToList();
                            break;
                        case 1:
                            foundCell = m_model.Grid.Cells.Where(c => c.Yc < value).ToList();
                            break;
                        case 2:
                            foundCell = m_model.Grid.Cells.Where(c => c.Yc > value).ToList();
                            break;
                        case 3:
                            foundCell = m_model.Grid.Cells.Where(c => c.Yc <= value).ToList();
                            break;
                        case 4:
                            foundCell = m_model.Grid.Cells.Where(c => c.Yc >= value).ToList();
                            break;
                    }
                    break;
                // Col, Row and ID are compared to a float, so a fractional value such as 3.5 with
                // "=" matches no cell, while "<" 3.5 matches 3 and below.
                case 5://Col
                    switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                    {
                        case 0:
                            foundCell = m_model.Grid.Cells.Where(c => c.Col == value).ToList();
                            break;
                        case 1:
                            foundCell = m_model.Grid.Cells.Where(c => c.Col < value).ToList();
                            break;
                        case 2:
                            foundCell = m_model.Grid.Cells.Where(c => c.Col > value).ToList();
                            break;
                        case 3:
                            foundCell = m_model.Grid.Cells.Where(c => c.Col <= value).ToList();
                            break;
                        case 4:
                            foundCell = m_model.Grid.Cells.Where(c => c.Col >= value).ToList();
                            break;
                    }
                    break;

                case 6://Row
                    switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                    {
                        case 0:
                            foundCell = m_model.Grid.Cells.Where(c => c.Row == value).ToList();
                            break;
                        case 1:
                            foundCell = m_model.Grid.Cells.Where(c => c.Row < value).ToList();
                            break;
                        case 2:
                            foundCell = m_model.Grid.Cells.Where(c => c.Row > value).ToList();
                            break;
                        case 3:
                            foundCell = m_model.Grid.Cells.Where(c => c.Row <= value).ToList();
                            break;
                        case 4:
                            foundCell = m_model.Grid.Cells.Where(c => c.Row >= value).ToList();
                            break;
                    }
                    break;
                case 7://ID
                    switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                    {
                        case 0:
                            foundCell = m_model.Grid.Cells.Where(c => c.ID == value).ToList();
                            break;
                        case 1:
                            foundCell = m_model.Grid.Cells.Where(c => c.ID < value).ToList();
                            break;
                        case 2:
                            foundCell = m_model.Grid.Cells.Where(c => c.ID > value).ToList();
                            break;
                        case 3:
                            foundCell = m_model.Grid.Cells.Where(c => c.ID <= value).ToList();
                            break;
                        case 4:
                            foundCell = m_model.Grid.Cells.Where(c => c.ID >= value).ToList();
                            break;
                    }
                    break;
                case 8://DX
                    switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                    {
                        case 0:
                            foundCell = m_model.Grid.Cells.Where(c => c.DX == value).ToList();
                            break;
                        case 1:
                            foundCell = m_model.Grid.Cells.Where(c => c.DX < value).ToList();
                            break;
                        case 2:
                            foundCell = m_model.Grid.Cells.Where(c => c.DX > value).ToList();
                            break;
                        case 3:
                            foundCell = m_model.Grid.Cells.Where(c => c.DX <= value).ToList();
                            break;
                        case 4:
                            foundCell = m_model.Grid.Cells.Where(c => c.DX >= value).ToList();
                            break;
                    }
                    break;
                case 9://DY
                    switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                    {
                        case 0:
                            foundCell = m_model.Grid.Cells.Where(c => c.DY == value).ToList();
                            break;
                        case 1:
                            foundCell = m_model.Grid.Cells.Where(c => c.DY < value).ToList();
                            break;
                        case 2:
                            foundCell = m_model.Grid.Cells.Where(c => c.DY > value).ToList();
                            break;
                        case 3:
                            foundCell = m_model.Grid.Cells.Where(c => c.DY <= value).ToList();
                            break;
                        case 4:
                            foundCell = m_model.Grid.Cells.Where(c => c.DY >= value).ToList();
                            break;
                    }
                    break;
                case 10://Layer
                    // The typed layer number is turned into a KL value by KC - value + 1, so the
                    // two numberings run in opposite directions. Example: KC = 5 and value 2 give
                    // lvalue 4.
                    double lvalue = m_model.Grid.KC - value + 1;
                    switch (cbxOperator.SelectedIndex)//depends on different parameter type <, >, = <=, >=
                    {
                        case 0:
                            foundCell = m_model.Grid.Cells.Where(c => c.KL == lvalue).ToList();
                            break;
                        // Because of that reversal each inequality is flipped. Continuing the
                        // example, "<" 2 selects KL > 4, i.e. KL 5, which maps back to layer 1.
                        case 1:
                            foundCell = m_model.Grid.Cells.Where(c => c.KL > lvalue).ToList();
                            break;
                        case 2:
                            foundCell = m_model.Grid.Cells.Where(c => c.KL < lvalue).ToList();
                            break;
                        case 3:
                            foundCell = m_model.Grid.Cells.Where(c => c.KL >= lvalue).ToList();
                            break;
                        case 4:
                            foundCell = m_model.Grid.Cells.Where(c => c.KL <= lvalue).ToList();
                            break;
                    }
                    break;
                // Only reachable when the constructor added the extra entry, which guarantees
                // m_data has LC values.
                case 11:
                    foundCell = AddCellToSelection(m_data, cbxOperator.SelectedIndex, value);
                    break;
            }

            return foundCell;
        }

        /// <summary>
        /// Preselecting index 0 in both combos gives the Apply guard a valid selection from the
        /// start, so Apply works without the user touching either combo.
        /// </summary>
        private void frm_CellSelect_Load(object sender, EventArgs e)
        {
            cbxParameter.SelectedIndex = 0;
            cbxOperator.SelectedIndex = 0;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }






#region "Windows Form Designer generated code"
        /// <summary>
        /// Disposes the designer's component container when disposing is true, then lets the base
        /// form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Starts as "0", matching the fallback TryParse gives for unreadable text.
        /// </summary>
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// The item order here defines the operator indexes 0–4 used by every switch in this form.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxOperator;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// The item order here defines the parameter indexes switched on in GetCellByCriteria; the
        /// constructor may append one more item after these.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxParameter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbReset;
        private System.Windows.Forms.RadioButton rdbAdd;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rdbUnselected;
        private System.Windows.Forms.RadioButton rdbGrid;
        private System.Windows.Forms.RadioButton rdbSelected;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Built before the constructor copies its arguments, so the parameter list is complete by
        /// the time the optional entry is appended. Both Apply and Close carry a DialogResult,
        /// which closes the form when it is shown modally.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxOperator = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxParameter = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbReset = new System.Windows.Forms.RadioButton();
            this.rdbAdd = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rdbUnselected = new System.Windows.Forms.RadioButton();
            this.rdbGrid = new System.Windows.Forms.RadioButton();
            this.rdbSelected = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtValue);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbxOperator);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbxParameter);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(386, 68);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Selection Criteria";
            // 
            // txtValue
            // 
            this.txtValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.txtValue.Location = new System.Drawing.Point(268, 32);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(68, 20);
            this.txtValue.TabIndex = 5;
            this.txtValue.Text = "0";
            this.txtValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(264, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Target Value:";
            // 
            // cbxOperator
            // 
            this.cbxOperator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.cbxOperator.FormattingEnabled = true;
            this.cbxOperator.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥"});
            this.cbxOperator.Location = new System.Drawing.Point(176, 32);
            this.cbxOperator.Name = "cbxOperator";
            this.cbxOperator.Size = new System.Drawing.Size(71, 21);
            this.cbxOperator.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(174, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Comparison:";
            // 
            // cbxParameter
            // 
            this.cbxParameter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.cbxParameter.FormattingEnabled = true;
            this.cbxParameter.Items.AddRange(new object[] {
            "Bottom Elevation IC",
            "Bottom Roughness",
            "Water Depth",
            "Cell Centroid X",
            "Cell Centroid Y",
            "Cell I Index",
            "Cell J Index",
            "Cell L Index",
            "Cell DX",
            "Cell DY",
            "Vertical Layers"});
            this.cbxParameter.Location = new System.Drawing.Point(9, 32);
            this.cbxParameter.Name = "cbxParameter";
            this.cbxParameter.Size = new System.Drawing.Size(149, 21);
            this.cbxParameter.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Parameter:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbReset);
            this.groupBox2.Controls.Add(this.rdbAdd);
            this.groupBox2.Location = new System.Drawing.Point(184, 86);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(214, 71);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select Options";
            // 
            // rdbReset
            // 
            this.rdbReset.AutoSize = true;
            this.rdbReset.Checked = true;
            this.rdbReset.Location = new System.Drawing.Point(9, 42);
            this.rdbReset.Name = "rdbReset";
            this.rdbReset.Size = new System.Drawing.Size(137, 17);
            this.rdbReset.TabIndex = 1;
            this.rdbReset.TabStop = true;
            this.rdbReset.Tag = "1";
            this.rdbReset.Text = "Reset Current Selection";
            this.rdbReset.UseVisualStyleBackColor = true;
            this.rdbReset.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // rdbAdd
            // 
            this.rdbAdd.AutoSize = true;
            this.rdbAdd.Location = new System.Drawing.Point(9, 19);
            this.rdbAdd.Name = "rdbAdd";
            this.rdbAdd.Size = new System.Drawing.Size(140, 17);
            this.rdbAdd.TabIndex = 0;
            this.rdbAdd.Tag = "0";
            this.rdbAdd.Text = "Add to Current Selection";
            this.rdbAdd.UseVisualStyleBackColor = true;
            this.rdbAdd.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rdbUnselected);
            this.groupBox3.Controls.Add(this.rdbGrid);
            this.groupBox3.Controls.Add(this.rdbSelected);
            this.groupBox3.Location = new System.Drawing.Point(12, 86);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(166, 100);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Apply to";
            // 
            // rdbUnselected
            // 
            this.rdbUnselected.AutoSize = true;
            this.rdbUnselected.Location = new System.Drawing.Point(6, 65);
            this.rdbUnselected.Name = "rdbUnselected";
            this.rdbUnselected.Size = new System.Drawing.Size(104, 17);
            this.rdbUnselected.TabIndex = 2;
            this.rdbUnselected.Tag = "2";
            this.rdbUnselected.Text = "Unselected Cells";
            this.rdbUnselected.UseVisualStyleBackColor = true;
            this.rdbUnselected.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);
            // 
            // rdbGrid
            // 
            this.rdbGrid.AutoSize = true;
            this.rdbGrid.Checked = true;
            this.rdbGrid.Location = new System.Drawing.Point(6, 19);
            this.rdbGrid.Name = "rdbGrid";
            this.rdbGrid.Size = new System.Drawing.Size(83, 17);
            this.rdbGrid.TabIndex = 1;
            this.rdbGrid.TabStop = true;
            this.rdbGrid.Tag = "0";
            this.rdbGrid.Text = "All Grid Cells";
            this.rdbGrid.UseVisualStyleBackColor = true;
            this.rdbGrid.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);
            // 
            // rdbSelected
            // 
            this.rdbSelected.AutoSize = true;
            this.rdbSelected.Location = new System.Drawing.Point(6, 42);
            this.rdbSelected.Name = "rdbSelected";
            this.rdbSelected.Size = new System.Drawing.Size(92, 17);
            this.rdbSelected.TabIndex = 0;
            this.rdbSelected.Tag = "1";
            this.rdbSelected.Text = "Selected Cells";
            this.rdbSelected.UseVisualStyleBackColor = true;
            this.rdbSelected.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(211, 163);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "Apply";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(321, 163);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmCellSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 198);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCellSelect";
            this.Text = "Grid Cell Selection by Value";
            this.Load += new System.EventHandler(this.frm_CellSelect_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
#endregion
    }
}
