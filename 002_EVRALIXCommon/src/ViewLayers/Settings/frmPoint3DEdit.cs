/*
 * Dialog that shows a point's X, Y and Z as current-culture text and, on OK, parses them back into
 * the same Point3D object. The constructor builds one labelled row per coordinate, 30 pixels
 * apart, and sizes the form to end 40 pixels below the last row.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.ViewLayers.Settings
{
	/// <summary>
	/// Dialog that edits one scatter point's X, Y and Z in place. OK with a value that does not
	/// parse keeps the dialog open.
	/// </summary>
	public class frmPoint3DEdit : Form
	{
		private readonly Point3D m_point;
		private readonly TextBox txtX = new TextBox();
		private readonly TextBox txtY = new TextBox();
		private readonly TextBox txtZ = new TextBox();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();

		public frmPoint3DEdit(Point3D point)
		{
			m_point = point;
			Text = "Edit Point";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			int top = 12;
			foreach (var (name, box, value) in new[] { ("X", txtX, point.X), ("Y", txtY, point.Y), ("Z", txtZ, point.Z) })
			{
				Controls.Add(new Label { Text = name, Left = 12, Top = top + 3, Width = 20 });
				box.SetBounds(36, top, 160, 22);
				box.Text = value.ToString(CultureInfo.CurrentCulture);
				Controls.Add(box);
				top += 30;
			}
			btnOK.SetBounds(40, top + 4, 75, 25); btnOK.Text = "OK";
			btnCancel.SetBounds(121, top + 4, 75, 25); btnCancel.Text = "Cancel"; btnCancel.DialogResult = DialogResult.Cancel;
			btnOK.Click += btnOK_Click;
			Controls.AddRange(new Control[] { btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(210, top + 40);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// TryParse without a culture also uses the current culture, which matches the
			// formatting above. If any of the three values fails, nothing is written and
			// DialogResult stays unset, so the dialog stays open without a message. The point
			// changes only when all three parse.
			if (double.TryParse(txtX.Text, out double x) && double.TryParse(txtY.Text, out double y)
				&& double.TryParse(txtZ.Text, out double z))
			{
				m_point.X = x;
				m_point.Y = y;
				m_point.Z = z;
				DialogResult = DialogResult.OK;
			}
		}
	}
}
