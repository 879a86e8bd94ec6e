/*
 * Dialog for editing the upstream and, for the Difference control type, the downstream reference
 * cell of a structure group's time control. BindData copies the stored row and column into the
 * text boxes and looks up each grid cell to show its 1-based index, bottom elevation, depth and
 * water surface elevation. The Leave handlers validate each typed index, column or row against the
 * model grid, sync the other boxes to the cell found, and clear isValidData on bad input.
 * btnOK_Click re-runs the row handlers and writes the row and column back into the group only if
 * they still match a cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common.Extensions;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using ControlType = EVRALIX.EFDC.BoundaryConditions.ControlType;

namespace EVRALIX.EE
{
    #region "frmBcStrCtrlLocation"

    public partial class frmBcStrCtrlLocation : frmBase
    {
        #region "Protected Variables"

        protected EVRALIX.EFDC.BoundaryConditions.StructureBcGroup grp;
        /// <summary>
        /// Set only by the full constructor.
        /// </summary>
        protected Form m_parent;
        protected Model m_model;
        protected EVRALIX.EFDC.BoundaryConditions.StructureBcGroup m_group;
        protected EVRALIX.EFDC.BoundaryConditions.BcStructCell m_cell;
        /// <summary>
        /// Decides whether the downstream cell is shown, validated on OK and saved; any other value
        /// makes OK zero the downstream location.
        /// </summary>
        protected EVRALIX.EFDC.BoundaryConditions.ControlType m_controlType;
        #endregion

        #region "Dialog Properties"

        /// <summary>
        /// Setting this or the next two properties does not refresh the text boxes; only BindData
        /// fills them.
        /// </summary>
        public Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        public StructureBcGroup Group
        {
            get { return m_group; }
            set { m_group = value; }
        }

        public BcStructCell BcCell
        {
            get { return m_cell; }
            set { m_cell = value; }
        }

        #endregion

        /// <summary>
        /// Starts true, and the Leave handlers only ever set it to false. btnOK_Click sets it to true
        /// and runs the row handlers again. While it is false, btnOK_Click writes nothing back to
        /// the group and keeps the dialog open.
        /// </summary>
        protected bool isValidData = true;

        #region "Constructors"

        /// <summary>
        /// Leaves every model field null, so BindData must run before the dialog is shown, because
        /// the Leave handlers and btnOK_Click read m_model.Grid.
        /// </summary>
        public frmBcStrCtrlLocation()
        {
            InitializeComponent();

            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        /// <summary>
        /// Stores the parent, then binds the data, so the boxes are filled before the form is
        /// shown.
        /// </summary>
        public frmBcStrCtrlLocation(Form parent, Model model, StructureBcGroup group, EVRALIX.EFDC.BoundaryConditions.BcStructCell cell, ControlType controlType)
        {
            InitializeComponent();

            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            m_parent = parent;
            BindData(model, group, cell, controlType);
        }

        #endregion

        #region "Data Bindings"

        /// <summary>
        /// Requires a non-null model and group, since both are dereferenced without checks; cell
        /// may be null.
        /// </summary>
        public void BindData(Model model, EVRALIX.EFDC.BoundaryConditions.StructureBcGroup group,
                                         EVRALIX.EFDC.BoundaryConditions.BcStructCell cell, ControlType controlType)
        {
            //Bind the data.
            m_model = model;
            m_group = group;
            m_cell = cell;
            m_controlType = controlType;

            //Does this group have control option?
            if (m_cell != null)
            {
                // Creates the cell's control structure on demand, only for Upstream and Difference
                // types and only when none exists, so an existing one is kept.
                if (controlType == ControlType.Upstream || controlType == ControlType.Difference)
                    if (m_cell.Control == null)
                        m_cell.Control = new EVRALIX.EFDC.BoundaryConditions.ControlStructure();
            }

            // Values are round-tripped through the text boxes, so the lookup below uses the same
            // numbers the user sees.
            txtUsRow.Text = m_group.Options.TimeControl.ReferenceCell.UpstreamRow.ToString();
            txtUsCol.Text = m_group.Options.TimeControl.ReferenceCell.UpstreamColumn.ToString();

            // Grid.Cell takes the column first, then the row; if no cell matches, the index,
            // elevation and depth boxes keep their designer defaults.
            EFDC.Cell c = m_model.Grid.Cell(Common.Parse.ParseInt(txtUsCol.Text), Common.Parse.ParseInt(txtUsRow.Text));
            if (c != null)
            {
                // Cell IDs are shown 1-based: a cell with ID 0 shows as "1", and txtUsIdx_Leave
                // subtracts 1 again.
                txtUsIdx.Text = (c.ID + 1).ToString();
                // Water surface elevation is bottom plus depth, e.g. BELV 10.5 and Depth 2.25 give
                // "12.750".
                txtUsWSEL.Text = string.Format("{0:F3}", (c.BELV + c.Depth));
                txtUsDepth.Text = c.Depth.ToString("F3");
                txtUsBottom.Text = c.BELV.ToString("F3");
            }

            // Downstream ctrl
            grpDownstreamCell.Visible = m_controlType == ControlType.Difference;
            // Filled even when the downstream group is hidden, so switching the type later does
            // not lose the stored location.
            txtDsRow.Text = m_group.Options.TimeControl.ReferenceCell.DownstreamRow.ToString();
            txtDsCol.Text = m_group.Options.TimeControl.ReferenceCell.DownstreamColumn.ToString();

            // Same column-then-row lookup as the upstream cell.
            c = m_model.Grid.Cell(Common.Parse.ParseInt(txtDsCol.Text), Common.Parse.ParseInt(txtDsRow.Text));
            if (c != null)
            {
                txtDsIdx.Text = (c.ID + 1).ToString();
                txtDsWSEL.Text = string.Format("{0:F3}", (c.BELV + c.Depth));
                txtDsDepth.Text = c.Depth.ToString("F3");
                txtDsBottom.Text = c.BELV.ToString("F3");
            }
        }

        #endregion

        /// <summary>
        /// OK closes the dialog through the button's DialogResult unless this handler resets it to
        /// None.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Resets the flag first, because Leave handlers only ever clear it, and a failure from
            // an earlier focus change must not block a now-valid entry.
            isValidData = true;
            // Re-runs the row check, which validates the column range and the column and row pair,
            // and rewrites the index, depth and bottom boxes from the cell found.
            txtUsRow_Leave(sender, e);
            if (m_controlType == ControlType.Difference)
                txtDsRow_Leave(sender, e);
            if (!isValidData)
            {
                errorProvider1.SetError(btnOK, "The cell location does not match a grid cell.");
                // Cancels the close that the OK button's DialogResult would trigger, keeping the
                // dialog open for correction.
                DialogResult = DialogResult.None;
                return;
            }
            // Clears a message left on the OK button by an earlier failed attempt.
            errorProvider1.SetError(btnOK, "");

            if (isValidData && m_group != null)
            {
                // Unparsable text becomes 0; the row handler above has already rejected that case
                // for the column.
                m_group.Options.TimeControl.ReferenceCell.UpstreamRow = txtUsRow.Text.ParseTo<int>(0);
                m_group.Options.TimeControl.ReferenceCell.UpstreamColumn = txtUsCol.Text.ParseTo<int>(0);

                if (m_controlType == ControlType.Difference)
                {
                    m_group.Options.TimeControl.ReferenceCell.DownstreamRow = txtDsRow.Text.ParseTo<int>(0);
                    m_group.Options.TimeControl.ReferenceCell.DownstreamColumn = txtDsCol.Text.ParseTo<int>(0);
                }
                else
                {
                    // For any type other than Difference the downstream location is zeroed rather
                    // than left at its old value.
                    m_group.Options.TimeControl.ReferenceCell.DownstreamRow = 0;
                    m_group.Options.TimeControl.ReferenceCell.DownstreamColumn = 0;
                }
            }
        }

        #region "Event Handlers"

        /// <summary>
        /// Looks a cell up by its 1-based index and fills column, row, depth and bottom from it;
        /// the WSEL box is not refreshed here.
        /// </summary>
        private void txtUsIdx_Leave(object sender, EventArgs e)
        {
            if (txtUsIdx.Text.Trim() != "")
            {
                int idx = -1;
                // TryParse sets idx to 0 on failure, e.g. "abc" gives 0, which the idx > 0 test
                // rejects.
                int.TryParse(txtUsIdx.Text, out idx);

                // Valid indexes run from 1 to LC inclusive; with LC = 50, "50" passes and "51"
                // marks the data invalid.
                if (idx != -1 && idx > 0 && idx <= m_model.Grid.LC)
                {
                    errorProvider1.SetError(txtUsIdx, "");

                    // Converts the shown 1-based index back to the 0-based ID used by Grid.Cell.
                    EFDC.Cell c = m_model.Grid.Cell(Common.Parse.ParseInt(txtUsIdx.Text, 1) - 1);

                    if (c != null)
                    {
                        txtUsCol.Text = c.Col.ToString();
                        txtUsRow.Text = c.Row.ToString();

                        txtUsDepth.Text = c.Depth.ToString("F3");
                        txtUsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtUsIdx, "");
                        errorProvider1.SetError(txtUsCol, "");
                        errorProvider1.SetError(txtUsRow, "");
                    }
                }
                else
                {

                    isValidData = false;
                }
            }
            else
                isValidData = false;
        }

        /// <summary>
        /// Accepts a column from 1 to IC, then looks the cell up by column and row; the row value
        /// itself is not range-checked here.
        /// </summary>
        private void txtUsCol_Leave(object sender, EventArgs e)
        {
            if (txtUsCol.Text.Trim() != "" && txtUsRow.Text != "")
            {
                int col = -1;
                int.TryParse(txtUsCol.Text, out col);

                // A failed parse gives 0, so "x" or "0" both fall to the else branch and mark the
                // data invalid.
                if (col != -1 && col > 0 && col <= m_model.Grid.IC)
                {
                    errorProvider1.SetError(txtUsCol, "");

                    // If no cell sits at this pair, the boxes are left untouched and, unlike the
                    // row handler, isValidData stays as it was.
                    EFDC.Cell c = m_model.Grid.Cell(Common.Parse.ParseInt(txtUsCol.Text), Common.Parse.ParseInt(txtUsRow.Text));

                    if (c != null)
                    {
                        // Rewrites column and row with the cell's own values so the text matches
                        // what will be saved on OK.
                        txtUsCol.Text = c.Col.ToString();
                        txtUsRow.Text = c.Row.ToString();

                        txtUsIdx.Text = (c.ID + 1).ToString();
                        txtUsDepth.Text = c.Depth.ToString("F3");
                        txtUsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtUsIdx, "");
                        errorProvider1.SetError(txtUsCol, "");
                        errorProvider1.SetError(txtUsRow, "");
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
            else
                isValidData = false;
        }

        /// <summary>
        /// Same checks as txtUsCol_Leave, and it also reports a missing cell; btnOK_Click relies on
        /// this to reject a column and row pair that has no grid cell.
        /// </summary>
        private void txtUsRow_Leave(object sender, EventArgs e)
        {
            if (txtUsCol.Text.Trim() != "" && txtUsRow.Text != "")
            {
                int col = -1;
                int.TryParse(txtUsCol.Text, out col);

                if (col != -1 && col > 0 && col <= m_model.Grid.IC)
                {
                    errorProvider1.SetError(txtUsCol, "");

                    EFDC.Cell c = m_model.Grid.Cell(Common.Parse.ParseInt(txtUsCol.Text), Common.Parse.ParseInt(txtUsRow.Text));

                    if (c != null)
                    {
                        txtUsCol.Text = c.Col.ToString();
                        txtUsRow.Text = c.Row.ToString();

                        txtUsIdx.Text = (c.ID + 1).ToString();
                        txtUsDepth.Text = c.Depth.ToString("F3");
                        txtUsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtUsIdx, "");
                        errorProvider1.SetError(txtUsCol, "");
                        errorProvider1.SetError(txtUsRow, "");
                    }
                    else
                    {
                        // The error is put on the row box because this handler runs when the row
                        // is left or OK is pressed.
                        errorProvider1.SetError(txtUsRow, "No grid cell at this column and row.");
                        isValidData = false;
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
            else
                isValidData = false;
        }

        /// <summary>
        /// Downstream copy of txtUsIdx_Leave: accepts 1 to LC, looks up index − 1, and leaves WSEL
        /// unchanged.
        /// </summary>
        private void txtDsIdx_Leave(object sender, EventArgs e)
        {
            if (txtDsIdx.Text.Trim() != "")
            {
                int idx = -1;
                int.TryParse(txtDsIdx.Text, out idx);

                if (idx != -1 && idx > 0 && idx <= m_model.Grid.LC)
                {
                    errorProvider1.SetError(txtDsIdx, "");

                    EFDC.Cell c = m_model.Grid.Cell(Common.Parse.ParseInt(txtDsIdx.Text, 1) - 1);

                    if (c != null)
                    {
                        txtDsCol.Text = c.Col.ToString();
                        txtDsRow.Text = c.Row.ToString();

                        txtDsDepth.Text = c.Depth.ToString("F3");
                        txtDsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtDsIdx, "");
                        errorProvider1.SetError(txtDsCol, "");
                        errorProvider1.SetError(txtDsRow, "");
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
            else
                isValidData = false;
        }

        /// <summary>
        /// Downstream copy of txtUsCol_Leave; a column in range with no matching cell does not
        /// clear isValidData.
        /// </summary>
        private void txtDsCol_Leave(object sender, EventArgs e)
        {
            if (txtDsCol.Text.Trim() != "" && txtDsRow.Text != "")
            {
                int col = -1;
                int.TryParse(txtDsCol.Text, out col);

                if (col != -1 && col > 0 && col <= m_model.Grid.IC)
                {
                    errorProvider1.SetError(txtDsCol, "");

                    EFDC.Cell c = m_model.Grid.Cell(Common.Parse.ParseInt(txtDsCol.Text), Common.Parse.ParseInt(txtDsRow.Text));

                    if (c != null)
                    {
                        txtDsCol.Text = c.Col.ToString();
                        txtDsRow.Text = c.Row.ToString();

                        txtDsIdx.Text = (c.ID + 1).ToString();
                        txtDsDepth.Text = c.Depth.ToString("F3");
                        txtDsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtDsIdx, "");
                        errorProvider1.SetError(txtDsCol, "");
                        errorProvider1.SetError(txtDsRow, "");
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
            else
                isValidData = false;
        }

        /// <summary>
        /// Downstream copy of txtUsRow_Leave; btnOK_Click calls it only for the Difference type, so
        /// a hidden downstream group never blocks OK.
        /// </summary>
        private void txtDsRow_Leave(object sender, EventArgs e)
        {
            if (txtDsCol.Text.Trim() != "" && txtDsRow.Text != "")
            {
                int col = -1;
                int.TryParse(txtDsCol.Text, out col);

                if (col != -1 && col > 0 && col <= m_model.Grid.IC)
                {
                    errorProvider1.SetError(txtDsCol, "");

                    EFDC.Cell c = m_model.Grid.Cell(Common.Parse.ParseInt(txtDsCol.Text), Common.Parse.ParseInt(txtDsRow.Text));
                    if (c != null)
                    {
                        txtDsCol.Text = c.Col.ToString();
                        txtDsRow.Text = c.Row.ToString();

                        txtDsIdx.Text = (c.ID + 1).ToString();
                        txtDsDepth.Text = c.Depth.ToString("F3");
                        txtDsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtDsIdx, "");
                        errorProvider1.SetError(txtDsCol, "");
                        errorProvider1.SetError(txtDsRow, "");
                    }
                    else
                    {
                        // Sets isValidData to false, so btnOK_Click shows its error and keeps the
                        // dialog open.
                        errorProvider1.SetError(txtDsRow, "No grid cell at this column and row.");
                        isValidData = false;
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
            else
                isValidData = false;
        }

        #endregion
    }

    #endregion
}
