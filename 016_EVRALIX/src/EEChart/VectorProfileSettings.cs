/*
 * Presents a ChartProfile and its VelocityProfile through the vector-settings interfaces the
 * renderers and editors use. Every property reads and writes straight through to the profile, its
 * Binding, or the velocity profile, so edits change those shared objects at once and nothing is
 * copied. The velocity profile is captured when the adapter is built, and the members expect
 * Binding to be non-null. CanEdit checks both conditions and belongs before construction.
 */
using System.Drawing;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EEChart
{
	/// <summary>
	/// Adapts a chart profile to the vector settings contract the renderers consume
	/// (arrow skip, length scale, color ramp). Only a profile with a binding and a
	/// velocity profile can be edited.
	/// </summary>
	public sealed class VectorProfileSettings : IVectorSettings, IVectorArrowStyle, IVectorProfileSettings
	{
		readonly ChartProfile m_profile;
		readonly VelocityProfile m_vectors;

		public VectorProfileSettings(ChartProfile profile)
		{
			m_profile = profile;
			// A VelProfile assigned to the profile after construction is not seen here.
			m_vectors = profile.VelProfile;
		}

		/// <summary>
		/// True only when the profile exists and has both a Binding and a VelProfile.
		/// </summary>
		public static bool CanEdit(ChartProfile profile)
			=> profile?.Binding != null && profile.VelProfile != null;

		/// <summary>
		/// Setting the name also sets the chart title, so the two stay equal.
		/// </summary>
		public string Name { get => m_profile.Binding.Name; set { m_profile.Binding.Name = value; m_profile.Title = value; } }
		public bool IsVisible { get => m_profile.Binding.IsVisible; set => m_profile.Binding.IsVisible = value; }
		public bool IsLegendOn { get => m_profile.Binding.IsLegendOn; set => m_profile.Binding.IsLegendOn = value; }
		public Parameter Parameter => m_profile.Binding.Parameter;

		public float Scale { get => (float)m_vectors.Scale; set => m_vectors.Scale = value; }
		public bool isFixedLegth { get => m_vectors.isFixedLegth; set => m_vectors.isFixedLegth = value; }

		/// <summary>
		/// The same ramp instance goes to both the profile and its binding.
		/// </summary>
		public ColorRamp ColorRamp { get => m_profile.ColorRamp; set { m_profile.ColorRamp = value; m_profile.Binding.ColorRamp = value; } }
		public bool UseRamp { get => m_vectors.UseRamp; set => m_vectors.UseRamp = value; }
		public float Min => m_vectors.Min;
		public float Max => m_vectors.Max;

		/// <summary>
		/// Stretches the current ramp between the velocity profile's Min and Max.
		/// </summary>
		public void SetAutoColorRange() => ColorRamp.SetLimits(Min, Max);
		public void GetAutoColorRange(out float min, out float max)
		{
			min = Min;
			max = Max;
		}

		public string Format { get => m_profile.Precision; set => m_profile.Precision = value; }
		public int SkipI { get => m_vectors.SkipI; set => m_vectors.SkipI = value; }
		public int SkipJ { get => m_vectors.SkipJ; set => m_vectors.SkipJ = value; }
		/// <summary>
		/// Stored only in this adapter and not forwarded to the profile or its binding.
		/// </summary>
		public int SkipK { get; set; }
		public string SkipLabelI => "Skip Horizontal:";
		public string SkipLabelJ => "Skip Vertical:";
		public bool IsView3D => false;

		public void DrawArrow(Graphics g, PointF pt1, PointF pt2)
			=> m_vectors.DrawArrow(g, pt1, pt2);

		public void ApplySettings()
			=> m_profile.Binding.IsUserChanged = true;  // survive profile rebuilds

		// Arrow geometry knobs -> the backing VelocityProfile (getter reads it, setter writes it),
		// mirroring how Scale/isFixedLegth above back onto m_profile.VelProfile.
		public float Position { get => m_vectors.Position; set => m_vectors.Position = value; }
		public float HeadLength { get => m_vectors.HeadLength; set => m_vectors.HeadLength = value; }
		public float HeadWidth { get => m_vectors.HeadWidth; set => m_vectors.HeadWidth = value; }
		public bool FilledHead { get => m_vectors.FilledHead; set => m_vectors.FilledHead = value; }
		/// <summary>
		/// This is the arrow pen. The grid pen is GridLineStyle, which is backed by the profile's
		/// own LineStyle.
		/// </summary>
		public Pen LineStyle { get => m_vectors.LineStyle; set => m_vectors.LineStyle = value; }
		public float VerticalExaggeration { get => m_vectors.VerExaggeration; set => m_vectors.VerExaggeration = value; }
		public bool ReverseDirection { get => m_vectors.isReverseDir; set => m_vectors.isReverseDir = value; }

		/// <summary>
		/// Grid settings live on the chart profile, not on the velocity profile.
		/// </summary>
		public bool ShowGrid { get => m_profile.ShowGrid; set => m_profile.ShowGrid = value; }
		public Pen GridLineStyle { get => m_profile.LineStyle; set => m_profile.LineStyle = value; }
	}
}
