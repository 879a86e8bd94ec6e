/*
 * A dialog that copies the settings of one CellMapDisplayOptions object into color boxes, check
 * boxes, spinners and a ramp combo box, and on OK writes every control value back into that same
 * object. LoadFrom fills the controls at construction and again for Restore Defaults, so a reset
 * changes only the controls until OK is clicked, and Cancel writes nothing. The label font has no
 * control to hold it, so it lives in a field whose value is shown as the font button's caption.
 * Widths are clamped into each spinner's range on load, and pens are rebuilt as solid lines on
 * save.
 */
using System.Windows.Forms;
using EVRALIX.Common.Graphics;
using ViewLayers = EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.EFDC;
using EVRALIX.Visualization.Styles;
using FontStyle = System.Drawing.FontStyle;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace EVRALIX.EE
{
    /// <summary>
    /// Options editor for the grid cell map. Edits a <see cref="CellMapDisplayOptions"/>
    /// directly; OK writes the dialog values back to it.
    /// </summary>
    public partial class frmCellMapOptions : frmBase
    {
        /// <summary>
        /// The options object is changed in place on OK, so whoever holds this reference sees the
        /// new values.
        /// </summary>
        private readonly CellMapDisplayOptions m_display;
        /// <summary>
        /// The font chosen so far; it reaches LabelFont only when OK is clicked.
        /// </summary>
        private System.Drawing.Font m_labelFont;

        internal frmCellMapOptions(CellMapDisplayOptions display)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);

            // The ramp list is assigned before LoadFrom runs, because SelectRamp looks up the
            // saved ramp name among the combo's items.
            cboSubDomainRamp.ColorPalette = new ColorPalettes { ColorRamps = SubDomainPalette.Ramps() };

            // With a null argument a default object is edited, and no caller holds a reference to
            // it.
            m_display = display ?? new CellMapDisplayOptions();
            LoadFrom(m_display);
        }

        private void LoadFrom(CellMapDisplayOptions display)
        {
            cbxActiveFill.Color = display.ActiveFill;
            cbxInactiveFill.Color = display.InactiveFill;
            cbxSliverFill.Color = display.SliverFill;
            cbxShowCellFill.Color = display.ShowCellFill;
            chkLabels.Checked = display.ShowLabels;
            SetLabelFont(display.LabelFont);

            chkCellOutline.Checked = display.ShowCellOutlines;
            chkGridLine.Checked = display.ShowGridLines;
            chkConn.Checked = display.ShowConnections;
            chkBlock.Checked = display.ShowBlocks;
            chkSubDomain.Checked = display.ShowSubDomains;

            LoadPen(cbxCellOutline, nudCellOutline, display.CellOutline);
            LoadPen(cbxGridLine, nudGridLine, display.GridLine);
            LoadPen(cbxConnNS, nudConn, display.ConnectionNS);
            cbxConnEW.Color = display.ConnectionEW.Color;  // width shared with N-S
            LoadPen(cbxBlock, nudBlock, display.Block);
            LoadPen(cbxSelBlock, nudSelBlock, display.SelectedBlock);
            LoadPen(cbxSubDomain, nudSubDomain, display.SubDomain);
            SelectRamp(display.SubDomainRamp);
            LoadPen(cbxSelSubDomain, nudSelSubDomain, display.SelectedSubDomain);
            LoadPen(cbxSelCell, nudSelCell, display.SelectedCell);

            cbxGrip.Color = display.Grip.Color;
            SetWidth(nudGrip, display.Grip.SizePx);
        }

        /// <summary>
        /// A null font falls back to the axis-label default. Style flags are joined with '+', so
        /// Arial 10 pt Bold|Italic is captioned "Arial, 10 pt, Bold+Italic", while a regular font
        /// gets no style part.
        /// </summary>
        private void SetLabelFont(System.Drawing.Font font)
        {
            m_labelFont = font ?? ViewLayers.CellMapAxisLabels.CreateFont();
            string style = m_labelFont.Style == FontStyle.Regular
                ? string.Empty
                : ", " + m_labelFont.Style.ToString().Replace(", ", "+");
            btnLabelFont.Text = $"{m_labelFont.Name}, {m_labelFont.SizeInPoints:0.#} pt{style}";
        }

        private void btnLabelFont_Click(object sender, System.EventArgs e)
        {
            // The dialog opens on the current font, and effects such as underline are hidden from
            // the user.
            using var dialog = new FontDialog { Font = m_labelFont, ShowEffects = false };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // Stores a new Font built from the dialog's choice rather than keeping the
                // dialog's own Font instance.
                SetLabelFont(new System.Drawing.Font(dialog.Font, dialog.Font.Style));
            }
        }

        // ---- helpers ------------------------------------------------------

        private static void LoadPen(ColorBox box, NumericUpDown width, PenStyle pen)
        {
            // Only color and width are loaded, so a pen's dash style is never shown.
            box.Color = pen.Color;
            SetWidth(width, pen.Width);
        }

        /// <summary>
        /// Matches by ramp name, ignoring case. If no name matches, the first item is selected, and
        /// setting index 0 throws when the list is empty.
        /// </summary>
        private void SelectRamp(string name)
        {
            foreach (object item in cboSubDomainRamp.Items)
            {
                if (item is ColorRamp ramp &&
                    string.Equals(ramp.Name, name, System.StringComparison.OrdinalIgnoreCase))
                {
                    cboSubDomainRamp.ColorRamp = ramp;
                    return;
                }
            }
            cboSubDomainRamp.SelectedIndex = 0;
        }

        /// <summary>
        /// Clamps the value because NumericUpDown throws when Value is out of range. For example,
        /// 0.25 in a 0.5–10 spinner becomes 0.5, and 12 becomes 10.
        /// </summary>
        private static void SetWidth(NumericUpDown nud, float value)
        {
            decimal clamped = (decimal)value;
            if (clamped < nud.Minimum) nud.Value = nud.Minimum;
            else if (clamped > nud.Maximum) nud.Value = nud.Maximum;
            else nud.Value = clamped;
        }

        /// <summary>
        /// Every saved pen is solid, which replaces any dash style the options held before.
        /// </summary>
        private static PenStyle PenOf(ColorBox box, NumericUpDown width)
        {
            return new PenStyle(box.Color, (float)width.Value, LineDash.Solid);
        }

        private void btnReset_Click(object sender, System.EventArgs e)
        {
            // Only the controls and the font field take the defaults, and m_display is left
            // unchanged unless OK follows.
            LoadFrom(new CellMapDisplayOptions());
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            m_display.ShowCellOutlines = chkCellOutline.Checked;
            m_display.ShowGridLines = chkGridLine.Checked;
            m_display.ShowConnections = chkConn.Checked;
            m_display.ShowBlocks = chkBlock.Checked;
            m_display.ShowSubDomains = chkSubDomain.Checked;
            m_display.ShowLabels = chkLabels.Checked;
            m_display.ActiveFill = cbxActiveFill.Color;
            m_display.InactiveFill = cbxInactiveFill.Color;
            m_display.SliverFill = cbxSliverFill.Color;
            m_display.ShowCellFill = cbxShowCellFill.Color;
            m_display.LabelFont = m_labelFont;
            m_display.CellOutline = PenOf(cbxCellOutline, nudCellOutline);
            m_display.GridLine = PenOf(cbxGridLine, nudGridLine);
            m_display.ConnectionNS = PenOf(cbxConnNS, nudConn);
            // The E-W pen has its own color but takes the width from nudConn, the same spinner as
            // N-S.
            m_display.ConnectionEW = new PenStyle(cbxConnEW.Color, (float)nudConn.Value, LineDash.Solid);
            m_display.Block = PenOf(cbxBlock, nudBlock);
            m_display.SelectedBlock = PenOf(cbxSelBlock, nudSelBlock);
            m_display.SubDomain = PenOf(cbxSubDomain, nudSubDomain);
            // If no ramp is selected, a fixed default name is stored instead.
            m_display.SubDomainRamp = (cboSubDomainRamp.SelectedItem as ColorRamp)?.Name ?? "Sub-Domain Default";
            m_display.SelectedSubDomain = PenOf(cbxSelSubDomain, nudSelSubDomain);
            m_display.SelectedCell = PenOf(cbxSelCell, nudSelCell);
            // The grip keeps its previous shape, and only its color and size come from the dialog.
            m_display.Grip = new SymbolStyle(cbxGrip.Color, (float)nudGrip.Value, m_display.Grip.Shape);
        }
    }
}
