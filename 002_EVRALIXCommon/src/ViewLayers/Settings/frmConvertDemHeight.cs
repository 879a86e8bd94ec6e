using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.ViewLayers.Settings
{
	/// <summary>
	/// Dialog that converts the heights of a DEM: new = scale * old + offset (DemLayer.ConvertHeight),
	/// e.g. feet to metres with scale 0.3048, or a datum shift with an offset. OK with a value that
	/// does not parse keeps the dialog open.
	/// </summary>
	public class frmConvertDemHeight : Form
	{
		private readonly DemLayer m_layer;
		private readonly TextBox txtScale = new TextBox { Text = "1" };
		private readonly TextBox txtOffset = new TextBox { Text = "0" };
		private readonly Button btnOK = new Button { Text = "OK" };
		private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

		public frmConvertDemHeight(DemLayer layer)
		{
			m_layer = layer;
			Text = "Convert DEM Height";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			Controls.Add(new Label { Text = "New height = Scale x Height + Offset", Left = 12, Top = 10, Width = 250 });
			Controls.Add(new Label { Text = "Scale", Left = 12, Top = 40, Width = 60 });
			Controls.Add(new Label { Text = "Offset", Left = 12, Top = 70, Width = 60 });
			txtScale.SetBounds(80, 37, 120, 22);
			txtOffset.SetBounds(80, 67, 120, 22);
			btnOK.SetBounds(44, 104, 75, 25);
			btnCancel.SetBounds(125, 104, 75, 25);
			btnOK.Click += btnOK_Click;
			Controls.AddRange(new Control[] { txtScale, txtOffset, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(270, 140);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (!float.TryParse(txtScale.Text, out float scale) || !float.TryParse(txtOffset.Text, out float offset))
			{
				MessageBox.Show(this, "Scale and offset must be numbers.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			m_layer.ConvertHeight(scale, offset);
			DialogResult = DialogResult.OK;
		}
	}
}
