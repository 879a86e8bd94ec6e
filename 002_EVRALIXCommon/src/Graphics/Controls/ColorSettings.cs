using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// Provides a user control interface for manipulating color values
    /// </summary>
    public class ColorSettings : UserControl
    {
        #region Members

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox txtColor;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the current color
        /// </summary>
        public System.Drawing.Color Color
        {
            // The text box background holds the colour, so the getter returns whatever was last
            // applied, including anything parsed from typed text.
            get { return txtColor.BackColor; }
            set { ChangePenColor(value); }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ColorSettings()
        {
            InitializeComponent();
        }

        #endregion


        #region Methods

        /// <summary>
        /// Changes the displayed color
        /// </summary>
        /// <param name="color"></param>
        private void ChangePenColor(System.Drawing.Color color)
        {
            // input check
            try
            {
                // An exception from setting the background, such as for a colour the text box
                // refuses, is swallowed and the text is still updated below.
                txtColor.BackColor = color;
            }
            catch { }

            // set foreground color to inverse of the set color
            txtColor.ForeColor = ColorRamp.InvertedColor(color);

            //show color hex value
            string colorString = string.Format("{0:X6}", color.ToArgb());

            //trim transparency to save space
            if (colorString.Length == 8)
            {
                // ToArgb of an opaque colour gives 8 hex digits, for example FF336699, and the
                // first two alpha digits are removed to leave 336699.
                colorString = colorString.Substring(2);
            }

            // Setting Text fires TextChanged, which parses the hex again and calls this method
            // again; recursion stops once the text it writes equals the text already there.
            txtColor.Text = colorString;
        }

        /// <summary>
        /// converts the text to a colour value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtColor_TextChanged(object sender, EventArgs e)
        {
            int i = 0;

            try
            {
                // Text that is not valid hex leaves i at 0.
                i = System.Convert.ToInt32(txtColor.Text, 16);
            }
            catch { }

            // FromArgb(int) reads the top byte as alpha, so six hex digits give alpha 0; the colour
            // is made opaque, as the text box takes no transparent colour.
            ChangePenColor(System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(i)));
        }


        /// <summary>
        /// Calls custom color dialog for setting a color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtColor_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog();
            // The dialog opens on the current colour so cancelling leaves it unchanged.
            dlg.Color = ((TextBox)sender).BackColor;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ChangePenColor(dlg.Color);
            }
        }

        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtColor = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtColor
            // 
            this.txtColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtColor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtColor.Location = new System.Drawing.Point(0, 0);
            this.txtColor.Margin = new System.Windows.Forms.Padding(6, 9, 6, 9);
            this.txtColor.Name = "txtColor";
            this.txtColor.Size = new System.Drawing.Size(173, 39);
            this.txtColor.TabIndex = 16;
            this.txtColor.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtColor.Click += new System.EventHandler(this.txtColor_Click);
            this.txtColor.TextChanged += new System.EventHandler(this.txtColor_TextChanged);
            // 
            // ColorSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtColor);
            this.Margin = new System.Windows.Forms.Padding(6, 9, 6, 9);
            this.Name = "ColorSettings";
            this.Size = new System.Drawing.Size(173, 49);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
