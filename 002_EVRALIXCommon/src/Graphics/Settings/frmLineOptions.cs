using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Graphics.Controls;

namespace EVRALIX.Common.Graphics.Settings
{
	/// <summary>
	/// Dialog that edits a line pen (colour, width, dash style) in place, through LineSettings.
	/// On OK the caller's pen holds the choices; an unticked Visible gives the pen width 0, which
	/// the line controls show as "None". In colour ramp mode the colour comes from the ramp, so
	/// its box is disabled.
	/// </summary>
	public class frmLineOptions : Form
	{
		private readonly Pen m_pen;
		private readonly float m_width;
		private LineSettings lineSettings1;
		private CheckBox chkVisible;
		private Button btnOK;
		private Button btnCancel;

		public frmLineOptions(Pen pen, bool visible, bool colorRampMode = false)
		{
			m_pen = pen;
			m_width = pen.Width;
			InitializeComponent();
			// LineSettings works on a copy, so Cancel leaves the caller's pen as it was.
			lineSettings1.Style = (Pen)pen.Clone();
			lineSettings1.ColorBox.Enabled = !colorRampMode;
			chkVisible.Checked = visible && pen.Width > 0;
		}

		private void InitializeComponent()
		{
			lineSettings1 = new LineSettings { Left = 8, Top = 8, Caption = "Line" };
			chkVisible = new CheckBox { Text = "Visible", Left = 12, Top = lineSettings1.Bottom + 8, Width = 80 };
			btnOK = new Button { Text = "OK", Width = 75, Top = chkVisible.Top, DialogResult = DialogResult.OK };
			btnCancel = new Button { Text = "Cancel", Width = 75, Top = chkVisible.Top, DialogResult = DialogResult.Cancel };
			btnCancel.Left = lineSettings1.Right - btnCancel.Width;
			btnOK.Left = btnCancel.Left - btnOK.Width - 8;
			btnOK.Click += btnOK_Click;

			Text = "Line Options";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(lineSettings1.Right + 8, btnOK.Bottom + 12);
			Controls.AddRange(new Control[] { lineSettings1, chkVisible, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Pen style = lineSettings1.Style;
			m_pen.Color = style.Color;
			m_pen.DashStyle = style.DashStyle;
			// A hidden line keeps width 0; shown again, a width of 0 goes back to the width it had.
			m_pen.Width = chkVisible.Checked ? (style.Width > 0 ? style.Width : Math.Max(1, m_width)) : 0;
		}
	}
}
