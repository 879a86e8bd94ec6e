/*
 * A user control that edits a label style: text and background colours, box outline and alignment.
 * The Style setter copies the values into a private LabelStyle and shows them. GetSettings reads
 * the controls back into that object. Each change in a colour box or the alignment calls
 * GetSettings and then raises SettingChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics.Controls
{
    public partial class LabelSettings : UserControl
    {
        public event System.EventHandler SettingChanged;

        private LabelStyle m_style = new LabelStyle();

        public LabelSettings()
        {
            InitializeComponent();
            // Alignment changes are hooked here. The two colour boxes are wired to the same
            // handler in the designer code.
            this.optAlign.AlignmentChanged += new System.EventHandler(this.OnSettingChanged);
        }

        public string Caption
        {
            get { return this.groupBox1.Text; }
            set { this.groupBox1.Text = value; }
        }

        public LabelStyle Style
        {
            // This object is refreshed only by GetSettings. Call GetSettings first if no change
            // event has fired since the controls were edited.
            get { return m_style; }
            set
            {
                m_style.TextColor = value.TextColor;
                m_style.FillColor = value.FillColor;
                m_style.BoxOutline = value.BoxOutline;
                m_style.Align = value.Align;
                // Font is stored but not shown in any control, and GetSettings never overwrites
                // it.
                m_style.Font = value.Font;

                cbxText.Color = m_style.TextColor;
                cbxFill.Color = m_style.FillColor;
                this.optOutline.Style = m_style.BoxOutline;
                this.optAlign.Value = m_style.Align;
            }
        }
        public void GetSettings()
        {
            m_style.TextColor = cbxText.Color;
            m_style.FillColor = cbxFill.Color;
            m_style.BoxOutline = this.optOutline.Style;
            m_style.Align = this.optAlign.Value;
        }

        private void OnSettingChanged(object sender, System.EventArgs e)
        {
            this.GetSettings();
            if (this.SettingChanged != null)
            {
                SettingChanged(sender, e);
            }
        }
    }
}
