/*
 * Lets the user edit the lighting held in Light: on/off, direction as azimuth and altitude in
 * degrees, and four intensities. The constructor copies Light's current values into old_ fields as
 * a snapshot and into m_ fields as working values. SetValues writes the m_ fields into the text
 * boxes and GetValues parses them back. Dragging on panel1 changes the direction at once, writing
 * it to Light and raising UpdateLight; OK commits every parsed value, while Cancel restores the
 * snapshot. panel1_Paint draws a compass disc with a red dot and records the centre and radius
 * that the mouse handler reads.
 */
using System.ComponentModel;

namespace EVRALIX.Common.OpenGL;

/// <summary>
/// The frmLightOptions class to set light options for the lights in a <see cref="MapControl"/>.
/// </summary>
public partial class frmLightOptions : Form
{
    /// <summary>
    /// These defaults are overwritten by the constructor; btnReset_Click writes the same numbers
    /// again.
    /// </summary>
    private float m_azimuth = 45.0f;
    private float m_altitude = 45.0f;
    private float m_global = 20.0f;
    private float m_ambient = 20.0f;
    private float m_diffuse = 80.0f;
    private float m_specular = 10.0f;
    /// <summary>
    /// m_ fields hold the values being edited; old_ fields hold the values Light had when the form
    /// was built, which Cancel puts back.
    /// </summary>
    private bool old_ligthon, m_ligthon;
    private float old_azimuth;
    private float old_altitude;
    private float old_global;
    private float old_ambient;
    private float old_diffuse;
    private float old_specular;
    /// <summary>
    /// Centre and radius of the compass disc in panel pixels, recomputed on every paint and read by
    /// panel1_MouseMove to turn a mouse point into angles.
    /// </summary>
    private float m_x0;
    private float m_y0;
    private float m_radius;

    /// <summary>
    /// Occurs when the light position is changed with the mouse.
    /// </summary>
    public event EventHandler<EventArgs>? UpdateLight;

    /// <summary>
    /// Initializes a new instance of the <see cref="EVRALIX.Common.OpenGL.frmLightOptions"/> class.
    /// </summary>
    public frmLightOptions()
    {
        InitializeComponent();

        DoubleBuffered = true; //to remove flickering

        old_ligthon = Light.LightOn;
        old_azimuth = Light.Azimuth;
        old_altitude = Light.Altitude;
        old_global = Light.GlobalAmbient;
        old_ambient = Light.Ambient;
        old_diffuse = Light.Diffuse;
        old_specular = Light.Specular;

        m_ligthon = old_ligthon;
        m_azimuth = old_azimuth;
        m_altitude = old_altitude;
        m_global = old_global;
        m_ambient = old_ambient;
        m_diffuse = old_diffuse;
        m_specular = old_specular;

        // SetValues must run after the copy so the text boxes show Light's values rather than the
        // field defaults.
        SetValues();

        SetToolTips();
    }

    #region Form Methods ..................................................

    private void frmLightOptions_HelpButtonClicked(object? sender, CancelEventArgs e)
    {
        CommonLib.ShowHelp(this);
    }

    private void frmLightOptions_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        CommonLib.ShowHelp(this);

        hlpevent.Handled = true;
    }

    private void label1_Click(object sender, EventArgs e)
    {
    }

    private void label2_Click(object sender, EventArgs e)
    {
    }

    private void lblAmbient_Click(object sender, EventArgs e)
    {
    }

    private void lblDiffuse_Click(object sender, EventArgs e)
    {
    }

    private void lblSpecular_Click(object sender, EventArgs e)
    {
    }
    #endregion Form Methods

    #region Public Methods
    /// <summary>
    /// Sets the default values.
    /// </summary>
    public void SetValues()
    {
        // Disabling groupBox1 also disables panel1 inside it, so the light cannot be dragged while
        // off.
        chkLightOn.Checked = m_ligthon;
        groupBox1.Enabled = m_ligthon;
        txtAzimuth.Enabled = m_ligthon;
        txtAltitude.Enabled = m_ligthon;

        txtAzimuth.Text = m_azimuth.ToString("F2");
        txtAltitude.Text = m_altitude.ToString("F2");
        txtGlobal.Text = m_global.ToString();
        txtAmbient.Text = m_ambient.ToString();
        txtDiffuse.Text = m_diffuse.ToString();
        txtSpecular.Text = m_specular.ToString();
    }

    /// <summary>
    /// Gets the values from the text boxes.
    /// </summary>
    public void GetValues()
    {
        m_ligthon = chkLightOn.Checked;
        // A failed TryParse leaves the out value at 0, so text such as "abc" in the azimuth box
        // becomes azimuth 0.
        _ = float.TryParse(txtAzimuth.Text, out m_azimuth);
        _ = float.TryParse(txtAltitude.Text, out m_altitude);
        _ = float.TryParse(txtGlobal.Text, out m_global);
        _ = float.TryParse(txtAmbient.Text, out m_ambient);
        _ = float.TryParse(txtDiffuse.Text, out m_diffuse);
        _ = float.TryParse(txtSpecular.Text, out m_specular);
    }
    #endregion Public Methods

    #region User Events ...................................................
    private void chkLightOn_CheckedChanged(object sender, EventArgs e)
    {
        m_ligthon = chkLightOn.Checked;
        groupBox1.Enabled = m_ligthon;
        txtAzimuth.Enabled = m_ligthon;
        txtAltitude.Enabled = m_ligthon;
        // The toggle reaches Light immediately, without waiting for OK; Cancel restores
        // old_ligthon.
        Light.LightOn = m_ligthon;
    }

    private void txtAzimuth_KeyDown(object sender, KeyEventArgs e)
    {
        // Only Enter re-reads the boxes, and this handler also serves txtAltitude; it redraws the
        // dot but applies nothing to Light.
        if (e.KeyCode == Keys.Enter)
        {
            GetValues();
            panel1.Invalidate();
        }
    }
    #endregion User Events

    #region OK and Cancel Buttons .............................................

    private void btnOK_Click(object sender, EventArgs e)
    {
        // Parsing again picks up edits typed without pressing Enter.
        GetValues();
        Light.GlobalAmbient = m_global;
        Light.Ambient = m_ambient;
        Light.Diffuse = m_diffuse;
        Light.Specular = m_specular;

        Light.SetPosition(m_azimuth, m_altitude);
        Light.LightOn = m_ligthon;
        // Sends an F5 keystroke to whichever window has focus.
        SendKeys.Send("{F5}"); // Hit F5
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        // Undoes changes already pushed to Light by dragging and by the check box.
        Light.GlobalAmbient = old_global;
        Light.Ambient = old_ambient;
        Light.Diffuse = old_diffuse;
        Light.Specular = old_specular;
        Light.SetPosition(old_azimuth, old_altitude);
        Light.LightOn = old_ligthon;
    }
    #endregion OK and Cancel Buttons

    #region Panel Events ..................................................
    private void panel1_Paint(object sender, PaintEventArgs e)
    {
        string rumbo = "NESW";
        System.Drawing.Graphics g = e.Graphics;
        Rectangle rect = panel1.ClientRectangle;
        Font f = Font;

        m_x0 = rect.Width / 2;
        m_y0 = rect.Height / 2;

        float x, y;
        float a = 0, b = 0;

        // Find the space for the frames
        for (int i = 0; i < 4; i++)
        {
            SizeF m = g.MeasureString(rumbo.Substring(i, 1), f);
            if (a < m.Width)
            {
                a = m.Width;
            }

            if (b < m.Height)
            {
                b = m.Height;
            }
        }

        // Leaves a margin of the widest letter plus 4 pixels on each side; a 202x203 panel with
        // letters 10 wide and 15 high gives r0 = 174, r1 = 165 and a radius of 82.5.
        float r0 = rect.Width - 2 * (a + 4);
        float r1 = rect.Height - 2 * (b + 4);
        m_radius = (r0 < r1 ? r0 : r1) / 2;

        Pen pen = new Pen(Color.Black, 2);
        g.Clear(panel1.BackColor); //erase the panel

        // Draw background and axes
        g.FillEllipse(Brushes.White, m_x0 - m_radius, m_y0 - m_radius, 2 * m_radius, 2 * m_radius);
        g.DrawEllipse(pen, m_x0 - m_radius, m_y0 - m_radius, 2 * m_radius, 2 * m_radius);
        g.DrawLine(pen, m_x0, m_y0 - m_radius, m_x0, m_y0 + m_radius);
        g.DrawLine(pen, m_x0 - m_radius, m_y0, m_x0 + m_radius, m_y0);

        // Draw letters
        double r = Math.PI / 180; //multiply angle by r to convert to radians
        double n;

        for (int i = 0; i < 4; i++)
        {
            // n is 90°, 0°, -90° and -180° for N, E, S and W, which puts N at the top and E on the
            // right, each letter centred half a margin outside the circle.
            n = (Math.PI / 2) - (i * Math.PI / 2);
            x = (float)(m_x0 + (m_radius + (a + 4) / 2) * Math.Cos(n));
            y = (float)(m_y0 - (m_radius + (b + 4) / 2) * Math.Sin(n));
            string s = rumbo.Substring(i, 1);
            SizeF m = g.MeasureString(s, f);
            g.DrawString(s, f, Brushes.Black, x - m.Width / 2, y - m.Height / 2);
        }

        // Convert from degrees to radians
        n = r * (90 - m_azimuth);
        // Azimuth runs clockwise from north and becomes an angle counterclockwise from east; the
        // distance from the centre is radius times cos(altitude). With azimuth 90, altitude 60 and
        // radius 80, n = 0 and d = 40, so the dot sits 40 pixels right of the centre.
        double d = m_radius * Math.Cos(r * m_altitude);
        x = (float)(m_x0 + d * Math.Cos(n));
        y = (float)(m_y0 - d * Math.Sin(n));
        g.FillEllipse(Brushes.Red, x - 4, y - 4, 8, 8);
    }

    private void panel1_MouseMove(object sender, MouseEventArgs e)
    {
        // The designer also wires MouseDown to this handler, so a single click sets the position.
        if (e.Button == MouseButtons.Left)
        {
            double r = 180 / Math.PI; //divide angle by r to convert to degrees

            // Compute new azimuth angle
            float dx = e.X - m_x0;
            // Screen y grows downward, so it is flipped to match the paint mapping.
            float dy = m_y0 - e.Y; //change sign
            // Inverts the paint mapping. Atan2 gives (-180, 180], so 90 minus it lies in [-90,
            // 270) and the loop brings negatives into 0 to 360; a click straight left gives 180,
            // then -90, then 270 (west).
            m_azimuth = (float)(90 - (r * Math.Atan2(dy, dx)));
            while (m_azimuth < 0)
            {
                m_azimuth += 360;
            }

            // Compute new altitude angle
            double dz = Math.Sqrt(dx * dx + dy * dy);
            // Clamping keeps the Acos argument at most 1, so points outside the disc give altitude
            // 0 and the centre gives 90.
            if (dz > m_radius)
            {
                dz = m_radius;
            }

            m_altitude = (float)(r * Math.Acos(dz / m_radius));

            // This also rewrites the intensity boxes from the m_ fields, replacing any text typed
            // there but not yet parsed.
            SetValues();
            panel1.Invalidate();

            // Now update the map control
            Light.SetPosition(m_azimuth, m_altitude);
            UpdateLight?.Invoke(sender, e);
        }
    }

    private void SetToolTips()
    {
        // This local ToolTip is separate from the designer field toolTip1, which keeps the tip on
        // btnReset.
        ToolTip toolTip1 = new();
        toolTip1.SetToolTip(chkLightOn, "Toggle the light on/off");
        toolTip1.SetToolTip(txtAzimuth, "Azimuth angle of the light direction");
        toolTip1.SetToolTip(txtAltitude, "Vertical angle of the light direction");
        toolTip1.SetToolTip(txtGlobal, "Global ambient intensity");
        toolTip1.SetToolTip(txtAmbient, "Ambient light intensity");
        toolTip1.SetToolTip(txtDiffuse, "Diffuse light intensity");
        toolTip1.SetToolTip(txtSpecular, "Specular light intensity");
        toolTip1.SetToolTip(panel1, "Hold and move the left mouse to set the light position");
    }

    private void btnReset_Click(object sender, EventArgs e)
    {
        // Reset changes only the fields and the text boxes; Light and the check box are left alone
        // until OK, and panel1 is not invalidated, so the dot moves on the next repaint.
        m_azimuth = 45.0f;
        m_altitude = 45.0f;
        m_global = 20.0f;
        m_ambient = 20.0f;
        m_diffuse = 80.0f;
        m_specular = 10.0f;

        txtAzimuth.Text = m_azimuth.ToString("F2");
        txtAltitude.Text = m_altitude.ToString("F2");
        txtGlobal.Text = m_global.ToString();
        txtAmbient.Text = m_ambient.ToString();
        txtDiffuse.Text = m_diffuse.ToString();
        txtSpecular.Text = m_specular.ToString();
    }
    #endregion Panel Events
}
