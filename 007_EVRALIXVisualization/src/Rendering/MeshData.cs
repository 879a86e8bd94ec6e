using System;
using System.Drawing;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Rendering
{
	/// <summary>
	/// A triangulated mesh: triangle-list topology (<c>TriangleIndices.Length % 3 == 0</c>),
	/// per-vertex positions, optional one color per vertex, and optional per-vertex NORMALS in
	/// the mesh's own unit-space (+z up, pre-exaggeration).
	/// Optional per-vertex <see cref="TexCoords"/> plus a <see cref="Texture"/> enable draped-texture
	/// geometry; a texture always requires texture coordinates.
	/// </summary>
	public sealed class MeshData
	{
		public MeshData(Vector3d[] positions, int[] triangleIndices, Color[]? vertexColors = null,
			Vector3d[]? normals = null, Vector2d[]? texCoords = null, ImageBuffer? texture = null)
		{
			// Ensures every three indices form a triangle. Index values are not checked against
			// Positions.Length.
			if (triangleIndices.Length % 3 != 0)
				throw new ArgumentException("Triangle index count must be a multiple of 3.", nameof(triangleIndices));
			// Each per-vertex array must match positions one-to-one; null means the attribute is
			// absent.
			if (vertexColors != null && vertexColors.Length != positions.Length)
				throw new ArgumentException("Vertex color count must match position count.", nameof(vertexColors));
			if (normals != null && normals.Length != positions.Length)
				throw new ArgumentException("Normal count must match position count.", nameof(normals));
			if (texCoords != null && texCoords.Length != positions.Length)
				throw new ArgumentException("Texture-coordinate count must match position count.", nameof(texCoords));
			// A texture without coordinates is rejected. Coordinates without a texture are
			// accepted and simply unused.
			if (texture != null && texCoords == null)
				throw new ArgumentException("A texture requires per-vertex texture coordinates.", nameof(texCoords));
			// The arrays are stored by reference, so later changes made by the caller show through
			// this mesh.
			Positions = positions;
			TriangleIndices = triangleIndices;
			VertexColors = vertexColors;
			Normals = normals;
			TexCoords = texCoords;
			Texture = texture;
		}

		public Vector3d[] Positions { get; }

		public int[] TriangleIndices { get; }

		/// <summary>One color per vertex (<see langword="null"/> = flat, renderer-chosen).</summary>
		public Color[]? VertexColors { get; }

		/// <summary>One normal per vertex, unit-space direction (+z up); <see langword="null"/> = the backend draws unlit.</summary>
		public Vector3d[]? Normals { get; }

		/// <summary>One texture coordinate per vertex; <see langword="null"/> = untextured. Meaningful only alongside <see cref="Texture"/>.</summary>
		public Vector2d[]? TexCoords { get; }

		/// <summary>The surface's detail texture. <see langword="null"/> = untextured.</summary>
		public ImageBuffer? Texture { get; }
	}
}
