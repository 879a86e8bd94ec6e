using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics.Controls;

namespace EVRALIX.Common.Graphics.Settings
{
	/// <summary>
	/// Dialog that edits a symbol (style, size, fill, outline) through a MarkerSettings panel.
	/// Given a symbol, OK copies the choices into it and <see cref="Symbol"/> returns it; Cancel
	/// leaves it as it was. Given a panel, the choices stay in the panel (<see cref="MarkerSymbol"/>).
	/// showPreview shows the panel's preview box.
	/// </summary>
	public class frmSymbolOptions : Form
	{
		private readonly SymbolObject m_symbol;
		private MarkerSettings markerSettings1;
		private Button btnOK;
		private Button btnCancel;

		public SymbolObject Symbol => m_symbol ?? markerSettings1.Symbol;

		/// <summary>The panel the dialog edits with; the label dialog keeps it with each label.</summary>
		public MarkerSettings MarkerSymbol => markerSettings1;

		public frmSymbolOptions(SymbolObject symbol, bool showPreview = true)
			: this(new MarkerSettings(), showPreview, symbol ?? new SymbolObject())
		{
			// MarkerSettings keeps the outline pen it is given, so it gets a copy.
			markerSettings1.Symbol = m_symbol.Clone();
		}

		/// <summary>Edits with the given panel, whose Symbol holds the choices on OK.</summary>
		public frmSymbolOptions(MarkerSettings marker, bool showPreview = true)
			: this(marker, showPreview, null)
		{
		}

		private frmSymbolOptions(MarkerSettings marker, bool showPreview, SymbolObject symbol)
		{
			m_symbol = symbol;
			markerSettings1 = marker;
			InitializeComponent();
			markerSettings1.ShowPreview(showPreview);
			ClientSize = new Size(markerSettings1.Right + 8, btnOK.Bottom + 12);
		}

		private void InitializeComponent()
		{
			markerSettings1.Left = 8;
			markerSettings1.Top = 8;
			btnOK = new Button { Text = "OK", Width = 75, Top = markerSettings1.Bottom + 8, DialogResult = DialogResult.OK };
			btnCancel = new Button { Text = "Cancel", Width = 75, Top = btnOK.Top, DialogResult = DialogResult.Cancel };
			markerSettings1.SizeChanged += (s, e) =>
			{
				btnCancel.Left = markerSettings1.Right - btnCancel.Width;
				btnOK.Left = btnCancel.Left - btnOK.Width - 8;
			};
			btnCancel.Left = markerSettings1.Right - btnCancel.Width;
			btnOK.Left = btnCancel.Left - btnOK.Width - 8;
			btnOK.Click += btnOK_Click;

			Text = "Symbol Options";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			Controls.AddRange(new Control[] { markerSettings1, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			SymbolObject s = markerSettings1.Symbol;
			if (m_symbol == null) return;
			m_symbol.Style = s.Style;
			m_symbol.Size = s.Size;
			m_symbol.FillColor = s.FillColor;
			m_symbol.Outline.Color = s.Outline.Color;
			m_symbol.Outline.Width = s.Outline.Width;
			m_symbol.IsPixels = s.IsPixels;
			m_symbol.NoStyle = s.NoStyle;
		}
	}
}
