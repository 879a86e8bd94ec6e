/*
 * Converts between a day count and a calendar date measured from an editable base date, and
 * between grid cell indices I/J and X/Y coordinates through a locator the host supplies. Editing
 * any box fires its TextChanged handler, which records the edited side and recomputes the other
 * side while m_updating mutes the echo of that write. RefreshFromModel runs from the constructor
 * and on each activation: it re-reads both suppliers, resets the cell group when the model
 * changes, and replaces the base date only while the user has left it alone.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.UnitConversion
{
    public class frmConversionUtility : Form
    {
        /// <summary>
        /// Errors and status texts are written into the result box itself, so a bad entry never
        /// interrupts typing with a message box.
        /// </summary>
        private const string InvalidBaseDate = "Invalid base date";
        private const string InvalidJulian = "Invalid Julian date";
        private const string InvalidGregorian = "Invalid Gregorian date";
        private const string OutOfRange = "Date out of range";
        private const string InvalidIndex = "Invalid I or J";
        private const string InvalidCoordinate = "Invalid X or Y";
        private const string NoCellAtIndex = "No active cell";
        private const string NoCellAtPoint = "No cell there";
        private const string NoModelSuffix = "  (no model open)";

        /// <summary>
        /// Set while the form writes into its own boxes; every TextChanged handler returns early
        /// while it is true, so a computed value is not taken as user input.
        /// </summary>
        private bool m_updating;

        /// <summary>
        /// Kept as suppliers and called again on each refresh, and the grid one on each cell
        /// conversion, so a later base date or model is seen; a null supplier means no base date
        /// push or a disabled cell group.
        /// </summary>
        private readonly Func<DateTime> m_baseDateSource;
        private readonly Func<IGridCellLocator> m_gridSource;
        /// <summary>
        /// The designer caption, kept so the no-model suffix is added to it once rather than piling
        /// up on repeated refreshes.
        /// </summary>
        private readonly string m_cellGroupCaption;

        /// <summary>
        /// The base date text the form last computed from its supplier.
        ///
        /// Compared against the box on each refresh to see whether the user has typed
        /// their own date since; only an untouched box follows the supplier.
        /// </summary>
        private string m_pushedBaseDate;

        // Whether the cell group has been shaped at least once; together with the grid
        // last shown it decides when the caption, the enabled state and the boxes are reset.
        private bool m_cellStateShown;

        /// <summary>
        /// Which side the user edited last; a base date change reconverts in that direction.
        /// </summary>
        protected bool fromJulian = true;
        protected bool fromCellIndex = true;

        // The grid the calculator last drove, so a change of model is noticed.
        private readonly System.WeakReference m_shownGrid = new System.WeakReference(null);

        /// <summary>
        /// InitializeComponent must run first, since the caption and base date text are read from
        /// its controls; seeding m_pushedBaseDate with that text makes the first refresh treat the
        /// box as untouched and fill in the supplier's date.
        /// </summary>
        public frmConversionUtility(Func<DateTime> baseDateSource, Func<IGridCellLocator> gridSource = null)
        {
            InitializeComponent();

            m_baseDateSource = baseDateSource;
            m_gridSource = gridSource;
            m_cellGroupCaption = grpCell.Text;
            m_pushedBaseDate = txtBaseDate.Text;
            RefreshFromModel();
        }

        /// <summary>
        /// Null when no supplier was given or the supplier returns none.
        /// </summary>
        private IGridCellLocator Locator
        {
            get { return m_gridSource == null ? null : m_gridSource(); }
        }

        // A model opened between activations is picked up when the dialog
        // is brought forward again.
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            RefreshFromModel();
        }

        /// <summary>
        /// Brings the cell group in line with the current model and picks up a base date
        /// changed after the dialog was built.
        ///
        /// The cell group is reshaped and its boxes cleared only when the model or its
        /// availability changes, so values typed there survive a reactivation.  The base
        /// date box follows the supplier only while the user has not edited it.
        /// </summary>
        public void RefreshFromModel()
        {
            IGridCellLocator locator = Locator;
            bool hasModel = locator != null;

            // Reset on the first call, when the supplier returns a different grid object than last
            // shown, or when availability flipped; held weakly, the last grid is not kept alive by
            // the form, and once collected its Target reads null.
            if (!m_cellStateShown || m_shownGrid.Target != locator || grpCell.Enabled != hasModel)
            {
                m_cellStateShown = true;
                m_shownGrid.Target = locator;
                grpCell.Enabled = hasModel;
                grpCell.Text = hasModel ? m_cellGroupCaption : m_cellGroupCaption + NoModelSuffix;

                // Muted so clearing the boxes neither runs conversions nor changes fromCellIndex.
                m_updating = true;
                try
                {
                    SetCellIndex(string.Empty, string.Empty);
                    SetCoordinate(string.Empty, string.Empty);
                }
                finally
                {
                    m_updating = false;
                }
            }

            // Only a box still showing the last pushed text counts as untouched; a date the user
            // typed is left alone unless it matches that text exactly. Writing here fires
            // txtBaseDate_TextChanged, so an existing conversion is redone against the new base.
            if (m_baseDateSource != null && txtBaseDate.Text == m_pushedBaseDate)
            {
                m_pushedBaseDate = string.Format("{0:yyyy-MM-dd HH:mm:ss}", m_baseDateSource());
                txtBaseDate.Text = m_pushedBaseDate;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void txtJulian_TextChanged(object sender, EventArgs e)
        {
            if (m_updating)
            {
                return;
            }

            fromJulian = true;
            UpdateDateConversion();
        }

        private void txtGregorian_TextChanged(object sender, EventArgs e)
        {
            if (m_updating)
            {
                return;
            }

            fromJulian = false;
            UpdateDateConversion();
        }

        private void txtBaseDate_TextChanged(object sender, EventArgs e)
        {
            if (m_updating)
            {
                return;
            }

            // Julian is measured from this origin, so a new one re-dates the last
            // conversion in whichever direction the user was working.
            UpdateDateConversion();
        }

        private void UpdateDateConversion()
        {
            // Without muting, writing the Gregorian result would fire its handler, flip fromJulian
            // and rewrite the Julian box the user is typing in with its three-decimal value.
            m_updating = true;
            try
            {
                if (fromJulian)
                {
                    ConvertFromJulian();
                }
                else
                {
                    ConvertFromGregorian();
                }
            }
            finally
            {
                m_updating = false;
            }
        }

        /// <summary>
        /// The Julian box holds days from the base date, fractions allowed; an empty one clears the
        /// Gregorian box, and a bad base date is reported before a bad day count.
        /// </summary>
        private void ConvertFromJulian()
        {
            if (string.IsNullOrWhiteSpace(txtJulian.Text))
            {
                txtGregorian.Text = string.Empty;
                return;
            }

            DateTime baseDate;
            if (!DateTime.TryParse(txtBaseDate.Text, out baseDate))
            {
                txtGregorian.Text = InvalidBaseDate;
                return;
            }

            double julian;
            if (!double.TryParse(txtJulian.Text, out julian))
            {
                txtGregorian.Text = InvalidJulian;
                return;
            }

            // AddDays throws for a result outside the DateTime range.
            try
            {
                // For example 1.5 gives the base date plus one day and twelve hours; a negative
                // count lands before the base.
                txtGregorian.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", baseDate.AddDays(julian));
            }
            catch (ArgumentOutOfRangeException)
            {
                txtGregorian.Text = OutOfRange;
            }
        }

        private void ConvertFromGregorian()
        {
            if (string.IsNullOrWhiteSpace(txtGregorian.Text))
            {
                txtJulian.Text = string.Empty;
                return;
            }

            DateTime baseDate;
            if (!DateTime.TryParse(txtBaseDate.Text, out baseDate))
            {
                txtJulian.Text = InvalidBaseDate;
                return;
            }

            DateTime gregorian;
            if (!DateTime.TryParse(txtGregorian.Text, out gregorian))
            {
                txtJulian.Text = InvalidGregorian;
                return;
            }

            // A date 36 hours after the base gives 1.500; earlier dates give negative counts.
            txtJulian.Text = string.Format("{0:F3}", gregorian.Subtract(baseDate).TotalDays);
        }

        /// <summary>
        /// Shared by txtI and txtJ, as txtCoordinate_TextChanged is by txtX and txtY, so editing
        /// either box of a pair converts the whole pair.
        /// </summary>
        private void txtCellIndex_TextChanged(object sender, EventArgs e)
        {
            if (m_updating)
            {
                return;
            }

            fromCellIndex = true;
            UpdateCellConversion();
        }

        private void txtCoordinate_TextChanged(object sender, EventArgs e)
        {
            if (m_updating)
            {
                return;
            }

            fromCellIndex = false;
            UpdateCellConversion();
        }

        private void UpdateCellConversion()
        {
            IGridCellLocator locator = Locator;
            // Nothing is written without a locator; RefreshFromModel has then disabled the group.
            if (locator == null)
            {
                return;
            }

            m_updating = true;
            try
            {
                if (fromCellIndex)
                {
                    ConvertFromCellIndex(locator);
                }
                else
                {
                    ConvertFromCoordinate(locator);
                }
            }
            finally
            {
                m_updating = false;
            }
        }

        private void ConvertFromCellIndex(IGridCellLocator locator)
        {
            // Both boxes must hold text; with one empty the opposite pair is cleared rather than
            // left showing a stale result.
            if (string.IsNullOrWhiteSpace(txtI.Text) || string.IsNullOrWhiteSpace(txtJ.Text))
            {
                SetCoordinate(string.Empty, string.Empty);
                return;
            }

            int i;
            int j;
            if (!int.TryParse(txtI.Text, out i) || !int.TryParse(txtJ.Text, out j))
            {
                SetCoordinate(InvalidIndex, string.Empty);
                return;
            }

            double x;
            double y;
            // The locator decides whether I/J names a cell; when it reports none, a status text
            // replaces the coordinates.
            if (locator.TryGetCellCenter(i, j, out x, out y))
            {
                SetCoordinate(FormatCoordinate(x), FormatCoordinate(y));
            }
            else
            {
                SetCoordinate(NoCellAtIndex, string.Empty);
            }
        }

        private void ConvertFromCoordinate(IGridCellLocator locator)
        {
            if (string.IsNullOrWhiteSpace(txtX.Text) || string.IsNullOrWhiteSpace(txtY.Text))
            {
                SetCellIndex(string.Empty, string.Empty);
                return;
            }

            double x;
            double y;
            if (!double.TryParse(txtX.Text, out x) || !double.TryParse(txtY.Text, out y))
            {
                SetCellIndex(InvalidCoordinate, string.Empty);
                return;
            }

            int i;
            int j;
            if (locator.TryGetCellIndex(x, y, out i, out j))
            {
                SetCellIndex(i.ToString(), j.ToString());
            }
            else
            {
                SetCellIndex(NoCellAtPoint, string.Empty);
            }
        }

        private void SetCoordinate(string x, string y)
        {
            txtX.Text = x;
            txtY.Text = y;
        }

        private void SetCellIndex(string i, string j)
        {
            txtI.Text = i;
            txtJ.Text = j;
        }

        /// <summary>
        /// Up to six decimals with trailing zeros dropped: 12.5 gives "12.5", 3.0 gives "3",
        /// 1.23456789 gives "1.234568".
        /// </summary>
        private static string FormatCoordinate(double value)
        {
            return value.ToString("0.######");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtBaseDate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtGregorian;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtJulian;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox grpCell;
        private System.Windows.Forms.Label lblI;
        private System.Windows.Forms.TextBox txtI;
        private System.Windows.Forms.Label lblJ;
        private System.Windows.Forms.TextBox txtJ;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.TextBox txtX;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.TextBox txtY;

		/// <summary>
		/// txtBaseDate's TextChanged handler is attached after its initial Text is set, so that
		/// default triggers no conversion; StartPosition Manual leaves placement to the caller.
		/// </summary>
		private void InitializeComponent() {
			this.btnClose = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtBaseDate = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtGregorian = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtJulian = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.grpCell = new System.Windows.Forms.GroupBox();
			this.lblI = new System.Windows.Forms.Label();
			this.txtI = new System.Windows.Forms.TextBox();
			this.lblJ = new System.Windows.Forms.Label();
			this.txtJ = new System.Windows.Forms.TextBox();
			this.lblX = new System.Windows.Forms.Label();
			this.txtX = new System.Windows.Forms.TextBox();
			this.lblY = new System.Windows.Forms.Label();
			this.txtY = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.grpCell.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.btnClose.Location = new System.Drawing.Point(349, 284);
			this.btnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(87, 26);
			this.btnClose.TabIndex = 25;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.txtBaseDate);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.txtGregorian);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtJulian);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Location = new System.Drawing.Point(14, 14);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox1.Size = new System.Drawing.Size(441, 135);
			this.groupBox1.TabIndex = 26;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Julian <-> Gregorian Date";
			// 
			// txtBaseDate
			// 
			this.txtBaseDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.txtBaseDate.Location = new System.Drawing.Point(266, 96);
			this.txtBaseDate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtBaseDate.Name = "txtBaseDate";
			this.txtBaseDate.Size = new System.Drawing.Size(156, 23);
			this.txtBaseDate.TabIndex = 29;
			this.txtBaseDate.Text = "2021-01-01";
			this.txtBaseDate.TextChanged += new System.EventHandler(this.txtBaseDate_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(143, 94);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(115, 23);
			this.label2.TabIndex = 28;
			this.label2.Text = "Base Date:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtGregorian
			// 
			this.txtGregorian.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.txtGregorian.Location = new System.Drawing.Point(266, 66);
			this.txtGregorian.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtGregorian.Name = "txtGregorian";
			this.txtGregorian.Size = new System.Drawing.Size(156, 23);
			this.txtGregorian.TabIndex = 27;
			this.txtGregorian.TextChanged += new System.EventHandler(this.txtGregorian_TextChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(263, 38);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(115, 23);
			this.label1.TabIndex = 26;
			this.label1.Text = "Gregorian Date:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtJulian
			// 
			this.txtJulian.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.txtJulian.Location = new System.Drawing.Point(23, 66);
			this.txtJulian.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtJulian.Name = "txtJulian";
			this.txtJulian.Size = new System.Drawing.Size(156, 23);
			this.txtJulian.TabIndex = 25;
			this.txtJulian.TextChanged += new System.EventHandler(this.txtJulian_TextChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(20, 39);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 23);
			this.label3.TabIndex = 24;
			this.label3.Text = "Julian Date:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// grpCell
			// 
			this.grpCell.Controls.Add(this.txtY);
			this.grpCell.Controls.Add(this.lblY);
			this.grpCell.Controls.Add(this.txtX);
			this.grpCell.Controls.Add(this.lblX);
			this.grpCell.Controls.Add(this.txtJ);
			this.grpCell.Controls.Add(this.lblJ);
			this.grpCell.Controls.Add(this.txtI);
			this.grpCell.Controls.Add(this.lblI);
			this.grpCell.Location = new System.Drawing.Point(14, 158);
			this.grpCell.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.grpCell.Name = "grpCell";
			this.grpCell.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.grpCell.Size = new System.Drawing.Size(441, 110);
			this.grpCell.TabIndex = 27;
			this.grpCell.TabStop = false;
			this.grpCell.Text = "Cell I/J <-> X/Y Coordinates";
			// 
			// lblI
			// 
			this.lblI.Location = new System.Drawing.Point(14, 34);
			this.lblI.Name = "lblI";
			this.lblI.Size = new System.Drawing.Size(26, 23);
			this.lblI.TabIndex = 30;
			this.lblI.Text = "I:";
			this.lblI.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtI
			// 
			this.txtI.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.txtI.Location = new System.Drawing.Point(46, 34);
			this.txtI.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtI.Name = "txtI";
			this.txtI.Size = new System.Drawing.Size(130, 23);
			this.txtI.TabIndex = 31;
			this.txtI.TextChanged += new System.EventHandler(this.txtCellIndex_TextChanged);
			// 
			// lblJ
			// 
			this.lblJ.Location = new System.Drawing.Point(14, 66);
			this.lblJ.Name = "lblJ";
			this.lblJ.Size = new System.Drawing.Size(26, 23);
			this.lblJ.TabIndex = 32;
			this.lblJ.Text = "J:";
			this.lblJ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtJ
			// 
			this.txtJ.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.txtJ.Location = new System.Drawing.Point(46, 66);
			this.txtJ.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtJ.Name = "txtJ";
			this.txtJ.Size = new System.Drawing.Size(130, 23);
			this.txtJ.TabIndex = 33;
			this.txtJ.TextChanged += new System.EventHandler(this.txtCellIndex_TextChanged);
			// 
			// lblX
			// 
			this.lblX.Location = new System.Drawing.Point(258, 34);
			this.lblX.Name = "lblX";
			this.lblX.Size = new System.Drawing.Size(26, 23);
			this.lblX.TabIndex = 34;
			this.lblX.Text = "X:";
			this.lblX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtX
			// 
			this.txtX.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.txtX.Location = new System.Drawing.Point(290, 34);
			this.txtX.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtX.Name = "txtX";
			this.txtX.Size = new System.Drawing.Size(132, 23);
			this.txtX.TabIndex = 35;
			this.txtX.TextChanged += new System.EventHandler(this.txtCoordinate_TextChanged);
			// 
			// lblY
			// 
			this.lblY.Location = new System.Drawing.Point(258, 66);
			this.lblY.Name = "lblY";
			this.lblY.Size = new System.Drawing.Size(26, 23);
			this.lblY.TabIndex = 36;
			this.lblY.Text = "Y:";
			this.lblY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtY
			// 
			this.txtY.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.txtY.Location = new System.Drawing.Point(290, 66);
			this.txtY.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtY.Name = "txtY";
			this.txtY.Size = new System.Drawing.Size(132, 23);
			this.txtY.TabIndex = 37;
			this.txtY.TextChanged += new System.EventHandler(this.txtCoordinate_TextChanged);
			// 
			// frmConversionUtility
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(473, 318);
			this.Controls.Add(this.grpCell);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConversionUtility";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Conversion Utility";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.grpCell.ResumeLayout(false);
			this.grpCell.PerformLayout();
			this.ResumeLayout(false);

		}
        #endregion
    }
}
