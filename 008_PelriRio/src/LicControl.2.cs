using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using EVRALIX.Common.SystemHelpers;

namespace PelriRio
{
    /// <summary>
    /// Six-box license code entry. A pasted code is split across the boxes, and the joined text is
    /// length-checked before use.
    /// </summary>
    public class LicControl : UserControl
    {
        private TextBox[] textboxes; // Array of TextBox controls
        private System.ComponentModel.IContainer components;

        public LicControl()
        {
            InitializeComponent();
            InitializeTextBoxes(); // Set up the TextBox controls
        }

        private void InitializeTextBoxes()
        {
            // Width is already 286 from InitializeComponent; after 10 px margins on each side and
            // five 7 px gaps, each box is (286 - 20 - 35) / 6 = 38 px wide.
            // The boxes sit 45 px apart (38 + 7), starting at x = 10.
            int textBoxWidth = (Width - 20 - 5 * 7) / 6;
            textboxes = new TextBox[6];

            // Create the TextBoxes and handle key presses
            for (int i = 0; i < 6; i++)
            {
                textboxes[i] = new TextBox
                {
                    Width = textBoxWidth,
                    Location = new Point(10 + i * (textBoxWidth + 7), 10)
                };
                textboxes[i].KeyDown += TextBox_KeyDown; // Attach KeyDown event
                Controls.Add(textboxes[i]); // Add to control collection
            }
        }

        private void TextBox_KeyDown(object? sender, KeyEventArgs e)
        {
            // A paste into any of the six boxes fills all of them, since the whole code is spread
            // from the first box on.
            if (e.Control && e.KeyCode == Keys.V) // Ctrl+V for paste
            {
                e.SuppressKeyPress = true; // Prevent the beep sound
                TextBox? activeTextBox = sender as TextBox;
                string pasteText = Clipboard.GetText(); // Read clipboard text
                ProcessPastedText(pasteText); // Process the text
            }
        }

        /// <summary>
        /// Accepts either 23 characters as typed, or 28 characters with exactly five '-'
        /// separators. Empty input is ignored without a message.
        /// </summary>
        public void ProcessPastedText(string input)
        {
            // Check if the Length is either 23 or 28= includes all 23 char ascii + 5 '-'
            if (input.Length == 23 || ((input.Length == 28) && input.Count(c => c == '-') == 5))
            {
                // Removing all '-' symbols from the input
                string filteredInput = input.Replace("-", "");

                // A 23-character input that contains dashes drops below 23 here, so it gets the
                // format warning instead of being split.
                if (filteredInput.Length == 23)
                {
                    // Set each text box based on your new requirement
                    textboxes[0].Text = filteredInput.Substring(0, 4);  // First box gets the first 4 characters
                    // The split is 4+4+4+4+4+3, which takes exactly the 23 characters. Changing
                    // one offset means shifting all that follow.
                    textboxes[1].Text = filteredInput.Substring(4, 4);  // Second box gets the next 4 characters
                    textboxes[2].Text = filteredInput.Substring(8, 4);  // Third box gets the next 4 characters
                    textboxes[3].Text = filteredInput.Substring(12, 4); // Fourth box gets the next 4 characters
                    textboxes[4].Text = filteredInput.Substring(16, 4); // Fifth box gets the next 4 characters
                    textboxes[5].Text = filteredInput.Substring(20, 3); // Last box gets the last 3 characters

                    // Set the focus back to the first textbox or any other textbox per your requirement
                    textboxes[0].Select(0, 0); // Resets selection to start of textbox
                }
                else if (filteredInput.Length > 0)
                {
                    DialogService.Show("License code has invalid format.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {

                // This branch only warns on non-empty text, so clearing the clipboard and pasting
                // does nothing.
                if (input.Length > 0)
                {
                    DialogService.Show("License code has invalid format.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        // Method to concatenate license text from all TextBoxes
        public (string, bool) GetLicenseText()
        {
            // Concatenate the text from all TextBoxes
            string licenseText = string.Join("-", textboxes.Select(tb => tb.Text));

            // A full code joins as 23 characters plus 5 dashes, which gives 28. The accepted range
            // of 26 to 29 therefore tolerates a few missing or extra characters across the boxes.
            bool isValid = licenseText.Length >= 26 && licenseText.Length <= 29;
            if (!isValid) { DialogService.Show("The license code you have entered has an invalid length."); }
            return (licenseText, isValid);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Margin = new Padding(0);
            Name = "LicControl";
            Size = new Size(286, 41);
            ResumeLayout(false);
        }
    }
}
