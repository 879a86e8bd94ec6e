using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.ViewLayers.Settings
{
	/// <summary>
	/// Background map properties: the layer's general options plus its tile source (ids 0-21 are
	/// BruTile's known sources by their names, 22 the ArcGIS imagery; TileLayer.SetTileSource).
	/// </summary>
	public class frmBackgroundSettings : frmLayerOptions
	{
		private readonly TileLayer m_tiles;
		private readonly ComboBox cboSource = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

		public frmBackgroundSettings(TileLayer layer) : base(layer)
		{
			m_tiles = layer;
			Title = "Background Map";
			ShowLegend = false;
			ShowSymbols = false;
			ShowLabels = false;
			ShowLines = false;
			for (int i = 0; i <= 21; i++)
				cboSource.Items.Add(((BruTile.Predefined.KnownTileSource)i).ToString());
			cboSource.Items.Add("ArcGIS World Imagery");
			cboSource.SelectedIndex = Math.Max(0, Math.Min(22, layer.SourceId));
			Controls.Add(cboSource);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Below the general rows, above the buttons.
			int top = ClientSize.Height - 42;
			cboSource.SetBounds(12, top, 254, 24);
			foreach (Control c in Controls)
				if (c is Button) c.Top += 32;
			ClientSize = new Size(ClientSize.Width, ClientSize.Height + 32);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK && cboSource.SelectedIndex != m_tiles.SourceId)
				m_tiles.SourceId = cboSource.SelectedIndex;
			base.OnFormClosing(e);
		}
	}
}
