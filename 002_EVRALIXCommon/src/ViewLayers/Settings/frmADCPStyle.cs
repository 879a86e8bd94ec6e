/*
 * Dialog for an ADCP layer's vector pen, transect pen, transect visibility and vector scale. The
 * constructor clones both pens into the LineSettings controls, so the layer keeps its own pens
 * until OK assigns the copies. It then lays out each row below the one before. The OK click writes
 * all four values back, and the button's DialogResult then closes the form; Cancel closes it
 * without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Graphics.Controls;

namespace EVRALIX.Common.ViewLayers.Settings
{
	/// <summary>
	/// Dialog that edits the pens of an ADCP layer: its velocity vectors and its transect line,
	/// with the vector scale. OK writes them into the layer.
	/// </summary>
	public class frmADCPStyle : Form
	{
		private readonly ADCPLayer m_layer;
		private readonly LineSettings lineVector = new LineSettings { Left = 8, Top = 8, Caption = "Vectors" };
		private readonly LineSettings lineTransect = new LineSettings { Left = 8, Caption = "Transect" };
		private readonly CheckBox chkTransect = new CheckBox { Text = "Show transect", Width = 120 };
		private readonly NumericUpDown nudScale = new NumericUpDown { DecimalPlaces = 3, Minimum = 0.001M, Maximum = 1000000M, Width = 100 };
		private readonly Button btnOK = new Button { Text = "OK", Width = 75, DialogResult = DialogResult.OK };
		private readonly Button btnCancel = new Button { Text = "Cancel", Width = 75, DialogResult = DialogResult.Cancel };

		public frmADCPStyle(ADCPLayer layer)
		{
			m_layer = layer;
			Text = "ADCP Style";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			lineVector.Style = (Pen)layer.VectorStyle.Clone();
			lineTransect.Style = (Pen)layer.TransetStyle.Clone();
			// Each row's Top comes from the Bottom of the row above, so positions are set in row
			// order: vectors, transect, checkbox, then buttons.
			lineTransect.Top = lineVector.Bottom + 8;
			chkTransect.Checked = layer.ShowTransect;
			chkTransect.Left = 12; chkTransect.Top = lineTransect.Bottom + 8;
			var lbl = new Label { Text = "Vector scale", Left = 140, Top = chkTransect.Top + 3, Width = 80 };
			nudScale.Left = 222; nudScale.Top = chkTransect.Top;
			// Clamped into the spin box's 0.001 to 1,000,000 range, because setting Value outside
			// Minimum and Maximum throws; a layer scale of 0 opens as 0.001.
			nudScale.Value = Math.Min(nudScale.Maximum, Math.Max(nudScale.Minimum, (decimal)layer.Scale));
			btnCancel.Top = btnOK.Top = chkTransect.Bottom + 12;
			// The buttons line up on the right edge of whichever is wider, the vector row or the
			// scale box.
			btnCancel.Left = Math.Max(lineVector.Right, nudScale.Right) - btnCancel.Width;
			btnOK.Left = btnCancel.Left - btnOK.Width - 8;
			btnOK.Click += btnOK_Click;
			Controls.AddRange(new Control[] { lineVector, lineTransect, chkTransect, lbl, nudScale, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(btnCancel.Right + 8, btnOK.Bottom + 12);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			m_layer.VectorStyle = lineVector.Style;
			m_layer.TransetStyle = lineTransect.Style;
			m_layer.ShowTransect = chkTransect.Checked;
			m_layer.Scale = (float)nudScale.Value;
		}
	}
}
