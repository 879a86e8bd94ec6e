/*
 * Provides a user control holding a single license-code text box. Ctrl+V is intercepted so that
 * pasted text goes through ProcessPastedText, which accepts only codes of certain lengths.
 * GetLicenseText reads the code back and checks its length again before returning it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelriRio
{
    public class LicControl : UserControl
    {
        private TextBox[]? textboxes; 
        private IContainer? components;
        
        public LicControl()
        {
            InitializeComponent();
            InitializeTextBoxes();
        }

        private void InitializeTextBoxes()
        {
            // Create single textbox
            textboxes = new TextBox[1];
            // InitializeComponent runs first, so Width is already the designer width of 415 when
            // the box is sized.
            textboxes[0] = new TextBox { Width = this.Width, Location = new Point(10, 10) };
            
            // Event handler for single textbox
            textboxes[0].KeyDown += TextBox_KeyDown;

            this.Controls.Add(textboxes[0]);
        }

        // Keydown handler for single textbox
        private void TextBox_KeyDown(object? sender, KeyEventArgs e)
        {
            // Handle Ctrl+V
            if (e.Control && e.KeyCode == Keys.V)
            {
                // Suppressing the key press stops the default paste, so the raw clipboard text
                // never lands in the box unchecked.
                e.SuppressKeyPress = true;
                string clipboardText = Clipboard.GetText();
                ProcessPastedText(clipboardText);
            }
        }

        // Process text that was pasted into the textbox
        public void ProcessPastedText(string? input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return;
            }

            string cleanInput = input.Replace("-", "");

            // Check input code size based on FE, V3, BSP licensing
            bool isInvalidFormat = false;
            // Lengths are counted with dashes removed, so "ABCD-EFGH" counts as 8 characters.
            if (cleanInput.Length == 32 || cleanInput.Length == 39 || cleanInput.Length == 23 || cleanInput.Length == 28)
            {
                // The original input, dashes included, is what goes into the box.
                textboxes![0].Text = input;
            }
            else
            {
                isInvalidFormat = true;              
            }

            if (isInvalidFormat)
            {
                MessageBox.Show("License code has invalid format.",
                "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // Get the complete license code
        public (string LicText, bool Success) GetLicenseText()
        {
            // Get text from single textbox
            string licText = string.Join("-", textboxes!.Select(tb => tb.Text));

            // With a single box, Join returns its text unchanged, and this check counts any dashes
            // in the length.
            bool licTextSuccess = 
                (licText.Length >= 32 && licText.Length <= 39) || // Launch type code for Link, Encoder
                (licText.Length >= 23 && licText.Length <= 28);   // Key code for Encoder SDK

            if (!licTextSuccess)
            {
                MessageBox.Show("The license code you have entered has an invalid length.");
            }

            return (licText, licTextSuccess);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Margin = new Padding(0);
            this.Name = "LicControl";
            this.Size = new Size(415, 36);
            this.ResumeLayout(false);
        }
    }
}
