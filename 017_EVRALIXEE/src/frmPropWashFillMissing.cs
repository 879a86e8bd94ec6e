/*
 * A dialog that proposes propeller-wash field values for a set of ships and writes the ones the
 * user keeps into each ship's data. Each ship is wrapped in an entry that holds its choices
 * (vessel group, tug arrangement, non-propelled handling, selection) and its current estimate from
 * ShipFieldEstimator. Any change to a choice recomputes that ship's estimate and rebuilds the ship
 * row and the whole field grid. The field grid's rows point at the estimate objects, so ticking a
 * row changes the estimate in place. The field lists keep a set of hidden field names that filters
 * the grid, the summary, the header toggles and Apply. Nothing reaches ShipInfoData until Apply
 * runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>Fill Missing Fields by Vessel Group. The dialog estimates the propeller-wash fields
    /// of the loaded ships from their AIS tracks and vessel group. Nothing is written to the ships
    /// until the user chooses Apply, and Cancel leaves the data unchanged.</summary>
    public class frmPropWashFillMissing : frmBase
    {
        /// <summary>The dialog's choices for one ship. The vessel group is written to the ship,
        /// together with the estimates, on Apply.</summary>
        private sealed class ShipEntry
        {
            public ShipInfo Ship;
            /// <summary>
            /// Null until the user picks a group in the ship grid; the estimator then resolves the
            /// group itself.
            /// </summary>
            public PropwashVesselGroup? GroupOverride;
            public TugArrangement Tug;
            public NonPropelledHandling NonPropelled;
            /// <summary>
            /// Replaced as a whole by Recompute, so per-field Apply flags the user set on the old
            /// estimate are lost when a choice for the ship changes.
            /// </summary>
            public ShipEstimate Estimate;
            /// <summary>
            /// Starts true, so every ship is selected when the dialog opens.
            /// </summary>
            public bool Selected = true;
        }

        /// <summary>
        /// Value/display pair used as combo box items (ValueMember and DisplayMember name its two
        /// properties) and as field list items, where Value is the field key.
        /// </summary>
        internal sealed record Choice<T>(T Value, string Name);

        /// <summary>Column header that draws a check box to check or uncheck every row.</summary>
        private sealed class CheckAllHeaderCell : DataGridViewColumnHeaderCell
        {
            /// <summary>
            /// Raised on a left click; the cell never flips its own state, and the handler decides
            /// the new state and sets Check afterwards through UpdateSummary.
            /// </summary>
            public event EventHandler Toggled;

            /// <summary>
            /// Starts Checked to match the initial state, where every ship is selected and every
            /// field list item is checked.
            /// </summary>
            private CheckState m_state = CheckState.Checked;

            public CheckAllHeaderCell(string toolTip)
            {
                ToolTipText = toolTip;
            }

            /// <summary>
            /// An empty value keeps the base painter from drawing any caption, so only the check
            /// box glyph shows in the header.
            /// </summary>
            protected override object GetValue(int rowIndex) => string.Empty;

            public CheckState Check
            {
                get => m_state;
                set
                {
                    // Returning early when nothing changed avoids invalidating the header each
                    // time UpdateSummary runs.
                    if (m_state == value) return;
                    m_state = value;
                    DataGridView?.InvalidateCell(this);
                }
            }

            protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
                DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
                DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
                DataGridViewPaintParts paintParts)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
                var state = m_state switch
                {
                    CheckState.Checked => CheckBoxState.CheckedNormal,
                    CheckState.Indeterminate => CheckBoxState.MixedNormal,
                    _ => CheckBoxState.UncheckedNormal
                };
                var size = CheckBoxRenderer.GetGlyphSize(graphics, state);
                // Centres the glyph in the cell; for a 30 px wide cell and a 13 px glyph the left
                // edge is X + (30 - 13) / 2 = X + 8, using integer division.
                CheckBoxRenderer.DrawCheckBox(graphics,
                    new Point(cellBounds.X + (cellBounds.Width - size.Width) / 2,
                        cellBounds.Y + (cellBounds.Height - size.Height) / 2), state);
            }

            protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
            {
                base.OnMouseClick(e);
                if (e.Button == MouseButtons.Left) Toggled?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Fields shown on the Propeller Info tab of the ship dialog.</summary>
        private static readonly HashSet<string> s_propellerTabFields = new HashSet<string>
        {
            "prop_diam", "prop_hub_diam", "prop_offset",
            "num_props", "num_blades", "pitch_ratio",
            "blade_area_ratio"
        };
        /// <summary>
        /// Background colours that tell Ship Info fields from Propeller Info fields, in both the
        /// field lists and the rows of the field grid.
        /// </summary>
        private static readonly Color ShipFieldColor = Color.FromArgb(232, 238, 244);
        private static readonly Color PropFieldColor = Color.FromArgb(243, 238, 228);

        /// <summary>
        /// One entry per ship, in the order the ships were passed in; ship rows are built in this
        /// order.
        /// </summary>
        private readonly List<ShipEntry> m_entries;
        private readonly ShipFillMode m_mode;
        /// <summary>
        /// While true, grid and list change events are ignored, so rows and cells written from code
        /// are not taken as user edits.
        /// </summary>
        private bool m_loading;
        /// <summary>
        /// The ship whose field rows were last scrolled into view; it lets cell moves within the
        /// same ship row skip the scroll.
        /// </summary>
        private ShipEntry m_shownEntry;

        private readonly CheckAllHeaderCell m_shipsHeader = new CheckAllHeaderCell("Check or uncheck every ship");
        private readonly CheckAllHeaderCell m_fieldsHeader = new CheckAllHeaderCell(
            "Check or uncheck every row that has a new value, including placeholders and existing values");
        /// <summary>
        /// Field names unchecked in the field lists; those fields get no grid row, are left out of
        /// the counts and header toggles, and are not passed to Apply.
        /// </summary>
        private readonly HashSet<string> m_hiddenFields = new HashSet<string>();

        /// <summary>
        /// Column names double as keys for Cells[...] lookups, and some also serve as header
        /// captions.
        /// </summary>
        private const string ColUpdate = "Update", ColShip = "Ship", ColType = "Type", ColGroup = "Group",
            ColTug = "Tug", ColNonPropelled = "NonPropelled", ColReason = "Reason", ColShipWarning = "ShipWarning";
        private const string ColApply = "Apply", ColField = "Field", ColStatus = "Status", ColCurrent = "Current",
            ColNew = "New", ColSource = "Source", ColFormula = "Formula", ColWarning = "Warning";

        /// <summary>Tooltip of the field lists when there is no specific note to show on a field.</summary>
        private const string FieldListTip = "Fields to fill. Unchecked fields are hidden and never written.";

        /// <summary>How many ships were changed, and how many fields were written.</summary>
        public int AppliedShipCount { get; private set; }
        /// <summary>
        /// Includes one for each ship whose stored vessel group text is changed by Apply.
        /// </summary>
        public int AppliedFieldCount { get; private set; }

        /// <summary>
        /// Order matters: the grids and lists are set up under m_loading, every estimate is
        /// computed, and only then are rows filled, because UpdateShipRow reads each entry's
        /// Estimate.
        /// </summary>
        public frmPropWashFillMissing(IEnumerable<ShipInfo> ships, ShipFillMode mode)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);

            m_mode = mode;
            m_entries = ships.Select(s => new ShipEntry { Ship = s }).ToList();

            m_loading = true;
            SetupShipGrid();
            SetupFieldGrid();
            // Each field goes to the propeller list when it is in s_propellerTabFields and to the
            // ship list otherwise, checked, so m_hiddenFields starts empty.
            foreach (var name in ShipFieldEstimator.FieldNames)
                (s_propellerTabFields.Contains(name) ? clbPropFields : clbShipFields).Items.Add(
                    new Choice<string>(name, ShipFieldEstimator.LabelOf(name)), true);   // all fields are shown by default
            clbShipFields.BackColor = ShipFieldColor;
            clbPropFields.BackColor = PropFieldColor;
            clbShipFields.DisplayMember = nameof(Choice<string>.Name);
            clbPropFields.DisplayMember = nameof(Choice<string>.Name);
            clbShipFields.MouseMove += clbFields_MouseMove;
            clbPropFields.MouseMove += clbFields_MouseMove;
            m_loading = false;

            foreach (var entry in m_entries) Recompute(entry);
            FillShipRows();
            FillFieldRows();
        }

        /// <summary>True when estimation would fill some field of the ship.</summary>
        public static bool HasMissingFields(ShipInfo ship)
        {
            // Uses the estimator's default options, without a dialog or any override, and reports
            // whether any proposed field is flagged to be applied.
            var estimate = ShipFieldEstimator.Estimate(
                ship.ShipInfoData, ship.Tracks as IEnumerable<ShipTrack>);
            return estimate.Fields.Any(f => f.Apply);
        }

        //---------------------------------------------------------------------
        // Model
        //---------------------------------------------------------------------

        private void Recompute(ShipEntry entry)
        {
            // The options carry the dialog's fill mode and the entry's current choices, so the
            // estimate reflects whatever the user last picked for this ship.
            entry.Estimate = ShipFieldEstimator.Estimate(
                entry.Ship.ShipInfoData, entry.Ship.Tracks as IEnumerable<ShipTrack>,
                new ShipEstimateOptions
                {
                    Mode = m_mode,
                    GroupOverride = entry.GroupOverride,
                    Tug = entry.Tug,
                    NonPropelled = entry.NonPropelled,
                });
        }

        //---------------------------------------------------------------------
        // Grids
        //---------------------------------------------------------------------

        private void SetupShipGrid()
        {
            dgvShips.AutoGenerateColumns = false;
            StyleHeaders(dgvShips);

            // The check-all header cell replaces the column's normal header; its Toggled event
            // drives selecting or deselecting every ship.
            dgvShips.Columns.Add(new DataGridViewCheckBoxColumn { Name = ColUpdate, HeaderCell = m_shipsHeader });
            m_shipsHeader.Toggled += ShipsHeader_Toggled;
            dgvShips.Columns.Add(TextColumn(ColShip, ColShip, 150));
            dgvShips.Columns.Add(TextColumn(ColType, "Vessel type", 130));
            // Group choices come from the values of VesselGroupDefaults.All, so the drop-down
            // lists whatever groups that table holds.
            dgvShips.Columns.Add(ComboColumn(ColGroup, "Vessel group (White Paper)",
                VesselGroupDefaults.All.Values.Select(g => new Choice<PropwashVesselGroup>(g.Group, g.Name)).ToList()));
            dgvShips.Columns.Add(ComboColumn(ColTug, "Tug arrangement", new List<Choice<TugArrangement>>
            {
                new Choice<TugArrangement>(TugArrangement.ConventionalOrAsd, "Conventional / ASD (props aft)"),
                new Choice<TugArrangement>(TugArrangement.TractorAzimuth, "Tractor (props forward)"),
            }));
            dgvShips.Columns.Add(ComboColumn(ColNonPropelled, "No own propulsion", new List<Choice<NonPropelledHandling>>
            {
                new Choice<NonPropelledHandling>(NonPropelledHandling.SkipPropeller, "Skip propeller fields"),
                new Choice<NonPropelledHandling>(NonPropelledHandling.Estimate, "Estimate anyway"),
                new Choice<NonPropelledHandling>(NonPropelledHandling.Deactivate, "Skip and deactivate ship"),
            }));
            dgvShips.Columns.Add(TextColumn(ColReason, "Decided by", 180));
            dgvShips.Columns.Add(TextColumn(ColShipWarning, "Notice", 300));
        }

        private void SetupFieldGrid()
        {
            dgvFields.AutoGenerateColumns = false;
            StyleHeaders(dgvFields);

            // The Apply column gets the second check-all header, which ticks or clears every
            // applicable visible field.
            dgvFields.Columns.Add(new DataGridViewCheckBoxColumn { Name = ColApply, HeaderCell = m_fieldsHeader });
            m_fieldsHeader.Toggled += FieldsHeader_Toggled;
            dgvFields.Columns.Add(TextColumn(ColShip, ColShip, 130));
            dgvFields.Columns.Add(TextColumn(ColField, ColField, 170));
            dgvFields.Columns.Add(TextColumn(ColStatus, ColStatus, 80));
            dgvFields.Columns.Add(TextColumn(ColCurrent, ColCurrent, 70, right: true));
            dgvFields.Columns.Add(TextColumn(ColNew, "New value", 75, right: true));
            dgvFields.Columns.Add(TextColumn(ColSource, ColSource, 95));
            dgvFields.Columns.Add(TextColumn(ColFormula, "Formula / reason", 250));
            dgvFields.Columns.Add(TextColumn(ColWarning, "Notice", 250));
        }

        /// <summary>Column captions are bold and centered rather than following the (right-aligned) cells.</summary>
        private static void StyleHeaders(DataGridView grid)
        {
            grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // A new bold font is created from the grid's current font on every call, so calling
            // this again after a DPI change picks up the rescaled font.
            grid.ColumnHeadersDefaultCellStyle.Font = new Font(grid.Font, FontStyle.Bold);
        }

        private static DataGridViewTextBoxColumn TextColumn(string name, string header, int width,
            bool right = false)
        {
            // Every text column is read-only; only check box and combo columns take user input.
            var col = new DataGridViewTextBoxColumn { Name = name, HeaderText = header, Width = width, ReadOnly = true };
            if (right) col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            return col;
        }

        private static DataGridViewComboBoxColumn ComboColumn<T>(string name, string header, List<Choice<T>> items)
        {
            var col = new DataGridViewComboBoxColumn { Name = name, HeaderText = header };
            // FitColumns reads these names to give the column a minimum width that fits the
            // longest item.
            col.Tag = items.Select(c => c.Name).ToArray();   // item names, to size the drop down
            col.DataSource = items;
            col.ValueMember = nameof(Choice<T>.Value);
            col.DisplayMember = nameof(Choice<T>.Name);
            // The value type makes the cell hold the enum value itself, which the type patterns in
            // dgvShips_CellValueChanged rely on.
            col.ValueType = typeof(T);
            col.FlatStyle = FlatStyle.Flat;
            return col;
        }

        private void FillShipRows()
        {
            // Clearing and adding rows raises cell events; the flag keeps them from being handled
            // as edits.
            m_loading = true;
            dgvShips.Rows.Clear();
            foreach (var entry in m_entries)
            {
                // Each row's Tag points at its ShipEntry, which is how the event handlers find the
                // ship behind a row.
                var index = dgvShips.Rows.Add();
                var row = dgvShips.Rows[index];
                row.Tag = entry;
                UpdateShipRow(row);
            }
            // An editor that is open while the rows are replaced is refreshed to the new value.
            RefreshCurrentEdit(dgvShips);
            m_loading = false;
            // Fitting runs after the flag is cleared; it only sizes columns and raises no value
            // changes that need guarding.
            FitColumns(dgvShips);
        }

        private static void RefreshCurrentEdit(DataGridView grid)
        {
            // RefreshEdit reloads the open editor from the new cell value; without an editing cell
            // there is nothing to refresh.
            if (grid.IsCurrentCellInEditMode) grid.RefreshEdit();
        }

        /// <summary>Widths follow the contents, except combo boxes, which must always show their
        /// longest item.</summary>
        private static void FitColumns(DataGridView grid)
        {
            foreach (DataGridViewColumn col in grid.Columns)
            {
                // Check box columns get a fixed minimum of 30 logical units, scaled to the grid's
                // DPI.
                if (col is DataGridViewCheckBoxColumn) col.MinimumWidth = grid.LogicalToDeviceUnits(30);
                else if (col is DataGridViewComboBoxColumn && col.Tag is string[] items)
                    // Longest item at the grid font, plus the drop-down button and a margin.
                    col.MinimumWidth = items.Max(c => TextRenderer.MeasureText(c, grid.Font).Width)
                        + SystemInformation.GetVerticalScrollBarWidthForDpi(grid.DeviceDpi)
                        + grid.LogicalToDeviceUnits(12);
            }
            // Auto-sizing to all cells, including headers, cannot shrink a column below the
            // minimum widths set above.
            grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        /// <summary>
        /// Restyles the headers of both grids and then fits their columns again.
        /// </summary>
        private void RefitGrids()
        {
            // Header fonts are part of the autosizing, so they have to follow a DPI change too,
            // otherwise the new sizes are computed against the old captions.
            StyleHeaders(dgvShips);
            StyleHeaders(dgvFields);
            FitColumns(dgvShips);
            FitColumns(dgvFields);
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            RefitGrids();   // sizes are right once the form is at its final DPI and DataGridView.Scale has run
        }

        protected virtual void OnDpiChanged(DpiChangedEventArgs e)
        {
            RefitGrids();
        }

        /// <summary>
        /// Callers set m_loading around this method, so the cell writes here do not re-enter
        /// dgvShips_CellValueChanged.
        /// </summary>
        private void UpdateShipRow(DataGridViewRow row)
        {
            var entry = (ShipEntry)row.Tag;
            // The group shown is the one the estimator settled on, which is either the user's
            // override or the group it derived itself.
            var group = entry.Estimate.Resolution;
            row.Cells[ColUpdate].Value = entry.Selected;
            row.Cells[ColShip].Value = ShipName(entry.Ship);
            row.Cells[ColType].Value = VesselTypeDisplay.Name(entry.Ship.ShipInfoData.type);
            row.Cells[ColType].ToolTipText = VesselTypeDisplay.StoredNote(entry.Ship.ShipInfoData.type) ?? "";
            row.Cells[ColGroup].Value = group.Group;
            row.Cells[ColTug].Value = entry.Tug;
            row.Cells[ColNonPropelled].Value = entry.NonPropelled;
            row.Cells[ColReason].Value = group.Reason;
            row.Cells[ColShipWarning].Value = string.Join(" ", entry.Estimate.Warnings.Select(Capitalize));
            // The tug option is editable only for tugboats and the non-propelled option only for
            // groups the estimator marks as non-propelled.
            SetOptionCell(row.Cells[ColTug], group.Group == PropwashVesselGroup.Tugboat);
            SetOptionCell(row.Cells[ColNonPropelled], group.IsNonPropelled);
        }

        /// <summary>Tug arrangement and non-propelled handling only apply to certain vessels, so
        /// the option cell of the others is greyed out instead of offering an unused choice.</summary>
        private static void SetOptionCell(DataGridViewCell cell, bool applies)
        {
            // ReadOnly blocks edits, and the grey text together with the hidden arrow shows the
            // cell as not applicable.
            cell.ReadOnly = !applies;
            cell.Style.ForeColor = applies ? SystemColors.ControlText : SystemColors.GrayText;
            // Lose the arrow too, so a greyed out cell reads as "not applicable", not "clickable".
            ((DataGridViewComboBoxCell)cell).DisplayStyle = applies
                ? DataGridViewComboBoxDisplayStyle.DropDownButton : DataGridViewComboBoxDisplayStyle.Nothing;
        }

        /// <summary>
        /// Rebuilt from scratch on every change, so rows always match the current estimates, the
        /// selected ships and the hidden field set.
        /// </summary>
        private void FillFieldRows()
        {
            m_loading = true;
            dgvFields.Rows.Clear();
            // Only selected ships contribute rows; unselecting a ship removes its fields from the
            // grid and from the counts.
            foreach (var entry in m_entries.Where(e => e.Selected))
                foreach (var estimate in entry.Estimate.Fields)
                {
                    if (m_hiddenFields.Contains(estimate.Field)) continue;
                    var index = dgvFields.Rows.Add();
                    var row = dgvFields.Rows[index];
                    // The Tag holds the estimate object itself, so ticking the Apply cell writes
                    // straight into the estimate that Apply later reads.
                    row.Tag = estimate;
                    row.DefaultCellStyle.BackColor = s_propellerTabFields.Contains(estimate.Field)
                        ? PropFieldColor : ShipFieldColor;
                    // A field that cannot be applied is shown unticked and read-only, whatever its
                    // Apply flag holds.
                    row.Cells[ColApply].Value = estimate.Apply && estimate.CanApply;
                    row.Cells[ColApply].ReadOnly = !estimate.CanApply;
                    row.Cells[ColShip].Value = ShipName(entry.Ship);
                    row.Cells[ColField].Value = estimate.Label;
                    row.Cells[ColStatus].Value = estimate.Status == FieldStatus.Missing ? "Missing"
                        : estimate.Status == FieldStatus.DefaultPlaceholder ? "Default?" : "Existing";
                    // A dash marks a field with no current value, while an empty New cell means
                    // the estimator proposes nothing.
                    row.Cells[ColCurrent].Value = estimate.Current.HasValue ? Format(estimate.Current.Value) : "–";
                    row.Cells[ColNew].Value = estimate.Proposed.HasValue ? Format(estimate.Proposed.Value) : "";
                    row.Cells[ColSource].Value = estimate.Source == EstimateSource.AisTrack ? "AIS track"
                        : estimate.Source == EstimateSource.WhitePaper ? "White Paper"
                        : estimate.Source == EstimateSource.ExpertDefault ? "Expert default" : "Cannot estimate";
                    row.Cells[ColFormula].Value = estimate.Formula;
                    var fieldNote = FieldNote(estimate.Field);
                    if (fieldNote != null) row.Cells[ColApply].ToolTipText = row.Cells[ColField].ToolTipText = fieldNote;
                    row.Cells[ColWarning].Value = Capitalize(estimate.Warning ?? "");
                    // Greys the entire row for fields that cannot be applied, matching their
                    // read-only Apply cell.
                    if (!estimate.CanApply) row.DefaultCellStyle.ForeColor = SystemColors.GrayText;
                }
            RefreshCurrentEdit(dgvFields);
            m_loading = false;
            FitColumns(dgvFields);
            // The summary and both header states are refreshed together with each rebuild.
            UpdateSummary();
        }

        private void UpdateSummary()
        {
            // Only applicable visible estimates count, so the fields header reaches Checked once
            // every one of them is ticked, for example 4 of 4.
            var estimates = VisibleEstimates().Where(e => e.CanApply).ToList();
            var checkedCount = estimates.Count(e => e.Apply);
            var modeText = m_mode == ShipFillMode.FillMissing
                ? "Fill missing fields only (existing values are kept)"
                : "Recalculate (existing values are proposed but not checked)";
            var selected = m_entries.Count(e => e.Selected);
            var text = $"{selected} of {m_entries.Count} ship(s) selected, {checkedCount} value(s) checked to be written. Mode: {modeText}.";
            // A catalog load error is appended as a second line, telling the user that groups must
            // be picked by hand.
            if (VesselTypeCatalog.Default.LoadError != null)
                text += Environment.NewLine + "⚠ " + VesselTypeCatalog.Default.LoadError
                    + " AIS type codes cannot be resolved; select vessel groups manually.";
            lblSummary.Text = text;
            m_shipsHeader.Check = HeaderCheck(selected, m_entries.Count);
            m_fieldsHeader.Check = HeaderCheck(checkedCount, estimates.Count);
        }

        /// <summary>
        /// For example 0 of 5 gives Unchecked, 5 of 5 gives Checked and 3 of 5 gives Indeterminate;
        /// 0 of 0 also gives Unchecked, because the zero test comes first.
        /// </summary>
        private static CheckState HeaderCheck(int checkedCount, int total) =>
            checkedCount == 0 ? CheckState.Unchecked
                : checkedCount == total ? CheckState.Checked : CheckState.Indeterminate;

        /// <summary>
        /// The same filter FillFieldRows uses: estimates of selected ships whose field is not
        /// hidden.
        /// </summary>
        private IEnumerable<FieldEstimate> VisibleEstimates() =>
            m_entries.Where(e => e.Selected).SelectMany(e => e.Estimate.Fields)
                .Where(f => !m_hiddenFields.Contains(f.Field));

        /// <summary>
        /// Falls back to the MMSI when the name is empty or whitespace.
        /// </summary>
        private static string ShipName(ShipInfo ship) =>
            string.IsNullOrWhiteSpace(ship.ShipInfoData.name) ? ship.ShipInfoData.mmsi.ToString() : ship.ShipInfoData.name;

        /// <summary>
        /// Upper-cases only the first character, so "value estimated from AIS" becomes "Value
        /// estimated from AIS"; null or empty comes back unchanged.
        /// </summary>
        private static string Capitalize(string text) =>
            string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);

        /// <summary>
        /// Up to two decimals with trailing zeros dropped, in the user's culture: 3.14159 gives
        /// "3.14" and 2.0 gives "2".
        /// </summary>
        private static string Format(double v) => v.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture);

        //---------------------------------------------------------------------
        // Grid events
        //---------------------------------------------------------------------

        private void dgvShips_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Committing right away makes a check box tick or a combo pick raise CellValueChanged
            // at once, rather than when the cell loses focus.
            if (dgvShips.IsCurrentCellDirty) dgvShips.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dgvShips_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index is a header cell, which has no entry behind it.
            if (m_loading || e.RowIndex < 0) return;
            var row = dgvShips.Rows[e.RowIndex];
            var entry = (ShipEntry)row.Tag;
            var column = dgvShips.Columns[e.ColumnIndex].Name;
            var value = row.Cells[e.ColumnIndex].Value;

            if (column == ColUpdate)
            {
                // Selecting a ship only changes which rows are shown; its estimate is kept, so
                // nothing is recomputed.
                entry.Selected = value is true;
                FillFieldRows();
                if (entry.Selected) ShowShipFields(entry);
                return;
            }
            // The type patterns guard against a null or unexpected cell value; a change in any
            // other column returns without recomputing.
            if (column == ColGroup && value is PropwashVesselGroup group) entry.GroupOverride = group;
            else if (column == ColTug && value is TugArrangement tug) entry.Tug = tug;
            else if (column == ColNonPropelled && value is NonPropelledHandling np) entry.NonPropelled = np;
            else return;

            // Recompute, row refresh, refit and field rebuild run in this order, because each step
            // reads the result of the one before.
            Recompute(entry);
            m_loading = true;
            UpdateShipRow(row);
            m_loading = false;
            // The reason and notice texts change with the estimate, so the columns are fitted again.
            FitColumns(dgvShips);
            FillFieldRows();
            ShowShipFields(entry);
        }

        /// <summary>Moving the current cell (arrow keys, tab) selects the ship and shows its fields.</summary>
        private void dgvShips_CurrentCellChanged(object sender, EventArgs e)
        {
            // Ignores rows without an entry and moves within the ship already shown, so the field
            // grid scrolls only when the ship changes.
            if (m_loading || dgvShips.CurrentRow?.Tag is not ShipEntry entry || entry == m_shownEntry) return;
            ShowShipFields(entry);
        }

        private void ShowShipFields(ShipEntry entry)
        {
            m_shownEntry = entry;
            // Finds the first field row whose estimate is contained in this ship's estimate list;
            // if the ship has no visible rows, nothing scrolls, but the ship is still remembered
            // as shown.
            var row = dgvFields.Rows.Cast<DataGridViewRow>().FirstOrDefault(r =>
                r.Tag is FieldEstimate estimate && entry.Estimate.Fields.Contains(estimate));
            if (row == null) return;
            dgvFields.CurrentCell = row.Cells[ColField];
            dgvFields.FirstDisplayedScrollingRowIndex = row.Index;
        }

        private void dgvFields_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgvFields.IsCurrentCellDirty) dgvFields.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dgvFields_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Only the Apply column is editable in this grid, so changes in other columns are
            // ignored.
            if (m_loading || e.RowIndex < 0 || dgvFields.Columns[e.ColumnIndex].Name != ColApply) return;
            var row = dgvFields.Rows[e.RowIndex];
            var estimate = (FieldEstimate)row.Tag;
            // The row's estimate is changed in place, so the new flag lasts until the grid is
            // rebuilt from the same estimate or that estimate is replaced.
            estimate.Apply = row.Cells[ColApply].Value is true;
            UpdateSummary();
        }

        /// <summary>
        /// Cell value errors raised by the grids, such as a combo value that is not in its list,
        /// are dropped instead of being thrown.
        /// </summary>
        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e) => e.ThrowException = false;

        /// <summary>Fields are checked individually in the field lists.
        /// Unchecked fields are hidden from the proposal and never change the file.</summary>
        private void clbFields_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the item's state changes, which is why the new state is read
            // from e.NewValue and not from the list.
            if (m_loading) return;
            var clb = (CheckedListBox)sender;
            var name = ((Choice<string>)clb.Items[e.Index]).Value;
            // Checking shows a field again and unchecking hides it; the set never holds the same
            // name twice.
            if (e.NewValue == CheckState.Checked) m_hiddenFields.Remove(name);
            else m_hiddenFields.Add(name);
            UpdateGroupHeader(clb == clbShipFields ? chkShipFields : chkPropFields, clb);
            FillFieldRows();
        }

        /// <summary>Toggles every field of one tab; the header check box shows the current state.</summary>
        private void chkGroupFields_Click(object sender, EventArgs e)
        {
            var group = (CheckBox)sender;
            var clb = group == chkShipFields ? clbShipFields : clbPropFields;
            // An Indeterminate or Unchecked header checks every item; only a fully Checked header
            // unchecks them all.
            var check = group.CheckState != CheckState.Checked;
            // SetItemChecked raises ItemCheck for each item, and the flag keeps those events from
            // rebuilding the grid once per item.
            m_loading = true;
            for (int i = 0; i < clb.Items.Count; i++)
            {
                clb.SetItemChecked(i, check);
                var name = ((Choice<string>)clb.Items[i]).Value;
                if (check) m_hiddenFields.Remove(name); else m_hiddenFields.Add(name);
            }
            m_loading = false;
            UpdateGroupHeader(group, clb);
            FillFieldRows();
        }

        private void UpdateGroupHeader(CheckBox group, CheckedListBox clb)
        {
            // Counts the items not hidden: all of them gives Checked, none gives Unchecked, and
            // any other count gives Indeterminate.
            var shown = clb.Items.Cast<Choice<string>>().Count(c => !m_hiddenFields.Contains(c.Value));
            group.CheckState = shown == clb.Items.Count ? CheckState.Checked
                : shown == 0 ? CheckState.Unchecked : CheckState.Indeterminate;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Handled at form level, so F2 opens help whichever control has focus.
            if (keyData == Keys.F2)
            {
                ShowHelp();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btnHelp_Click(object sender, EventArgs e) => ShowHelp();

        private void ShowHelp()
        {
            try
            {
                // The page is written to a temp file and shown from there.
                var path = Path.Combine(Path.GetTempPath(), "EE_PropWashFillMissingHelp.htm");
                // The same temp file name is used each time, so each call overwrites the previous
                // page.
                File.WriteAllText(path, PropwashFillHelp.BuildHtml(), System.Text.Encoding.UTF8);

                var report = frmReport.ShowShortcutKeys(this, path, "Fill Missing Fields Help");
                var area = Screen.FromControl(this).WorkingArea;
                // The viewer is capped at 1150 × 860 or the screen's working area, whichever is
                // smaller in each direction.
                report.Size = new Size(Math.Min(1150, area.Width), Math.Min(860, area.Height));
                EVRALIX.Common.Utilities.SetControlCenter(this, report);
            }
            catch (Exception ex)
            {
                // Any failure while writing or showing the page is reported in a warning box and
                // goes no further.
                DialogService.Show($"The help page could not be shown: {ex.Message}", Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>Per-field note shown on the field lists and as the grid's field/apply tooltips.</summary>
        private static string FieldNote(string field) => field switch
        {
            "deadweight_tonnage" => "Unchecked by default. Estimated with Eq 4.1 for information; EFDC+ does not use it. "
                + "Once applied it is treated as a known DWT: max power is then computed from it and no longer changes with the vessel group.",
            _ => null
        };

        /// <summary>Changes tooltip when the pointer enters another item of a field list.
        /// Setting the tooltip re-triggers it, so only do so when the item actually changes.</summary>
        private int m_tipIndex = -1;

        /// <summary>
        /// m_tipIndex holds the item index last handled, with -1 for none; the tooltip is only set
        /// again when the index under the pointer changes.
        /// </summary>
        private void clbFields_MouseMove(object sender, MouseEventArgs e)
        {
            var clb = (CheckedListBox)sender;
            var index = clb.IndexFromPoint(e.Location);
            if (index == m_tipIndex) return;
            m_tipIndex = index;
            // IndexFromPoint gives -1 off the items, which falls back to the general list tooltip,
            // as do items without a note.
            var note = index >= 0 ? FieldNote(((Choice<string>)clb.Items[index]).Value) : null;
            toolTip1.SetToolTip(clb, note ?? FieldListTip);
        }

        /// <summary>Ship grid header: selects (or deselects) every ship.</summary>
        private void ShipsHeader_Toggled(object sender, EventArgs e)
        {
            // Ends any pending edit first so an open check box editor does not hold a stale value
            // when the rows are rebuilt.
            dgvShips.EndEdit();
            // Same rule as the field lists: a partly or wholly unchecked header selects every
            // ship, and a fully checked one clears them all.
            var check = m_shipsHeader.Check != CheckState.Checked;
            foreach (var entry in m_entries) entry.Selected = check;
            FillShipRows();
            FillFieldRows();
        }

        /// <summary>Field grid header: checks (or unchecks) every shown field of the selected ships.</summary>
        private void FieldsHeader_Toggled(object sender, EventArgs e)
        {
            dgvFields.EndEdit();
            var check = m_fieldsHeader.Check != CheckState.Checked;
            // Only applicable, visible estimates of selected ships are changed; hidden fields and
            // fields that cannot be applied keep their flags.
            foreach (var estimate in VisibleEstimates().Where(f => f.CanApply)) estimate.Apply = check;
            FillFieldRows();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Commits a pending tick in the field grid before the estimates are read.
            dgvFields.EndEdit();
            AppliedShipCount = 0;
            AppliedFieldCount = 0;
            foreach (var entry in m_entries.Where(k => k.Selected))
            {
                // Hidden fields are filtered out here; the estimator's Apply decides which
                // remaining fields it writes and returns how many it wrote.
                var applied = entry.Estimate.Fields.Where(f => !m_hiddenFields.Contains(f.Field));
                var count = ShipFieldEstimator.Apply(entry.Ship.ShipInfoData, applied);
                var group = entry.Estimate.Resolution;
                // Only a group the user or estimator marked as an override is stored by name.
                var resolved = group.IsOverride ? group.Group.ToString() : "";   // empty = AIS chain next time
                // The group text counts as one extra written field when it changes; for example 2
                // estimated fields plus a new group give a count of 3.
                if (entry.Ship.ShipInfoData.vessel_group != resolved)
                {
                    entry.Ship.ShipInfoData.vessel_group = resolved;
                    count++;
                }
                if (count > 0) { AppliedShipCount++; AppliedFieldCount += count; }
            }
            // When nothing was written, the dialog stays open with a notice instead of closing
            // with OK.
            if (AppliedFieldCount == 0)
            {
                DialogService.Show("No values are checked, nothing was changed.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        //---------------------------------------------------------------------
        // Layout
        //---------------------------------------------------------------------

        private IContainer components;
        private Label lblSummary;
        private SplitContainer splitMain;
        private DataGridView dgvShips;
        private Label lblShips;
        private DataGridView dgvFields;
        private Panel pnlFilter;
        private TableLayoutPanel tlpFields;
        private CheckBox chkShipFields;
        private CheckedListBox clbShipFields;
        private CheckBox chkPropFields;
        private CheckedListBox clbPropFields;
        private Label lblFields;
        private Panel pnlButtons;
        private Button btnHelp;
        private Button btnApply;
        private Button btnCancel;
        private ToolTip toolTip1;

        /// <summary>
        /// The components container owns toolTip1, so it is released here along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the summary label at the top, a horizontal split with the ship grid
        /// above and the field grid plus field lists below, and the button panel at the bottom.
        /// Both grids edit on enter and share one DataError handler. The two group check boxes have
        /// AutoCheck off, so only chkGroupFields_Click changes their state. Cancel carries
        /// DialogResult.Cancel and closes without touching the ships, and Apply is the accept
        /// button.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            lblSummary = new Label();
            splitMain = new SplitContainer();
            dgvShips = new DataGridView();
            lblShips = new Label();
            dgvFields = new DataGridView();
            pnlFilter = new Panel();
            tlpFields = new TableLayoutPanel();
            chkShipFields = new CheckBox();
            clbShipFields = new CheckedListBox();
            chkPropFields = new CheckBox();
            clbPropFields = new CheckedListBox();
            lblFields = new Label();
            pnlButtons = new Panel();
            btnHelp = new Button();
            btnApply = new Button();
            btnCancel = new Button();
            toolTip1 = new ToolTip(components);
            ((ISupportInitialize)splitMain).BeginInit();
            splitMain.Panel1.SuspendLayout();
            splitMain.Panel2.SuspendLayout();
            splitMain.SuspendLayout();
            ((ISupportInitialize)dgvShips).BeginInit();
            ((ISupportInitialize)dgvFields).BeginInit();
            pnlFilter.SuspendLayout();
            tlpFields.SuspendLayout();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            // 
            // lblSummary
            // 
            lblSummary.Dock = DockStyle.Top;
            lblSummary.Location = new Point(8, 8);
            lblSummary.Name = "lblSummary";
            lblSummary.Size = new Size(1068, 40);
            lblSummary.TabIndex = 0;
            lblSummary.Text = "Summary";
            // 
            // splitMain
            // 
            splitMain.Dock = DockStyle.Fill;
            splitMain.Location = new Point(8, 48);
            splitMain.Name = "splitMain";
            splitMain.Orientation = Orientation.Horizontal;
            splitMain.Panel1.Controls.Add(dgvShips);
            splitMain.Panel1.Controls.Add(lblShips);
            splitMain.Panel2.Controls.Add(dgvFields);
            splitMain.Panel2.Controls.Add(pnlFilter);
            splitMain.Size = new Size(1068, 593);
            splitMain.SplitterDistance = 212;
            splitMain.TabIndex = 1;
            // 
            // dgvShips
            // 
            dgvShips.AllowUserToAddRows = false;
            dgvShips.AllowUserToDeleteRows = false;
            dgvShips.AllowUserToResizeRows = false;
            dgvShips.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvShips.Dock = DockStyle.Fill;
            dgvShips.EditMode = DataGridViewEditMode.EditOnEnter;
            dgvShips.Location = new Point(0, 20);
            dgvShips.Name = "dgvShips";
            dgvShips.RowHeadersVisible = false;
            dgvShips.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvShips.Size = new Size(1068, 192);
            dgvShips.TabIndex = 1;
            dgvShips.CellValueChanged += dgvShips_CellValueChanged;
            dgvShips.CurrentCellChanged += dgvShips_CurrentCellChanged;
            dgvShips.CurrentCellDirtyStateChanged += dgvShips_CurrentCellDirtyStateChanged;
            dgvShips.DataError += dgv_DataError;
            // 
            // lblShips
            // 
            lblShips.Dock = DockStyle.Top;
            lblShips.Location = new Point(0, 0);
            lblShips.Name = "lblShips";
            lblShips.Size = new Size(1068, 20);
            lblShips.TabIndex = 0;
            lblShips.Text = "Ships — change the vessel group, tug arrangement or non-propelled handling to re-estimate a ship:";
            // 
            // dgvFields
            // 
            dgvFields.AllowUserToAddRows = false;
            dgvFields.AllowUserToDeleteRows = false;
            dgvFields.AllowUserToResizeRows = false;
            dgvFields.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvFields.Dock = DockStyle.Fill;
            dgvFields.EditMode = DataGridViewEditMode.EditOnEnter;
            dgvFields.Location = new Point(200, 0);
            dgvFields.Name = "dgvFields";
            dgvFields.RowHeadersVisible = false;
            dgvFields.Size = new Size(868, 377);
            dgvFields.TabIndex = 1;
            dgvFields.CellValueChanged += dgvFields_CellValueChanged;
            dgvFields.CurrentCellDirtyStateChanged += dgvFields_CurrentCellDirtyStateChanged;
            dgvFields.DataError += dgv_DataError;
            // 
            // pnlFilter
            // 
            pnlFilter.Controls.Add(tlpFields);
            pnlFilter.Controls.Add(lblFields);
            pnlFilter.Dock = DockStyle.Left;
            pnlFilter.Location = new Point(0, 0);
            pnlFilter.Name = "pnlFilter";
            pnlFilter.Padding = new Padding(0, 0, 6, 0);
            pnlFilter.Size = new Size(200, 377);
            pnlFilter.TabIndex = 0;
            // 
            // tlpFields
            // 
            tlpFields.ColumnCount = 1;
            tlpFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpFields.Controls.Add(chkShipFields, 0, 0);
            tlpFields.Controls.Add(clbShipFields, 0, 1);
            tlpFields.Controls.Add(chkPropFields, 0, 2);
            tlpFields.Controls.Add(clbPropFields, 0, 3);
            tlpFields.Dock = DockStyle.Fill;
            tlpFields.Location = new Point(0, 20);
            tlpFields.Name = "tlpFields";
            tlpFields.RowCount = 4;
            tlpFields.RowStyles.Add(new RowStyle());
            tlpFields.RowStyles.Add(new RowStyle(SizeType.Percent, 47F));
            tlpFields.RowStyles.Add(new RowStyle());
            tlpFields.RowStyles.Add(new RowStyle(SizeType.Percent, 53F));
            tlpFields.Size = new Size(194, 357);
            tlpFields.TabIndex = 1;
            // 
            // chkShipFields
            // 
            chkShipFields.AutoCheck = false;
            chkShipFields.AutoSize = true;
            chkShipFields.Checked = true;
            chkShipFields.CheckState = CheckState.Checked;
            chkShipFields.Location = new Point(3, 3);
            chkShipFields.Name = "chkShipFields";
            chkShipFields.Size = new Size(73, 19);
            chkShipFields.TabIndex = 0;
            chkShipFields.Text = "Ship Info";
            toolTip1.SetToolTip(chkShipFields, "Check or uncheck every field on the Ship Info tab");
            chkShipFields.UseVisualStyleBackColor = true;
            chkShipFields.Click += chkGroupFields_Click;
            // 
            // clbShipFields
            // 
            clbShipFields.CheckOnClick = true;
            clbShipFields.Dock = DockStyle.Fill;
            clbShipFields.FormattingEnabled = true;
            clbShipFields.IntegralHeight = false;
            clbShipFields.Location = new Point(3, 28);
            clbShipFields.Name = "clbShipFields";
            clbShipFields.Size = new Size(188, 138);
            clbShipFields.TabIndex = 1;
            toolTip1.SetToolTip(clbShipFields, FieldListTip);
            clbShipFields.ItemCheck += clbFields_ItemCheck;
            // 
            // chkPropFields
            // 
            chkPropFields.AutoCheck = false;
            chkPropFields.AutoSize = true;
            chkPropFields.Checked = true;
            chkPropFields.CheckState = CheckState.Checked;
            chkPropFields.Location = new Point(3, 172);
            chkPropFields.Name = "chkPropFields";
            chkPropFields.Size = new Size(97, 19);
            chkPropFields.TabIndex = 2;
            chkPropFields.Text = "Propeller Info";
            toolTip1.SetToolTip(chkPropFields, "Check or uncheck every field on the Propeller Info tab");
            chkPropFields.UseVisualStyleBackColor = true;
            chkPropFields.Click += chkGroupFields_Click;
            // 
            // clbPropFields
            // 
            clbPropFields.CheckOnClick = true;
            clbPropFields.Dock = DockStyle.Fill;
            clbPropFields.FormattingEnabled = true;
            clbPropFields.IntegralHeight = false;
            clbPropFields.Location = new Point(3, 197);
            clbPropFields.Name = "clbPropFields";
            clbPropFields.Size = new Size(188, 157);
            clbPropFields.TabIndex = 3;
            toolTip1.SetToolTip(clbPropFields, FieldListTip);
            clbPropFields.ItemCheck += clbFields_ItemCheck;
            // 
            // lblFields
            // 
            lblFields.Dock = DockStyle.Top;
            lblFields.Location = new Point(0, 0);
            lblFields.Name = "lblFields";
            lblFields.Size = new Size(194, 20);
            lblFields.TabIndex = 0;
            lblFields.Text = "Fields to fill in:";
            // 
            // pnlButtons
            // 
            pnlButtons.Controls.Add(btnHelp);
            pnlButtons.Controls.Add(btnApply);
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Location = new Point(8, 641);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Size = new Size(1068, 40);
            pnlButtons.TabIndex = 2;
            // 
            // btnHelp
            // 
            btnHelp.Location = new Point(0, 8);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new Size(100, 27);
            btnHelp.TabIndex = 4;
            btnHelp.Text = "Help (F2)";
            toolTip1.SetToolTip(btnHelp, "How each field is estimated for each vessel group, and the expert defaults");
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += btnHelp_Click;
            // 
            // btnApply
            // 
            btnApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnApply.Location = new Point(882, 8);
            btnApply.Name = "btnApply";
            btnApply.Size = new Size(90, 27);
            btnApply.TabIndex = 2;
            btnApply.Text = "Apply";
            toolTip1.SetToolTip(btnApply, "Write the checked values into the ships");
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += btnApply_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(978, 8);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(90, 27);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmPropWashFillMissing
            // 
            AcceptButton = btnApply;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(1084, 689);
            Controls.Add(splitMain);
            Controls.Add(lblSummary);
            Controls.Add(pnlButtons);
            MinimizeBox = false;
            MinimumSize = new Size(800, 450);
            Name = "frmPropWashFillMissing";
            Padding = new Padding(8);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Fill Missing Ship Fields by Vessel Group";
            splitMain.Panel1.ResumeLayout(false);
            splitMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitMain).EndInit();
            splitMain.ResumeLayout(false);
            ((ISupportInitialize)dgvShips).EndInit();
            ((ISupportInitialize)dgvFields).EndInit();
            pnlFilter.ResumeLayout(false);
            tlpFields.ResumeLayout(false);
            tlpFields.PerformLayout();
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
