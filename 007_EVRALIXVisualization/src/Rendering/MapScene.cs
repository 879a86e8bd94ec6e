using System;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Query;

namespace EVRALIX.Visualization.Rendering
{
	/// <summary>
	/// The map's content and state, minus any view: the layer stack, the overlay (decoration)
	/// stack, the selection/highlight model, and the <b>one</b> camera. An
	/// <see cref="IViewport"/> is always an explicit render-time input: there are no per-view
	/// binding APIs and no ownership graph. World↔view mapping lives in the viewport;
	/// per-feature 2-D↔3-D projection lives in each <c>Layer</c>.
	/// </summary>
	public sealed class MapScene
	{
		private IViewport _camera;

		/// <param name="camera">The single scene camera — required.</param>
		/// <param name="layers">Optional pre-built stack; a new empty one otherwise.</param>
		/// <param name="overlays">Optional pre-built overlay stack; a new empty one otherwise.</param>
		/// <param name="selection">Optional pre-built selection model; a new empty one otherwise.</param>
		public MapScene(IViewport camera, LayerCollection? layers = null, OverlayCollection? overlays = null, SelectionModel? selection = null)
		{
			// The camera is never null, because the setter also rejects null; TryGetWorldKey
			// depends on this.
			Camera = camera ?? throw new ArgumentNullException(nameof(camera));
			Layers = layers ?? new LayerCollection();
			Overlays = overlays ?? new OverlayCollection();
			Selection = selection ?? new SelectionModel();
			// Invalidations and add/remove/reorder of layers both bump WorldVersion. Overlays and
			// selection are not subscribed, so changing them never invalidates a cached world.
			Layers.LayerInvalidated += OnWorldChanged;
			Layers.CollectionChanged += OnWorldChanged;
		}

		/// <summary>The scene camera (the only camera).</summary>
		public IViewport Camera
		{
			get => _camera;
			// Assigning a camera does not bump WorldVersion; the camera enters the key only
			// through CameraKey.For when a key is taken.
			set => _camera = value ?? throw new ArgumentNullException(nameof(Camera));
		}

		public LayerCollection Layers { get; }

		public OverlayCollection Overlays { get; }

		/// <summary>Transient feature highlights, shared by every surface.</summary>
		public SelectionModel Selection { get; }

		/// <summary>Increments on every world mutation.</summary>
		public int WorldVersion { get; private set; }

		/// <summary>
		/// When two keys carry the same version, no layer mutation was observed between them.
		/// </summary>
		private void OnWorldChanged(object? sender, EventArgs e) => WorldVersion++;

		/// <summary>
		/// Invalidate the shared world without changing the camera:
		/// bumps <see cref="WorldVersion"/> (the cross-surface world-cache key) only.
		/// </summary>
		public void InvalidateWorld() => WorldVersion++;

		/// <summary>
		/// When set, <see cref="SceneComposer"/> calls this provider once per compose and draws
		/// the layers under its result via <see cref="IRenderContext.BeginScene"/>; a null result
		/// skips the layer pass for that compose. <see langword="null"/> (default) keeps the plain
		/// layer walk — 2-D hosts leave it unset.
		/// </summary>
		public Func<SceneState?>? SceneStateProvider { get; set; }

		/// <summary>
		/// The world-pass cache key for the current state, or <see langword="false"/> when
		/// caching cannot be trusted (a <see cref="SceneStateProvider"/> is set). The key combines
		/// <see cref="WorldVersion"/> — incremented on every mutation via <see cref="Layers"/>'
		/// change events — with the camera's <see cref="CameraKey"/>. Overlays never enter this key.
		/// </summary>
		public bool TryGetWorldKey(out WorldKey key)
		{
			// Scene state supplied per compose is not observable through WorldVersion, so no key is trusted.
			if (SceneStateProvider != null) { key = default; return false; }
			// A camera change alters the key through CameraKey alone, while WorldVersion stays the
			// same.
			key = new WorldKey(WorldVersion, CameraKey.For(_camera)); return true;
		}
	}
}
