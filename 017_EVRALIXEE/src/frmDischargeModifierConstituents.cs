/*
 * Builds a fixed-size dialog in code that shows one Conservative / Pass-Through radio pair per
 * constituent and binds each pair to a boolean Conserve flag of a DischargeModifiers object. The
 * constructor lays out the controls first and then loads the flags, so the row array exists before
 * any value is set. The flags are written back only when OK is clicked, and Cancel closes without
 * touching the object. Row order in ConstituentNames, LoadValues and SaveValues must match index
 * for index.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Dialog for configuring per-constituent conservation settings for
    /// Consumptive Use WD/RT boundaries.
    ///
    /// When a modifier (e.g. 5% withdrawal) removes flow from the WD/RT, each
    /// constituent may be conserved or allowed to pass through.
    /// </summary>
    public class frmDischargeModifierConstituents : Form
    {
        /// <summary>
        /// The caller's object is edited in place, so saved choices are visible through the
        /// caller's own reference.
        /// </summary>
        private readonly DischargeModifiers _modifiers;

        // Display order of the rows in the dialog
        private static readonly string[] ConstituentNames = new[]
        {
            "Salinity",
            "Temperature",
            "Tracers",
            "Shellfish Larvae",
            "ChemFate",
            "Cohesive Sediment",
            "Non-Cohsive Sediment",
            "Eutrophication",
        };

        /// <summary>
        /// There is one pair per row, indexed like ConstituentNames; both buttons of a row share
        /// one parent panel, which makes them a mutually exclusive group.
        /// </summary>
        private (RadioButton Conserve, RadioButton PassThrough)[] _rows;

        public frmDischargeModifierConstituents(DischargeModifiers modifiers)
        {
            _modifiers = modifiers;
            // BuildUI must run before LoadValues, because SetRow indexes _rows, which BuildUI
            // creates.
            BuildUI();
            LoadValues();
        }

        // ── UI construction ────────────────────────────────────────────────
        private void BuildUI()
        {
            Text            = "Constituent Conservation Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox     = false;
            MinimizeBox     = false;
            StartPosition   = FormStartPosition.CenterParent;
            Font            = new Font("Segoe UI", 9f);
			Common.Graphics.Icons.ApplyDialogIcon(this);

            const int LabelW  = 185;
            const int ColConX = LabelW + 74;     // 259 — center x of "Conservative" radio
            const int ColPtX  = LabelW + 223;    // 408 — center x of "Pass-Through" radio
            const int PadX    = 16;

            // y is a running vertical cursor: each block advances it, and its final value sizes
            // the client area.
            int y = PadX;

            // Approach description labels
            AddWrappingLabel(
                "When a consumptive use modifier removes flow from the withdrawal, " +
                "each constituent at the return cell can be handled in one of two ways:",
                PadX, ref y, 483);

            y += 10;
            AddBoldLabel("Conservative:", PadX, ref y);
            y += 2;
            AddWrappingLabel(
                "The same constituent mass that was withdrawn is returned to the model domain. " +
                "Because less water is returned, the concentration at the return cell is scaled up " +
                "proportionally — mass in the domain is fully conserved.",
                34, ref y, 465);

            y += 10;
            AddBoldLabel("Pass-Through:", PadX, ref y);
            y += 2;
            AddWrappingLabel(
                "The concentration at the return cell equals the withdrawn concentration (no scaling). " +
                "The constituent mass removed by the modifer flows is lost from the model domain.",
                34, ref y, 465);

            y += 16;

            // Separator above table
            Controls.Add(MakeSeparator(PadX, y, 483));
            y += 8;

            // Column headers
            Controls.Add(MakeBoldLabel("Constituent", PadX,    y, LabelW,        ContentAlignment.MiddleLeft));
            // Header centers at 201 + 74.5 = 275.5 and 350 + 74.5 = 424.5 line up with the radio
            // centers, which land at 16 + 259 = 275 and 16 + 408 = 424 in form coordinates because
            // each row panel starts at PadX.
            Controls.Add(MakeBoldLabel("Conservative", LabelW + PadX, y, 149,    ContentAlignment.MiddleCenter));
            Controls.Add(MakeBoldLabel("Pass-Through", LabelW + PadX + 149, y, 149, ContentAlignment.MiddleCenter));
            y += 24;

            // Separator below headers
            Controls.Add(MakeSeparator(PadX, y, 483));
            y += 2;

            _rows = new (RadioButton, RadioButton)[ConstituentNames.Length];

            for (int i = 0; i < ConstituentNames.Length; i++)
            {
                // Each row gets its own panel, so radio grouping is per row; even rows use the
                // window color and odd rows a light tint.
                var row = new Panel
                {
                    Location  = new Point(PadX, y),
                    Size      = new Size(483, 42),
                    BackColor = i % 2 == 0 ? SystemColors.Window : Color.FromArgb(238, 240, 248),
                };

                // Label coordinates are relative to the row panel, so PadX - 6 puts the text 10 px
                // in from the row edge.
                var lbl = new Label
                {
                    Text      = ConstituentNames[i],
                    Location  = new Point(PadX - 6, 0),
                    Size      = new Size(LabelW - 10, 42),
                    TextAlign = ContentAlignment.MiddleLeft,
                };
                row.Controls.Add(lbl);

                // RadioButton centers must land at ColConX/ColPtX within the row.
                // The RadioButton box is 28px wide, so offset by half: centerX - 14.
                const int RbOffsetRow = 14;   // half-width of 28px RadioButton
                int rbY = 7;                   // center the 28px RB vertically in the 42px row
                // Conservative starts checked so a row never shows both buttons off; LoadValues
                // then applies the stored value.
                var conserveRb = new RadioButton
                {
                    AutoSize = false, Location = new Point(ColConX - RbOffsetRow, rbY), Size = new Size(28, 28), Checked = true,
                };
                var ptRb = new RadioButton
                {
                    AutoSize = false, Location = new Point(ColPtX - RbOffsetRow, rbY), Size = new Size(28, 28),
                };
                row.Controls.Add(conserveRb);
                row.Controls.Add(ptRb);

                Controls.Add(row);
                _rows[i] = (conserveRb, ptRb);
                // Rows are stacked without gaps at 42 px each, so the eight rows take 336 px.
                y += 42;
            }

            y += 6;

            // Separator below table
            Controls.Add(MakeSeparator(PadX, y, 483));
            y += 16;

            // OK / Cancel buttons — defined inline so lambdas can capture them
            var okBtn = new Button
            {
                Text = "OK", Location = new Point(283, y), Size = new Size(108, 34),
                DialogResult = DialogResult.None,
            };
            // OK keeps DialogResult None so a click does not close the form before SaveValues
            // runs; setting the form's DialogResult afterwards closes the modal dialog.
            okBtn.Click += (s, e) => { SaveValues(); DialogResult = DialogResult.OK; };

            // Cancel closes through its own DialogResult alone and never calls SaveValues, so the
            // modifiers stay unchanged.
            var cancelBtn = new Button
            {
                Text = "Cancel", Location = new Point(399, y), Size = new Size(108, 34),
                DialogResult = DialogResult.Cancel,
            };

            Controls.Add(okBtn);
            Controls.Add(cancelBtn);
            // Enter and Escape map to these buttons, so pressing Enter also goes through the save
            // handler.
            AcceptButton = okBtn;
            CancelButton = cancelBtn;

            // The width is 16 + 483 + 16 = 515, and the height adds the 34 px button plus bottom
            // padding below the cursor.
            ClientSize = new Size(PadX + 483 + PadX, y + 34 + PadX);
        }

        /// <summary>
        /// With AutoSize on and a MaximumSize height of 0, the text wraps at maxWidth and the
        /// height grows to fit; PerformLayout sizes the label now so that Bottom gives the real
        /// wrapped height for the next control.
        /// </summary>
        private void AddWrappingLabel(string text, int x, ref int y, int maxWidth)
        {
            var lbl = new Label
            {
                Text        = text,
                Location    = new Point(x, y),
                AutoSize    = true,
                MaximumSize = new Size(maxWidth, 0),
            };
            Controls.Add(lbl);
            lbl.PerformLayout();
            y = lbl.Bottom;
        }

        /// <summary>
        /// Works like AddWrappingLabel but in bold with no width limit, for one-line headings.
        /// </summary>
        private void AddBoldLabel(string text, int x, ref int y)
        {
            var lbl = new Label
            {
                Text     = text,
                Location = new Point(x, y),
                AutoSize = true,
                Font     = new Font("Segoe UI", 9f, FontStyle.Bold),
            };
            Controls.Add(lbl);
            lbl.PerformLayout();
            y = lbl.Bottom;
        }

        /// <summary>
        /// A 1 px tall panel filled with ControlDark draws a horizontal rule.
        /// </summary>
        private static Panel MakeSeparator(int x, int y, int width) =>
            new Panel
            {
                BackColor = SystemColors.ControlDark,
                Location  = new Point(x, y),
                Size      = new Size(width, 1),
            };

        /// <summary>
        /// A fixed size, unlike the auto-sized labels, lets TextAlign center a header across its
        /// whole column width.
        /// </summary>
        private static Label MakeBoldLabel(string text, int x, int y,
            int width, ContentAlignment align) =>
            new Label
            {
                Text      = text,
                Location  = new Point(x, y),
                Size      = new Size(width, 20),
                Font      = new Font("Segoe UI", 9f, FontStyle.Bold),
                TextAlign = align,
            };

        // ── Load / save ────────────────────────────────────────────────────
        private void LoadValues()
        {
            // Indices must follow the ConstituentNames order; for example, index 4 is ChemFate.
            SetRow(0, _modifiers.ConserveSalinity);
            SetRow(1, _modifiers.ConserveTemperature);
            SetRow(2, _modifiers.ConserveTracers);
            SetRow(3, _modifiers.ConserveShellfishLarvae);
            SetRow(4, _modifiers.ConserveChemfate);
            SetRow(5, _modifiers.ConserveCohesiveSediment);
            SetRow(6, _modifiers.ConserveNonCohesiveSediment);
            SetRow(7, _modifiers.ConserveEutrophication);
        }

        /// <summary>
        /// Both buttons are set explicitly so the pair stays consistent whichever value was checked
        /// before.
        /// </summary>
        private void SetRow(int idx, bool conserve)
        {
            _rows[idx].Conserve.Checked    = conserve;
            _rows[idx].PassThrough.Checked = !conserve;
        }

        /// <summary>
        /// Only the Conserve button is read, because the exclusive pair makes Pass-Through its
        /// negation.
        /// </summary>
        private void SaveValues()
        {
            _modifiers.ConserveSalinity            = _rows[0].Conserve.Checked;
            _modifiers.ConserveTemperature         = _rows[1].Conserve.Checked;
            _modifiers.ConserveTracers             = _rows[2].Conserve.Checked;
            _modifiers.ConserveShellfishLarvae     = _rows[3].Conserve.Checked;
            _modifiers.ConserveChemfate            = _rows[4].Conserve.Checked;
            _modifiers.ConserveCohesiveSediment    = _rows[5].Conserve.Checked;
            _modifiers.ConserveNonCohesiveSediment = _rows[6].Conserve.Checked;
            _modifiers.ConserveEutrophication      = _rows[7].Conserve.Checked;
        }
    }
}
