using System;

namespace EVRALIX.Visualization.Rendering
{
	/// <summary>
	/// The shared compose step: the layer walk under ONE <see cref="MapScene.Camera"/> plus the
	/// overlay pass against a screen-sized identity <see cref="ScreenViewport"/> (painted with
	/// that backend's <see cref="IRenderContext"/>). 3-D rotate/tilt/zoom really changes the
	/// resolved <c>Camera</c> — nothing forces a 2-D view.
	/// </summary>
	public static class SceneComposer
	{
		/// <param name="contextFor">Required. Produces an <see cref="IRenderContext"/> bound to the
		/// given viewport. Called for the scene camera (the world pass) and once more when overlays
		/// are present (the overlay pass). A backend serving multiple viewports must key its
		/// context/cache state by viewport identity rather than assuming one shared context.</param>
		public static void Compose(MapScene scene, Func<IViewport, IRenderContext> contextFor)
			=> Compose(scene, contextFor, null);

		/// <summary>
		/// <paramref name="worldCache"/>, when non-null and a key is obtainable from
		/// <see cref="MapScene.TryGetWorldKey"/>, lets a cooperating backend reuse the
		/// world pass: a warm hit draws the cached world image instead of walking the layers; a
		/// miss renders the world pass into the cache when <c>Begin</c> accepts it and then ends
		/// the capture, validated only when the pass completed. Without a cache or a key the world
		/// pass renders uncached.
		/// </summary>
		public static void Compose(MapScene scene, Func<IViewport, IRenderContext> contextFor, IWorldPassCache? worldCache)
		{
			if (scene is null) throw new ArgumentNullException(nameof(scene));
			if (contextFor is null) throw new ArgumentNullException(nameof(contextFor));
			var camera = scene.Camera;
			// No key is returned while a SceneStateProvider is set, so those scenes always render
			// uncached.
			if (worldCache != null && scene.TryGetWorldKey(out var key))
			{
				// On a hit the cached image stands in for the whole layer walk, and RenderWorld is
				// not called.
				if (!worldCache.TryDraw(in key, camera))
				{
					// Begin may decline; this compose then renders uncached.
					var cached = worldCache.Begin(in key, camera);
					// If RenderWorld throws, validated stays false, so End rejects the partial
					// capture while the exception still propagates.
					var validated = false;
					try
					{
						RenderWorld(scene, camera, contextFor);
						validated = true;
					}
					finally
					{
						// End is called only for a capture that Begin accepted; a declined Begin
						// never gets an End.
						if (cached) worldCache.End(validated);
					}
				}
			}
			else RenderWorld(scene, camera, contextFor);
			// Overlays are drawn after the world, on top of it, on every compose and never cached.
			// Without overlays, contextFor is called once at most.
			if (scene.Overlays.Count > 0)
			{
				// Pixel-sized identity viewport matching the camera. It throws if the camera
				// reports a non-positive pixel size.
				var overlayViewport = new ScreenViewport(camera.WidthPx, camera.HeightPx);
				scene.Overlays.Render(contextFor(overlayViewport), overlayViewport);
			}
		}

		/// <summary>
		/// The world layer walk. With a <see cref="MapScene.SceneStateProvider"/>, the layers draw
		/// under the provided state via <see cref="IRenderContext.BeginScene"/> (a null state skips
		/// the layers for this compose); otherwise they draw with <paramref name="contextFor"/>.
		/// </summary>
		private static void RenderWorld(MapScene scene, IViewport camera, Func<IViewport, IRenderContext> contextFor)
		{
			var layerContext = contextFor(camera);
			var provider = scene.SceneStateProvider;
			if (provider != null)
			{
				// A null state skips the layers but still returns, after contextFor(camera) has
				// already been called.
				if (provider() is SceneState state)
				{
					// The scope closes right after the walk, so the constants cover only this
					// layer pass. This path gives the layers a null context factory.
					using (layerContext.BeginScene(in state)) scene.Layers.Render(layerContext, camera, null);
				}
				return;
			}
			// Only the plain path hands contextFor down to the layers.
			scene.Layers.Render(layerContext, camera, contextFor);
		}
	}
}
