using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC;

/// <summary>
/// Edits one IVectorSettings layer. Most edits reach the layer only when OK runs GetValues.
/// chkStreamlets_CheckedChanged and PushStreamToggle write to the layer at once.
/// </summary>
public class frmVector2DLayerOptions : Form
{
    private IVectorSettings m_layer;
    private IVectorLocationSource m_locations;
    private IStreamletSettings m_streamlets;
    private IVectorLegendSettings m_legend;
    private IVectorProfileSettings m_profile;
    /// <summary>
    /// Pixels per inch. 96 is only a starting value: the constructor replaces it with the screen's
    /// effective DPI, and painting the sample replaces it with DpiX.
    /// </summary>
    private float m_length = 96f;
    /// <summary>
    /// Magnitude per inch, as shown in the Scale Factor box.
    /// </summary>
    private float m_velocity = 1f;
    private readonly Form m_owner;
    /// <summary>
    /// Location file path, held until OK builds the map from it.
    /// </summary>
    private string m_loc_file = "";
    private bool _suppressDecChanged;
    private readonly int m_gridLineGap;
    private readonly int m_buttonGap;
    private readonly int m_bottomMargin;
    private readonly int m_captionGap;
    private readonly int m_pairGap;
    private int m_firstCaptionWidth;
    private readonly List<string> m_withdrawn = [];
    private bool m_streamWasOn;
    /// <summary>
    /// The first-time static-arrow default is applied at most once per dialog.
    /// </summary>
    private bool m_staticDefaultApplied;
    private bool m_syncingStreamToggle;

    private IContainer components;
    private TextBox txtName;
    private Label label1;
    private CheckBox chkVisible;
    private CheckBox chkShowLegend;
    private Label lblColorOption;
    private RadioButton rdbOneColor;
    private RadioButton rdbColorRamp;
    private Label lblColorRamp;
    private TextBox txtColor;
    private ColorRampComboBox colorRampComboBox1;
    private CheckBox chkReverse;
    private Button btnOK;
    private Button btnCancel;
    private Label lblScale;
    private TextBox txtScaleFactor;
    private GroupBox grpGeneralSettings;
    private GroupBox grpScale;
    private GroupBox grpVectorColorAndLineSetting;
    private Panel pnlVectorArrowSample;
    private GroupBox grpSkipping;
    private TextBox txtSkipJ;
    private TextBox txtSkipI;
    private Label label11;
    private Label label10;
    private Button btnSpace;
    private ColorRampComboBox cbxColorRamp;
    private Button btnModify;
    private Button btnStreamlets;
    private CheckBox chkStreamlets;
    private Label lblScaleUnits;
    private RadioButton rdbFile;
    private RadioButton rdbRegular;
    private RadioButton rdbCentroid;
    private TextBox txtSkipK;
    private Label label12;
    private CheckBox chkScaleVectors;
    private ToolTip toolTip1;
    private Button btnLegendFormat;
    private TextBox txtFormat;
    private NumericUpDown nudDec;
    private Label label8;
    private Label lblMinVal;
    private TextBox txtMinVal;
    private Label lblMaxVal;
    private TextBox txtMaxVal;
    private CheckBox chkAutoRange;
    private CheckBox chkShowColorRamp;
    private CheckBox chkShowGrid;
    private Label lblVerExaggeration;
    private TextBox txtVerExaggeration;
    private CheckBox chkReverseDir;
    private LineSettings gridlineSettings;

    /// <summary>
    /// Control names, in the order they were withdrawn.
    /// </summary>
    internal IReadOnlyList<string> WithdrawnControls => m_withdrawn;

    /// <summary>
    /// The layer must not be null, because IsView3D is read without a check below. Each optional
    /// capability comes from casting the layer; a failed cast withdraws its controls.
    /// </summary>
    public frmVector2DLayerOptions(IVectorSettings layer, Form owner = null)
    {
        InitializeComponent();
        Screen.PrimaryScreen.GetDpi(DpiType.Effective, out var dpix, out _);
        m_length = dpix;
        m_layer = layer;
        m_owner = owner;
        m_locations = layer as IVectorLocationSource;
        m_streamlets = layer as IStreamletSettings;
        m_legend = layer as IVectorLegendSettings;
        m_profile = layer as IVectorProfileSettings;
        // The section-only controls close up the gap a position row leaves behind, keeping the
        // original geometry as bases so every offered row measures from real distances.
        m_gridLineGap = gridlineSettings.Top - grpSkipping.Bottom;
        m_buttonGap = btnOK.Top - gridlineSettings.Bottom;
        m_bottomMargin = ClientSize.Height - btnOK.Bottom;
        m_captionGap = txtSkipI.Left - label10.Right;
        m_pairGap = label11.Left - txtSkipI.Right;

        if (m_layer.IsView3D)
        {
            Text = @"Vector3D Layer Properties";
        }

        SetToolTips();
        // ShowValues must run first because it can replace the skip captions with the layer's
        // SkipLabelI and SkipLabelJ. The layout measures caption text, so measuring earlier would
        // size the captions for the designer's text.
        ShowValues();
        ApplyCapabilities();
    }

    /// <summary>
    /// A control the layer's interfaces do not offer is withdrawn rather than shown disabled — it offers nothing for
    /// the layer, so it should not occupy the dialog. The skipping row then repacks with no holes where the withdrawn
    /// controls sat, and the account below closes the gap the position row would otherwise leave.
    /// </summary>
    private void ApplyCapabilities()
    {
        Offer(m_streamlets != null, chkStreamlets, btnStreamlets);
        Offer(m_legend != null, chkShowColorRamp);
        Offer(m_profile != null, chkShowGrid, lblVerExaggeration, txtVerExaggeration, chkReverseDir, gridlineSettings);

        if (!m_layer.IsView3D)
        {
            Withdraw(label12, txtSkipK);
            txtSkipK.Enabled = false;
        }

        Offer(m_locations != null, rdbCentroid, rdbRegular, rdbFile, btnSpace);

        if (m_locations == null)
        {
            grpSkipping.Text = @"Section Display";
            // The wider of the two first captions is used for both rows, so the exaggeration box
            // and the first skip box share a left edge.
            m_firstCaptionWidth = Math.Max(CaptionWidth(lblVerExaggeration), CaptionWidth(label10));
            LayoutCaptionedRow(lblVerExaggeration.Left, (lblVerExaggeration, txtVerExaggeration));
            chkReverseDir.Left = txtVerExaggeration.Right + m_pairGap;
        }

        LayoutSkipRow();
        LayoutTail();
    }

    /// <summary>
    /// Offering only shows the controls; just withdrawn ones are recorded.
    /// </summary>
    private void Offer(bool offered, params Control[] controls)
    {
        if (offered)
        {
            foreach (var c in controls)
            {
                c.Visible = true;
            }
        }
        else
        {
            Withdraw(controls);
        }
    }

    private void Withdraw(params Control[] controls)
    {
        foreach (var c in controls)
        {
            c.Visible = false;
            // Recording what was withdrawn lets it be read back later through WithdrawnControls.
            m_withdrawn.Add(c.Name);
        }
    }

    /// <summary>
    /// Lays out one row as caption-control pairs from a left edge, the gaps actually measured off the captions that
    /// are there: a caption the dialog does not show leaves no width behind, and a caption that is shown takes its own
    /// width from its text rather than one fitted at design time. The first caption, which leads the grid, sits on an
    /// edge measured across every row — after layout its control's <see cref="Control.Left"/> is the grid's left.
    /// </summary>
    private void LayoutCaptionedRow(int left, params (Label Caption, Control Value)[] pairs)
    {
        var x = left;
        var first = true;
        foreach (var (caption, value) in pairs)
        {
            // m_firstCaptionWidth is set only when there is no location source. Otherwise every
            // caption, the first included, takes its measured width. At design size m_captionGap
            // is 65 − 62 = 3 and m_pairGap 115 − 109 = 6. A caption measuring 40 gets width 43;
            // from left 3 it ends at 46, its 44-wide box spans 49 to 93, and the next caption
            // starts at 99.
            var width = first && m_firstCaptionWidth > 0 ? m_firstCaptionWidth : CaptionWidth(caption);
            caption.Left = x;
            caption.Width = width;
            value.Left = caption.Right + m_captionGap;
            x = value.Right + m_pairGap;
            first = false;
        }
    }

    private int CaptionWidth(Label caption) =>
        TextRenderer.MeasureText(caption.Text, caption.Font).Width + m_captionGap;

    private void LayoutSkipRow()
    {
        if (m_layer.IsView3D)
        {
            LayoutCaptionedRow(label10.Left,
                (label10, txtSkipI),
                (label11, txtSkipJ),
                (label12, txtSkipK));
        }
        else
        {
            LayoutCaptionedRow(label10.Left,
                (label10, txtSkipI),
                (label11, txtSkipJ));
        }
    }

    private void LayoutTail()
    {
        // At design size m_gridLineGap is 488 − 482 = 6, m_buttonGap 563 − 538 = 25 and
        // m_bottomMargin 600 − 589 = 11. Without profile settings the buttons sit at 482 + 25 =
        // 507, and the client height becomes 507 + 26 + 11 = 544 instead of 600.
        var top = grpSkipping.Bottom;
        if (m_profile != null)
        {
            gridlineSettings.Top = top + m_gridLineGap;
            top = gridlineSettings.Bottom;
        }

        btnOK.Top = top + m_buttonGap;
        btnCancel.Top = btnOK.Top;
        ClientSize = new Size(ClientSize.Width, btnOK.Bottom + m_bottomMargin);
    }

    private void frm_Vector2DProperties_Load(object sender, EventArgs e)
    {
        pnlVectorArrowSample.Invalidate();
    }

    public void ShowValues()
    {
        if (m_layer != null)
        {
            m_loc_file = m_locations?.VelMapFile ?? "";

            // Set before the checkbox, so the CheckedChanged this assignment fires sees streaming
            // as already on and leaves the static arrows alone.
            m_streamWasOn = m_streamlets is { StreamingOn: true };
            chkStreamlets.Checked = m_streamWasOn;
            chkStreamlets.Enabled = m_streamlets is { CanStream: true };
            btnStreamlets.Enabled = chkStreamlets.Enabled;

            txtName.Text = m_layer.Name;
            chkVisible.Checked = m_layer.IsVisible;
            chkShowLegend.Checked = m_layer.IsLegendOn;
            chkAutoRange.Checked = m_layer.ColorRamp.IsAuto;
            chkReverse.Checked = m_layer.ColorRamp.IsReverse;
            if (m_layer.Parameter != null && m_layer.Parameter.ID == Parameters.Parm1314)
            {
                lblScaleUnits.Text = @"(g/s)";
            }

            // Scale is pixels per unit of magnitude when vectors scale, and the arrow length in
            // pixels when it is fixed. m_length is pixels per inch and the box shows magnitude per
            // inch. At 96 dpi a scaled Scale of 48 shows 96 / 48 = 2.0000, and a fixed Scale of
            // 192 shows 192 / 96 = 2.0000 inches. A Scale below 1e-9 shows 1 rather than dividing
            // by it.
            m_velocity = m_layer.Scale < 1e-9 ? 1 : m_layer.isFixedLegth ? m_layer.Scale / m_length : m_length / m_layer.Scale;

            txtScaleFactor.Text = m_velocity.ToString(@"F4");
            txtMinVal.Text = m_layer.ColorRamp.MinValue.ToString(@"F4");
            txtMaxVal.Text = m_layer.ColorRamp.MaxValue.ToString(@"F4");
            txtSkipI.Text = m_layer.SkipI.ToString();
            txtSkipJ.Text = m_layer.SkipJ.ToString();
            txtSkipK.Text = m_layer.SkipK.ToString();
            // The colour box is always shown opaque, whatever alpha the line colour has.
            txtColor.BackColor = Color.FromArgb(255, m_layer.LineStyle.Color);
            rdbColorRamp.Checked = m_layer.UseRamp;
            cbxColorRamp.ColorRamp = m_layer.ColorRamp;
            txtFormat.Text = m_layer.Format;
            SyncDecFromFormat();

            if (m_legend != null)
            {
                // Any nonzero LegendType checks the box. OK writes back only 1 or 0, so any other
                // nonzero value becomes 1.
                chkShowColorRamp.Checked = m_legend.LegendType != 0;
            }

            if (m_profile != null)
            {
                chkShowGrid.Checked = m_profile.ShowGrid;
                chkReverseDir.Checked = m_profile.ReverseDirection;
                txtVerExaggeration.Text = m_profile.VerticalExaggeration.ToString();
                gridlineSettings.Enabled = m_profile.ShowGrid;

                gridlineSettings.Style = m_profile.GridLineStyle;
                gridlineSettings.ColorBox.BackColor = m_profile.GridLineStyle.Color;
            }

            chkScaleVectors.Checked = !m_layer.isFixedLegth;

            if (m_locations != null)
            {
                // A VelMapOpt outside 0 to 2 leaves the designer default, Cell Centroids, checked.
                switch (m_locations.VelMapOpt)
                {
                    case 0:
                        rdbCentroid.Checked = true;
                        break;
                    case 1:
                        rdbRegular.Checked = true;
                        break;
                    case 2:
                        rdbFile.Checked = true;
                        break;
                }
            }
            else
            {
                label10.Text = m_layer.SkipLabelI;
                label11.Text = m_layer.SkipLabelJ;
            }

            // Called directly because setting rdbColorRamp.Checked to false when it is already
            // unchecked raises no event. It must come after chkShowColorRamp is loaded so single
            // colour clears it.
            UpdateRampDependentControls();
        }
    }

    internal void GetValues()
    {
        if (m_layer != null)
        {
            if (m_locations != null)
            {
                m_locations.VelMapFile = m_loc_file;
            }

            m_layer.Name = txtName.Text;
            m_layer.IsVisible = chkVisible.Checked;
            m_layer.IsLegendOn = chkShowLegend.Checked;
            m_layer.ColorRamp.IsAuto = chkAutoRange.Checked;
            m_layer.ColorRamp.IsReverse = chkReverse.Checked;
            m_layer.Format = txtFormat.Text;
            // Must be written before Scale below, which branches on it.
            m_layer.isFixedLegth = !chkScaleVectors.Checked;

            // A failed parse leaves m_velocity at 0. Any value below 1e-9, including zero and
            // negatives, becomes 1, so the division below never sees zero.
            float.TryParse(txtScaleFactor.Text, out m_velocity);

            if (m_velocity < 1e-9)
            {
                m_velocity = 1;
            }

            if (m_layer.isFixedLegth)
            {
                m_layer.Scale = m_length * m_velocity;
            }
            else
            {
                m_layer.Scale = m_length / m_velocity;
            }

            // The single colour is kept even when a ramp is chosen, so switching back later
            // restores it.
            m_layer.LineStyle.Color = txtColor.BackColor;
            if (rdbOneColor.Checked)
            {
                m_layer.UseRamp = false;
                m_layer.LineStyle.Color = txtColor.BackColor;
                m_layer.ColorRamp.Type = ColorFillStyle.SingleColor;
                if (m_layer.IsView3D)
                {
                    m_layer.ColorRamp.SingleColor = txtColor.BackColor;
                }
            }
            else if (rdbColorRamp.Checked)
            {
                m_layer.UseRamp = true;
                m_layer.ColorRamp = (ColorRamp)cbxColorRamp.SelectedItem;
                m_layer.ColorRamp.Type = ColorFillStyle.Gradient;
            }

            // The legend label format is copied only for 2D layers.
            if (m_legend != null && !m_layer.IsView3D)
            {
                m_legend.LabelFormat = txtFormat.Text;
            }

            if (chkAutoRange.Checked)
            {
                m_layer.SetAutoColorRange();
            }
            else
            {
                // Text that does not parse falls back to the layer's Min and Max.
                var min = Parse.ParseFltSafe(txtMinVal.Text, m_layer.Min);
                var max = Parse.ParseFltSafe(txtMaxVal.Text, m_layer.Max);
                m_layer.ColorRamp.SetLimits(min, max);
            }

            m_layer.ColorRamp.IsAuto = chkAutoRange.Checked;
            m_layer.ColorRamp.IsReverse = chkReverse.Checked;

            if (m_legend != null)
            {
                m_legend.LegendType = chkShowColorRamp.Checked ? 1 : 0;
            }

            // Written only while the checkbox is enabled, which ShowValues ties to CanStream. A
            // layer that cannot stream keeps its StreamingOn.
            if (m_streamlets != null && chkStreamlets.Enabled)
            {
                m_streamlets.StreamingOn = chkStreamlets.Checked;
            }

            if (m_profile != null)
            {
                m_profile.ShowGrid = chkShowGrid.Checked;
                m_profile.ReverseDirection = chkReverseDir.Checked;
                m_profile.VerticalExaggeration = Parse.ParseFltSafe(txtVerExaggeration.Text, m_profile.VerticalExaggeration);
                m_profile.GridLineStyle = gridlineSettings.Style;
            }

            SetLocations();

            // Runs last, after the locations are set, so it sees every value written above.
            m_layer.ApplySettings();
        }
    }

    private void chkAutoRange_CheckedChanged(object sender, EventArgs e)
    {
        txtMinVal.Enabled = !chkAutoRange.Checked;
        txtMaxVal.Enabled = !chkAutoRange.Checked;

        m_layer.GetAutoColorRange(out var min, out var max);
        txtMinVal.Text = chkAutoRange.Checked ? min.ToString(@"F4") : m_layer.ColorRamp.MinValue.ToString(@"F4");
        txtMaxVal.Text = chkAutoRange.Checked ? max.ToString(@"F4") : m_layer.ColorRamp.MaxValue.ToString(@"F4");
    }

    private void rdbTransparent_CheckedChanged(object sender, EventArgs e)
    {
        // Everything is hidden first so a switch leaves no controls of the other mode. Tag 1 shows
        // only the colour box; tag 2 shows the ramp controls.
        var tag = Convert.ToInt16(((RadioButton)sender).Tag);
        txtColor.Visible = false;
        chkReverse.Visible = false;
        cbxColorRamp.Visible = false;
        chkAutoRange.Visible = false;
        lblMaxVal.Visible = false;
        lblMinVal.Visible = false;
        txtMinVal.Visible = false;
        txtMaxVal.Visible = false;
        switch (tag)
        {
            case 1:
                txtColor.Visible = true;
                break;
            case 2:
                cbxColorRamp.Visible = true;
                chkReverse.Visible = true;
                chkAutoRange.Visible = true;
                txtMinVal.Visible = true;
                txtMaxVal.Visible = true;
                lblMaxVal.Visible = true;
                lblMinVal.Visible = true;
                break;
        }

        UpdateRampDependentControls();
    }

    /// <summary>
    /// Reversing and showing the ramp in the legend only make sense against a ramp; single-colour arrows ignore them, so their switches are held off rather than left live over values that change nothing.
    /// </summary>
    private void UpdateRampDependentControls()
    {
        var ramp = rdbColorRamp.Checked;
        chkReverse.Enabled = ramp;
        chkShowColorRamp.Enabled = ramp;
        if (!ramp)
        {
            // Clearing here means OK writes LegendType 0 for single-colour arrows, whatever the
            // layer had.
            chkShowColorRamp.Checked = false;
        }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        GetValues();
    }

    private void pnlVectorArrowSample_Paint(object sender, PaintEventArgs e)
    {
        if (m_layer != null)
        {
            float width = e.ClipRectangle.Width;
            float height = e.ClipRectangle.Height;

            // The sample arrow is one inch at the drawing surface's DPI, centred. A 288-wide clip
            // at 96 dpi gives x = 96, so the arrow runs from 96 to 192 at half height. This value
            // is also the m_length GetValues converts the scale with.
            m_length = e.Graphics.DpiX;
            var x = (width - m_length) / 2;
            var y = height / 2;
            var start = new PointF(x, y);
            var end = new PointF(width - x, y);

            m_layer.DrawArrow(e.Graphics, start, end);
        }
    }

    private void txtColor_Click(object sender, EventArgs e)
    {
        var c = default(Color);
        if (ColorPicker.TryPick(this, ((TextBox)sender).BackColor, out c))
        {
            ChangePenColor(c);
        }
    }

    private void ChangePenColor(Color color)
    {
        txtColor.BackColor = Color.FromArgb(255, color);
        txtColor.ForeColor = ColorRamp.InvertedColor(color);
        var str = string.Format(@"{0:X6}", color.ToArgb());
        if (str.Length == 8)
        {
            str = str[2..];
        }
    }

    private void btnSpace_Click(object sender, EventArgs e)
    {
        if (m_layer == null)
        {
            return;
        }

        if (rdbCentroid.Checked)
        {
            ExportCellCentroids();
        }
        else if (rdbRegular.Checked)
        {
            ExportRegularLocations();
        }
        else if (rdbFile.Checked)
        {
            try
            {
                var dlg = new OpenFileDialog
                {
                    Title = "Open Velocity Display Location File",
                    Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz",
                    InitialDirectory = Path.Combine(FolderSettings.ModelFolder, "#analysis\\")
                };
                if (dlg.ShowDialog(m_owner) == DialogResult.OK)
                {
                    // Only the path is kept; SetLocations builds the map from it when OK is
                    // pressed.
                    m_loc_file = dlg.FileName;
                }
            }
            catch (Exception exception)
            {
                DialogService.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void cbxColorRamp_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    private void btnStreamlets_Click(object sender, EventArgs e)
    {
        if (m_streamlets == null)
        {
            return;
        }

        // The dialog is modal, so StreamletsForm reads and writes whatever object it is
        // handed. Push the toggle down first so that object is the layer's own; take it
        // back only if OK was actually chosen.
        PushStreamToggle();
        m_streamlets.EditStreamlets(this);
        SyncStreamToggle();

        // The parent dialog must not treat the Streamlets form's result as its own, or an
        // OK there would accept this dialog as a whole.
        DialogResult = DialogResult.None;
    }

    private void chkStreamlets_CheckedChanged(object sender, EventArgs e)
    {
        // Changes made by SyncStreamToggle are not the user first turning streamlets on.
        if (m_streamlets == null || m_syncingStreamToggle)
        {
            return;
        }

        // Their overlap — drifting trails laid over frozen arrows — is what motivated
        // the switch, so it is banked off once, at the moment the user first turns it
        // on, and only if that setting is not already there. From then on the two are
        // independent.
        if (chkStreamlets.Checked && !m_streamWasOn && !m_staticDefaultApplied)
        {
            m_staticDefaultApplied = true;
            m_streamlets.ShowStaticArrows = false;
        }
    }

    /// <summary>
    /// Writes the checkbox down before the Streamlets form is created, so that object is
    /// built from the dialog's state rather than the layer's. The form asks the layer
    /// whether it is animating to build its button labels, which is why this cannot be
    /// left to OK alone.
    /// </summary>
    internal void PushStreamToggle()
    {
        if (m_streamlets == null || !chkStreamlets.Enabled)
        {
            return;
        }

        m_streamlets.StreamingOn = chkStreamlets.Checked;
    }

    /// <summary>
    /// Takes the layer back after the Streamlets form has run, restoring the checkbox if
    /// that form was cancelled. Called on every exit path so the two controls cannot be
    /// left disagreeing.
    /// </summary>
    internal void SyncStreamToggle()
    {
        if (m_streamlets == null)
        {
            return;
        }

        m_syncingStreamToggle = true;
        try
        {
            chkStreamlets.Checked = m_streamlets.StreamingOn;
            // Streaming turned on inside the Streamlets form then counts as already on, so
            // unchecking and checking again later does not hide the static arrows.
            m_streamWasOn = m_streamlets.StreamingOn;
        }
        finally
        {
            m_syncingStreamToggle = false;
        }
    }

    private void btnModify_Click(object sender, EventArgs e)
    {
        if (m_layer == null)
        {
            return;
        }

        var frmVStyle = new frmVectorStyle(m_layer);
        Utilities.SetControlCenter(m_owner, frmVStyle);
        if (frmVStyle.ShowDialog(this) == DialogResult.OK)
        {
            pnlVectorArrowSample.Invalidate();
        }

        // Keeps an OK in the style form from closing this dialog.
        DialogResult = DialogResult.None;
    }

    private void SetToolTips()
    {
        toolTip1.SetToolTip(txtName, @"Layer Name");
        toolTip1.SetToolTip(chkVisible, @"Turn this layer on/off in the viewer");
        toolTip1.SetToolTip(chkStreamlets, "Animate this velocity field as drifting particle trails, in the manner of a weather\r\nmap. Switching it on for the first time also hides the static centroid arrows, since\r\nthe two together read as clutter — use the button alongside to change that back.");
        toolTip1.SetToolTip(btnStreamlets, "Streamlet settings: speed, lifetime, snapshot hold, density, trail length and color.");
        toolTip1.SetToolTip(chkShowLegend, @"Turn this layer on/off in the legend");
        toolTip1.SetToolTip(txtScaleFactor, @"Vector magnitude per inch");
        toolTip1.SetToolTip(rdbOneColor, @"Show vectors with the same color");
        toolTip1.SetToolTip(rdbColorRamp, @"Show vectors using a color ramp");
        toolTip1.SetToolTip(cbxColorRamp, @"Vector color ramp");
        toolTip1.SetToolTip(chkAutoRange, @"Using automatic color range");
        toolTip1.SetToolTip(chkReverse, @"Reverse the color ramp");
        toolTip1.SetToolTip(txtMinVal, @"Min. value for the color ramp");
        toolTip1.SetToolTip(txtMaxVal, @"Max. value for the color ramp");
        toolTip1.SetToolTip(txtSkipJ, @"Number of grid columns to skip drawing vectors");
        toolTip1.SetToolTip(txtSkipI, @"Number of grid rows to skip drawing vectors");
        toolTip1.SetToolTip(txtSkipK, @"Number of grid layers to skip drawing vectors");
        toolTip1.SetToolTip(btnSpace, @"Custom settings for positioning the vectors");
        toolTip1.SetToolTip(btnModify, @"Custom settings for the vector shape");
        toolTip1.SetToolTip(btnOK, @"Apply the settings and return");
        toolTip1.SetToolTip(btnCancel, @"Return without changes");
        toolTip1.SetToolTip(txtFormat, "Number format for the vector magnitudes shown in the legend. Double click to change the format");
        toolTip1.SetToolTip(btnLegendFormat, "Legend number format options");
        toolTip1.SetToolTip(nudDec, "Adjust the number of decimal digits in the legend format");
        toolTip1.SetToolTip(chkShowGrid, "Draw the cell grid behind the vectors");
        toolTip1.SetToolTip(gridlineSettings, "Style, color and width of the cell grid lines");
        toolTip1.SetToolTip(txtVerExaggeration, "Stretch the vertical component of each vector by this factor. A section is far wider\r\nthan it is deep, so vertical velocities are invisible at true aspect.");
        toolTip1.SetToolTip(chkReverseDir, "Read the transect the other way round, mirroring the horizontal component");
    }

    private void rdbGrid_CheckedChanged(object sender, EventArgs e)
    {
        var rdb = (RadioButton)sender;
        var tag = Convert.ToInt16(rdb.Tag);

        if (!m_layer.IsView3D)
        {
            label12.Visible = false;
            txtSkipK.Enabled = false;
            txtSkipK.Visible = false;
        }

        // Tag 0 is cell centroids, 1 regular points, 2 a location file. Regular points reuse the
        // first two boxes for Delta X and Delta Y; file mode disables the boxes.
        switch (tag)
        {
            case 0:
                label10.Text = @"Skip I:";
                label11.Text = @"Skip J:";
                txtSkipI.Enabled = true;
                txtSkipJ.Enabled = true;
                if (m_layer.IsView3D)
                {
                    label12.Text = @"Skip K:";
                    label12.Visible = true;
                    txtSkipK.Text = m_layer.SkipK.ToString();
                    txtSkipK.Enabled = true;
                    txtSkipK.Visible = true;
                }

                txtSkipI.Text = m_layer.SkipI.ToString();
                txtSkipJ.Text = m_layer.SkipJ.ToString();

                btnSpace.Text = @"Export";
                break;
            case 1:
                label10.Text = @"Delta X:";
                label11.Text = @"Delta Y:";
                txtSkipI.Enabled = true;
                txtSkipJ.Enabled = true;
                txtSkipK.Visible = false;
                txtSkipK.Enabled = false;
                label12.Visible = false;
                txtSkipI.Text = m_locations.VelDeltaX.ToString();
                txtSkipJ.Text = m_locations.VelDeltaY.ToString();
                btnSpace.Text = @"Export";
                break;
            case 2:
                txtSkipI.Enabled = false;
                txtSkipJ.Enabled = false;
                txtSkipK.Enabled = false;

                btnSpace.Text = @"Select";
                break;
        }

        // The captions may have new text, so the row is measured again.
        LayoutSkipRow();
    }

    private void ExportCellCentroids()
    {
        if (rdbCentroid.Checked && int.TryParse(txtSkipI.Text, out var si) && int.TryParse(txtSkipJ.Text, out var sj))
        {
            try
            {
                var savedlg = new SaveFileDialog
                {
                    Title = "Export Velocity Display Location File",
                    Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz",
                    InitialDirectory = FolderSettings.GetWorkingFolder()
                };
                if (savedlg.ShowDialog(m_owner) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(savedlg.FileName));
                    m_locations.ExportCentroids(savedlg.FileName);
                    // Success is reported only if the file exists after the export.
                    if (System.IO.File.Exists(savedlg.FileName))
                    {
                        DialogService.Show("Exported successfully to\n" + savedlg.FileName);
                    }
                }
            }
            catch (Exception exception)
            {
                DialogService.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void ExportRegularLocations()
    {
        if (rdbRegular.Checked &&
            double.TryParse(txtSkipI.Text, out var deltax) &&
            double.TryParse(txtSkipJ.Text, out var deltay))
        {
            // Both spacings must be positive. Text that does not parse returns with no message at
            // all.
            if (deltax > 0 && deltay > 0)
            {
                try
                {
                    var savedlg = new SaveFileDialog
                    {
                        Title = "Export Velocity Display Location File",
                        Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz",
                        InitialDirectory = FolderSettings.GetWorkingFolder()
                    };
                    if (savedlg.ShowDialog(m_owner) == DialogResult.OK)
                    {
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(savedlg.FileName));
                        m_locations.ExportVelMap(deltax, deltay, savedlg.FileName);
                    }
                }
                catch (Exception exception)
                {
                    DialogService.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                DialogService.Show("Invalid DeltaX/DeltaY!");
            }
        }
    }

    private void StoreSkips()
    {
        var i = 0;
        var j = 0;
        var k = 0;
        // The short-circuit stops at the first failed parse. That value and every later one stay
        // 0, while earlier ones keep their parsed value: "2", "x", "3" stores 2, 0, 0. In 2D the
        // hidden K box still holds the layer's SkipK from ShowValues, so SkipK round-trips.
        if (!int.TryParse(txtSkipI.Text, out i) || !int.TryParse(txtSkipJ.Text, out j) || !int.TryParse(txtSkipK.Text, out k))
        {
            DialogService.Show("The input value for SkipI or SkipJ is invalid.\nNo skipping is applied", "Warning",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        m_layer.SkipI = i;
        m_layer.SkipJ = j;
        m_layer.SkipK = k;
    }

    private void SetLocations()
    {
        if (m_locations == null)
        {
            StoreSkips();
            return;
        }

        // Skips are stored only here and for a layer without a location source. In regular or file
        // mode the boxes hold deltas or nothing, and the layer's skips stay as they were.
        if (rdbCentroid.Checked)
        {
            StoreSkips();
            m_locations.VelMapOpt = 0;
        }
        else if (rdbRegular.Checked)
        {
            var deltax = 0.0;
            var deltay = 0.0;
            if (double.TryParse(txtSkipI.Text, out deltax) &&
                double.TryParse(txtSkipJ.Text, out deltay) &&
                deltax > 0 &&
                deltay > 0)
            {
                m_locations.VelMapOpt = 1;
                m_locations.BuildVelMap(deltax, deltay);
            }
            else
            {
                // This fallback to centroids does not store any skip values.
                m_locations.VelMapOpt = 0;
                DialogService.Show("You selected regular points for vector locations but DeltaX or DeltaY is invalid.\nGrid cell centroids will be used.",
                                   "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        else if (rdbFile.Checked)
        {
            // A file picked in btnSpace_Click is read only here, and only if it still exists.
            if (!string.IsNullOrEmpty(m_loc_file) && System.IO.File.Exists(m_loc_file))
            {
                m_locations.VelMapOpt = 2;
                m_locations.BuildVelMap(m_loc_file);
            }
            else
            {
                m_locations.VelMapOpt = 0;
                DialogService.Show("You selected vector locations from a file but the file is not selected or it does not exist.\nGrid cell centroids will be used.",
                                   "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }

    private void chkShowGrid_CheckedChanged(object sender, EventArgs e)
    {
        gridlineSettings.Enabled = chkShowGrid.Checked;
    }

    private void chkScaleVectors_CheckedChanged(object sender, EventArgs e)
    {
        // Scaled vectors show magnitude per inch; fixed vectors show length in inches. For
        // Parameters.Parm1314 the magnitude unit is (g/s).
        lblScaleUnits.Text = chkScaleVectors.Checked ? @"(m/s)" : @"inches";
        if (m_layer.Parameter != null && m_layer.Parameter.ID == Parameters.Parm1314)
        {
            lblScaleUnits.Text = chkScaleVectors.Checked ? @"(g/s)" : @"inches";
        }
    }

    private void btnLegendFormat_Click(object sender, EventArgs e)
    {
        var frm = new frmNumFormat(txtFormat.Text);
        Utilities.SetControlCenter(this, frm);
        if (frm.ShowDialog(this) == DialogResult.OK)
        {
            txtFormat.Text = frm.Format;
            SyncDecFromFormat();
        }
    }

    // ---- decimals counter synced to the format string ----

    private void SyncDecFromFormat()
    {
        _suppressDecChanged = true;
        var dec = frmNumFormat.GetDecimals(txtFormat.Text);
        // nudDec runs 0 to 15, so a decimal count outside that range is clamped for display. The
        // flag stops this from rewriting the format string through nudDec_ValueChanged.
        nudDec.Value = (decimal)Math.Max(nudDec.Minimum, Math.Min(nudDec.Maximum, dec));
        _suppressDecChanged = false;
    }

    private void nudDec_ValueChanged(object sender, EventArgs e)
    {
        if (_suppressDecChanged)
        {
            return;
        }

        txtFormat.Text = frmNumFormat.SetDecimals(txtFormat.Text, (int)nudDec.Value);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region "Designer generated code"

    private void InitializeComponent()
    {
            components = new Container();
            txtName = new TextBox();
            label1 = new Label();
            chkVisible = new CheckBox();
            chkShowLegend = new CheckBox();
            lblColorOption = new Label();
            rdbOneColor = new RadioButton();
            rdbColorRamp = new RadioButton();
            lblColorRamp = new Label();
            txtColor = new TextBox();
            chkReverse = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            lblScale = new Label();
            txtScaleFactor = new TextBox();
            grpGeneralSettings = new GroupBox();
            chkStreamlets = new CheckBox();
            chkShowGrid = new CheckBox();
            btnStreamlets = new Button();
            lblScaleUnits = new Label();
            grpScale = new GroupBox();
            chkAutoRange = new CheckBox();
            btnLegendFormat = new Button();
            txtFormat = new TextBox();
            nudDec = new NumericUpDown();
            label8 = new Label();
            lblMinVal = new Label();
            txtMinVal = new TextBox();
            lblMaxVal = new Label();
            txtMaxVal = new TextBox();
            btnModify = new Button();
            pnlVectorArrowSample = new Panel();
            chkScaleVectors = new CheckBox();
            lblVerExaggeration = new Label();
            txtVerExaggeration = new TextBox();
            chkReverseDir = new CheckBox();
            gridlineSettings = new LineSettings();
            grpVectorColorAndLineSetting = new GroupBox();
            chkShowColorRamp = new CheckBox();
            cbxColorRamp = new ColorRampComboBox();
            grpSkipping = new GroupBox();
            txtSkipK = new TextBox();
            label12 = new Label();
            rdbFile = new RadioButton();
            rdbRegular = new RadioButton();
            rdbCentroid = new RadioButton();
            btnSpace = new Button();
            txtSkipJ = new TextBox();
            txtSkipI = new TextBox();
            label11 = new Label();
            label10 = new Label();
            toolTip1 = new ToolTip(components);
            grpGeneralSettings.SuspendLayout();
            grpScale.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudDec).BeginInit();
            grpVectorColorAndLineSetting.SuspendLayout();
            grpSkipping.SuspendLayout();
            SuspendLayout();
            //
            // txtName
            //
            txtName.Location = new Point(109, 19);
            txtName.Margin = new Padding(3, 4, 3, 4);
            txtName.Name = "txtName";
            txtName.Size = new Size(292, 23);
            txtName.TabIndex = 0;
            //
            // label1
            //
            label1.Location = new Point(9, 17);
            label1.Name = "label1";
            label1.Size = new Size(96, 23);
            label1.TabIndex = 2;
            label1.Text = @"Layer Name:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            //
            // chkVisible
            //
            chkVisible.AutoSize = true;
            chkVisible.CheckAlign = ContentAlignment.MiddleRight;
            chkVisible.Checked = true;
            chkVisible.CheckState = CheckState.Checked;
            chkVisible.Location = new Point(109, 48);
            chkVisible.Margin = new Padding(3, 4, 3, 4);
            chkVisible.Name = "chkVisible";
            chkVisible.RightToLeft = RightToLeft.Yes;
            chkVisible.Size = new Size(91, 19);
            chkVisible.TabIndex = 1;
            chkVisible.Text = @"Layer Visible";
            chkVisible.UseVisualStyleBackColor = true;
            //
            // chkShowLegend
            //
            chkShowLegend.AutoSize = true;
            chkShowLegend.CheckAlign = ContentAlignment.MiddleRight;
            chkShowLegend.Checked = true;
            chkShowLegend.CheckState = CheckState.Checked;
            chkShowLegend.Location = new Point(285, 48);
            chkShowLegend.Margin = new Padding(3, 4, 3, 4);
            chkShowLegend.Name = "chkShowLegend";
            chkShowLegend.RightToLeft = RightToLeft.Yes;
            chkShowLegend.Size = new Size(110, 19);
            chkShowLegend.TabIndex = 2;
            chkShowLegend.Text = @"Show in Legend";
            chkShowLegend.UseVisualStyleBackColor = true;
            //
            // lblColorOption
            //
            lblColorOption.Location = new Point(20, 20);
            lblColorOption.Name = "lblColorOption";
            lblColorOption.Size = new Size(101, 17);
            lblColorOption.TabIndex = 15;
            lblColorOption.Text = @"Color Options:";
            lblColorOption.TextAlign = ContentAlignment.MiddleRight;
            //
            // rdbOneColor
            //
            rdbOneColor.AutoSize = true;
            rdbOneColor.Checked = true;
            rdbOneColor.Location = new Point(125, 20);
            rdbOneColor.Margin = new Padding(3, 4, 3, 4);
            rdbOneColor.Name = "rdbOneColor";
            rdbOneColor.Size = new Size(89, 19);
            rdbOneColor.TabIndex = 4;
            rdbOneColor.TabStop = true;
            rdbOneColor.Tag = "1";
            rdbOneColor.Text = @"Single Color";
            rdbOneColor.UseVisualStyleBackColor = true;
            rdbOneColor.CheckedChanged += rdbTransparent_CheckedChanged;
            //
            // rdbColorRamp
            //
            rdbColorRamp.AutoSize = true;
            rdbColorRamp.Location = new Point(279, 20);
            rdbColorRamp.Margin = new Padding(3, 4, 3, 4);
            rdbColorRamp.Name = "rdbColorRamp";
            rdbColorRamp.Size = new Size(88, 19);
            rdbColorRamp.TabIndex = 5;
            rdbColorRamp.TabStop = true;
            rdbColorRamp.Tag = "2";
            rdbColorRamp.Text = @"Color Ramp";
            rdbColorRamp.UseVisualStyleBackColor = true;
            rdbColorRamp.CheckedChanged += rdbTransparent_CheckedChanged;
            //
            // lblColorRamp
            //
            lblColorRamp.Location = new Point(20, 45);
            lblColorRamp.Name = "lblColorRamp";
            lblColorRamp.Size = new Size(101, 19);
            lblColorRamp.TabIndex = 15;
            lblColorRamp.Text = @"Color Ramp:";
            lblColorRamp.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtColor
            //
            txtColor.Location = new Point(125, 47);
            txtColor.Margin = new Padding(3, 4, 3, 4);
            txtColor.Name = "txtColor";
            txtColor.Size = new Size(82, 23);
            txtColor.TabIndex = 6;
            toolTip1.SetToolTip(txtColor, "Click to set fixed vector color.");
            txtColor.Click += txtColor_Click;
            //
            // chkReverse
            //
            chkReverse.Location = new Point(260, 74);
            chkReverse.Margin = new Padding(3, 4, 3, 4);
            chkReverse.Name = "chkReverse";
            chkReverse.RightToLeft = RightToLeft.Yes;
            chkReverse.Size = new Size(133, 20);
            chkReverse.TabIndex = 9;
            chkReverse.Text = @"Reverse";
            chkReverse.UseVisualStyleBackColor = true;
            //
            // btnOK
            //
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(216, 563);
            btnOK.Margin = new Padding(3, 4, 3, 4);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(81, 26);
            btnOK.TabIndex = 19;
            btnOK.Text = @"OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            //
            // btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(327, 563);
            btnCancel.Margin = new Padding(3, 4, 3, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(81, 26);
            btnCancel.TabIndex = 20;
            btnCancel.Text = @"Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            //
            // lblScale
            //
            lblScale.Location = new Point(35, 62);
            lblScale.Name = "lblScale";
            lblScale.Size = new Size(87, 19);
            lblScale.TabIndex = 15;
            lblScale.Text = @"Scale Factor:";
            lblScale.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtScaleFactor
            //
            txtScaleFactor.Location = new Point(122, 62);
            txtScaleFactor.Margin = new Padding(3, 4, 3, 4);
            txtScaleFactor.Name = "txtScaleFactor";
            txtScaleFactor.Size = new Size(86, 23);
            txtScaleFactor.TabIndex = 3;
            //
            // grpGeneralSettings
            //
            grpGeneralSettings.Controls.Add(txtName);
            grpGeneralSettings.Controls.Add(label1);
            grpGeneralSettings.Controls.Add(chkVisible);
            grpGeneralSettings.Controls.Add(chkShowLegend);
            grpGeneralSettings.Controls.Add(chkStreamlets);
            grpGeneralSettings.Controls.Add(chkShowGrid);
            grpGeneralSettings.Controls.Add(btnStreamlets);
            grpGeneralSettings.Location = new Point(7, 9);
            grpGeneralSettings.Margin = new Padding(3, 4, 3, 4);
            grpGeneralSettings.Name = "grpGeneralSettings";
            grpGeneralSettings.Padding = new Padding(3, 4, 3, 4);
            grpGeneralSettings.Size = new Size(414, 100);
            grpGeneralSettings.TabIndex = 0;
            grpGeneralSettings.TabStop = false;
            grpGeneralSettings.Text = @"General Settings";
            //
            // chkStreamlets
            //
            chkStreamlets.AutoSize = true;
            chkStreamlets.CheckAlign = ContentAlignment.MiddleRight;
            chkStreamlets.Location = new Point(109, 72);
            chkStreamlets.Margin = new Padding(3, 4, 3, 4);
            chkStreamlets.Name = "chkStreamlets";
            chkStreamlets.RightToLeft = RightToLeft.Yes;
            chkStreamlets.Size = new Size(81, 19);
            chkStreamlets.TabIndex = 21;
            chkStreamlets.Text = @"Streamlets";
            chkStreamlets.UseVisualStyleBackColor = true;
            chkStreamlets.CheckedChanged += chkStreamlets_CheckedChanged;
            //
            // chkShowGrid
            //
            chkShowGrid.AutoSize = true;
            chkShowGrid.CheckAlign = ContentAlignment.MiddleRight;
            chkShowGrid.Location = new Point(109, 72);
            chkShowGrid.Margin = new Padding(3, 4, 3, 4);
            chkShowGrid.Name = "chkShowGrid";
            chkShowGrid.RightToLeft = RightToLeft.Yes;
            chkShowGrid.Size = new Size(80, 19);
            chkShowGrid.TabIndex = 22;
            chkShowGrid.Text = @"Show Grid";
            chkShowGrid.UseVisualStyleBackColor = true;
            chkShowGrid.CheckedChanged += chkShowGrid_CheckedChanged;
            //
            // btnStreamlets
            //
            btnStreamlets.Location = new Point(195, 68);
            btnStreamlets.Margin = new Padding(3, 4, 3, 4);
            btnStreamlets.Name = "btnStreamlets";
            btnStreamlets.Size = new Size(30, 26);
            btnStreamlets.TabIndex = 22;
            btnStreamlets.Text = @"...";
            btnStreamlets.UseVisualStyleBackColor = true;
            btnStreamlets.Click += btnStreamlets_Click;
            //
            // lblScaleUnits
            //
            lblScaleUnits.Location = new Point(209, 62);
            lblScaleUnits.Name = "lblScaleUnits";
            lblScaleUnits.Size = new Size(54, 19);
            lblScaleUnits.TabIndex = 19;
            lblScaleUnits.Text = @"(m/s)";
            lblScaleUnits.TextAlign = ContentAlignment.MiddleLeft;
            //
            // grpScale
            //
            grpScale.Controls.Add(chkAutoRange);
            grpScale.Controls.Add(btnLegendFormat);
            grpScale.Controls.Add(txtFormat);
            grpScale.Controls.Add(nudDec);
            grpScale.Controls.Add(label8);
            grpScale.Controls.Add(lblMinVal);
            grpScale.Controls.Add(txtMinVal);
            grpScale.Controls.Add(lblMaxVal);
            grpScale.Controls.Add(txtMaxVal);
            grpScale.Controls.Add(lblScaleUnits);
            grpScale.Controls.Add(btnModify);
            grpScale.Controls.Add(pnlVectorArrowSample);
            grpScale.Controls.Add(lblScale);
            grpScale.Controls.Add(chkScaleVectors);
            grpScale.Controls.Add(txtScaleFactor);
            grpScale.Location = new Point(7, 117);
            grpScale.Margin = new Padding(3, 4, 3, 4);
            grpScale.Name = "grpScale";
            grpScale.Padding = new Padding(3, 4, 3, 4);
            grpScale.Size = new Size(414, 172);
            grpScale.TabIndex = 5;
            grpScale.TabStop = false;
            grpScale.Text = @"Vector Arrow Scale and Style";
            //
            // chkAutoRange
            //
            chkAutoRange.Checked = true;
            chkAutoRange.CheckState = CheckState.Checked;
            chkAutoRange.Location = new Point(227, 13);
            chkAutoRange.Margin = new Padding(3, 4, 3, 4);
            chkAutoRange.Name = "chkAutoRange";
            chkAutoRange.RightToLeft = RightToLeft.Yes;
            chkAutoRange.Size = new Size(174, 20);
            chkAutoRange.TabIndex = 35;
            chkAutoRange.Text = @"Automatic Range";
            chkAutoRange.UseVisualStyleBackColor = true;
            chkAutoRange.CheckedChanged += chkAutoRange_CheckedChanged;
            //
            // btnLegendFormat
            //
            btnLegendFormat.Location = new Point(292, 86);
            btnLegendFormat.Margin = new Padding(3, 4, 3, 4);
            btnLegendFormat.Name = "btnLegendFormat";
            btnLegendFormat.Size = new Size(30, 26);
            btnLegendFormat.TabIndex = 33;
            btnLegendFormat.Text = @"...";
            btnLegendFormat.UseVisualStyleBackColor = true;
            btnLegendFormat.Click += btnLegendFormat_Click;
            //
            // txtFormat
            //
            txtFormat.Location = new Point(122, 89);
            txtFormat.Margin = new Padding(3, 4, 3, 4);
            txtFormat.Name = "txtFormat";
            txtFormat.ReadOnly = true;
            txtFormat.Size = new Size(83, 23);
            txtFormat.TabIndex = 32;
            txtFormat.DoubleClick += btnLegendFormat_Click;
            //
            // nudDec
            //
            nudDec.Location = new Point(215, 89);
            nudDec.Margin = new Padding(3, 4, 3, 4);
            nudDec.Maximum = new decimal([15, 0, 0, 0]);
            nudDec.Name = "nudDec";
            nudDec.Size = new Size(48, 23);
            nudDec.TabIndex = 34;
            nudDec.ValueChanged += nudDec_ValueChanged;
            //
            // label8
            //
            label8.Location = new Point(15, 87);
            label8.Name = "label8";
            label8.Size = new Size(107, 19);
            label8.TabIndex = 31;
            label8.Text = @"Legend Format:";
            label8.TextAlign = ContentAlignment.MiddleRight;
            //
            // lblMinVal
            //
            lblMinVal.Location = new Point(6, 36);
            lblMinVal.Margin = new Padding(3, 0, 0, 0);
            lblMinVal.Name = "lblMinVal";
            lblMinVal.Size = new Size(116, 19);
            lblMinVal.TabIndex = 29;
            lblMinVal.Text = @"Minimum Value:";
            lblMinVal.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtMinVal
            //
            txtMinVal.Enabled = false;
            txtMinVal.Location = new Point(122, 37);
            txtMinVal.Margin = new Padding(3, 4, 3, 4);
            txtMinVal.Name = "txtMinVal";
            txtMinVal.Size = new Size(86, 23);
            txtMinVal.TabIndex = 27;
            //
            // lblMaxVal
            //
            lblMaxVal.Location = new Point(210, 36);
            lblMaxVal.Margin = new Padding(3, 0, 0, 0);
            lblMaxVal.Name = "lblMaxVal";
            lblMaxVal.Size = new Size(106, 19);
            lblMaxVal.TabIndex = 30;
            lblMaxVal.Text = @"Maximum Value:";
            lblMaxVal.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtMaxVal
            //
            txtMaxVal.Enabled = false;
            txtMaxVal.Location = new Point(316, 37);
            txtMaxVal.Margin = new Padding(3, 4, 3, 4);
            txtMaxVal.Name = "txtMaxVal";
            txtMaxVal.Size = new Size(86, 23);
            txtMaxVal.TabIndex = 28;
            //
            // btnModify
            //
            btnModify.Location = new Point(316, 128);
            btnModify.Margin = new Padding(3, 4, 3, 4);
            btnModify.Name = "btnModify";
            btnModify.Size = new Size(81, 26);
            btnModify.TabIndex = 18;
            btnModify.Text = @"Modify";
            btnModify.UseVisualStyleBackColor = true;
            btnModify.Click += btnModify_Click;
            //
            // pnlVectorArrowSample
            //
            pnlVectorArrowSample.Location = new Point(7, 116);
            pnlVectorArrowSample.Margin = new Padding(3, 4, 3, 4);
            pnlVectorArrowSample.Name = "pnlVectorArrowSample";
            pnlVectorArrowSample.Size = new Size(288, 47);
            pnlVectorArrowSample.TabIndex = 0;
            pnlVectorArrowSample.Paint += pnlVectorArrowSample_Paint;
            //
            // chkScaleVectors
            //
            chkScaleVectors.AutoSize = true;
            chkScaleVectors.CheckAlign = ContentAlignment.MiddleRight;
            chkScaleVectors.Checked = true;
            chkScaleVectors.CheckState = CheckState.Checked;
            chkScaleVectors.Location = new Point(292, 63);
            chkScaleVectors.Margin = new Padding(3, 4, 3, 4);
            chkScaleVectors.Name = "chkScaleVectors";
            chkScaleVectors.RightToLeft = RightToLeft.Yes;
            chkScaleVectors.Size = new Size(94, 19);
            chkScaleVectors.TabIndex = 12;
            chkScaleVectors.Text = @"Scale Vectors";
            toolTip1.SetToolTip(chkScaleVectors, "Uncheck to fix the vector length option.");
            chkScaleVectors.UseVisualStyleBackColor = true;
            chkScaleVectors.CheckedChanged += chkScaleVectors_CheckedChanged;
            //
            // lblVerExaggeration
            //
            lblVerExaggeration.Location = new Point(3, 21);
            lblVerExaggeration.Name = "lblVerExaggeration";
            lblVerExaggeration.Size = new Size(175, 19);
            lblVerExaggeration.TabIndex = 35;
            lblVerExaggeration.Text = @"Vertical Exaggeration:";
            lblVerExaggeration.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtVerExaggeration
            //
            txtVerExaggeration.Location = new Point(182, 22);
            txtVerExaggeration.Margin = new Padding(3, 4, 3, 4);
            txtVerExaggeration.Name = "txtVerExaggeration";
            txtVerExaggeration.Size = new Size(44, 23);
            txtVerExaggeration.TabIndex = 36;
            //
            // chkReverseDir
            //
            chkReverseDir.AutoSize = true;
            chkReverseDir.Location = new Point(279, 22);
            chkReverseDir.Margin = new Padding(3, 4, 3, 4);
            chkReverseDir.Name = "chkReverseDir";
            chkReverseDir.RightToLeft = RightToLeft.Yes;
            chkReverseDir.Size = new Size(117, 19);
            chkReverseDir.TabIndex = 37;
            chkReverseDir.Text = @"Reverse Direction";
            chkReverseDir.TextAlign = ContentAlignment.MiddleRight;
            chkReverseDir.UseVisualStyleBackColor = true;
            //
            // gridlineSettings
            //
            gridlineSettings.Caption = @"Grid Line Options";
            gridlineSettings.Location = new Point(6, 488);
            gridlineSettings.Margin = new Padding(3, 4, 3, 4);
            gridlineSettings.Name = "gridlineSettings";
            gridlineSettings.SelectedIndex = -1;
            gridlineSettings.Size = new Size(320, 50);
            gridlineSettings.TabIndex = 38;
            //
            // grpVectorColorAndLineSetting
            //
            grpVectorColorAndLineSetting.Controls.Add(chkShowColorRamp);
            grpVectorColorAndLineSetting.Controls.Add(cbxColorRamp);
            grpVectorColorAndLineSetting.Controls.Add(chkReverse);
            grpVectorColorAndLineSetting.Controls.Add(lblColorOption);
            grpVectorColorAndLineSetting.Controls.Add(txtColor);
            grpVectorColorAndLineSetting.Controls.Add(rdbOneColor);
            grpVectorColorAndLineSetting.Controls.Add(rdbColorRamp);
            grpVectorColorAndLineSetting.Controls.Add(lblColorRamp);
            grpVectorColorAndLineSetting.Location = new Point(6, 290);
            grpVectorColorAndLineSetting.Margin = new Padding(3, 4, 3, 4);
            grpVectorColorAndLineSetting.Name = "grpVectorColorAndLineSetting";
            grpVectorColorAndLineSetting.Padding = new Padding(3, 4, 3, 4);
            grpVectorColorAndLineSetting.Size = new Size(414, 100);
            grpVectorColorAndLineSetting.TabIndex = 2;
            grpVectorColorAndLineSetting.TabStop = false;
            grpVectorColorAndLineSetting.Text = @"Vector Color";
            //
            // chkShowColorRamp
            //
            chkShowColorRamp.AutoSize = true;
            chkShowColorRamp.CheckAlign = ContentAlignment.MiddleRight;
            chkShowColorRamp.Location = new Point(125, 74);
            chkShowColorRamp.Margin = new Padding(3, 4, 3, 4);
            chkShowColorRamp.Name = "chkShowColorRamp";
            chkShowColorRamp.RightToLeft = RightToLeft.Yes;
            chkShowColorRamp.Size = new Size(121, 19);
            chkShowColorRamp.TabIndex = 16;
            chkShowColorRamp.Text = @"Show Color Ramp";
            toolTip1.SetToolTip(chkShowColorRamp, "If checked, shows the color ramp in the legend instead of the vector.");
            chkShowColorRamp.UseVisualStyleBackColor = true;
            //
            // cbxColorRamp
            //
            cbxColorRamp.ColorPalette = null;
            cbxColorRamp.ColorRamp = null;
            cbxColorRamp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cbxColorRamp.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxColorRamp.FormattingEnabled = true;
            cbxColorRamp.Location = new Point(125, 47);
            cbxColorRamp.Margin = new Padding(3, 4, 3, 4);
            cbxColorRamp.Name = "cbxColorRamp";
            cbxColorRamp.Size = new Size(267, 24);
            cbxColorRamp.TabIndex = 7;
            cbxColorRamp.Visible = false;
            cbxColorRamp.SelectedIndexChanged += cbxColorRamp_SelectedIndexChanged;
            //
            // grpSkipping
            //
            grpSkipping.Controls.Add(lblVerExaggeration);
            grpSkipping.Controls.Add(txtVerExaggeration);
            grpSkipping.Controls.Add(chkReverseDir);
            grpSkipping.Controls.Add(txtSkipK);
            grpSkipping.Controls.Add(label12);
            grpSkipping.Controls.Add(rdbFile);
            grpSkipping.Controls.Add(rdbRegular);
            grpSkipping.Controls.Add(rdbCentroid);
            grpSkipping.Controls.Add(btnSpace);
            grpSkipping.Controls.Add(txtSkipJ);
            grpSkipping.Controls.Add(txtSkipI);
            grpSkipping.Controls.Add(label11);
            grpSkipping.Controls.Add(label10);
            grpSkipping.Location = new Point(6, 398);
            grpSkipping.Margin = new Padding(3, 4, 3, 4);
            grpSkipping.Name = "grpSkipping";
            grpSkipping.Padding = new Padding(3, 4, 3, 4);
            grpSkipping.Size = new Size(414, 84);
            grpSkipping.TabIndex = 4;
            grpSkipping.TabStop = false;
            grpSkipping.Text = @"Vector Locations";
            //
            // txtSkipK
            //
            txtSkipK.Location = new Point(277, 50);
            txtSkipK.Margin = new Padding(3, 4, 3, 4);
            txtSkipK.Name = "txtSkipK";
            txtSkipK.Size = new Size(44, 23);
            txtSkipK.TabIndex = 17;
            //
            // label12
            //
            label12.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label12.Location = new Point(226, 50);
            label12.Name = "label12";
            label12.Size = new Size(51, 19);
            label12.TabIndex = 20;
            label12.Text = @"Skip K:";
            label12.TextAlign = ContentAlignment.MiddleRight;
            //
            // rdbFile
            //
            rdbFile.AutoSize = true;
            rdbFile.Location = new Point(287, 21);
            rdbFile.Margin = new Padding(2);
            rdbFile.Name = "rdbFile";
            rdbFile.Size = new Size(92, 19);
            rdbFile.TabIndex = 18;
            rdbFile.TabStop = true;
            rdbFile.Tag = "2";
            rdbFile.Text = @"Location File";
            rdbFile.UseVisualStyleBackColor = true;
            rdbFile.CheckedChanged += rdbGrid_CheckedChanged;
            //
            // rdbRegular
            //
            rdbRegular.AutoSize = true;
            rdbRegular.Location = new Point(152, 21);
            rdbRegular.Margin = new Padding(2);
            rdbRegular.Name = "rdbRegular";
            rdbRegular.Size = new Size(101, 19);
            rdbRegular.TabIndex = 18;
            rdbRegular.TabStop = true;
            rdbRegular.Tag = "1";
            rdbRegular.Text = @"Regular Points";
            rdbRegular.UseVisualStyleBackColor = true;
            rdbRegular.CheckedChanged += rdbGrid_CheckedChanged;
            //
            // rdbCentroid
            //
            rdbCentroid.AutoSize = true;
            rdbCentroid.Checked = true;
            rdbCentroid.Location = new Point(19, 21);
            rdbCentroid.Margin = new Padding(2);
            rdbCentroid.Name = "rdbCentroid";
            rdbCentroid.Size = new Size(99, 19);
            rdbCentroid.TabIndex = 18;
            rdbCentroid.TabStop = true;
            rdbCentroid.Tag = "0";
            rdbCentroid.Text = @"Cell Centroids";
            rdbCentroid.UseVisualStyleBackColor = true;
            rdbCentroid.CheckedChanged += rdbGrid_CheckedChanged;
            //
            // btnSpace
            //
            btnSpace.Location = new Point(328, 47);
            btnSpace.Margin = new Padding(3, 4, 3, 4);
            btnSpace.Name = "btnSpace";
            btnSpace.Size = new Size(81, 26);
            btnSpace.TabIndex = 17;
            btnSpace.Text = @"Export";
            btnSpace.UseVisualStyleBackColor = true;
            btnSpace.Click += btnSpace_Click;
            //
            // txtSkipJ
            //
            txtSkipJ.Location = new Point(174, 50);
            txtSkipJ.Margin = new Padding(3, 4, 3, 4);
            txtSkipJ.Name = "txtSkipJ";
            txtSkipJ.Size = new Size(44, 23);
            txtSkipJ.TabIndex = 16;
            //
            // txtSkipI
            //
            txtSkipI.Location = new Point(65, 50);
            txtSkipI.Margin = new Padding(3, 4, 3, 4);
            txtSkipI.Name = "txtSkipI";
            txtSkipI.Size = new Size(44, 23);
            txtSkipI.TabIndex = 15;
            //
            // label11
            //
            label11.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label11.Location = new Point(115, 50);
            label11.Name = "label11";
            label11.Size = new Size(58, 19);
            label11.TabIndex = 17;
            label11.Text = @"Skip J:";
            label11.TextAlign = ContentAlignment.MiddleRight;
            //
            // label10
            //
            label10.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label10.Location = new Point(3, 50);
            label10.Name = "label10";
            label10.Size = new Size(59, 19);
            label10.TabIndex = 16;
            label10.Text = @"Skip I:";
            label10.TextAlign = ContentAlignment.MiddleRight;
            //
            // frmVector2DLayerOptions
            //
            AcceptButton = btnOK;
            AutoScaleMode = AutoScaleMode.Font;
            AutoScaleDimensions = new SizeF(7F, 15F);
            CancelButton = btnCancel;
            ClientSize = new Size(436, 600);
            Controls.Add(grpVectorColorAndLineSetting);
            Controls.Add(grpScale);
            Controls.Add(grpGeneralSettings);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(grpSkipping);
            Controls.Add(gridlineSettings);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmVector2DLayerOptions";
            Text = @"Vector2D Layer Properties";
            Load += frm_Vector2DProperties_Load;
            grpGeneralSettings.ResumeLayout(false);
            grpGeneralSettings.PerformLayout();
            grpScale.ResumeLayout(false);
            grpScale.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudDec).EndInit();
            grpVectorColorAndLineSetting.ResumeLayout(false);
            grpVectorColorAndLineSetting.PerformLayout();
            grpSkipping.ResumeLayout(false);
            grpSkipping.PerformLayout();
            ResumeLayout(false);
        }
    #endregion
}
