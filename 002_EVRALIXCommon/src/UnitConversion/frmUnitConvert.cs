/*
 * A modal conversion dialog. On load it lists unit categories 1 to 15, and choosing a category
 * fills both unit lists with that category's units from ReflectionHelper. Convert parses the
 * input, maps it through the base unit from the input unit to the output unit, and shows the
 * result with the chosen number of decimals. The converted value stays readable in Factor and the
 * output unit in OutputUnit. With tseries set, a successful conversion sets DialogResult to OK,
 * which ends a dialog shown with ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.UnitConversion
{
    public class frmUnitConvert : Form
    {
        /// <summary>
        /// The unit to preselect on load. Each Convert overwrites it with the input combo's
        /// selection.
        /// </summary>
        private Units m_inputUnit;
        private Units m_outputUnit;
        /// <summary>
        /// When true, a successful conversion ends the dialog with OK.
        /// </summary>
        private bool m_tseries;

        public Units OutputUnit
        {
            set { m_outputUnit = value; }
            get { return m_outputUnit; }
        }

        /// <summary>
        /// The number of decimal places in the output. It is pushed into nudPrec on load and read
        /// back from it on each Convert.
        /// </summary>
        private int m_prec = 3;
        /// <summary>
        /// The last converted value narrowed to float, so only about seven significant digits
        /// survive. It stays 1.0 until a conversion succeeds.
        /// </summary>
        public float Factor = 1.0f;

        public frmUnitConvert()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null inpUnit skips the category search on load.
        /// </summary>
        public frmUnitConvert(Units inpUnit = null, bool tseries = false)
        {
            InitializeComponent();
            m_tseries = tseries;
            m_inputUnit = inpUnit;
        }

        /// <summary>
        /// Binding the category list fires comboBox1_SelectedIndexChanged, which fills cbxInput.
        /// The category whose units hold the input unit is then selected, and the input unit
        /// after it.
        /// </summary>
        private void frm_UnitConversion_Load(object sender, EventArgs e)
        {
            // build list of valid conversion types
            int[] categories = Enum.GetValues(typeof(UnitCategory)).Cast<int>().Where(v => v > 0 && v < 16).ToArray();
            List<UnitCategory> lstCategory = new List<UnitCategory>();
            foreach (int i in categories)
            {
                lstCategory.Add((UnitCategory)i);
            }
            cbxCategory.DataSource = lstCategory;      // bind the datasource to UI combobox

            // switch to the category whose unit list holds the input unit
            if (m_inputUnit != null)
            {
                // Each assignment refills cbxInput through the change handler. Contains uses
                // Units.Equals, so the match is by abbreviation.
                foreach (UnitCategory c in lstCategory)
                {
                    cbxCategory.SelectedItem = c;
                    if (cbxInput.Items.Contains(m_inputUnit)) break;
                }
                // If no category held the unit, the loop ended on the last category, so the first
                // category is restored.
                if (!cbxInput.Items.Contains(m_inputUnit)) cbxCategory.SelectedIndex = 0;
            }

            // change combobox selection based on input unit
            try
            {
                // Any exception from selecting the unit is swallowed, so the form still opens.
                cbxInput.SelectedItem = m_inputUnit;
            }
            catch
            {
            }

            nudPrec.Value = m_prec;
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // work out which list of units to display
            UnitCategory category = (UnitCategory)cbxCategory.SelectedItem;
            // Stays null for a category without a case, and then both unit lists keep their
            // previous contents.
            IEnumerable<Units> lsUnits = null;
            switch (category)
            {
                case UnitCategory.Length:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitLength>(); break;

                case UnitCategory.Area:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitArea>(); break;

                case UnitCategory.Volume:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitVolume>(); break;

                case UnitCategory.Time:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitTime>(); break;

                case UnitCategory.Speed:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitSpeed>(); break;

                case UnitCategory.Flow:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitFlow>(); break;

                case UnitCategory.Salinity:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitSalinity>(); break;

                case UnitCategory.Temperature:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitTemperature>(); break;

                case UnitCategory.Weight:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitWeight>(); break;

                case UnitCategory.Density:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitDensity>(); break;

                case UnitCategory.Force:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitForce>(); break;

                case UnitCategory.Pressure:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitPressure>(); break;

                case UnitCategory.Power:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitPower>(); break;

                case UnitCategory.Energy:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitEnergy>(); break;

                case UnitCategory.Radiation:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitRadiation>(); break;

                case UnitCategory.Angle:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitAngle>(); break;

                case UnitCategory.Flux:
                    lsUnits = ReflectionHelper.GetEnumerableOfType<UnitFlux>(); break;
            }

            // bind the list to UI combobox
            if( lsUnits != null)
            {
                cbxInput.DataSource = lsUnits;      // bind the datasource to UI combobox

                // A fresh BindingContext gives cbxOutput its own currency manager. The two combos
                // are bound to the same list, and without this they would move together instead of
                // selecting independently.
                cbxOutput.BindingContext = new BindingContext();
                cbxOutput.DataSource = lsUnits;
            }
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            // Reads the selections at click time, so OutputUnit reflects the last conversion
            // attempt.
            m_inputUnit = (Units)cbxInput.SelectedItem;
            m_outputUnit = (Units)cbxOutput.SelectedItem;
            if( m_inputUnit != null && m_outputUnit != null)
            {
                double value = 1.0;
                // TryParse fails on empty or invalid input, which is reported instead of converted.
                if (!double.TryParse(txtInput.Text, out value))
                {
                    txtOutput.Text = "Input value must be a number.";
                    return;
                }

                // Goes through the base unit. For 2 km to mi, ToBase gives 2000 m and FromBase
                // gives 2000 / 1609.344 ≈ 1.2427.
                double new_value = m_inputUnit.ToBase( value );
                double final_value = m_outputUnit.FromBase(new_value);

                Factor = (float)final_value;

                m_prec = (int)nudPrec.Value;
                // Doubled braces come through string.Format as literal braces, so a precision of 3
                // builds the format "{0:n3}".
                string format = "{{0:n{0}}}";
                string strformat = string.Format(format, m_prec);

                // Under a comma-grouping culture, n3 turns 1234.5678 into 1,234.568. The group
                // separator is then replaced by a space, giving 1 234.568.
                string final_val_str = string.Format(strformat, final_value).Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, " ");
                txtOutput.Text = final_val_str;

                // automatically close the dialog
                if (m_tseries) this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Reached when either combo has no selected unit.
                txtOutput.Text = "Both units must be selected.";
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It also wires the category change handler, both button handlers and the
        /// Load handler that starts the flow above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUnitConvert));
            this.label1 = new System.Windows.Forms.Label();
            this.cbxCategory = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxInput = new System.Windows.Forms.ComboBox();
            this.cbxOutput = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btnConvert = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.nudPrec = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrec)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(26, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(217, 49);
            this.label1.TabIndex = 1;
            this.label1.Text = "Convert:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxCategory
            // 
            this.cbxCategory.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxCategory.FormattingEnabled = true;
            this.cbxCategory.Location = new System.Drawing.Point(249, 30);
            this.cbxCategory.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.cbxCategory.Name = "cbxCategory";
            this.cbxCategory.Size = new System.Drawing.Size(479, 40);
            this.cbxCategory.TabIndex = 2;
            this.cbxCategory.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(32, 107);
            this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(210, 49);
            this.label2.TabIndex = 3;
            this.label2.Text = "From Unit:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxInput
            // 
            this.cbxInput.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxInput.FormattingEnabled = true;
            this.cbxInput.Location = new System.Drawing.Point(249, 111);
            this.cbxInput.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.cbxInput.Name = "cbxInput";
            this.cbxInput.Size = new System.Drawing.Size(479, 40);
            this.cbxInput.TabIndex = 4;
            // 
            // cbxOutput
            // 
            this.cbxOutput.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxOutput.FormattingEnabled = true;
            this.cbxOutput.Location = new System.Drawing.Point(249, 271);
            this.cbxOutput.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.cbxOutput.Name = "cbxOutput";
            this.cbxOutput.Size = new System.Drawing.Size(479, 40);
            this.cbxOutput.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(32, 185);
            this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(210, 49);
            this.label3.TabIndex = 5;
            this.label3.Text = "Input Value:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtInput
            // 
            this.txtInput.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtInput.Location = new System.Drawing.Point(249, 190);
            this.txtInput.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(479, 39);
            this.txtInput.TabIndex = 6;
            this.txtInput.Text = "1";
            this.txtInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtOutput
            // 
            this.txtOutput.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtOutput.Location = new System.Drawing.Point(249, 399);
            this.txtOutput.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.ReadOnly = true;
            this.txtOutput.Size = new System.Drawing.Size(479, 39);
            this.txtOutput.TabIndex = 14;
            this.txtOutput.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(32, 267);
            this.label4.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(210, 49);
            this.label4.TabIndex = 7;
            this.label4.Text = "To Unit:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 394);
            this.label5.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(243, 49);
            this.label5.TabIndex = 13;
            this.label5.Text = "Output Value:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnConvert
            // 
            this.btnConvert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btnConvert.Location = new System.Drawing.Point(249, 463);
            this.btnConvert.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(162, 57);
            this.btnConvert.TabIndex = 20;
            this.btnConvert.Text = "Convert";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btnClose.Location = new System.Drawing.Point(568, 463);
            this.btnClose.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(162, 57);
            this.btnClose.TabIndex = 21;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // nudPrec
            // 
            this.nudPrec.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.nudPrec.Location = new System.Drawing.Point(604, 343);
            this.nudPrec.Margin = new System.Windows.Forms.Padding(9, 12, 9, 12);
            this.nudPrec.Name = "nudPrec";
            this.nudPrec.Size = new System.Drawing.Size(124, 39);
            this.nudPrec.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(117, 338);
            this.label6.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(472, 49);
            this.label6.TabIndex = 9;
            this.label6.Text = "Number of significant digits:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmUnitConvert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(774, 583);
            this.Controls.Add(this.nudPrec);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtOutput);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.cbxOutput);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbxInput);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbxCategory);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUnitConvert";
            this.Text = "Unit Conversion";
            this.Load += new System.EventHandler(this.frm_UnitConversion_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudPrec)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Bound to the UnitCategory list. Its selection decides which units the two unit combos
        /// show.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxCategory;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxInput;
        private System.Windows.Forms.ComboBox cbxOutput;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.TextBox txtOutput;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.Button btnClose;
        /// <summary>
        /// Its value becomes m_prec, the decimal count used in the n format.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudPrec;
        private System.Windows.Forms.Label label6;
    }
}
