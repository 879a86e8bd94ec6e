/*
 * A user control that edits how a shape is filled: a fill style, and either one solid colour or a
 * colour ramp with a value range, a legend number format and auto-range and reverse flags. The
 * ColorRamp getter builds or picks a ramp from the current controls and writes the range, format
 * and flags into it. The setter copies a ramp back into the controls. The field m_colorramp is
 * shared by both, and by the number-format button, which reformats the range using the ramp's
 * stored limits. Fill style index 1 means solid colour; it switches between the colour box and the
 * ramp list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics.Controls
{
    public partial class FillSettings : UserControl
    {
        protected Color m_color = Color.Black;
        protected ColorRamp m_colorramp = new ColorRamp();
        protected ShadingStyle m_shading = ShadingStyle.NodeGradient;

        public FillSettings()
        {
            InitializeComponent(); 
            // The style list is rebuilt from the ShadingStyle descriptions, because the
            // ShadingStyle getter casts the selected index straight to the enum.
            IEnumerable<string> myList = Utilities.GetDescriptionOfType(typeof(ShadingStyle));
            cbxFillStyle.Items.Clear();
            foreach (string item in myList)
            {
                cbxFillStyle.Items.Add(item);
            }

            //Set-up the color ramp data source
            cbxFillColor.BindingContext = new BindingContext();
            // The new BindingContext gives this combo its own currency manager, so its selection
            // is not shared with other controls bound to the same list.
            cbxFillColor.DataSource = Utilities.GetEnumerableOfType<ColorRamp>(null);

            // Keeps m_color in step with the colour box, so the Color getter returns what the user
            // picked.
            colorBox1.ColorChanged += new System.EventHandler(this.colorBox1_ColorChanged);
        }

        public string Caption
        {
            get { return groupBox2.Text;  }
            set { groupBox2.Text = value; }
        }

        public ColorRamp ColorRamp
        {
            get
            {
                float minVal = 0;
                float maxVal = 0;
                // If parsing fails, TryParse leaves the value at 0, so an empty or bad entry gives
                // a limit of 0.
                float.TryParse(txtMinVal.Text, out minVal);
                float.TryParse(txtMaxVal.Text, out maxVal);

                //If we have a solid color - then use a single color scheme.
                if (cbxFillStyle.SelectedIndex == 1)
                {
                    // With neither branch taken, the last ramp stored in m_colorramp is kept,
                    // starting from a plain ColorRamp.
                    m_colorramp = new OneColorScheme(colorBox1.Color);
                }
                //Grab the selected color ramp
                else if(cbxFillColor.SelectedIndex >= 0)
                {
                    m_colorramp = (ColorRamp)(cbxFillColor.SelectedItem);
                }

                // These writes change the returned object itself, which may be the instance held
                // in the combo's list.
                m_colorramp.SetLimits(minVal, maxVal);
                m_colorramp.Format = txtFormat.Text;
                m_colorramp.IsAuto = chkAutoRange.Checked;
                m_colorramp.IsReverse = chkReverse.Checked;

                return m_colorramp;
            }
            set
            {
                m_colorramp = value;
                // A null ramp is stored, but the controls keep their current values.
                if (m_colorramp == null) return;
                if (m_colorramp is OneColorScheme)
                {
                    // A one-colour scheme shows its single colour in the colour box, which it
                    // reads by interpolating at 0.
                    colorBox1.Color = m_colorramp.Interpolate(0f, false);
                    cbxFillColor.Visible = false;
                    colorBox1.Visible = true;
                }
                else
                {
                    cbxFillColor.Visible = true;
                    colorBox1.Visible = false;
                }
                cbxFillColor.SelectedItem = m_colorramp;
                // The limits are shown in the ramp's own format, so they match the legend format
                // box.
                txtMinVal.Text = m_colorramp.MinValue.ToString(m_colorramp.Format);
                txtMaxVal.Text = m_colorramp.MaxValue.ToString(m_colorramp.Format);
                txtFormat.Text = m_colorramp.Format;
                chkAutoRange.Checked = m_colorramp.IsAuto;
                chkReverse.Checked = m_colorramp.IsReverse;
            }
        }

        public Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
                colorBox1.Color = m_color;
            }
        }

        public ShadingStyle ShadingStyle
        {
            get
            {
                if(cbxFillStyle.SelectedIndex >= 0)
                    m_shading = (ShadingStyle)cbxFillStyle.SelectedIndex;
                return m_shading;
            }
            set
            {
                m_shading = value;
                this.cbxFillStyle.SelectedIndex = (int)m_shading;
                // Setting SelectedIndex to its current value raises no SelectedIndexChanged event,
                // so the handler is called directly to update which colour control is visible.
                cbxFillStyle_SelectedIndexChanged(null, null);
            }
        }

        private void colorBox1_ColorChanged(object sender, System.EventArgs e)
        {
            m_color = colorBox1.Color;
        }

        private void chkAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            txtMinVal.Enabled = !chkAutoRange.Checked;
            txtMaxVal.Enabled = !chkAutoRange.Checked;
        }

        private void cbxFillStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool solidColor = cbxFillStyle.SelectedIndex == 1;
            cbxFillColor.Visible = !solidColor;
            colorBox1.Visible = solidColor;
        }

        private void cbxFillColor_DrawItem(object sender, DrawItemEventArgs e)
        {
            int index = e.Index;
            //Negative index indicates first listing, which is sometimes empty
            if (index < 0)
            {
                // Index -1 comes up when the combo has no item to draw, so nothing is painted.
                return;
            }
            
            //Redefine the bounds as a proportion of the original
            Rectangle r = e.Bounds;
            // The left half shows the gradient and the right half the name; for example, width 274
            // gives mid 137, so the ramp fills 0–136 and the text starts at 137.
            int mid = e.Bounds.Width / 2;
            r.Width = mid;

            ComboBox cbx = (ComboBox)sender;
            e.DrawBackground();

            ColorRamp ramp = (ColorRamp)cbx.Items[index];
            Brush brush = ramp.LinearBrush(r);

            //Draw the first half
            e.Graphics.FillRectangle(brush, r);

            //Draw the text in the 2nd half
            r.Offset(mid, 0);
            e.Graphics.DrawString(cbx.Items[index].ToString(), cbx.Font, Brushes.Black, r);

            //Finish up
            e.DrawFocusRectangle();
        }

        private void btnNumberFormat_Click(object sender, EventArgs e)
        {
            //Load in the number format for showing a min-max number
            frmNumFormat frm = new frmNumFormat(txtFormat.Text, false);
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                txtFormat.Text = frm.Format;
                m_colorramp.Format = frm.Format;
                // The limits are reformatted from the ramp's stored values, not from the text
                // boxes, so any unsaved edits in those boxes are replaced.
                txtMinVal.Text = m_colorramp.MinValue.ToString(m_colorramp.Format);
                txtMaxVal.Text = m_colorramp.MaxValue.ToString(m_colorramp.Format);
            }
        }
    }
}
