/*
 * A Button whose size, inner padding and caption come from a chosen Preset value. The constructor
 * creates the component container, sets padding and margin, then applies the default Small preset.
 * Each later assignment to SelectedPreset reapplies the matching size, padding and caption. A
 * value outside the five handled presets throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX
{
    public class StandardButton : Button
    {
        private IContainer components = null;

        private Preset selectedPreset = Preset.Small;

        public StandardButton()
        {
            InitializeComponent();
            base.Padding = new System.Windows.Forms.Padding(1,1,1,1);
            base.Margin = new System.Windows.Forms.Padding(6,6,6,6);

            // Runs after the padding is set, so the preset's padding is the one that stays; with
            // the default Small preset the button becomes 86 by 26 with the caption "Small".
            ApplyPresetSize();
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(Preset.Small)]
        [DisplayName("Preset")]
        [Description("Determines the preset size of the button.")]
        public Preset SelectedPreset
        {
            get { return selectedPreset; }
            // The preset is reapplied even when the value is unchanged, so any caption set earlier
            // is replaced by the preset's own text.
            set { selectedPreset = value; ApplyPresetSize(); }
        }

        private void ApplyPresetSize()
        {
            switch (SelectedPreset)
            {
                case Preset.Icon:
                    this.Size = new Size(32, 32);
                    base.Padding = new Padding(1, 1, 1, 1);
                    // Icon clears the caption and leaves a 32 by 32 square.
                    this.Text = "";
                    break;
                case Preset.Small:
                    this.Size = new Size(86, 26);
                    base.Padding = new Padding(1, 1, 1, 1);
                    this.Text = "Small";
                    break;
                case Preset.Medium:
                    base.Padding = new Padding(2, 2, 2, 2);
                    this.Text = "Medium";
                    this.Size = new Size(120, 32);
                    break;
                case Preset.Large:
                    this.Size = new Size(180, 42);
                    base.Padding = new Padding(4, 4, 4, 4);
                    this.Text = "Large";
                    break;
                case Preset.XL:
                    this.Size = new Size(220, 52);
                    this.Text = "Extra Large";
                    base.Padding = new Padding(4, 4, 4, 4);
                    break;
                default:
                    // An undefined value, such as an integer cast to Preset, throws here from the
                    // setter or the constructor.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is only disposed when called with disposing true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
