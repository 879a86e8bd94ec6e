using System;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using OpenTK.Mathematics;
using System.Collections.Generic;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.OpenGL;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using VizLayers = EVRALIX.Visualization.Layers;
using VizStyles = EVRALIX.Visualization.Styles;

namespace EVRALIX.EFDC;

/// <summary>
/// Draws the internal boundaries of an MPI-partitioned mesh — the faces between subdomain
/// ranks — derived from the loaded grid through <see cref="SubDomainBoundaryFaces"/>, with
/// the labels from <c>Grid.MPI_SubDomain</c>. With <see cref="OuterEdge"/> the outer edge of
/// the mesh is drawn too.
/// <para>
/// <see cref="SubDomainBoundaryFaces.Corners"/> hands back the nodes of each face, so the
/// boundary sits <b>on</b> the shared edge. The segments are exposed through
/// <see cref="MapLayer"/> for rendering.
/// </para>
/// </summary>
public sealed class SubDomainBoundaryLayer : EVRALIX.EFDC_Layer, EVRALIX.Common.ViewLayers.ILayerNativeRender
{
        /// <summary>
        /// Any difference in the grid, its cell list, the label stamp, the native revision, the
        /// outer-edge switch or the view transform makes the stamp unequal and forces a re-bake.
        /// </summary>
        private readonly record struct BakeState(
            object Grid, object Cells, int Labels, int Revision, bool OuterEdge, object ToViewer)
        { }
    #region layer members

    /// <summary>Holds the baked segments for the renderer. Created on first access.</summary>
    private SubDomainBoundaryMapLayer? m_mapLayer;

    /// <summary>
    /// The retained native layer set wrapping <see cref="MapLayer"/>. Created on first access.
    /// </summary>
    private NativeLayerSet m_native;

        /// <summary>The geometry + spatial-transform inputs of the last bake — <see cref="SyncNative"/>
        /// re-bakes only when this changes.</summary>
    private BakeState m_bakeStamp;

    /// <summary>False until the first bake.</summary>
    private bool m_baked;

    /// <summary>
    /// Whether <see cref="SubDomainBoundaryFaces.Compute"/> also emits the faces on the
    /// outer mesh edge, in addition to the exchange edges between subdomains.
    /// </summary>
    private bool m_outerEdge;
    /// <summary>
    /// Initializes a subdomain-boundary layer.
    /// </summary>
    /// <param name="id">Layer ID.</param>
    public SubDomainBoundaryLayer(int id) : base(id)
    {
      // Default line: black, 2 wide.
      m_line = new Pen( Color.Black, 2 );
    }

    /// <summary>
    /// Initializes a subdomain-boundary layer for a model.
    /// </summary>
    /// <param name="id">Layer ID.</param>
    /// <param name="model">Owning model.</param>
    public SubDomainBoundaryLayer(int id, Model model) : this(id)
    {
            m_model = model;
            // m_model must be set first, because UpdateBounds returns early while it is null.
            UpdateCoordSys();
            UpdateBounds();
        }

        /// <summary>
        /// Initializes a subdomain-boundary layer and stamps its grid-family content identity.
        /// </summary>
        public SubDomainBoundaryLayer(int id, Model model, EVRALIX.EFDC.Parameter.Parameter par, bool isView3D)
            : this(id, model)
        {
            StampGridFamilyIdentity(par, isView3D);
        }

        /// <summary>
        /// Include the outer mesh edge, not just the exchange edges between
        /// subdomains. Re-bakes on the next <c>SyncNative</c>.
        /// </summary>
        public bool OuterEdge
        {
            get { return m_outerEdge; }
            // The setter does not invalidate anything itself. m_outerEdge is part of the bake
            // stamp, so the next SyncNative sees the change.
            set { m_outerEdge = value; }
        }

        /// <summary>Emitted-face count of the last bake — each face is two
        /// segment points. Zero for a serial/undecomposed grid, where there are no subdomains.</summary>
        public int FaceCount => MapLayer.Segments.Length / 2;

        /// <summary>Core <c>MapLayer</c> that renders the baked segments.</summary>
        public SubDomainBoundaryMapLayer MapLayer => m_mapLayer ??= new SubDomainBoundaryMapLayer(this);

        /// <summary>
        /// Creating the native set also creates MapLayer, which is its only layer.
        /// </summary>
        private NativeLayerSet Native => m_native ??= new NativeLayerSet(new VizLayers.MapLayer[] { MapLayer });

    /// <inheritdoc />
    public override void UpdateBounds()
    {
      if (m_model?.Grid is null) { return; }

            // Framing spans the whole mesh.
            Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
            Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
        }

        /// <summary>
        /// The retained layer set rendered for this layer.
        /// </summary>
        public override System.Collections.Generic.IReadOnlyList<EVRALIX.Visualization.Layers.MapLayer> NativeLayers =>
            Native.Layers;

        /// <summary>Invalidates the retained set so the next <c>SyncNative</c> re-bakes.</summary>
        public override void ClearDisplayList() => Native.Invalidate();

        /// <summary>
        /// Realises the boundary set WITHOUT OpenGL. A false <c>IsVisible</c> or a missing grid
        /// closes the gate and leaves the set unbaked.
        /// </summary>
        /// <remarks>
        /// Re-baked only when the geometry, the labels, the outer-edge switch or the spatial
        /// transform changed.
        /// </remarks>
        public override void SyncNative(EVRALIX.Common.OpenGL.Viewer? viewer)
        {
            // A null viewer keeps the last one seen.
            if (viewer is not null) { m_viewer = viewer; }

            // When the gate is closed no bake happens, and MapLayer keeps the segments of the
            // previous bake.
            if (!Native.Gate(m_visible && m_model?.Grid is not null, viewer, false))
            {
                return;
            }
            // This must run before Bake: the stamp includes _toViewer, and ToView transforms the
            // segments with it.
            UpdateTransformations(viewer);
            // The gate condition already required m_model.Grid to be non-null.
            Bake(m_model!.Grid);
        }

        /// <summary>Derives the faces and stages their segments on <see cref="MapLayer"/>,
        /// unless the inputs match those of the last bake.
        /// </summary>
        private void Bake(Grid grid)
        {
            var stamp = new BakeState(
                grid, grid.Cells, grid.MPI_SubDomainStamp(), Native.Revision, m_outerEdge, _toViewer);
            // m_baked makes the first call always bake, whatever the default stamp holds.
            if (m_baked && stamp.Equals(m_bakeStamp))
            {
                return;
            }

            m_bakeStamp = stamp;
            m_baked = true;

            var faces = SubDomainBoundaryFaces.Compute(grid, grid.MPI_SubDomain(), m_outerEdge);
            // Two points per face, in the order Corners returns them.
            var segments = new Vector3d[faces.Count * 2];
            for (int f = 0; f < faces.Count; ++f)
            {
                Cell cell = grid.Cells[faces[f].Cell];
                (int a, int b) = SubDomainBoundaryFaces.Corners(cell, faces[f].Side);
                // Item1 and Item2 of a node are passed to ToView as x and y.
                segments[2 * f] = ToView(cell.Nodes[a].Item1, cell.Nodes[a].Item2);
                segments[2 * f + 1] = ToView(cell.Nodes[b].Item1, cell.Nodes[b].Item2);
            }
            MapLayer.Segments = segments;
        }

        /// <summary>Transforms a model point into view coordinates with the layer's
        /// current transform.</summary>
        private Vector3d ToView(double x, double y)
        {
            (double vx, double vy) = EVRALIX.Common.Mapping.Cartography.Transform(_toViewer, x, y);
            return new Vector3d(vx, vy, 0.0);
        }

        /// <summary>
        /// A single line entry in the layer's style; null when there is no grid or no face.
        /// </summary>
        public override VizLayers.LegendContent? GetLegend()
        {
            // No legend entry for a serial grid, where no face was emitted.
            if (m_model?.Grid == null || FaceCount == 0) return null;
            var items = new List<VizLayers.LegendItem>();

            items.Add(new VizLayers.LegendLine(Name.Trim(), EVRALIX.Common.ViewLayers.MapLayerBridge.ToPenStyle(LineStyle)));
            return new VizLayers.LegendContent(Name, items);
        }

    #endregion
    #region menu functions

    /// <inheritdoc />
    public override ContextMenuStrip? InitContexMenu()
    {
      m_menu = new ContextMenuStrip();

      m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
      m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
      m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));

      return m_menu;
    }

    /// <inheritdoc />
    public override void ChangePropertiesClick(object? sender, EventArgs e)
    {
      if (LayerSettingsEditor.Current.EditProperties(this, Manager!.Parent))
      {
        OnPropertiesChanged(sender, e);
      }
    }

    #endregion

    /// <inheritdoc />
    public override void WriteIniFile(StreamWriter fo, string Section)
    {
      base.WriteIniFile(fo, Section);
            // Written through the format string, so the value appears as True or False.
            fo.WriteLine("OuterEdge={0}", m_outerEdge);
    }

    /// <inheritdoc />
    public override void WriteIniFile(IniFile fi, string Section)
    {
      base.WriteIniFile(fi, Section);
            fi.WriteBoolean(Section, "OuterEdge", m_outerEdge);
    }

    /// <inheritdoc />
    public override void ReadIniFile(IniFile fi, string Section)
    {
      base.ReadIniFile(fi, Section);
            // A missing setting reads false.
            m_outerEdge = fi.ReadBoolean(Section, "OuterEdge", false);
            ReDraw();
        }
    }
