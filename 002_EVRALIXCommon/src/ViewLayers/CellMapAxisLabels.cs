using System.Drawing;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Common.ViewLayers
{
	/// <summary>
	/// Atomic helpers for cell-map axis labels.  Pure geometry and label-list shaping works
	/// without any UI dependencies.  Gutter measurement uses System.Drawing.Graphics for GDI+ font
	/// measurement; this is a one-line call and does not pull in the Forms assembly.
	/// </summary>
	public static class CellMapAxisLabels
	{
		/// <summary>
		/// Distance, in cell units, that labels sit outside the grid edge.
		/// </summary>
		public const double AnchorOffset = 0.25;

		// --- Pure geometry helpers ---

		/// <summary>
		/// Mapping from a fractional position in cell-centred coordinate space to an integer
		/// column/row index.  Callers use this to convert a mouse position to a selected cell.
		///
		/// <paramref name="firstCellCenter"/> is the centre of the first cell — the same
		/// value passed to <see cref="Build"/>.  The returned index is 1-based: cell 1 spans
		/// <c>[firstCellCenter − 0.5, firstCellCenter + 0.5]</c>, cell 2 the next, etc.
		/// </summary>
		public static int CellAt(double v, int firstCellCenter = 1) =>
			(int)System.Math.Round(v) - firstCellCenter + 1;

		/// <summary>
		/// Default 8pt label font.  Returned font is owned by the caller and must be disposed.
		/// </summary>
		public static Font CreateFont() =>
			new Font(SystemHelpers.StringConstants.FontName, 8);

		/// <summary>
		/// Worst-case text extent for an axis label up to <paramref name="jc"/> digits wide,
		/// plus a 2-px margin on each axis.
		/// </summary>
		/// <param name="jc">Maximum cell index used as a representative label string.</param>
		/// <param name="font">
		/// Optional caller-supplied font.  When supplied the method uses it as-is and does NOT dispose it.
		/// When omitted, a default <see cref="CreateFont"/> is created and disposed internally.
		/// </param>
		public static SizeF MeasureGutter(int jc, Font font = null) {
			bool ownFont = font == null;
			Font f = ownFont ? CreateFont() : font;
			try {
				// A 1×1 bitmap supplies a Graphics for measuring without any window.
				using (Bitmap bmp = new Bitmap(1, 1))
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp)) {
					SizeF tmp = g.MeasureString(jc.ToString(), f);
					return new SizeF(tmp.Width + 2f, tmp.Height + 2f);
				}
			} finally {
				// Only a font created here is disposed.
				if (ownFont) f?.Dispose();
			}
		}

		/// <summary>
		/// Convenience: reserve a gutter below and left of the cell extent so axis labels do
		/// not overlap cell borders.  The extent's minimum is extended by <see cref="AnchorOffset"/>
		/// and handed, with the measured label size, to <see cref="ViewGutter.Reserve"/>.
		/// </summary>
		public static Bounds ReserveGutter(Bounds extent, Rectangle viewport, int jc, Font font = null) {
			if (extent == null) return null;
			SizeF s = MeasureGutter(jc, font);
			Bounds padded = new Bounds(extent);
			// Only the minimums are padded, because labels sit below and left of the cells.
			padded.SetLimX(extent.Min.X - AnchorOffset, extent.Max.X);
			padded.SetLimY(extent.Min.Y - AnchorOffset, extent.Max.Y);
			return ViewGutter.Reserve(padded, viewport, s.Width, s.Height);
		}

		// --- Label list builder ---

		/// <summary>
		/// Fills <paramref name="labels"/> with column/row labels for a cell map with
		/// dimensions (ic × jc) and the supplied label stepping frequencies.
		/// The list is cleared first.  All label vertices use Z = 0 to match the cell
		/// geometry that lives in the same Z-plane.
		///
		/// <paramref name="firstCellCenter"/> is the cell-indexing convention and must match
		/// the geometry's coordinate range.
		///
		/// Pass <paramref name="font"/> only to avoid a repeated Font allocation across many rebuilds.
		/// </summary>
		public static void Build(LabelList labels, int ic, int jc,
		                         int stepI, int stepJ,
		                         int firstCellCenter = 1, Font font = null) {
			// With firstCellCenter 1 this is 0.25, i.e. AnchorOffset beyond the first cell's edge at
			// 0.5.
			double posI = firstCellCenter - 0.5 - AnchorOffset;
			double posJ = firstCellCenter - 0.5 - AnchorOffset;

			// A font created here is shared by both styles and is not disposed by this method.
			if (font == null) font = CreateFont();

			LabelStyle ilayer = new LabelStyle() { Align = LabelAlignment.XCenterYLower, Font = font };
			LabelStyle jlayer = new LabelStyle() { Align = LabelAlignment.XUpperYCenter, Font = font };
			PointF ipt  = new PointF(0, 0);
			PointF ipto = new PointF(0, 0);

			labels.Clear();

			TextLabel text;
			// stepI and stepJ must be positive, or the loops never advance. Index 0 is skipped, so
			// the labels read stepJ, 2·stepJ and so on, up to jc.
			for (int j = 0; j <= jc; j += stepJ) {
				if (j > 0) {
					// Each label sits on its cell's centre. For example, j = 5 with
					// firstCellCenter 1 goes at y = 5.
					text = new TextLabel(posI, firstCellCenter + j - 1, 0, j.ToString());
					text.Offset = ipto;
					text.Style  = jlayer;
					labels.Add(text);
				}
			}

			for (int i = 0; i <= ic; i += stepI) {
				if (i > 0) {
					text = new TextLabel(firstCellCenter + i - 1, posJ, 0, i.ToString());
					text.Offset = ipt;
					text.Style  = ilayer;
					labels.Add(text);
				}
			}
		}
	}
}
