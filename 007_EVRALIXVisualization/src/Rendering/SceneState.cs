using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Rendering
{
	/// <summary>
	/// Every per-scene constant a backend needs to draw one frame — carried as an exact
	/// snapshot, never re-derived. Exaggeration is folded into <see cref="ModelView"/>
	/// and also carried as a positive diagonal <see cref="Exaggeration"/> (default one).
	/// Backends install these via <see cref="IRenderContext.BeginScene"/>;
	/// backends without scene support draw unconstrained.
	/// </summary>
	public readonly record struct SceneState
	{
		/// <summary>
		/// Exaggeration is stored unchecked here; only LightDirectionForModelView looks at its sign
		/// and finiteness.
		/// </summary>
		public SceneState(Matrix4d modelView, Matrix4d projection, Vector3d anchor, LightSettings light, Vector3d exaggeration)
		{
			ModelView = modelView;
			Projection = projection;
			Anchor = anchor;
			Light = light;
			Exaggeration = exaggeration;
		}

		/// <summary>
		/// Exaggeration-neutral constructor: exaggeration (1,1,1).
		/// </summary>
		public SceneState(Matrix4d modelView, Matrix4d projection, Vector3d anchor, LightSettings light)
			: this(modelView, projection, anchor, light, Vector3d.One) { }

		/// <summary>OpenGL object→eye matrix, exaggeration folded in.</summary>
		public Matrix4d ModelView { get; }

		/// <summary>OpenGL clip-from-view matrix; identity on GDI (flat contract).</summary>
		public Matrix4d Projection { get; }

		/// <summary>The scene-stable render origin the view and projection translations are relative to.</summary>
		public Vector3d Anchor { get; }

		/// <summary>The shading intent, with its direction in unit-space (see <see cref="LightDirectionForModelView"/>).</summary>
		public LightSettings Light { get; }

		/// <summary>The scale on X/Y/Z folded into <see cref="ModelView"/>.</summary>
		public Vector3d Exaggeration { get; }

		/// <summary>
		/// <see cref="Light"/>'s direction with <see cref="Exaggeration"/> divided out per
		/// component (world = unit · exag), for backends that light in the model-view's frame.
		/// Components whose scale is not positive and finite pass through unchanged.
		/// </summary>
		public Vector3d LightDirectionForModelView
		{
			get
			{
				// Only a positive, finite scale is undone; sub-unit exaggeration is honored too.
				static double Undo(double component, double scale) =>
					scale > 0.0 && double.IsFinite(scale) ? component / scale : component;
				// Example: direction (1,1,5) with exaggeration (1,1,2.5) gives (1,1,2). Zero,
				// negative, NaN or infinite scales are left as they are, avoiding a division by
				// zero or a sign flip. The result is not normalized.
				var dir = Light.Direction; var exag = Exaggeration;
				return new Vector3d(Undo(dir.X, exag.X), Undo(dir.Y, exag.Y), Undo(dir.Z, exag.Z));
			}
		}
	}
}
