/*
 * Copies the main and sub title settings into two rows of controls and back. LoadFrom fills the
 * text boxes, color boxes and check boxes, stores each font in a field, and then refreshes the
 * preview. ApplyTo writes every value, including the stored fonts, back to the same settings
 * objects. Picking a font or changing any color box refreshes the preview, which restyles each
 * title's text box.
 */
namespace EVRALIX.Common.Graphics.Controls
{
    using System.Drawing;
    using System.Windows.Forms;

    using EVRALIX.Common.OpenGL;

    ///<summary>
    /// Edits the main and sub titles of a <see cref="ViewSettings"/>:
    /// their text, font, and text/fill colors, and which are shown. The
    /// fonts are picked with a <see cref="FontDialog"/>; the colors with
    /// <see cref="ColorBox"/>. Colors carry their opacity, so a fill of
    /// "No Color" shows no background.
    /// </summary>
    public partial class ucTitleSettings : UserControl
    {
        /// <summary>
        /// No control on the form holds the fonts, so they live only in these fields between
        /// LoadFrom and ApplyTo; until LoadFrom runs they are the default control font.
        /// </summary>
        private Font m_mainFont = Control.DefaultFont;
        private Font m_subFont = Control.DefaultFont;

        public ucTitleSettings()
        {
            InitializeComponent();
        }

        public void LoadFrom(ViewSettings settings)
        {
            LoadRow(settings.MainTitle, this.txtMainTitle, this.mainColorBox,
                    this.mainFillBox, this.chkMainVisible);
            m_mainFont = settings.MainTitle.Font;

            LoadRow(settings.SubTitle, this.txtSubTitle, this.subColorBox,
                    this.subFillBox, this.chkSubVisible);
            m_subFont = settings.SubTitle.Font;

            // The preview reads both font fields, so it runs only after both have been stored.
            UpdatePreview();
        }

        public void ApplyTo(ViewSettings settings)
        {
            ApplyRow(settings.MainTitle, this.txtMainTitle, m_mainFont,
                     this.mainColorBox, this.mainFillBox, this.chkMainVisible);
            ApplyRow(settings.SubTitle, this.txtSubTitle, m_subFont,
                     this.subColorBox, this.subFillBox, this.chkSubVisible);
        }

        private static void LoadRow(TitleSettings title, TextBox txt,
                                    ColorBox color, ColorBox fill, CheckBox visible)
        {
            txt.Text = title.Text;
            color.Color = title.Color;
            fill.Color = title.BackgroundColor;
            visible.Checked = title.Visible;
        }

        private static void ApplyRow(TitleSettings title, TextBox txt, Font font,
                                     ColorBox color, ColorBox fill, CheckBox visible)
        {
            title.Text = txt.Text;
            title.Font = font;
            title.Color = color.Color;
            title.BackgroundColor = fill.Color;
            title.Visible = visible.Checked;
        }

        /// <summary>
        /// Shows each title's current styling live so adjusting a color or
        /// font is visible without committing to the dialog first.
        /// </summary>
        private void UpdatePreview()
        {
            PreviewRow(this.txtMainTitle, m_mainFont, this.mainColorBox.Color, this.mainFillBox.Color);
            PreviewRow(this.txtSubTitle, m_subFont, this.subColorBox.Color, this.subFillBox.Color);
        }

        private static void PreviewRow(TextBox txt, Font font, System.Drawing.Color color,
                                       System.Drawing.Color fill)
        {
            ControlsHelper.GetTextboxFont(txt, font);
            // A color with alpha 0, such as the Transparent default of the fill boxes, falls back
            // to the system text or window color.
            txt.ForeColor = color.A > 0 ? color : SystemColors.WindowText;
            // Any fill with some opacity is previewed fully opaque: alpha 128 red becomes alpha
            // 255 red, so the text box always gets an opaque back color.
            txt.BackColor = fill.A > 0
                ? System.Drawing.Color.FromArgb(255, fill) : SystemColors.Window;
        }

        #region Fonts
        private Font PickFont(Font current)
        {
            using (FontDialog dlg = new FontDialog { Font = current })
            {
                // Cancelling the dialog keeps the current font, and the dialog is disposed on
                // return.
                return dlg.ShowDialog(this) == DialogResult.OK ? dlg.Font : current;
            }
        }

        private void btnMainFont_Click(object sender, System.EventArgs e)
        {
            m_mainFont = PickFont(m_mainFont);
            UpdatePreview();
        }

        private void btnSubFont_Click(object sender, System.EventArgs e)
        {
            m_subFont = PickFont(m_subFont);
            UpdatePreview();
        }
        #endregion

        /// <summary>
        /// All four color boxes share this handler.
        /// </summary>
        private void colorBox_ColorChanged(object sender, System.EventArgs e)
        {
            UpdatePreview();
        }
    }
}
