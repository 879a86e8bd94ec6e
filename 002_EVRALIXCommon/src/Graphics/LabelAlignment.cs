namespace EVRALIX.Common.Graphics
{
	/// <summary>
	/// Named values of <see cref="LabelStyle.Align"/>, the row-major 3 x 3 grid 3 * Y + X where each
	/// axis counts Lower 0, Center 1, Upper 2 (the order of the label dialog's lists, and of the
	/// rows and columns MapLayerBridge.ToTextStyle reads). Y counts in screen order, so YLower is
	/// the text's top edge on the anchor point.
	/// </summary>
	public static class LabelAlignment
	{
		/// <summary>Anchor at the top centre: the text hangs centred below the point.</summary>
		public const int XCenterYLower = 3 * 0 + 1;
		/// <summary>Anchor at the middle of the right edge: the text sits left of the point.</summary>
		public const int XUpperYCenter = 3 * 1 + 2;
	}
}
