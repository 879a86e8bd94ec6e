using System;
using System.Collections.Generic;

using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A contour's value labels, drawn on the text-shape pass.
    ///
    /// The labels are read from the parent layer's <see cref="ContourMapLayer.Labels"/>, 
    /// baked into ordinary shapes by a <see cref="LabelShapeBaker"/> and drawn through 
    /// an internal <see cref="ShapeSetLayer"/>.
    /// </summary>
    public sealed class ContourLabelMapLayer : MapLayer
    {
        private readonly ContourMapLayer m_lines;
        private readonly Func<EVRALIX.Common.OpenGL.Viewer> m_viewer;

        /// <summary>The shape layer the baked labels are drawn through.</summary>
        private readonly ShapeSetLayer m_shapes = new() { Name = "Contour labels" };

        /// <summary>
        /// Reused on every render and cleared first, so shapes from an earlier frame never carry
        /// over.
        /// </summary>
        private readonly List<ShapeSetLayer.Shape> m_scratch = new();

        public ContourLabelMapLayer(ContourMapLayer lines, Func<EVRALIX.Common.OpenGL.Viewer> viewer)
        {
            m_lines = lines ?? throw new ArgumentNullException(nameof(lines));
            // The viewer is resolved on each render, not at construction.
            m_viewer = viewer ?? throw new ArgumentNullException(nameof(viewer));
            this.Name = "Contour labels";
            this.IsSelectable = false;
        }

        /// <summary>
        /// The transform applied to the label positions when they are baked into the view.
        /// </summary>
        public ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation LayerToView { get; set; }

        public override void Render(IRenderContext ctx, IViewport view)
        {
            EVRALIX.Visualization.Contouring.EE_Contour contour = m_lines.Contour;
            if (contour is null)
                return;

            float[] levels = contour.Levels;
            if (levels is null || levels.Length == 0)
                return;

            // Label positions are still in contour coordinates, and this baker applies LayerToView
            // to them. This is a different transform property from the lines layer's.
            LabelShapeBaker baker = new()
            {
                Viewer = m_viewer(),
                ToViewer = LayerToView,
                FromViewer = null
            };

            m_scratch.Clear();
            // Labels are rebuilt only while the lines layer renders. The lines layer must render
            // earlier in the same frame, or these labels come from the previous frame.
            foreach (var label in m_lines.Labels)
                baker.Bake(m_scratch, label);

            m_shapes.SetShapes((IEnumerable<ShapeSetLayer.Shape>)m_scratch);
            ((MapLayer)m_shapes).Render(ctx, view);
        }
    }

    /// <summary>
    /// Contour-level to display-unit conversion for contour labels.
    /// </summary>
    public static class ContourLabelUnits
    {
        /// <summary>
        /// Model->display conversion, or <c>null</c> where either unit is missing.
        /// </summary>
        public static System.Func<float, double> Converter(EVRALIX.Common.UnitConversion.Units modelUnits,
                                                           EVRALIX.Common.UnitConversion.Units displayUnits)
        {
            // Callers must handle a null converter.
            if (modelUnits is null || displayUnits is null)
                return null;

            return level => EVRALIX.Common.UnitConversion.Units.Convert(level, modelUnits, displayUnits);
        }
    }
}
