using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EVRALIX.Controls
{
    /// <summary>
    /// A grid view column that has a checkbox header cell.
    /// Derived from DatagridViewCheckBoxColumn
    /// A checkbox will be drawn
    /// in the middle of the header of a DatagridViewCheckBoxColumn
    /// which will allow to check or uncheck the other checkboxes in the column
    /// </summary> 
    [ToolboxBitmap(typeof(DataGridViewCheckBoxColumn))]
    public class GridViewCheckBoxColumn : DataGridViewCheckBoxColumn
    {
        /// <summary>
        /// Swaps in the checkbox header cell and wires its click to the row update below.
        /// </summary>
        public GridViewCheckBoxColumn()
        {
            DatagridViewCheckBoxHeaderCell checkBoxHeader = new DatagridViewCheckBoxHeaderCell();
            this.HeaderCell = checkBoxHeader;
            this.Width = 50;
            checkBoxHeader.OnCheckBoxClicked +=
              new CheckBoxClickedHandler(datagridViewCheckBoxHeaderCell_OnCheckBoxClicked);
        }

        /// <summary>
        /// Sets every editable cell of the column to the header's state; read-only cells keep their
        /// values.
        /// </summary>
        void datagridViewCheckBoxHeaderCell_OnCheckBoxClicked(int columnIndex, bool state)
        {
            // While a cell is in edit mode, this RefreshEdit drops its uncommitted edit, and the
            // second one makes it show the new value.
            this.DataGridView.RefreshEdit();
            // loop through the rows in the grid
            foreach (DataGridViewRow dgvr in this.DataGridView.Rows)
            {
                // Only set the checkboxes that are not read-only
                if (!dgvr.Cells[columnIndex].ReadOnly)
                    dgvr.Cells[columnIndex].Value = state;
            }

            this.DataGridView.RefreshEdit();
        }          
    }

    /// <summary>
    /// Raised by the header cell when its CheckBox is clicked: the column and its new state.
    /// </summary>
    public delegate void CheckBoxClickedHandler(int columnIndex, bool state);

    public class DataGridViewCheckBoxHeaderCellEventArgs : EventArgs
    {
        private Boolean _bChecked;

        public DataGridViewCheckBoxHeaderCellEventArgs(Int32 columnIndex, Boolean bChecked)
        {
            _bChecked = bChecked;
        }

        /// <summary>
        /// True if the CheckBox is checked, false otherwise
        /// </summary>
        public Boolean Checked { get { return _bChecked; } }
    }

    /// <summary>
    /// Custom HeaderCell for a checkbox column.
    /// Paints a checkbox in the middle of the HeaderCell
    /// </summary> 
    public class DatagridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
    {
        /// <summary>
        /// The point where the checkbox is drawn
        /// </summary>
        private Point checkBoxLocation;
        /// <summary>
        /// The boundaries of the checkbox being drawn
        /// </summary>
        private Size checkBoxSize;
        /// <summary>
        /// Checkbox checked?
        /// </summary>
        public Boolean _checked;
        /// <summary>
        /// The current cell location
        /// </summary>
        private Point _cellLocation = new Point();
        /// <summary>
        /// Event handler for the CheckBox clicked event
        /// </summary>
        public event CheckBoxClickedHandler OnCheckBoxClicked;

        /// <summary>
        /// The current state of the CheckBox (Selected, Deselected, ...)
        /// </summary>
        System.Windows.Forms.VisualStyles.CheckBoxState _cbState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;

        /// <summary>
        /// Constructor for the DataGridViewCheckBoxHeaderCell class
        /// </summary>
        public DatagridViewCheckBoxHeaderCell()
            : base()
        {
        }

        /// <summary>
        /// Paint ourselves
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="clipBounds"></param>
        /// <param name="cellBounds"></param>
        /// <param name="rowIndex"></param>
        /// <param name="dataGridViewElementState"></param>
        /// <param name="value"></param>
        /// <param name="formattedValue"></param>
        /// <param name="errorText"></param>
        /// <param name="cellStyle"></param>
        /// <param name="advancedBorderStyle"></param>
        /// <param name="paintParts"></param>
        protected override void Paint(Graphics graphics,
            Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates dataGridViewElementState,
            object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Draw the cell background
            base.Paint(graphics, clipBounds, cellBounds, rowIndex,
                dataGridViewElementState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts);

            // Compute the size, location to place the CheckBox control
            Point point = new Point();
            Size size = CheckBoxRenderer.GetGlyphSize(graphics,
               System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);

            // Centred across the cell and 4 pixels above its bottom edge; a cell at x 100, 50
            // wide, with a 13-pixel glyph puts the box at x 119, since 13 / 2 rounds down to 6.
            point.X = cellBounds.Location.X + (cellBounds.Width / 2) - (size.Width / 2);
            point.Y = cellBounds.Location.Y + cellBounds.Height - (size.Height + 4);
            // Kept because click coordinates arrive relative to the cell, while the checkbox
            // location is stored in grid coordinates.
            _cellLocation = cellBounds.Location;

            this.checkBoxLocation = point;
            this.checkBoxSize = size;
            Boolean bChecked = false;
            // The header value must be a string or null; another type makes the cast throw. A
            // value that parses as true shows the box checked whatever the click state.
            Boolean.TryParse((String)value, out bChecked);
            if (this._checked | bChecked)
            {
                _cbState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
            }
            else
            { //display check box
                _cbState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
            }

            // Draw CheckBox
            CheckBoxRenderer.DrawCheckBox(graphics, this.checkBoxLocation, _cbState);
        }

        /// <summary>
        /// Overriden to fire our CheckBoxClicked event when the CheckBox is clicked
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // calculate the current location
            Point p = new Point(e.X + _cellLocation.X, e.Y + _cellLocation.Y);

            // Check if the click occured in the area of the CheckBox
            if (p.X >= this.checkBoxLocation.X && p.X <= this.checkBoxLocation.X + this.checkBoxSize.Width
                && p.Y >= this.checkBoxLocation.Y
                && p.Y <= this.checkBoxLocation.Y + this.checkBoxSize.Height)
            {
                // The header state toggles on its own; checking rows one by one does not change
                // it.
                this._checked = !this._checked;

                // Fire the event
                if (this.OnCheckBoxClicked != null)
                {
                    this.OnCheckBoxClicked(e.ColumnIndex, _checked);
                    // Repaints only the header so the box reflects the toggled state at once.
                    this.DataGridView.InvalidateCell(this);
                }
            }

            // Runs on every click, so the grid's own header click handling still happens after a
            // checkbox hit.
            base.OnMouseClick(e);
        }
    }
}
