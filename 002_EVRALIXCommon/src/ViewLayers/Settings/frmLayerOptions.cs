using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Graphics.Settings;

namespace EVRALIX.Common.ViewLayers.Settings
{
	/// <summary>
	/// General layer properties: name, visibility, selectable, and (each shown unless its Show*
	/// flag is cleared before the dialog opens) legend, labels, line pen and symbol. OK writes
	/// the values into the layer; the pen dialog edits a copy that OK writes, the symbol dialog
	/// edits the layer's own object.
	/// </summary>
	public class frmLayerOptions : Form
	{
		private readonly Layer m_layer;
		private readonly Pen m_line;
		private readonly TextBox txtName = new TextBox();
		private readonly CheckBox chkVisible = new CheckBox { Text = "Visible" };
		private readonly CheckBox chkSelectable = new CheckBox { Text = "Selectable" };
		private readonly CheckBox chkLegend = new CheckBox { Text = "Show in legend" };
		private readonly CheckBox chkLabels = new CheckBox { Text = "Show labels" };
		private readonly Button btnLine = new Button { Text = "Line..." };
		private readonly Button btnSymbol = new Button { Text = "Symbol..." };
		private readonly Button btnOK = new Button { Text = "OK" };
		private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

		public string Title { get => Text; set => Text = value; }
		public bool ShowLegend { get; set; } = true;
		public bool ShowSymbols { get; set; } = true;
		public bool ShowLabels { get; set; } = true;
		public bool ShowLines { get; set; } = true;

		public frmLayerOptions(Layer layer)
		{
			m_layer = layer;
			m_line = (Pen)layer.LineStyle.Clone();
			Text = "Layer Properties";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			Controls.Add(new Label { Text = "Name", Left = 12, Top = 15, Width = 50 });
			txtName.SetBounds(66, 12, 200, 22);
			txtName.Text = layer.Name;
			chkVisible.Checked = layer.IsVisible;
			chkSelectable.Checked = layer.IsSelectable;
			chkLegend.Checked = layer.IsLegendOn;
			chkLabels.Checked = layer.IsLabeled;
			btnLine.Click += (s, e) =>
			{
				using (var f = new frmLineOptions(m_line, m_line.Width > 0))
					f.ShowDialog(this);
			};
			btnSymbol.Click += (s, e) =>
			{
				using (var f = new frmSymbolOptions(m_layer.Symbol, true))
					f.ShowDialog(this);
			};
			btnOK.Click += btnOK_Click;
			Controls.AddRange(new Control[] { txtName, chkVisible, chkSelectable, chkLegend, chkLabels, btnLine, btnSymbol, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		protected override void OnLoad(EventArgs e)
		{
			// The Show* flags are set after construction, so the rows are laid out here.
			int top = 42;
			foreach (var (c, show) in new (Control, bool)[] { (chkVisible, true), (chkSelectable, true), (chkLegend, ShowLegend),
				(chkLabels, ShowLabels), (btnLine, ShowLines), (btnSymbol, ShowSymbols) })
			{
				c.Visible = show;
				if (!show) continue;
				c.SetBounds(12, top, 150, 24);
				top += 28;
			}
			btnOK.SetBounds(110, top + 6, 75, 25);
			btnCancel.SetBounds(191, top + 6, 75, 25);
			ClientSize = new Size(280, top + 42);
			base.OnLoad(e);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			m_layer.Name = txtName.Text;
			m_layer.IsVisible = chkVisible.Checked;
			m_layer.IsSelectable = chkSelectable.Checked;
			if (ShowLegend) m_layer.IsLegendOn = chkLegend.Checked;
			if (ShowLabels) m_layer.IsLabeled = chkLabels.Checked;
			if (ShowLines) m_layer.LineStyle = m_line;
			DialogResult = DialogResult.OK;
		}
	}
}
