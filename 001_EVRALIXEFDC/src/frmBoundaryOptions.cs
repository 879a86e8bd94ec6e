/*
 * Edits how a boundary layer is drawn: layer-level switches, which boundary groups show, and each
 * group's symbol, label text style and label placement. The constructor runs three steps in order.
 * It reads the layer's flags, builds one GroupRow per group with a cloned BcGroupDisplay, then
 * puts the first selected row's values on the tabs. Control events write into the Display of every
 * selected row through ApplyToSelection. The m_loading flag stops events raised by code that fills
 * controls from writing anything back. Check-box changes are pushed to the layer at once as a
 * preview and undone on close without OK; OK checks renames and then writes every row back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Boundary layer properties: one row per boundary group, and - for the selected group(s) - its
    /// symbol, its text and where that text sits.
    ///
    /// Visibility changes are previewed on the layer while the dialog is open and put back when
    /// the dialog is closed without OK. The OK handler writes <see cref="BcGroupDisplay"/> values
    /// per group and calls <see cref="BoundaryLayer.RefreshDisplay"/>.
    /// </summary>
    public partial class frmBoundaryOptions : Form
    {
        /// <summary>
        /// The layer being edited. ShowValues, GetValues, PushVisibility and RestoreVisibility
        /// return early when it is null.
        /// </summary>
        private readonly BoundaryLayer m_layer;
        /// <summary>
        /// Set while code fills controls or changes selection or checks in bulk. The change events
        /// raised then are ignored by ApplyToSelection, lstGroups_SelectedIndexChanged,
        /// lstGroups_ItemChecked and txtGroupName_TextChanged, so they write nothing back into the
        /// rows. chkOverridePosition_CheckedChanged only updates the enabled state while it is set.
        /// </summary>
        private bool m_loading;
        /// <summary>
        /// Set by PushVisibility. RestoreVisibility does nothing unless it is set, so cancelling
        /// without ever touching a check box leaves the layer's visibility as it was.
        /// </summary>
        private bool m_previewPushed;

        /// <summary>
        /// Indexes of the swatch columns in the order Columns.AddRange adds them: 0 group name, 1
        /// cell count, 2 symbol, 3 text. The sub-items added in BuildGroupList follow the same
        /// order.
        /// </summary>
        private const int ColSymbol = 2;
        private const int ColText = 3;

        /// <summary>
        /// The layer's type filter as it was when the dialog opened. Used to work out the initial
        /// check state of each group, and restored by <see cref="RestoreVisibility"/> when the
        /// dialog closes some way other than OK.
        /// </summary>
        private BcLayerType m_visibleBcTypes = BcLayerType.All;

        /// <summary>
        /// The boundary group list, one row per group in the order the layer returns them.
        /// <see cref="GroupRow.Display"/> starts out as a clone of what the layer holds and is the
        /// dialog's working state: the controls read and write it.
        /// </summary>
        private readonly List<GroupRow> m_rows = new List<GroupRow>();

        /// <summary>
        /// The per-type visibility checkboxes, keyed by boundary type.
        /// </summary>
        private readonly Dictionary<BcLayerType, CheckBox> m_typeChecks = new Dictionary<BcLayerType, CheckBox>();

        /// <summary>
        /// The boundary condition types shown in the list, with their captions.
        /// </summary>
        private static readonly (BcLayerType Type, string Caption)[] TypeCaptions =
        {
            (BcLayerType.OpenBC, "Water Level"),
            (BcLayerType.PointSource, "Point Source"),
            (BcLayerType.WithdrawalReturn, "Withdrawal / Return"),
            (BcLayerType.Structure, "Hydraulic Structures"),
            (BcLayerType.JetPlume, "Jet / Plume"),
        };

        /// <summary>
        /// InitializeComponent must run before any control is touched. ShowValues must run before
        /// BuildGroupList, because BuildGroupList reads m_visibleBcTypes to decide each row's first
        /// check state. BuildGroupList selects the first row while m_loading is set, so the
        /// selection event skips ShowGroupValues and it is called here instead.
        /// </summary>
        public frmBoundaryOptions(BoundaryLayer layer)
        {
            InitializeComponent();

            m_layer = layer;

            ShowValues();

            BuildGroupList();
            ShowGroupValues();
        }

        /// <summary>
        /// Opens the dialog with the group that owns the given label selected, switched to its Text tab.
        /// </summary>
        public frmBoundaryOptions(BoundaryLayer layer, TextLabel label) : this(layer)
        {
            // Without a label the dialog keeps the default selection of the first row on the
            // default tab.
            if (label == null)
            {
                return;
            }

            foreach (ListViewItem item in lstGroups.Items)
            {
                if (!(item.Tag is GroupRow row))
                {
                    continue;
                }

                // Rows are matched by reference against the model group's Tag. A group whose Tag
                // is not this label object never matches, and if nothing matches the default
                // selection stays.
                if (ReferenceEquals(row.Group?.Tag, label))
                {
                    // Clearing first leaves only the matching row selected. The explicit
                    // ShowGroupValues after switching to the Text tab makes sure the tabs show
                    // this row's values.
                    lstGroups.SelectedItems.Clear();
                    item.Selected = true;
                    item.Focused = true;
                    item.EnsureVisible();
                    tabGroup.SelectedTab = tabText;
                    ShowGroupValues();
                    return;
                }
            }
        }

        /// <summary>
        /// Fill in the form with the corresponding information
        /// </summary>
        public void ShowValues()
        {
            if (m_layer == null)
                return;

            txtName.Text = m_layer.Name;

            chkVisible.Checked = m_layer.IsVisible;
            chkShowLegend.Checked = m_layer.IsLegendOn;
            chkShowLabels.Checked = m_layer.IsLabeled;

            // A snapshot of the type filter at opening. BuildGroupList uses it for the first check
            // states, DeriveVisibleTypes uses it for types with no groups, and RestoreVisibility
            // puts it back on cancel.
            m_visibleBcTypes = m_layer.VisibleBcTypes;
        }

        #region Apply

        /// <summary>
        /// Apply the corresponding information to the layer: the layer-level controls, the type
        /// filter derived from the group checkboxes, then each group's display settings and name.
        /// </summary>
        private void GetValues()
        {
            if (m_layer == null)
                return;

            // The order matters. The type filter is derived from the rows before each row's full
            // Display, its Visible flag included, is written with SetGroupDisplay. RefreshDisplay
            // then runs once at the end, after all groups are updated.
            m_layer.IsUserChanged = true;

            m_layer.Name = txtName.Text;

            m_layer.IsVisible = chkVisible.Checked;
            m_layer.IsLegendOn = chkShowLegend.Checked;
            m_layer.IsLabeled = chkShowLabels.Checked;

            m_layer.VisibleBcTypes = DeriveVisibleTypes();
            // Only rows whose DisplayName differs from the model name are renamed. btnOK_Click has
            // already run ValidateRenames before this point.
            foreach (GroupRow row in m_rows)
            {
                m_layer.SetGroupDisplay(row.Type, row.Ordinal, row.Display);

                // A renamed group's name lives on the model group.
                if (row.Group != null && row.IsRenamed)
                {
                    row.Group.Name = row.DisplayName;
                }
            }

            m_layer.RefreshDisplay();
        }

        /// <summary>
        /// The type filter the checkbox list describes: a type is on if any of its groups is
        /// checked, and off if all of them are unchecked.
        /// </summary>
        private BcLayerType DeriveVisibleTypes()
        {
            // Starts from None, so flags for types not listed in TypeCaptions are never carried
            // into the result. For example, Water Level with three groups of which one is checked
            // turns OpenBC on. Jet / Plume with no groups keeps whatever flag it had when the
            // dialog opened.
            BcLayerType visible = BcLayerType.None;

            foreach ((BcLayerType type, string caption) in TypeCaptions)
            {
                bool any = false, checkedAny = false;
                foreach (GroupRow row in m_rows)
                {
                    if (row.Type != type) continue;
                    any = true;
                    // One visible group is enough to turn the type on, so the scan stops there.
                    if (row.Display.Visible) { checkedAny = true; break; }
                }

                // A type with no groups keeps the flag it had.
                if (!(any ? checkedAny : m_visibleBcTypes.HasFlag(type))) continue;
                visible |= type;
            }

            return visible;
        }

        #endregion

        #region Group list

        /// <summary>
        /// Fill <see cref="m_rows"/>, the list view and the per-type checkboxes from the layer's groups.
        /// </summary>
        private void BuildGroupList()
        {
            // Updates are batched, and m_loading is set so that check and selection events raised
            // while items are added are ignored. The finally block clears m_loading even if
            // reading the layer throws.
            lstGroups.BeginUpdate();
            flowTypes.SuspendLayout();
            m_loading = true;
            try
            {
                // Everything is cleared first, so a second call rebuilds the list from scratch
                // instead of appending to it.
                lstGroups.Items.Clear();
                lstGroups.Groups.Clear();
                flowTypes.Controls.Clear();
                m_rows.Clear();
                m_typeChecks.Clear();

                foreach ((BcLayerType type, string typeCaption) in TypeCaptions)
                {
                    IReadOnlyList<BoundaryGroupBase> groups = m_layer.GetGroups(type);
                    // A type with no groups gets neither a list section nor a type check box, so
                    // m_typeChecks only holds types that have groups.
                    if (groups.Count == 0)
                    {
                        continue;
                    }

                    bool typeOn = m_visibleBcTypes.HasFlag(type);

                    // The section header carries the group count, for example "Point Source (4)".
                    var group = new ListViewGroup($"{typeCaption} ({groups.Count})");
                    lstGroups.Groups.Add(group);

                    AddTypeCheckBox(type, typeCaption);

                    for (int ordinal = 0; ordinal < groups.Count; ordinal++)
                    {
                        // The row edits a clone, so the layer's own settings change only through
                        // PushVisibility (Visible only) or through GetValues on OK.
                        BcGroupDisplay display = m_layer.GetGroupDisplay(type, ordinal).Clone();

                        // A group is shown checked only if its own flag and its type are both on.
                        bool typeChecked = display.Visible;
                        // For example, a group whose own flag is on but whose type is filtered off
                        // starts unchecked. OriginalVisible still records true, so
                        // RestoreVisibility puts the group's own flag back to true.
                        display.Visible = typeChecked && typeOn;

                        // A group without its own text style starts from its label's current look.
                        if (display.TextStyle == null && groups[ordinal].Tag is TextLabel label)
                        {
                            // The current look is captured only when the group has no text style
                            // of its own and its Tag is a TextLabel.
                            display.CaptureFrom(label);
                        }

                        // fill is the same object as display. This step makes sure every row ends
                        // up with a non-null TextStyle, which the Text tab controls and
                        // RefreshSample read.
                        BcGroupDisplay fill = display;
                        if (fill.TextStyle == null)
                        {
                            fill.TextStyle = new LabelStyle();
                        }

                        // A blank model name becomes "(unnamed)". IsRenamed compares against this
                        // value, so leaving such a name untouched never counts as a rename.
                        var row = new GroupRow
                        {
                            Type = type,
                            Ordinal = ordinal,
                            Name = string.IsNullOrWhiteSpace(groups[ordinal].Name) ? "(unnamed)" : groups[ordinal].Name,
                            CellCount = groups[ordinal].CellCnt(),
                            Display = fill,
                            Group = groups[ordinal],
                            OriginalVisible = typeChecked,
                        };
                        m_rows.Add(row);

                        // The sub-items are added in column order. The symbol and text cells hold
                        // empty text, because lstGroups_DrawSubItem paints their swatches.
                        var item = new ListViewItem(row.DisplayName, group)
                        {
                            Checked = display.Visible,
                            Tag = row,
                            UseItemStyleForSubItems = false
                        };
                        item.SubItems.Add(row.CellCount.ToString(CultureInfo.CurrentCulture));
                        item.SubItems.Add(string.Empty);              // symbol swatch
                        item.SubItems.Add(string.Empty);              // text swatch
                        lstGroups.Items.Add(item);
                    }
                }

                // This selection happens while m_loading is still set, so
                // lstGroups_SelectedIndexChanged returns early and the caller must call
                // ShowGroupValues.
                if (lstGroups.Items.Count > 0)
                {
                    lstGroups.Items[0].Selected = true;
                }
            }
            finally
            {
                m_loading = false;
                flowTypes.ResumeLayout();
                lstGroups.EndUpdate();
            }

            // Runs after loading so that the "All groups" box and the type boxes match the rows'
            // first visibility.
            RefreshToggleStates();
        }

        /// <summary>
        /// AutoCheck is off, so a click does not change the box by itself. typeCheck_Click decides
        /// the new visibility, and RefreshToggleStates then sets the box from the rows. ThreeState
        /// allows the mixed (indeterminate) state.
        /// </summary>
        private void AddTypeCheckBox(BcLayerType type, string caption)
        {
            var check = new CheckBox
            {
                AutoCheck = false,
                AutoSize = true,
                Margin = new Padding(3, 2, 12, 2),
                Tag = type,
                Text = caption,
                ThreeState = true,
                UseVisualStyleBackColor = true,
            };

            toolTip1.SetToolTip(check, $"Show or hide every {caption} group.");
            check.Click += typeCheck_Click;

            flowTypes.Controls.Add(check);
            m_typeChecks[type] = check;
        }

        /// <summary>
        /// What the row's colour patch shows: the group's own symbol colour when it has one,
        /// else the layer default.
        /// </summary>
        private Color SymbolColorOf(GroupRow row)
            => row.Display.SymbolColor.IsEmpty ? (m_layer?.LineStyle?.Color ?? Color.Black)
                                           : row.Display.SymbolColor;

        /// <summary>
        /// Falls back to black only for a row without a text style. Rows built by BuildGroupList
        /// always have one.
        /// </summary>
        private static Color TextColorOf(GroupRow row)
            => row.Display.TextStyle?.TextColor ?? Color.Black;

        #endregion

        #region Owner-draw of the group list

        /// <summary>
        /// Only the cells are custom-painted; column headers use the default drawing.
        /// </summary>
        private void lstGroups_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Left empty on purpose: every cell, the first column included, is painted in
        /// lstGroups_DrawSubItem.
        /// </summary>
        private void lstGroups_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
        }

        private void lstGroups_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // An item without a GroupRow tag is left to the default drawing.
            var row = e.Item.Tag as GroupRow;
            if (row == null)
            {
                e.DrawDefault = true;
                return;
            }

            bool selected = e.Item.Selected;
            Color back = selected ? SystemColors.Highlight : lstGroups.BackColor;

            // The whole cell is filled first, so a selected row shows the highlight behind its
            // swatches as well.
            using (var backing = new SolidBrush(back))
                e.Graphics.FillRectangle(backing, e.Bounds);

            Rectangle content = e.Bounds;

            if (e.ColumnIndex == 0)
            {
                // The check box is drawn by hand because the list is owner-drawn.
                var box = new Point(e.Bounds.Left + 4, e.Bounds.Top + Math.Max(0, (e.Bounds.Height - 13) / 2));
                // The box sits 4 px in and is centred assuming a 13 px glyph, so a 17 px row puts
                // it 2 px down. The text starts 21 px in. lstGroups_MouseUp uses the same 21 px
                // boundary to tell a click on the box from a click on the name.
                CheckBoxRenderer.DrawCheckBox(
                    e.Graphics,
                    box,
                    e.Item.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal
                                   : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                content = Rectangle.FromLTRB(e.Bounds.Left + 21, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
            }

            if (e.ColumnIndex == ColSymbol)
            {
                DrawSymbolSwatch(e, SymbolColorOf(row));
            }
            else if (e.ColumnIndex == ColText)
            {
                DrawTextSwatch(e, row, selected);
            }
            else
            {
                // Columns 0 and 1 are drawn as text: the name left-aligned and the cell count
                // right-aligned, both cut with an ellipsis when too long.
                TextRenderer.DrawText(
                    e.Graphics,
                    e.SubItem.Text,
                    lstGroups.Font,
                    content,
                    selected ? SystemColors.HighlightText : lstGroups.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                        | (e.ColumnIndex == 1 ? TextFormatFlags.Right : TextFormatFlags.Left));
            }
        }

        /// <summary>
        /// An empty or transparent colour shows a grey dash instead of a chip. Otherwise a chip of
        /// up to 30×12 is drawn, centred and outlined.
        /// </summary>
        private void DrawSymbolSwatch(DrawListViewSubItemEventArgs e, Color color)
        {
            if (color.IsEmpty || color == Color.Transparent)
            {
                DrawBlank(e);
                return;
            }

            Rectangle chip = CenteredChip(e.Bounds, 30, 12);
            using (var fill = new SolidBrush(color))
                e.Graphics.FillRectangle(fill, chip);
            using (var outline = new Pen(SystemColors.ControlDarkDark))
                e.Graphics.DrawRectangle(outline, chip);
        }

        private void DrawTextSwatch(DrawListViewSubItemEventArgs e, GroupRow row, bool selected)
        {
            Color color = TextColorOf(row);
            if (color.IsEmpty || color == Color.Transparent)
            {
                DrawBlank(e);
                return;
            }

            // The font size is capped at the list's own size so large label fonts fit in the row.
            // For example, a stored 24 pt font in a 9 pt list is drawn at 9 pt, in the stored
            // family and style.
            Font stored = row.Display.TextStyle?.Font ?? lstGroups.Font;
            float size = Math.Min(stored.Size, lstGroups.Font.Size);
            Font sample = null;
            try
            {
                // Creating the font throws ArgumentException when the family cannot take the size
                // or style. The catch then draws the sample with the list font instead.
                sample = new Font(stored.FontFamily, size, stored.Style);
                TextRenderer.DrawText(e.Graphics, "Ab", sample, e.Bounds, color,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
            catch (ArgumentException)
            {
                // The stored font could not be created; fall back to the list's own font.
                TextRenderer.DrawText(e.Graphics, "Ab", lstGroups.Font, e.Bounds, color,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
            finally
            {
                // Only the temporary sample font is disposed; the stored font belongs to the row's
                // style.
                sample?.Dispose();
            }
        }

        private void DrawBlank(DrawListViewSubItemEventArgs e)
        {
            TextRenderer.DrawText(e.Graphics, "-", lstGroups.Font, e.Bounds,
                e.Item.Selected ? SystemColors.HighlightText : SystemColors.GrayText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }

        /// <summary>
        /// Keeps a margin of 8 px across and 4 px down, but never shrinks below 4 px. For example,
        /// bounds of 60×17 with a 30×12 chip give 30×12 placed 15 px right and 2 px down. A cell 20
        /// px wide shrinks the chip to 12 px wide.
        /// </summary>
        private static Rectangle CenteredChip(Rectangle bounds, int width, int height)
        {
            int w = Math.Min(width, Math.Max(4, bounds.Width - 8));
            int h = Math.Min(height, Math.Max(4, bounds.Height - 4));
            return new Rectangle(
                bounds.X + (bounds.Width - w) / 2,
                bounds.Y + (bounds.Height - h) / 2,
                w, h);
        }

        private void RefreshSwatches()
        {
            // Invalidates the whole list, because several selected rows may have changed at once.
            lstGroups.Invalidate();
        }

        private IEnumerable<GroupRow> SelectedRows()
        {
            foreach (ListViewItem item in lstGroups.SelectedItems)
            {
                if (item.Tag is GroupRow row)
                {
                    yield return row;
                }
            }
        }

        private GroupRow FirstSelected() => SelectedRows().FirstOrDefault();

        /// <summary>
        /// Every selected row gets the same edit, so changing one value with several rows selected
        /// sets it on all of them. The m_loading check matters: when ShowGroupValues loads the
        /// first row's values into the controls, the change events would otherwise copy them onto
        /// every selected row.
        /// </summary>
        private void ApplyToSelection(Action<BcGroupDisplay> edit)
        {
            if (m_loading)
            {
                return;
            }

            foreach (ListViewItem item in lstGroups.SelectedItems)
            {
                if (item.Tag is GroupRow row)
                {
                    edit(row.Display);
                }
            }

            RefreshSwatches();
            RefreshSample();
        }

        /// <summary>
        /// Put the first selected group's values on the tabs. The tabs are disabled when nothing
        /// is selected.
        /// </summary>
        private void ShowGroupValues()
        {
            // With several rows selected, only the first row's values are shown on the tabs.
            GroupRow row = FirstSelected();
            bool any = row != null;

            tabGroup.Enabled = any;
            if (!any)
            {
                return;
            }

            // m_loading keeps the change events raised by the assignments below from writing the
            // first row's values into the other selected rows.
            m_loading = true;
            try
            {
                BcGroupDisplay display = row.Display;

                chkShowSymbol.Checked = display.ShowSymbol;
                // An unset colour shows the layer's line colour, or black. The row stays unset
                // because the ColorChanged event raised here is ignored while loading.
                cbxSymbolColor.Color = display.SymbolColor.IsEmpty ? (m_layer?.LineStyle?.Color ?? Color.Black)
                                                                   : display.SymbolColor;
                // A width of 0 or less shows the layer's line width, or 1. Values are clamped
                // because a NumericUpDown throws on values outside its range: 0 to 20 for width,
                // 0.05 to 10 for scale.
                numSymbolWidth.Value = ClampToRange(numSymbolWidth,
                    display.SymbolWidth > 0 ? (decimal)display.SymbolWidth : (decimal)(m_layer?.LineStyle?.Width ?? 1));
                numSymbolScale.Value = ClampToRange(numSymbolScale, (decimal)display.SymbolScale);
                // The dash falls back from the row to the layer's dash, then to Solid. The enum's
                // number is clamped into the five list entries, so any larger value shows as the
                // last entry.
                cbxSymbolDash.SelectedIndex = ClampIndex((int)(display.SymbolDash ?? m_layer?.LineStyle?.DashStyle ?? DashStyle.Solid), cbxSymbolDash.Items.Count);

                LabelStyle text = display.TextStyle ?? new LabelStyle();
                txtGroupName.Text = row.DisplayName;
                // When the property exists, the placeholder shows the model's own name behind a
                // typed one.
                typeof(TextBox).GetProperty("PlaceholderText")?.SetValue(txtGroupName, row.Name); // Mono's TextBox has no PlaceholderText
                chkShowText.Checked = display.ShowLabel;
                cbxTextColor.Color = text.TextColor;
                cbxTextOutline.Color = text.TextOutline;
                cbxBoxFill.Color = text.FillColor;
                // A style with no box outline pen shows as transparent.
                cbxBoxOutline.Color = text.BoxOutline?.Color ?? Color.Transparent;
                cbxHAlign.SelectedIndex = ClampIndex((int)text.HAlign, cbxHAlign.Items.Count);
                cbxVAlign.SelectedIndex = ClampIndex((int)text.VAlign, cbxVAlign.Items.Count);

                chkManualPlacement.Checked = display.ManualPlacement;
                txtOffsetX.Text = display.Offset.X.ToString("F2", CultureInfo.CurrentCulture);
                txtOffsetY.Text = display.Offset.Y.ToString("F2", CultureInfo.CurrentCulture);
                txtAngle.Text = display.Angle.ToString("F2", CultureInfo.CurrentCulture);

                // The override box is ticked only when the row has its own position. Without one,
                // the X, Y and Z boxes show the label's current position, or stay empty when the
                // group has no label.
                chkOverridePosition.Checked = display.PositionOverride != null;
                Point3D anchor = display.PositionOverride ?? FindLabel(row)?.Position;
                txtPosX.Text = anchor == null ? "" : anchor.X.ToString("F2", CultureInfo.CurrentCulture);
                txtPosY.Text = anchor == null ? "" : anchor.Y.ToString("F2", CultureInfo.CurrentCulture);
                txtPosZ.Text = anchor == null ? "" : anchor.Z.ToString("F2", CultureInfo.CurrentCulture);
            }
            finally
            {
                m_loading = false;
            }

            // Called here because a check box already holding the loaded value raises no
            // CheckedChanged, so its handler would not update the enabled state.
            UpdateEnabledState();
            RefreshSample();
        }

        /// <summary>
        /// Reads the layer's group list for the row's type again, and returns null when the ordinal
        /// is out of range or the Tag is not a TextLabel.
        /// </summary>
        private TextLabel FindLabel(GroupRow row)
        {
            IReadOnlyList<EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase> groups = m_layer.GetGroups(row.Type);
            if (row.Ordinal < 0 || row.Ordinal >= groups.Count)
            {
                return null;
            }

            return groups[row.Ordinal].Tag as TextLabel;
        }

        /// <summary>
        /// Does nothing with no selection or no text style. Otherwise it shows the display name in
        /// the stored font and colours. lblFontName reads like "Arial, 10.5 pt, Bold", and the
        /// style part is dropped for regular fonts.
        /// </summary>
        private void RefreshSample()
        {
            GroupRow row = FirstSelected();
            LabelStyle style = row?.Display.TextStyle;
            if (style == null)
            {
                return;
            }

            lblSampleText.Text = row.DisplayName;

            Font font = style.Font ?? lblSampleText.Font;
            lblSampleText.Font = font;
            lblFontName.Text = $"{font.Name}, {font.Size:0.#} pt" +
                               (font.Style == FontStyle.Regular ? "" : $", {font.Style}");

            // An unset or transparent text colour falls back to the system text colour, so the
            // sample stays readable.
            lblSampleText.ForeColor = style.TextColor.IsEmpty || style.TextColor == Color.Transparent
                ? SystemColors.ControlText : style.TextColor;
            lblSampleText.BackColor = style.FillColor == Color.Transparent ? Color.Transparent : style.FillColor;
        }

        /// <summary>
        /// The symbol settings follow "Show symbol". Colours, alignment and font follow "Show
        /// text". Offset and position follow manual placement, and the X, Y and Z boxes also need
        /// the override box ticked.
        /// </summary>
        private void UpdateEnabledState()
        {
            grpSymbol.Enabled = chkShowSymbol.Checked;
            grpTextColor.Enabled = chkShowText.Checked;
            grpBoxColor.Enabled = chkShowText.Checked;
            grpAlignment.Enabled = chkShowText.Checked;
            btnFont.Enabled = chkShowText.Checked;

            grpOffset.Enabled = chkManualPlacement.Checked;
            grpPosition.Enabled = chkManualPlacement.Checked;
            txtPosX.Enabled = chkOverridePosition.Checked;
            txtPosY.Enabled = chkOverridePosition.Checked;
            txtPosZ.Enabled = chkOverridePosition.Checked;
        }

        /// <summary>
        /// Clamps into the control's range; for example, 0.01 in the scale box becomes 0.05 and 25
        /// becomes 10.
        /// </summary>
        private static decimal ClampToRange(NumericUpDown box, decimal value)
        {
            if (value < box.Minimum) return box.Minimum;
            return value > box.Maximum ? box.Maximum : value;
        }

        /// <summary>
        /// A negative index becomes 0 and one past the end becomes count-1. For example, 7 with 5
        /// items gives 4.
        /// </summary>
        private static int ClampIndex(int index, int count)
        {
            if (index < 0) return 0;
            return index >= count ? count - 1 : index;
        }

        /// <summary>
        /// Parses in the current culture, the same culture ShowGroupValues formats with, so "1,5"
        /// reads as 1.5 where the comma is the decimal mark. Text that cannot be parsed gives the
        /// fallback.
        /// </summary>
        private static float ParseFloat(string text, float fallback)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out float value) ? value : fallback;
        }

        private static double ParseDouble(string text, double fallback)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value) ? value : fallback;
        }

        #endregion

        #region Group list events

        /// <summary>
        /// Selection changes made by BuildGroupList or mnuSelectAll_Click while loading are
        /// ignored; those callers call ShowGroupValues themselves.
        /// </summary>
        private void lstGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_loading)
            {
                return;
            }

            ShowGroupValues();
        }

        /// <summary>
        /// A left click on a group name while the Text tab is shown moves the focus to the group
        /// name box, with the caret at its end.
        /// </summary>
        private void lstGroups_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left click counts, and only while the Text tab is shown and enabled.
            if (e.Button != MouseButtons.Left)
                return;

            if (tabGroup.SelectedTab != tabText || !tabGroup.Enabled)
                return;

            ListViewItem item = lstGroups.GetItemAt(e.X, e.Y);
            if (item == null)
                return;

            // A click on the check box itself does not start editing.
            if (e.X <= item.Bounds.Left + 21)
                return;

            // The caret goes to the end with nothing selected, so typing adds to the name instead
            // of replacing it.
            txtGroupName.Focus();
            txtGroupName.SelectionStart = txtGroupName.TextLength;
            txtGroupName.SelectionLength = 0;
        }

        /// <summary>
        /// A change made by clicking a row's check box: keep the row in step and preview it on the layer.
        /// </summary>
        private void lstGroups_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Ignored during BuildGroupList and SetChecked, which keep the rows in step themselves
            // and preview only once.
            if (m_loading)
            {
                return;
            }

            // The row's Visible follows the check box. The toggle boxes and the map preview then
            // follow the row.
            if (e.Item.Tag is GroupRow row)
            {
                row.Display.Visible = e.Item.Checked;
            }

            RefreshToggleStates();
            PushVisibility();
        }

        /// <summary>
        /// Check or uncheck a set of rows in one update, then preview the result once.
        /// </summary>
        private void SetChecked(IEnumerable<ListViewItem> items, bool value)
        {
            // wasLoading keeps the flag as the caller had it. With m_loading set, ItemChecked does
            // nothing for each item, so the row is updated here and the layer is refreshed only
            // once at the end.
            lstGroups.BeginUpdate();
            bool wasLoading = m_loading;
            m_loading = true;
            try
            {
                foreach (ListViewItem item in items)
                {
                    item.Checked = value;
                    if (item.Tag is GroupRow row)
                    {
                        row.Display.Visible = value;
                    }
                }
            }
            finally
            {
                m_loading = wasLoading;
                lstGroups.EndUpdate();
            }

            RefreshToggleStates();
            PushVisibility();
        }

        /// <summary>
        /// Push the dialog's visibility decisions onto the layer so the map shows them while the
        /// dialog stays open. <see cref="RestoreVisibility"/> puts back what was there if the
        /// dialog is not confirmed.
        /// </summary>
        private void PushVisibility()
        {
            // Only visibility is previewed. The type filter and each group's Visible are set on
            // what the layer's GetGroupDisplay returns; the other style edits wait for OK.
            if (m_layer == null)
            {
                return;
            }

            m_layer.VisibleBcTypes = DeriveVisibleTypes();
            foreach (GroupRow row in m_rows)
            {
                m_layer.GetGroupDisplay(row.Type, row.Ordinal).Visible = row.Display.Visible;
            }

            m_previewPushed = true;
            m_layer.RefreshDisplay();
        }

        /// <summary>
        /// Puts back the type filter from opening and each group's own Visible flag. It runs only
        /// if a preview was pushed.
        /// </summary>
        private void RestoreVisibility()
        {
            if (m_layer == null || !m_previewPushed)
            {
                return;
            }

            m_layer.VisibleBcTypes = m_visibleBcTypes;
            foreach (GroupRow row in m_rows)
            {
                m_layer.GetGroupDisplay(row.Type, row.Ordinal).Visible = row.OriginalVisible;
            }

            m_layer.RefreshDisplay();
        }

        /// <summary>
        /// Put the layer's visibility back when the dialog closes without OK.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // On OK, GetValues has already written the final values. Any other way of closing
            // undoes the preview.
            if (DialogResult != DialogResult.OK)
            {
                RestoreVisibility();
            }
            base.OnFormClosed(e);
        }

        /// <summary>
        /// The "All groups" box covers every row, and each type box covers its own type.
        /// </summary>
        private void RefreshToggleStates()
        {
            chkAllGroups.CheckState = Aggregate(null);
            foreach (KeyValuePair<BcLayerType, CheckBox> entry in m_typeChecks)
            {
                entry.Value.CheckState = Aggregate(entry.Key);
            }
        }

        /// <summary>
        /// Checked when every matching group is visible, unchecked when none is, indeterminate
        /// when there are both. A null type matches every group.
        /// </summary>
        private CheckState Aggregate(BcLayerType? type)
        {
            // Returns Indeterminate as soon as one matching row is visible and another hidden.
            // With all visible it gives Checked. With none visible, or no matching rows, it gives
            // Unchecked.
            bool any = false, missing = false;
            foreach (GroupRow row in m_rows)
            {
                if (type.HasValue && row.Type != type.Value) continue;
                if (row.Display.Visible) { any = true; } else { missing = true; }
                if (any && missing) return CheckState.Indeterminate;
            }
            if (!any) return CheckState.Unchecked;
            return CheckState.Checked;
        }

        /// <summary>
        /// A click on a checked box hides everything it covers; otherwise everything is shown.
        /// </summary>
        private static bool TargetFor(CheckState state) => state != CheckState.Checked;

        /// <summary>
        /// With AutoCheck off, CheckState still holds the state before the click. Checked hides
        /// every group; Unchecked or mixed shows them all.
        /// </summary>
        private void chkAllGroups_Click(object sender, EventArgs e)
        {
            SetChecked(AllItems(), TargetFor(chkAllGroups.CheckState));
        }

        private void typeCheck_Click(object sender, EventArgs e)
        {
            // Only type boxes made by AddTypeCheckBox carry a BcLayerType tag.
            if (!(sender is CheckBox check) || !(check.Tag is BcLayerType type))
            {
                return;
            }

            bool target = TargetFor(check.CheckState);
            // Collects every row of the clicked type across the list.
            var items = new List<ListViewItem>();
            foreach (ListViewItem item in lstGroups.Items)
            {
                if (item.Tag is GroupRow row && row.Type == type)
                {
                    items.Add(item);
                }
            }

            SetChecked(items, target);
        }

        /// <summary>
        /// The items are copied into a list before SetChecked changes their check state.
        /// </summary>
        private List<ListViewItem> AllItems()
        {
            var items = new List<ListViewItem>();
            foreach (ListViewItem item in lstGroups.Items)
            {
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// The selection is copied into a list before SetChecked changes the items.
        /// </summary>
        private List<ListViewItem> SelectedItems()
        {
            var items = new List<ListViewItem>();
            foreach (ListViewItem item in lstGroups.SelectedItems)
            {
                items.Add(item);
            }
            return items;
        }

        private void mnuShowAll_Click(object sender, EventArgs e) => SetChecked(AllItems(), true);
        private void mnuHideAll_Click(object sender, EventArgs e) => SetChecked(AllItems(), false);
        private void mnuShowSelected_Click(object sender, EventArgs e) => SetChecked(SelectedItems(), true);
        private void mnuHideSelected_Click(object sender, EventArgs e) => SetChecked(SelectedItems(), false);

        /// <summary>
        /// m_loading stops ShowGroupValues running once per item; it runs once after the loop.
        /// </summary>
        private void mnuSelectAll_Click(object sender, EventArgs e)
        {
            lstGroups.BeginUpdate();
            m_loading = true;
            try
            {
                foreach (ListViewItem item in lstGroups.Items)
                {
                    item.Selected = true;
                }
            }
            finally
            {
                m_loading = false;
                lstGroups.EndUpdate();
            }
            ShowGroupValues();
        }

        /// <summary>
        /// Clearing the selection raises SelectedIndexChanged, and ShowGroupValues then disables
        /// the tabs.
        /// </summary>
        private void mnuSelectNone_Click(object sender, EventArgs e) => lstGroups.SelectedItems.Clear();

        #endregion

        #region Symbol tab events

        private void chkShowSymbol_CheckedChanged(object sender, EventArgs e)
        {
            // The enabled state is refreshed after the row is updated, so the symbol settings
            // follow the box.
            ApplyToSelection(d => d.ShowSymbol = chkShowSymbol.Checked);
            UpdateEnabledState();
        }

        private void cbxSymbolColor_ColorChanged(object sender, EventArgs e)
        {
            ApplyToSelection(d => d.SymbolColor = cbxSymbolColor.Color);
        }

        private void numSymbolWidth_ValueChanged(object sender, EventArgs e)
            => ApplyToSelection(d => d.SymbolWidth = (float)numSymbolWidth.Value);

        private void numSymbolScale_ValueChanged(object sender, EventArgs e)
            => ApplyToSelection(d => d.SymbolScale = (float)numSymbolScale.Value);

        private void cbxSymbolDash_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the list has no selection, and that case changes nothing.
            int index = cbxSymbolDash.SelectedIndex;
            if (index < 0)
            {
                return;
            }

            // The list order Solid, Dash, Dot, Dash-Dot, Dash-Dot-Dot follows DashStyle's values 0
            // to 4, so the index is cast directly.
            ApplyToSelection(d => d.SymbolDash = (DashStyle)index);
        }

        /// <summary>
        /// The row back to following the layer: no colour, no width, no dash.
        /// </summary>
        private void btnSymbolInherit_Click(object sender, EventArgs e)
        {
            // Empty colour, width 0 and a null dash are the values ShowGroupValues and
            // SymbolColorOf treat as "use the layer's". Calling ShowGroupValues afterwards makes
            // the controls show the layer's values.
            ApplyToSelection(d =>
            {
                d.SymbolColor = Color.Empty;
                d.SymbolWidth = 0;
                d.SymbolDash = null;
            });
            ShowGroupValues();
        }

        #endregion

        #region Text tab events

        /// <summary>
        /// Renames only the first selected row, even when several are selected. Trimmed empty text
        /// makes DisplayName fall back to the model name. The name reaches the model group only on
        /// OK.
        /// </summary>
        private void txtGroupName_TextChanged(object sender, EventArgs e)
        {
            if (m_loading)
            {
                return;
            }

            GroupRow row = FirstSelected();
            if (row == null)
            {
                return;
            }

            row.PendingName = txtGroupName.Text.Trim();

            RefreshGroupNames();
            RefreshSample();
        }

        /// <summary>
        /// Updates the text of each selected item that differs from its row's DisplayName; the name
        /// column shows the typed name as you type.
        /// </summary>
        private void RefreshGroupNames()
        {
            foreach (ListViewItem item in lstGroups.SelectedItems)
            {
                if (!(item.Tag is GroupRow row))
                {
                    continue;
                }
                if (item.Text != row.DisplayName)
                {
                    item.Text = row.DisplayName;
                }
            }
        }

        private void chkShowText_CheckedChanged(object sender, EventArgs e)
        {
            ApplyToSelection(d => d.ShowLabel = chkShowText.Checked);
            UpdateEnabledState();
        }

        /// <summary>
        /// The dialog starts from the row's font, or the sample's font. The chosen font goes to
        /// every selected row.
        /// </summary>
        private void btnFont_Click(object sender, EventArgs e)
        {
            GroupRow row = FirstSelected();
            if (row == null)
            {
                return;
            }

            using (var dlg = new FontDialog())
            {
                dlg.Font = row.Display.TextStyle?.Font ?? lblSampleText.Font;

                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                Font chosen = dlg.Font;
                ApplyToSelection(d =>
                {
                    // Creates a style for a row that has none before setting the font.
                    d.TextStyle ??= new LabelStyle();
                    d.TextStyle.Font = chosen;
                });
            }
        }

        private void cbxTextColor_ColorChanged(object sender, EventArgs e)
        {
            Color color = cbxTextColor.Color;
            ApplyToSelection(d =>
            {
                d.TextStyle ??= new LabelStyle();
                d.TextStyle.TextColor = color;
            });
        }

        private void cbxTextOutline_ColorChanged(object sender, EventArgs e)
        {
            Color color = cbxTextOutline.Color;
            ApplyToSelection(d =>
            {
                d.TextStyle ??= new LabelStyle();
                d.TextStyle.TextOutline = color;
                // Transparent means no outline, so the outline flag follows the colour.
                d.TextStyle.IsOutlined = color != Color.Transparent;
            });
        }

        private void cbxBoxFill_ColorChanged(object sender, EventArgs e)
        {
            Color color = cbxBoxFill.Color;
            ApplyToSelection(d =>
            {
                d.TextStyle ??= new LabelStyle();
                d.TextStyle.FillColor = color;
                // A transparent background turns background filling off.
                d.TextStyle.IsBgFilled = color != Color.Transparent;
            });
        }

        private void cbxBoxOutline_ColorChanged(object sender, EventArgs e)
        {
            Color color = cbxBoxOutline.Color;
            ApplyToSelection(d =>
            {
                d.TextStyle ??= new LabelStyle();
                // Creates a 1 px transparent pen when the style has no box outline yet. A
                // transparent colour hides the box.
                d.TextStyle.BoxOutline ??= new Pen(Color.Transparent, 1f);
                d.TextStyle.BoxOutline.Color = color;
                d.TextStyle.IsBoxVisible = color != Color.Transparent;
            });
        }

        private void cbxHAlign_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cbxHAlign.SelectedIndex;
            // Only indexes 0 to 2 are applied; -1 (no selection) changes nothing.
            if (index < 0 || index > 2)
            {
                return;
            }

            ApplyToSelection(d =>
            {
                d.TextStyle ??= new LabelStyle();
                d.TextStyle.HAlign = (HorizontalAlignment)index;
            });
        }

        private void cbxVAlign_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cbxVAlign.SelectedIndex;
            // Only indexes 0 to 2 are applied; -1 (no selection) changes nothing.
            if (index < 0 || index > 2)
            {
                return;
            }

            ApplyToSelection(d =>
            {
                d.TextStyle ??= new LabelStyle();
                d.TextStyle.VAlign = (System.Windows.Forms.VisualStyles.VerticalAlignment)index;
            });
        }

        #endregion

        #region Placement tab events

        private void chkManualPlacement_CheckedChanged(object sender, EventArgs e)
        {
            ApplyToSelection(d => d.ManualPlacement = chkManualPlacement.Checked);
            // Refreshes the enabled state, so the offset and position groups follow the box.
            UpdateEnabledState();
        }

        private void txtOffsetX_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke. Text that cannot be parsed, such as an empty box or "-",
            // sets 0 and keeps the other coordinate.
            float x = ParseFloat(txtOffsetX.Text, 0);
            ApplyToSelection(d => d.Offset = new PointF(x, d.Offset.Y));
        }

        private void txtOffsetY_TextChanged(object sender, EventArgs e)
        {
            float y = ParseFloat(txtOffsetY.Text, 0);
            ApplyToSelection(d => d.Offset = new PointF(d.Offset.X, y));
        }

        private void txtAngle_TextChanged(object sender, EventArgs e)
        {
            float angle = ParseFloat(txtAngle.Text, 0);
            ApplyToSelection(d => d.Angle = angle);
        }

        /// <summary>
        /// Turning the override on writes the position boxes into the selected rows straight
        /// away. Turning it off clears the override, so the label follows its boundary group again.
        /// </summary>
        private void chkOverridePosition_CheckedChanged(object sender, EventArgs e)
        {
            // While loading, the row's override stays as it is and only the enabled state is
            // refreshed.
            if (m_loading)
            {
                UpdateEnabledState();
                return;
            }

            if (chkOverridePosition.Checked)
            {
                // Copies the values now in the boxes into every selected row. These are usually
                // the label's current position from ShowGroupValues, and empty boxes give 0.
                WritePosition();
            }
            else
            {
                ApplyToSelection(d => d.PositionOverride = null);
            }

            UpdateEnabledState();
        }

        private void txtPosition_TextChanged(object sender, EventArgs e)
        {
            // Typing in the position boxes changes nothing unless the override is on.
            if (!chkOverridePosition.Checked)
            {
                return;
            }

            WritePosition();
        }

        /// <summary>
        /// Each coordinate that cannot be parsed becomes 0. Every selected row gets its own Point3D
        /// with the same coordinates.
        /// </summary>
        private void WritePosition()
        {
            double x = ParseDouble(txtPosX.Text, 0);
            double y = ParseDouble(txtPosY.Text, 0);
            double z = ParseDouble(txtPosZ.Text, 0);
            ApplyToSelection(d => d.PositionOverride = new Point3D(x, y, z));
        }

        #endregion

        #region OK

        /// <summary>
        /// The OK button's DialogResult closes the form unless it is reset. Setting None keeps the
        /// dialog open with nothing written and nothing restored.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!ValidateRenames())
            {
                DialogResult = DialogResult.None;
                return;
            }

            GetValues();
        }

        /// <summary>
        /// A renamed group must not share its name with another group of the same type.
        /// </summary>
        private bool ValidateRenames()
        {
            // Only renamed rows are checked, against every other row of the same type, by display
            // name ignoring case. For example, "Inflow" clashes with another group shown as
            // "INFLOW". Checking stops at the first clash.
            foreach (GroupRow row in m_rows)
            {
                if (!row.IsRenamed) continue;

                foreach (GroupRow other in m_rows)
                {
                    if (ReferenceEquals(other, row) || other.Type != row.Type) continue;

                    if (string.Equals(other.DisplayName, row.DisplayName, StringComparison.OrdinalIgnoreCase))
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show(
                            $"A boundary group named '{row.DisplayName}' already exists. Please use a unique name.",
                            "Boundary Layer Properties",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        // Shows the clashing row, with its name selected, so it can be retyped.
                        SelectOnly(row);
                        return false;
                    }
                }
            }

            return true;
        }

        private void SelectOnly(GroupRow row)
        {
            foreach (ListViewItem item in lstGroups.Items)
            {
                // Changing the selection runs ShowGroupValues through the selection event, so the
                // tabs show this row.
                item.Selected = ReferenceEquals(item.Tag, row);
            }

            tabGroup.SelectedTab = tabText;
            txtGroupName.Focus();
            txtGroupName.SelectAll();
        }

        #endregion

        /// <summary>
        /// The dialog's working copy of one group: where it sits in the layer, its names, its
        /// display settings and its visibility at opening.
        /// </summary>
        private sealed class GroupRow
        {
            /// <summary>
            /// The boundary type the group belongs to.
            /// </summary>
            public BcLayerType Type;

            /// <summary>
            /// The group's position in the layer's list for its type.
            /// </summary>
            public int Ordinal;

            /// <summary>
            /// The name the model group has.
            /// </summary>
            public string Name;

            /// <summary>
            /// The group's cell count from CellCnt, shown in the Cells column.
            /// </summary>
            public int CellCount;

            /// <summary>
            /// The display settings OK writes back for this group.
            /// </summary>
            public BcGroupDisplay Display;

            /// <summary>
            /// The model group this row was read from; OK writes a new name here when the group was renamed.
            /// </summary>
            public EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase Group;

            /// <summary>
            /// <see cref="BcGroupDisplay.Visible"/> as read from the layer.
            /// </summary>
            public bool OriginalVisible;

            /// <summary>
            /// The name typed and not yet confirmed.
            /// </summary>
            public string PendingName;

            /// <summary>
            /// The typed name, or the model's own name when nothing was typed.
            /// </summary>
            public string DisplayName => !string.IsNullOrWhiteSpace(PendingName) ? PendingName.Trim() : Name;

            /// <summary>
            /// Compares by ordinal, so a change in letter case alone, such as "Inflow" to "inflow",
            /// counts as a rename.
            /// </summary>
            public bool IsRenamed => !string.Equals(DisplayName, Name, StringComparison.Ordinal);
        }
    }
}
