/*
 * A WinForms user control that edits a point symbol's style, size, size unit, fill and outline
 * colours and OpenGL-point flag. The Symbol setter copies a SymbolObject into the private m_symbol
 * and pushes its values into the controls, and the getter writes the current control values back
 * into m_symbol. Change handlers keep m_symbol's colours and unit in step and invalidate the style
 * combo and the preview panel. Both of those are redrawn through SymbolShape.DrawShape.
 * Show3DViewer and ShowPreview adjust which controls are visible and how wide the control is.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.Graphics.Controls;

/// <summary>
/// Marker Settings
/// </summary>
public partial class MarkerSettings : UserControl
{
    /// <summary>
    /// Constructor to draw the markers
    /// </summary>
    public MarkerSettings()
    {
        InitializeComponent();
        // The getter casts SelectedIndex to SymbolStyle, and DrawShape receives the item index as
        // the shape, so the list order must match the enum's values.
        cboType.DataSource = Utilities.GetDescriptionOfType(typeof(SymbolStyle));
        cbxFill.ColorChanged += cbxFill_ColorChanged;
        cbxOutline.ColorChanged += cbxFill_ColorChanged;
        SetToolTips();
    }
    /// <summary>
    /// Set tooltips on buttons
    /// </summary>
    private void SetToolTips()
    {
        ToolTip t = new ToolTip();
        t.SetToolTip(chkOpenGLPoint, "This Option is faster rendering the symbols. Draw the symbols based on OpenGL point function. Changing symbol style is not available.");
        t.SetToolTip(rdbMeters, "Show symbol size in meters.");
        t.SetToolTip(rdbPixels, "Show symbol size in pixels.");
    }

    /// <summary>
    /// Set the symbol
    /// </summary>
    public SymbolObject Symbol
    {
        get
        {
            // Each read overwrites m_symbol from the controls and returns that same instance, not
            // a new object.
            m_symbol = m_symbol ?? new SymbolObject();
            m_symbol.FillColor = cbxFill.Color;
            m_symbol.Outline.Color = cbxOutline.Color;
            m_symbol.Outline.Width = (float)nudOutline.Value;
            m_symbol.Size = (float)nudSize.Value;
            m_symbol.Style = (SymbolStyle)cboType.SelectedIndex;
            m_symbol.IsPixels = rdbPixels.Checked;
               m_symbol.NoStyle = chkOpenGLPoint.Checked;
               return m_symbol;
        }
        set
        {
            // A null value is ignored, so the controls keep their current values.
            if (value == null)
                return;
               // A new object takes the caller's fields, so later writes by the getter go to this
               // control's instance rather than to the caller's scalar fields.
               m_symbol = new SymbolObject();
               m_symbol.Style = value.Style;
               m_symbol.Size = value.Size;
               m_symbol.Outline = value.Outline;
               m_symbol.FillColor = value.FillColor;
               m_symbol.IsPixels = value.IsPixels;
               m_symbol.NoStyle = value.NoStyle;

               // NumericUpDown throws if a value is outside its Minimum and Maximum, which the
               // designer leaves at their defaults of 0 to 100.
               nudSize.Value = (decimal)value.Size;
            nudOutline.Value = (decimal)value.Outline.Width;
            cbxFill.Color = value.FillColor;
            cbxOutline.Color = value.Outline.Color;
            cboType.SelectedIndex = (int)value.Style;
            // m_symbol is filled before this line because unchecking runs
            // chkOpenGLPoint_CheckedChanged, which restores the combo to m_symbol.Style.
            chkOpenGLPoint.Checked = m_symbol.NoStyle;
            rdbPixels.Checked = m_symbol.IsPixels;
            // Both buttons are set explicitly, so the pair always matches IsPixels.
            rdbMeters.Checked = !m_symbol.IsPixels;



            cboType.Invalidate();
        }
    }

    SymbolObject m_symbol = new SymbolObject();
    uint[] colors = new uint[] { 0xffffffff, 0xffff0000, 0xff800000, 0xffff8000, 0xff804000, 0xffffff00, 0xff808000, 0xff00ff00,
        0xff008000, 0xff00ffff, 0xff008080, 0xff0000ff, 0xff000080, 0xffff00ff, 0xff800080, 0xffc0c0c0, 0xff808080, 0xff000000 };

    /// <summary>
    /// Get Color by array index
    /// </summary>
    private Color GetColor(int idx)
    {
        // The OR forces the alpha byte to 0xff, and the cast to int keeps the bit pattern that
        // FromArgb reads as ARGB.
        return Color.FromArgb((int)(0xff000000 | colors[idx]));
    }

    /// <summary>
    /// Fires when drawing item type
    /// </summary>
    private void cboType_DrawItem(object sender, DrawItemEventArgs e)
    {
        // The index is -1 when there is no item to draw.
        if (e.Index < 0) { return; }
        e.DrawBackground();
        Rectangle r = e.Bounds;

        // The sample glyph is capped at 20 so it fits the row. Text starts at Left + 2*(s+1), so s
        // = 9 puts it 20 pixels in and the capped size puts it 42 pixels in.
        float s = (float)nudSize.Value;
        if (s > 20) { s = 20; }
        // In 3D mode the outline controls are hidden, so the pen has zero width and takes the fill
        // colour.
        float lineWidth = nudOutline.Visible ? (float)nudOutline.Value : 0;

        SolidBrush fillBrush = new SolidBrush(cbxFill.Color);
        Color lineColor = cbxOutline.Visible ? cbxOutline.Color : cbxFill.Color;
        SymbolShape.DrawShape(e.Graphics, new Pen(lineColor, lineWidth), fillBrush, e.Index, r.Left + s / 2, r.Top + s / 2, s);

        var combo = (ComboBox)sender;
        e.Graphics.DrawString(combo.Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + 2 * ((int)s + 1), e.Bounds.Top + 2);
        e.DrawFocusRectangle();
        pnlPreview.Invalidate();
    }

    private void cboType_SelectedIndexChanged(object sender, EventArgs e)
    {
        cboType.Invalidate();
        pnlPreview.Invalidate();
    }

    /// <summary>
    /// With the preview shown, width = 121 + 369 + 4 = 494 using the designer sizes.
    /// </summary>
    public void ShowPreview(bool show)
    {
        if (show)
        {
            groupBox1.Visible = true;
            Width = groupBox1.Width + groupBox2.Width + 4;
        }
        else
        {
            groupBox1.Visible = false;
            Width = groupBox2.Width;
        }
    }

    public void Show3DViewer(bool View3D)
    {
        // Unchecking here fires chkOpenGLPoint_CheckedChanged, which re-enables the combo and
        // restores the saved style. Pixels is then forced because the unit buttons are hidden.
        chkOpenGLPoint.Checked = !View3D;
        chkOpenGLPoint.Enabled = !View3D;
        label2.Visible = !View3D;
        cbxOutline.Visible = !View3D;
        nudOutline.Visible = !View3D;
        label5.Visible = !View3D;
        rdbMeters.Visible = !View3D;
        rdbPixels.Visible = !View3D;
        rdbPixels.Checked = true;
    }

    private void cbxFill_DrawItem(object sender, DrawItemEventArgs e)
    {
        int i = e.Index;
        if (i < 0)
            return;

        e.DrawBackground();
        Color c = GetColor(i);
        Rectangle r = e.Bounds;
        e.Graphics.FillRectangle(new SolidBrush(c), r);
        if (i == 0)
        {
            string s = "Transparent";
            e.Graphics.DrawString(s, e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + 2, e.Bounds.Top + 2);
        }
        e.DrawFocusRectangle();

        pnlPreview.Invalidate();
    }

    private void cbxFill_ColorChanged(object sender, EventArgs e)
    {
        // The constructor also attaches this handler to the outline box, but it only ever copies
        // the fill colour.
        m_symbol.FillColor = cbxFill.Color;
        cboType.Invalidate();
        pnlPreview.Invalidate();
    }

    private void nudSize_ValueChanged(object sender, EventArgs e)
    {
        cboType.Invalidate();
        pnlPreview.Invalidate();
    }

    private void pnlPreview_Paint(object sender, PaintEventArgs e)
    {
        float lineWidth = nudOutline.Visible ? (float)nudOutline.Value : 0;
        float s = (float)nudSize.Value;
        int i = cboType.SelectedIndex;
        // With no selected style or a size of zero or less, the method returns before Clear, so
        // nothing new is painted.
        if (i < 0 || s <= 0) { return; }
        e.Graphics.Clear(Color.White);
        // Colours come from m_symbol, not the boxes, so the preview relies on the ColorChanged
        // handlers having updated it.
        Color lineColor = cbxOutline.Visible ? m_symbol.Outline.Color : m_symbol.FillColor;
        Pen p = new Pen(lineColor, lineWidth);
        Brush b = new SolidBrush(m_symbol.FillColor);
        SymbolShape.DrawShape(e.Graphics, p, b, i, e.ClipRectangle.Width / 2, e.ClipRectangle.Height / 2, s);
    }

    private void cbxFill_Load(object sender, EventArgs e)
    {

    }

    private void cbxOutline_Load(object sender, EventArgs e)
    {
        cboType.Invalidate();
        pnlPreview.Invalidate();
    }

    private void cbxFill_SystemColorsChanged(object sender, EventArgs e)
    {
        cboType.Invalidate();
        pnlPreview.Invalidate();
    }

    private void cbxOutline_SystemColorsChanged(object sender, EventArgs e)
    {
        cboType.Invalidate();
        pnlPreview.Invalidate();
    }

    private void chkOpenGLPoint_CheckedChanged(object sender, EventArgs e)
    {
        // When checked, the style choice is locked to index 1. Unchecking restores m_symbol.Style,
        // and either change fires cboType_SelectedIndexChanged.
        cboType.Enabled = !chkOpenGLPoint.Checked;
        if (chkOpenGLPoint.Checked)
        {
            cboType.SelectedIndex = 1;
        }
        else
        {
            cboType.SelectedIndex = (int)m_symbol.Style;
        }
        cboType.Invalidate();
        pnlPreview.Invalidate();
    }

    private void rdbPixels_CheckedChanged(object sender, EventArgs e)
    {
        // Unchecking Pixels also raises this event, so selecting Meters updates IsPixels without a
        // handler of its own.
        m_symbol.IsPixels = rdbPixels.Checked;
    }

    private void cbxFill_BackColorChanged(object sender, EventArgs e)
    {
        m_symbol.FillColor = cbxFill.BackColor;
    }

    private void cbxOutline_BackColorChanged(object sender, EventArgs e)
    {
        m_symbol.Outline.Color = cbxFill.BackColor;
    }

    private void cbxOutline_ColorChanged(object sender, EventArgs e)
    {
        // Keeps m_symbol's outline in step, because pnlPreview_Paint reads the colour from
        // m_symbol.
        m_symbol.Outline.Color= cbxOutline.Color;
        cboType.Invalidate();
           pnlPreview.Invalidate();

    }

    private void label3_Click(object sender, EventArgs e)
    {

    }

    private void label1_Click(object sender, EventArgs e)
    {

    }

    private void label4_Click(object sender, EventArgs e)
    {

    }

    private void label2_Click(object sender, EventArgs e)
    {

    }
}
