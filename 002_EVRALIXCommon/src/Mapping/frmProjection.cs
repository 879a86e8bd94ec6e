using System;
using System.IO;
using System.Windows.Forms;
using ProjNet.CoordinateSystems;

namespace EVRALIX.Common.Mapping
{
	/// <summary>
	/// Dialog that sets the coordinate system of a layer or grid: WGS84 longitude/latitude, WGS84
	/// UTM in a zone and hemisphere, or any system given as WKT (typed, or read from a .prj file).
	/// On OK, CoordSys holds the chosen system.
	/// </summary>
	public class frmProjection : Form
	{
		private RadioButton rdbGeographic;
		private RadioButton rdbUtm;
		private RadioButton rdbWkt;
		private NumericUpDown nudZone;
		private RadioButton rdbNorth;
		private RadioButton rdbSouth;
		private TextBox txtWkt;
		private Label lblTop;
		private bool m_topLabelVisible;
		private Button btnLoad;
		private Button btnOK;
		private Button btnCancel;

		/// <param name="coordSys">Current system, shown first; null for none.</param>
		/// <param name="utmZone">UTM zone to offer, negative south of the equator; 0 for none.</param>
		/// <param name="isWGS84">1 when the data are WGS84 longitude/latitude.</param>
		public frmProjection(CoordinateSystem coordSys, int utmZone = 0, int isWGS84 = 0)
		{
			InitializeComponent();
			CoordSys = coordSys;
			if (utmZone != 0)
			{
				nudZone.Value = Math.Min(60, Math.Abs(utmZone));
				rdbSouth.Checked = utmZone < 0;
			}
			if (isWGS84 == 1 || coordSys is GeographicCoordinateSystem)
				rdbGeographic.Checked = true;
			else if (utmZone != 0 && (coordSys == null || coordSys.Name.StartsWith("WGS 84 / UTM")))
				rdbUtm.Checked = true;
			else if (coordSys != null)
				rdbWkt.Checked = true;
			else
				rdbGeographic.Checked = true;
			if (coordSys != null) txtWkt.Text = coordSys.WKT;
			UpdateControls(this, EventArgs.Empty);
		}

		/// <param name="opt">The kind of system; Geographic selects longitude/latitude.</param>
		public frmProjection(CoordinateSystem coordSys, int utmZone, CoordSysOpt opt)
			: this(coordSys, utmZone, opt == CoordSysOpt.Geographic ? 1 : 0)
		{
		}

		/// <summary>The chosen coordinate system.</summary>
		public CoordinateSystem CoordSys { get; private set; }

		/// <summary>The chosen UTM zone, negative south of the equator; 0 when UTM is not chosen.</summary>
		public int UtmZone => rdbUtm.Checked ? (rdbSouth.Checked ? -1 : 1) * (int)nudZone.Value : 0;

		/// <summary>The kind of the chosen system.</summary>
		public CoordSysOpt CoordSysOpt => rdbGeographic.Checked ? CoordSysOpt.Geographic : rdbUtm.Checked ? CoordSysOpt.UTM : CoordSysOpt.UserDefined;

		/// <summary>A note shown above the choices (why the dialog asks), when TopLabelVisible.</summary>
		public string TopLabel
		{
			get { return lblTop.Text; }
			set { lblTop.Text = value; }
		}

		public bool TopLabelVisible
		{
			get { return m_topLabelVisible; }
			set
			{
				if (value == m_topLabelVisible) return;
				m_topLabelVisible = value;
				lblTop.Visible = value;
				// The choices move down below the note, and back.
				int dy = (value ? 1 : -1) * (lblTop.Height + 8);
				foreach (Control c in Controls)
					if (c != lblTop) c.Top += dy;
				ClientSize = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + dy);
			}
		}

		private void InitializeComponent()
		{
			rdbGeographic = new RadioButton { Text = "Geographic WGS84 (longitude, latitude)", Left = 12, Top = 12, Width = 360 };
			rdbUtm = new RadioButton { Text = "UTM WGS84, zone", Left = 12, Top = 40, Width = 130 };
			nudZone = new NumericUpDown { Minimum = 1, Maximum = 60, Value = 1, Left = 145, Top = 40, Width = 55 };
			rdbNorth = new RadioButton { Text = "North", Left = 215, Top = 40, Width = 65, Checked = true };
			rdbSouth = new RadioButton { Text = "South", Left = 285, Top = 40, Width = 65 };
			rdbWkt = new RadioButton { Text = "Other (WKT):", Left = 12, Top = 68, Width = 120 };
			btnLoad = new Button { Text = "Load .prj ...", Left = 272, Top = 66, Width = 100 };
			txtWkt = new TextBox { Left = 12, Top = 96, Width = 360, Height = 120, Multiline = true, ScrollBars = ScrollBars.Vertical };
			btnOK = new Button { Text = "OK", Left = 216, Top = 228, Width = 75 };
			btnCancel = new Button { Text = "Cancel", Left = 297, Top = 228, Width = 75, DialogResult = DialogResult.Cancel };
			lblTop = new Label { Left = 12, Top = 8, Width = 360, Height = 56, Visible = false };

			// The hemisphere buttons are grouped apart from the kind buttons.
			GroupBox grpHemisphere = new GroupBox { Left = 210, Top = 30, Width = 150, Height = 32, FlatStyle = FlatStyle.Flat, Text = "" };
			rdbNorth.Left = 5; rdbNorth.Top = 8; rdbSouth.Left = 75; rdbSouth.Top = 8;
			grpHemisphere.Controls.Add(rdbNorth);
			grpHemisphere.Controls.Add(rdbSouth);

			rdbGeographic.CheckedChanged += UpdateControls;
			rdbUtm.CheckedChanged += UpdateControls;
			rdbWkt.CheckedChanged += UpdateControls;
			btnLoad.Click += btnLoad_Click;
			btnOK.Click += btnOK_Click;

			Text = "Coordinate System";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(384, 262);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			Controls.AddRange(new Control[] { rdbGeographic, rdbUtm, nudZone, grpHemisphere, rdbWkt, btnLoad, txtWkt, btnOK, btnCancel, lblTop });
		}

		private void UpdateControls(object sender, EventArgs e)
		{
			nudZone.Enabled = rdbNorth.Enabled = rdbSouth.Enabled = rdbUtm.Checked;
			txtWkt.ReadOnly = !rdbWkt.Checked;
			btnLoad.Enabled = rdbWkt.Checked;
		}

		private void btnLoad_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog { Filter = "Projection Files (*.prj)|*.prj|All Files (*.*)|*.*" })
			{
				if (dlg.ShowDialog(this) == DialogResult.OK)
					txtWkt.Text = File.ReadAllText(dlg.FileName);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (rdbGeographic.Checked)
				CoordSys = GeographicCoordinateSystem.WGS84;
			else if (rdbUtm.Checked)
				CoordSys = ProjectedCoordinateSystem.WGS84_UTM((int)nudZone.Value, rdbNorth.Checked);
			else
			{
				try
				{
					CoordSys = new CoordinateSystemFactory().CreateFromWkt(txtWkt.Text.Trim());
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, "The coordinate system could not be read: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
