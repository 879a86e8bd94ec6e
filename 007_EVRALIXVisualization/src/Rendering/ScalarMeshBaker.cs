using System;
using System.Drawing;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Geometry;

namespace EVRALIX.Visualization.Rendering
{
	/// <summary>
	/// The per-frame scalar-field caching protocol: owns the expensive
	/// triangulation product (unlit geometry + normals) and reuses it while the geometry version
	/// (<see cref="IMeshSource.GeometryVersion"/>), the frame transform, and — for sources whose
	/// geometry depends on color — the color map are unchanged; then applies THIS frame's color
	/// map to the source's scalar samples. A <c>null</c> color map or sample set keeps the
	/// geometry's own colors. Per-frame colormap choice costs a cache hit plus one colormap
	/// pass, never a retriangulation.
	/// </summary>
	public sealed class ScalarMeshBaker
	{
		private readonly IMeshSource _source;
		private ICoordinateTransform2D _geometryTransform;
		private Func<float, Color> _geometryColorMap;
		private MeshData _geometry;
		private bool _geometryValid;
		private int _geometryVersion;

		public ScalarMeshBaker(IMeshSource source)
		{
			_source = source ?? throw new ArgumentNullException(nameof(source));
		}

		/// <summary>True iff the last <see cref="Bake"/> retriangulated (geometry-cache miss or first bake).</summary>
		public bool GeometryRebuiltOnLastBake { get; private set; }

		/// <summary>The last geometry product (null before any bake); exposed for diagnostics/tests.</summary>
		public MeshData GeometryMesh => _geometry;

		public void InvalidateGeometry()
		{
			_geometryValid = false;
			_geometry = null;
			// _geometryValid = false already forces the next Bake to rebuild; dropping the
			// geometry and color map also releases them.
			_geometryColorMap = null;
		}

		/// <returns>The colored <see cref="MeshData"/> (sample colors replaced this frame), or
		/// null when the source produced nothing drawable.</returns>
		public MeshData? Bake(ICoordinateTransform2D toWorld, Func<float, Color>? colorMap)
		{
			// Reset on every call so the flag describes only this bake.
			GeometryRebuiltOnLastBake = false;
			var colorKey = _source.GeometryDependsOnColor;
			// Transform and color map are compared by reference. A new delegate or transform
			// instance with identical behavior still forces a rebuild. The color map counts only
			// when the source's geometry depends on color.
			var need = !_geometryValid
				|| !ReferenceEquals(toWorld, _geometryTransform)
				|| (colorKey && !ReferenceEquals(colorMap, _geometryColorMap))
				|| _source.GeometryVersion != _geometryVersion;
			if (need)
			{
				// BuildGeometry may return null. The result is still marked valid, so later bakes
				// return null without rebuilding until a key input changes.
				_geometry = _source.BuildGeometry(toWorld, colorMap);
				_geometryTransform = toWorld;
				_geometryColorMap = colorMap;
				_geometryVersion = _source.GeometryVersion;
				_geometryValid = true;
				GeometryRebuiltOnLastBake = true;
			}
			var geo = _geometry;
			// A mesh with no vertices or no triangles counts as nothing drawable.
			if (geo == null || geo.Positions.Length == 0 || geo.TriangleIndices.Length == 0)
				return null;
			if (colorMap == null)
				return geo;
			// Samples are fetched on every bake, after the cache check, so changed scalars recolor
			// without retriangulating.
			var samples = _source.SampleScalar();
			if (samples == null)
				return geo; // renderer-flat: keep the producer's constant color
			// A count mismatch throws rather than coloring only some of the vertices.
			if (samples.Length != geo.Positions.Length)
				throw new InvalidOperationException(
					$"IMeshSource.{nameof(IMeshSource.SampleScalar)} returned {samples.Length} values but the geometry " +
					$"has {geo.Positions.Length} vertices; they must match one-to-one.");
			var colors = new Color[samples.Length];
			for (var i = 0; i < samples.Length; i++)
				colors[i] = colorMap(samples[i]);
			// Shares positions, indices, normals and texture data with the cached geometry; only
			// the colors array is new. The cached mesh keeps the producer's colors for the next
			// frame.
			return new MeshData(geo.Positions, geo.TriangleIndices, colors, geo.Normals, geo.TexCoords, geo.Texture);
		}
	}
}
