using System;
using System.Drawing;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Rendering
{
	/// <summary>
	/// Phong/Gouraud-style lighting parameters for 3-D (mesh) geometry, mirroring the legacy
	/// <c>MapWindow.Drawing.Lighting</c> field set. Meshes must supply per-vertex normals for a
	/// backend that honors lighting to light them; the no-normals path means "draw unlit".
	/// </summary>
	public readonly record struct LightSettings
	{
		/// <summary>Master on/off. A disabled light means meshes fall back to flat (material-colored) drawing.</summary>
		public bool Enabled { get; init; }

		/// <summary>
		/// Light direction in unit-space coordinates (the legacy <c>Vector3d Direction</c>);
		/// normalized when handed to a lighting model.
		/// </summary>
		public Vector3d Direction { get; init; }

		/// <summary>Legacy <c>Color Ambient</c> (default black).</summary>
		public Color Ambient { get; init; }

		/// <summary>Legacy <c>Color Diffuse</c> (default white).</summary>
		public Color Diffuse { get; init; }

		/// <summary>Legacy <c>Color Specular</c> (default white).</summary>
		public Color Specular { get; init; }

		/// <summary>Legacy <c>float GlobalAmbient</c> (0.5f default).</summary>
		public float GlobalAmbient { get; init; }

		/// <summary>The legacy field defaults.</summary>
		public static LightSettings Default => new()
		{
			Enabled = true,
			Direction = new Vector3d(1.0, -1.0, 5.0),
			Ambient = Color.Black,
			Diffuse = Color.White,
			Specular = Color.White,
			GlobalAmbient = 0.5f,
		};

		/// <summary>
		/// The <see cref="Default"/> settings with <see cref="Direction"/> taken from an azimuth
		/// (degrees clockwise from north) and an altitude (degrees above the horizon): a unit
		/// vector with +x east, +y north and +z up.
		/// </summary>
		public static LightSettings FromAzimuthAltitude(float azimuthDegrees, float altitudeDegrees)
		{
			const double deg = Math.PI / 180.0;
			var a = altitudeDegrees * deg;
			// Converts a compass bearing (clockwise from north) to a math angle (counter-clockwise
			// from +x east). Example: azimuth 90 becomes 0 rad (+x), and azimuth 0 becomes 90°
			// (+y).
			var z = (90.0 - azimuthDegrees) * deg;
			// cos(altitude) is the horizontal length and sin(altitude) the up part, so the result
			// has unit length. Altitude 90 gives (0,0,1) for any azimuth.
			var dir = new Vector3d(Math.Cos(a) * Math.Cos(z), Math.Cos(a) * Math.Sin(z), Math.Sin(a));
			// Every other field keeps its Default value, including Enabled = true.
			return Default with { Direction = dir };
		}
	}
}
