using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace EVRALIX.Common.Graphics
{
	/// <summary>
	/// Named values of <see cref="LabelStyle.Align"/> (3 * vertical alignment + horizontal alignment)
	/// saying where the anchor point sits on the text: X is the text's horizontal side, Y its
	/// vertical side in screen order (Lower = the top edge, text hanging below the point).
	/// </summary>
	public static class LabelAlignment
	{
		/// <summary>Centred on the point horizontally, text below it.</summary>
		public const int XCenterYLower = 3 * (int)VerticalAlignment.Top + (int)HorizontalAlignment.Center;
		/// <summary>Text to the left of the point, centred on it vertically.</summary>
		public const int XUpperYCenter = 3 * (int)VerticalAlignment.Center + (int)HorizontalAlignment.Right;
	}
}
