/*
 * A Button whose size, padding and text come from a preset chosen in the designer's Appearance
 * category. The constructor sets default padding and margin, then applies the Small preset.
 * Setting SelectedPreset applies the chosen preset at once: ApplyPresetSize overwrites Size,
 * Padding and Text with that preset's fixed values, replacing whatever was set before.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX
{
    public class StandardButton : Button
    {
        private IContainer components;
        /// <summary>
        /// Starts as Small to match the DefaultValue attribute, so the designer treats an unchanged
        /// button as default.
        /// </summary>
        private Preset selectedPreset = Preset.Small;

        public StandardButton()
        {
            InitializeComponent();
            // ApplyPresetSize sets Padding again right after, while Margin is never touched by
            // presets and stays 6 on every side.
            Padding = new Padding(1,1,1,1);
            Margin = new Padding(6,6,6,6); 

            ApplyPresetSize();
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(Preset.Small)]
        [DisplayName("Preset")]
        [Description("Determines the preset size of the button.")]
        public Preset SelectedPreset
        {
            get => selectedPreset;
            // Each assignment reapplies the preset, even the same one, so a custom Size, Padding
            // or Text is lost.
            set
            {
                selectedPreset = value;
                ApplyPresetSize();
            }
        }

        private void ApplyPresetSize()
        {
            switch (SelectedPreset)
            {
                // A 32 by 32 square with no text.
                case Preset.Icon:
                    Size = new Size(32, 32);
                    Padding = new Padding(1, 1, 1, 1);
                    Text = "";
                    break;
                case Preset.Small:
                    Size = new Size(86, 26);
                    Padding = new Padding(1, 1, 1, 1);
                    Text = "Small";
                    break;
                case Preset.Medium:
                    Padding = new Padding(2, 2, 2, 2);
                    Text = "Medium";
                    Size = new Size(120, 32);
                    break;
                case Preset.Large:
                    Size = new Size(180, 42);
                    Padding = new Padding(4, 4, 4, 4);
                    Text = "Large";
                    break;
                case Preset.XL:
                    Size = new Size(220, 52);
                    Text = "Extra Large";
                    Padding = new Padding(4, 4, 4, 4);
                    break;
                default:
                    // Any value outside the five handled presets, such as an integer cast to
                    // Preset, throws here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases when disposing.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
