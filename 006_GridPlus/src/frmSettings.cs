/*
 * Lets the user swap the coordinate system and the fonts through child dialogs, and toggle grid
 * transformation and the legend. The coordinate system, its WGS84 flag and the fonts change on the
 * public properties as soon as a child dialog returns OK. TransformGrid and showLegend are copied
 * from their check boxes only in the OK button's Click handler, before the dialog closes with OK.
 * The caller assigns showLegend and the fonts after construction, and OnLoad then shows showLegend
 * in its box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Mapping;
using ProjNet.CoordinateSystems;

namespace GridPlus
{
    /// <summary>
    /// Project settings of the grid editor: the coordinate system (chosen with frmProjection),
    /// whether the grids are transformed into it or only relabelled, and the legend (shown or
    /// not, its header and text fonts). On OK the caller reads CoordSys, ISWGS84, TransformGrid,
    /// showLegend, HeaderFont and TextFont.
    /// </summary>
    public class frmSettings : Form
    {
        /// <summary>
        /// Passed unchanged to frmProjection each time the coordinate system is changed.
        /// </summary>
        private readonly int m_utmZone;
        private readonly TextBox txtCoordSys = new TextBox { ReadOnly = true };
        private readonly Button btnCoordSys = new Button { Text = "Change..." };
        /// <summary>
        /// No code sets this box from a caller's value, so it starts unchecked on every opening and
        /// TransformGrid stays false unless the user ticks it.
        /// </summary>
        private readonly CheckBox chkTransform = new CheckBox { Text = "Transform the grids into the new system" };
        private readonly CheckBox chkLegend = new CheckBox { Text = "Show legend" };
        private readonly Button btnHeaderFont = new Button { Text = "Header font..." };
        private readonly Button btnTextFont = new Button { Text = "Text font..." };
        private readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public CoordinateSystem CoordSys { get; private set; }
        /// <summary>1 when CoordSys is geographic WGS84, else 0 (frmMain's m_ISWGS84).</summary>
        public int ISWGS84 { get; private set; }
        public bool TransformGrid { get; private set; }
        public bool showLegend { get; set; }
        public Font HeaderFont { get; set; }
        public Font TextFont { get; set; }

        public frmSettings(int utmZone, int isWGS84, CoordinateSystem coordSys)
        {
            m_utmZone = utmZone;
            ISWGS84 = isWGS84;
            CoordSys = coordSys;
            Text = "Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label { Text = "Coordinate system", Left = 12, Top = 15, Width = 110 });
            txtCoordSys.SetBounds(125, 12, 190, 22);
            btnCoordSys.SetBounds(321, 11, 75, 24);
            chkTransform.SetBounds(12, 42, 300, 24);
            chkLegend.SetBounds(12, 78, 120, 24);
            btnHeaderFont.SetBounds(135, 77, 100, 24);
            btnTextFont.SetBounds(241, 77, 100, 24);
            btnOK.SetBounds(240, 118, 75, 25);
            btnCancel.SetBounds(321, 118, 75, 25);
            ClientSize = new Size(408, 155);
            Controls.AddRange(new Control[] { txtCoordSys, btnCoordSys, chkTransform, chkLegend, btnHeaderFont, btnTextFont, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ShowCoordSys();

            btnCoordSys.Click += (s, e) =>
            {
                // The projection dialog starts from the current system; a null result or a cancel
                // leaves CoordSys and ISWGS84 as they were.
                using (var frm = new frmProjection(CoordSys, m_utmZone, ISWGS84))
                {
                    if (frm.ShowDialog(this) == DialogResult.OK && frm.CoordSys != null)
                    {
                        CoordSys = frm.CoordSys;
                        // Recomputed from the chosen system instead of being taken from the child
                        // dialog: any geographic system gives 1 and any other system gives 0.
                        ISWGS84 = CoordSys is GeographicCoordinateSystem ? 1 : 0;
                        ShowCoordSys();
                    }
                }
            };
            btnHeaderFont.Click += (s, e) => HeaderFont = PickFont(HeaderFont);
            btnTextFont.Click += (s, e) => TextFont = PickFont(TextFont);
            btnOK.Click += (s, e) =>
            {
                TransformGrid = chkTransform.Checked;
                showLegend = chkLegend.Checked;
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            // showLegend and the fonts are set after construction.
            chkLegend.Checked = showLegend;
            base.OnLoad(e);
        }

        private void ShowCoordSys()
        {
            // A missing system shows as (none) instead of failing on Name.
            txtCoordSys.Text = CoordSys == null ? "(none)" : CoordSys.Name;
        }

        private Font PickFont(Font font)
        {
            // With no font yet, the dialog starts from the form's own font; a cancel returns the
            // passed font, which may still be null.
            using (var dlg = new FontDialog { Font = font ?? Font })
                return dlg.ShowDialog(this) == DialogResult.OK ? dlg.Font : font;
        }
    }
}
