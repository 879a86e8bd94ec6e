/*
 * Edits one vector layer's streamlet options through a modal dialog. The constructor records
 * whether streaming was already on, then SetValues copies the layer's StreamletOptions into the
 * controls and fills the Color By list. OK and Apply both go through Apply: GetValues writes every
 * control back into the same options object and restarts the particle field, and then the layer is
 * told to apply the changes. Check-box and combo handlers call UpdateEnabledState so that only the
 * controls in effect stay enabled. With a null layer, SetValues, GetValues and Apply return at
 * once, so the controls keep their designer defaults and nothing is written.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using EVRALIX.Common.Graphics;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
    public partial class frmStreamletOptions : Form
    {
        /// <summary>
        /// The layer whose StreamOptions object is read on load and written on OK or Apply; null
        /// turns the dialog inert.
        /// </summary>
        private readonly EE_Vector2D m_layer;
        /// <summary>
        /// Captured before SetValues runs, so the streaming check box set during load cannot be
        /// mistaken for the user switching streaming on.
        /// </summary>
        private readonly bool m_wasOn;
        /// <summary>
        /// Set the first time streaming is switched on in this dialog, so turning it off and on
        /// again does not clear Show Static Vectors a second time.
        /// </summary>
        private bool m_staticDefaultApplied;

        public frmStreamletOptions(EE_Vector2D layer)
        {
            InitializeComponent();
            SetToolTips();
            m_layer = layer;
            // A null layer counts as off.
            m_wasOn = layer != null && layer.StreamOptions.On;
            SetValues();
        }

        // Explains each setting on hover.
        private void SetToolTips()
        {
            Tip(chkStreamOn, "Animate the velocity field as drifting particle trails, in the manner of a weather map.\r\n" +
                             "Off by default, and per layer — it costs nothing until switched on.");
            Tip(chkShowStatic, "Draw the ordinary arrow at each cell centroid as well as the trails. Cleared once, the\r\n" +
                               "first time streaming is switched on, because the two together read as clutter.");
            Tip(lblSpeed, txtSpeed, "Multiplies the true velocity, so it scales how far a particle travels per frame.\r\n" +
                                   "Seeded from the current zoom and the field's peak speed. Clear the box to have it\r\n" +
                                   "derived again — at the full extent of a large domain true velocities move a\r\n" +
                                   "particle a fraction of a pixel per second.");
            Tip(lblExponent, nudExponent, "Pulls the SPEEDS together, so slow water actually moves. A particle in water at a\r\n" +
                                          "fraction f of the fast end travels at f raised to this power: at 0.5 a 150:1 speed\r\n" +
                                          "range is drawn as 12:1. Slow Water Density adds particles to a slack corner, but\r\n" +
                                          "near-stationary ones that draw dots instead of streaks; this is the only setting\r\n" +
                                          "that makes them travel. It MISREPORTS relative magnitude — leave the static\r\n" +
                                          "arrows on as the honest record. 1 leaves every speed exactly as computed.");
            Tip(lblLife, nudLife, "Average particle lifetime, quoted in seconds at 30 frames per second and counted\r\n" +
                                  "in frames. Jittered per particle so the field does not blink in unison.");
            Tip(lblHold, nudHold, "During animation, hold each output snapshot at least this long so the particles have\r\n" +
                                  "time to travel a visible distance through it. Without it the Play loop advances\r\n" +
                                  "snapshots as fast as it can read them and the trails never respond to the flow.\r\n" +
                                  "Applies only while streaming is on; zero hands the pacing back to the frame delay\r\n" +
                                  "in Time Options. Generate Animation spends this long on each snapshot too, so it\r\n" +
                                  "also sets how many frames — and how much video — each timestep is worth.");
            Tip(lblDensity, nudDensity, "Particles per 100,000 pixels of view area, so the picture keeps its visual weight\r\n" +
                                        "on any window size. This is the streaming pass's own control — the vector Skip I\r\n" +
                                        "and Skip J strides thin the static arrows only. Past about 2,500 the per-frame\r\n" +
                                        "cost starts to show.");
            Tip(lblDensityRatio, nudDensityRatio, "How many times the density the slowest QUARTER of the water gets over the fastest\r\n" +
                                     "quarter, ramped through the speeds between. A trail is as long as the water is\r\n" +
                                     "fast, so a fast channel seeded like a slow one smears into solid ink beside arms\r\n" +
                                     "that read as scattered dots; this evens that out without shortening the trails,\r\n" +
                                     "which are what still show how fast the water is moving. Measured against the\r\n" +
                                     "quartiles so the number holds on any grid. 1 seeds every cell alike.");
            Tip(lblTrail, nudTrail, "How many animation frames of history each trail keeps. A length in frames, not in\r\n" +
                                    "distance — which is what keeps a trail looking the same on screen as in an\r\n" +
                                    "exported video.");
            Tip(lblWidth, nudWidth, "Trail line width in screen pixels, so it stays the same thickness at any zoom,\r\n" +
                                    "exactly as the static arrows' pen does.");
            Tip(lblColor, btnColor, "Color of the trails. Only the transparency varies along a trail, fading out\r\n" +
                                    "toward the tail; the hue is constant.");
            Tip(chkUseLayerColor, "Follow the vector layer's own line color instead of choosing one here, so the\r\n" +
                                  "trails restyle with the layer.");
            Tip(lblColorBy, cboColorBy, "Tint each trail by this field, sampled at the particle's own position every frame,\r\n" +
                                        "instead of the fixed Trail Color above. Uniform Color draws exactly as before.\r\n" +
                                        "Speed needs no extra data; the other fields only appear when this model has them.");
            Tip(btnColorRampSettings, "Choose the color scheme the ramp above uses, reverse its direction, and optionally\r\n" +
                                      "fix its Minimum/Maximum instead of deriving them from the data. Applies immediately.");
            Tip(btnOK, "Apply these settings and close.");
            Tip(btnApply, "Apply these settings to the view now and leave this dialog open, so a number can be\r\n" +
                          "tried against the moving picture instead of through a close-and-reopen for each\r\n" +
                          "guess. Restarts the particle field, as OK does.");
            Tip(btnCancel, "Close without applying what is in the boxes. Anything already applied stays applied —\r\n" +
                           "this is not an undo.");
        }

        /// <summary>
        /// toolTip1 is created with the designer's components container, so it is disposed along
        /// with the form.
        /// </summary>
        private void Tip(Control control, string text) => toolTip1.SetToolTip(control, text);

        // A label and its value, tipped identically, so hovering either shows the same explanation.
        private void Tip(Control label, Control value, string text)
        {
            toolTip1.SetToolTip(label, text);
            toolTip1.SetToolTip(value, text);
        }

        private void SetValues()
        {
            if (m_layer == null) return;
            StreamletOptions opts = m_layer.StreamOptions;

            chkStreamOn.Checked = opts.On;
            chkShowStatic.Checked = opts.ShowStatic;

            // NumericUpDown throws if Value is set outside Minimum..Maximum, so stored values are
            // clamped first. For example, a SpeedExponent of 1.5 shows as 1, and a Density of 0
            // shows as 1.
            nudDensity.Value = Clamp(nudDensity, opts.Density);
            nudDensityRatio.Value = Clamp(nudDensityRatio, (decimal)opts.DensityRatio);
            nudTrail.Value = Clamp(nudTrail, opts.TrailLength);
            nudExponent.Value = Clamp(nudExponent, (decimal)opts.SpeedExponent);
            nudLife.Value = Clamp(nudLife, (decimal)opts.LifeSeconds);
            nudWidth.Value = Clamp(nudWidth, (decimal)opts.Width);
            nudHold.Value = Clamp(nudHold, (decimal)opts.SnapshotHoldSeconds);

            // Shows the speed the layer will actually use, not the stored opts.Speed, so a stored
            // 0 appears as the derived number. It is formatted in the current culture, which
            // GetValues also parses with.
            txtSpeed.Text = m_layer.ResolveStreamSpeed().ToString("G6", CultureInfo.CurrentCulture);

            chkUseLayerColor.Checked = opts.UseLayerColor;
            // While the layer colour is followed, the button shows the layer's line colour, so
            // clearing the check box later starts from that colour.
            System.Drawing.Color explicitColor = opts.UseLayerColor
                ? m_layer.LineStyle.Color
                : System.Drawing.Color.FromArgb(opts.ColorArgb);
            // Alpha is forced to 255 so the button shows a solid swatch; GetValues forces it
            // again, so the stored colour is always opaque.
            btnColor.BackColor = System.Drawing.Color.FromArgb(255, explicitColor);

            PopulateColorBy();
            SelectColorBy(opts.ColorBy);
            UpdateEnabledState();
        }

        /// <summary>
        /// Value -1 means Uniform Color, -2 means Speed, and any other value is a parameter ID from
        /// the layer's candidates. Those entries therefore differ from model to model.
        /// </summary>
        private void PopulateColorBy()
        {
            cboColorBy.Items.Clear();
            cboColorBy.Items.Add(new ColorByItem("Uniform Color", -1));
            cboColorBy.Items.Add(new ColorByItem("Speed", -2));
            foreach (Parameter.Parameter param in m_layer.GetStreamColorByCandidates())
                cboColorBy.Items.Add(new ColorByItem(param.NameWithUnits(), (int)param.ID));
        }

        /// <summary>
        /// Falls back to the first entry, Uniform Color, when the stored value is not in the list,
        /// for instance a parameter this model lacks. A stale ID is then replaced with -1 on the
        /// next OK or Apply.
        /// </summary>
        private void SelectColorBy(int value)
        {
            foreach (object item in cboColorBy.Items)
            {
                if (item is ColorByItem entry && entry.Value == value)
                {
                    cboColorBy.SelectedItem = entry;
                    return;
                }
            }
            cboColorBy.SelectedIndex = 0;
        }

        /// <summary>
        /// Every field is written, including ones whose controls are disabled, so switching
        /// streaming off keeps the other settings as they were last shown.
        /// </summary>
        private void GetValues()
        {
            if (m_layer == null) return;
            StreamletOptions opts = m_layer.StreamOptions;

            opts.On = chkStreamOn.Checked;
            opts.ShowStatic = chkShowStatic.Checked;

            opts.Density = (int)nudDensity.Value;
            opts.DensityRatio = (double)nudDensityRatio.Value;
            opts.TrailLength = (int)nudTrail.Value;
            opts.SpeedExponent = (double)nudExponent.Value;
            opts.LifeSeconds = (double)nudLife.Value;
            opts.Width = (double)nudWidth.Value;
            opts.SnapshotHoldSeconds = (double)nudHold.Value;

            opts.UseLayerColor = chkUseLayerColor.Checked;
            // The button's BackColor is the only place the chosen colour is held; the colour
            // picker writes to it and this line reads it back.
            opts.ColorArgb = System.Drawing.Color.FromArgb(255, btnColor.BackColor).ToArgb();
            // No selection is saved as -1, Uniform Color.
            opts.ColorBy = (cboColorBy.SelectedItem as ColorByItem)?.Value ?? -1;

            // Blank means "derive it again". Anything that will not parse as a positive number is
            // the same request, not an error to report.
            double speed;
            // For example, "2.5" stores 2.5, while "", "abc", "0" and "-3" all store 0.
            opts.Speed = double.TryParse(txtSpeed.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out speed) && speed > 0.0
                ? speed
                : 0.0;

            // Restart the particle field so the new settings take effect from a clean start.
            m_layer.ResetStream();
        }

        /// <summary>
        /// GetValues must run before ApplyStreamletChanges so that the layer applies the new
        /// values, not the previous ones.
        /// </summary>
        private void Apply()
        {
            if (m_layer == null) return;

            GetValues();
            m_layer.ApplyStreamletChanges();

            // Show the number as it will be used.
            txtSpeed.Text = m_layer.ResolveStreamSpeed().ToString("G6", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns value itself when it lies inside the box's range, otherwise the nearer limit.
        /// </summary>
        private static decimal Clamp(NumericUpDown box, decimal value)
        {
            if (value < box.Minimum) return box.Minimum;
            if (value > box.Maximum) return box.Maximum;
            return value;
        }

        /// <summary>
        /// Disabling a group box also disables every control inside it, so with streaming off
        /// nothing in Motion or Appearance can be edited.
        /// </summary>
        private void UpdateEnabledState()
        {
            bool on = chkStreamOn.Checked;

            chkShowStatic.Enabled = on;
            grpMotion.Enabled = on;
            grpAppearance.Enabled = on;

            // The colour block serves two different things — a fixed colour for every trail, or a
            // ramp over the data — and only one of them applies at a time, so grey out whichever is
            // not in effect.
            bool uniform = (cboColorBy.SelectedItem as ColorByItem)?.Value == -1;
            // Example: Color By set to Speed leaves the check box and colour button disabled and
            // enables Ramp Settings. Uniform Color with Use Vector Color checked disables only the
            // colour button.
            chkUseLayerColor.Enabled = on && uniform;
            btnColor.Enabled = on && uniform && !chkUseLayerColor.Checked;

            // A null selection counts as not uniform, so in that case only the ramp button stays
            // enabled.
            btnColorRampSettings.Enabled = on && !uniform;
        }

        /// <summary>
        /// A layer that was already streaming when the dialog opened never has its Show Static
        /// setting cleared here.
        /// </summary>
        private void chkStreamOn_CheckedChanged(object sender, EventArgs e)
        {
            // Clear Show Static Vectors ONCE, the first time streaming is switched on, and only
            // from its off-at-load state. After the first default, the value is the user's.
            if (chkStreamOn.Checked && !m_wasOn && !m_staticDefaultApplied)
            {
                m_staticDefaultApplied = true;
                chkShowStatic.Checked = false;
            }

            UpdateEnabledState();
        }

        private void chkUseLayerColor_CheckedChanged(object sender, EventArgs e) => UpdateEnabledState();

        private void cboColorBy_SelectedIndexChanged(object sender, EventArgs e) => UpdateEnabledState();

        // Shared picker rather than ColorDialog.
        private void btnColor_Click(object sender, EventArgs e) => ColorPicker.TryPick(this, btnColor);

        /// <summary>
        /// Opens a modal ramp dialog for the same layer; this dialog reads nothing back from it.
        /// </summary>
        private void btnColorRampSettings_Click(object sender, EventArgs e)
        {
            using (var dialog = new frmStreamletColorRampOptions(m_layer))
                dialog.ShowDialog(this);
        }

        /// <summary>
        /// btnOK carries DialogResult.OK from the designer, so the form closes after this handler
        /// returns and the settings have been applied.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) => Apply();

        // Re-applies without closing, so a number can be compared against the moving field.
        private void btnApply_Click(object sender, EventArgs e) => Apply();

        /// <summary>
        /// Combo entry pairing display text with a Color By value; ToString supplies the text the
        /// combo shows.
        /// </summary>
        private sealed class ColorByItem
        {
            public ColorByItem(string text, int value)
            {
                Text = text;
                Value = value;
            }

            public string Text { get; }
            public int Value { get; }
            public override string ToString() => Text;
        }
    }
}
