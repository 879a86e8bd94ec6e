/*
 * Abstract base for map layers that holds the common flags and raises Invalidated whenever one of
 * them actually changes, so listeners can redraw. Subclasses must supply Render and may override
 * GetLegend. Hit testing is delegated to ISpatialQueryable when a subclass implements it, and the
 * nearest result is kept.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Visualization.Query;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Visualization.Layers
{
	/// <summary>Base class shared by every layer.</summary>
	public abstract class MapLayer
	{
		private string _name = string.Empty;
		private bool _visible = true;
		private bool _isSelectable = true;
		private bool _isEditable;
		private bool _isLabeled;

		/// <summary>
		/// Each setter goes through SetField, so assigning the current value again raises no
		/// Invalidated event.
		/// </summary>
		public virtual string Name { get => _name; set { if (SetField(ref _name, value)) Invalidate(); } }
		public virtual string DisplayName => Name;
		public virtual bool Visible { get => _visible; set { if (SetField(ref _visible, value)) Invalidate(); } }
		public virtual bool IsSelectable { get => _isSelectable; set { if (SetField(ref _isSelectable, value)) Invalidate(); } }
		public virtual bool IsEditable { get => _isEditable; set { if (SetField(ref _isEditable, value)) Invalidate(); } }
		public virtual bool IsLabeled { get => _isLabeled; set { if (SetField(ref _isLabeled, value)) Invalidate(); } }
		public virtual bool IsScreenSpace => false;

		/// <summary>Draws the layer into <paramref name="ctx"/> (whose coordinate space matches <paramref name="view"/>).</summary>
		public abstract void Render(IRenderContext ctx, IViewport view);

		public event EventHandler? Invalidated;

		/// <summary>
		/// Hit-tests <paramref name="screenPoint"/>; returns the closest feature within <paramref name="tolerancePx"/>, or null.
		/// Layers implement <see cref="EVRALIX.Visualization.Query.ISpatialQueryable"/> to participate.
		/// </summary>
		public virtual FeatureHit? HitTest(OpenTK.Mathematics.Vector2d screenPoint, double tolerancePx, IViewport view)
		{
			// A layer that does not implement ISpatialQueryable can never be hit.
			if (this is not ISpatialQueryable q) return null;
			FeatureHit? best = null;
			foreach (var hit in q.Query(SpatialFilter.Point(screenPoint, tolerancePx), view))
			{
				// The strict less-than keeps the first of several equally distant hits. An empty
				// query result leaves best null.
				if (best is null || hit.ScreenDistance < best.ScreenDistance) best = hit;
			}
			return best;
		}

		/// <summary>
		/// By default a layer has no legend.
		/// </summary>
		public virtual LegendContent? GetLegend() => null;

		protected void Invalidate() => Invalidated?.Invoke(this, EventArgs.Empty);

		/// <summary>
		/// Returns true only when the default equality comparer finds the values different, letting
		/// setters skip invalidation when nothing changed.
		/// </summary>
		protected static bool SetField<T>(ref T field, T value)
		{
			if (EqualityComparer<T>.Default.Equals(field, value)) return false;
			field = value;
			return true;
		}
	}
}
