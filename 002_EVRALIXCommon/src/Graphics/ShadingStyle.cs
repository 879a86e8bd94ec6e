namespace EVRALIX.Common.Graphics
{
	/// <summary>
	/// How a layer colours its faces or points: not at all, in one colour, or from the colour ramp
	/// by node or by face (the gradient styles come last).
	/// </summary>
	public enum ShadingStyle
	{
		NoShading = 0,
		Color = 1,
		NodeGradient = 2,
		FaceGradient = 3,
	}
}
