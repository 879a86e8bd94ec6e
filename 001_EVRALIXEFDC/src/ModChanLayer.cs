using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using SymbolStyle = EVRALIX.Common.Geometry.SymbolStyle;

namespace EVRALIX.EFDC
{
  /// <summary>
  /// Two bake paths run side by side, each with its own stamp: SyncNative fills ShapeLayer for the
  /// plan view, and SyncSceneShapes fills m_sceneLayer for the 3D scene.
  /// </summary>
  public class ModChanLayer : EFDC_Layer, ILayerNativeRender
  {

    // backing fields for public members
    protected Boolean m_isBottom = false;
    protected Boolean m_ShowSymbol = true;
    protected Single m_offset = 0.1F;

    /// <summary>
    /// The plan-view stamp reads this pen's color, width and dash on every sync. Assigning or
    /// mutating it re-bakes without an explicit Invalidate.
    /// </summary>
    public Pen Style = new(Color.Magenta, 1.5F); 

    public ModChanLayer(Int32 id)
      : base(id)
    {
      InitContexMenu();

      // Set the layer type.
      this.m_type = EVRALIX.Common.ViewLayers.LayerType.ModChan;
    }

    public ModChanLayer(Int32 id, Model model)
      : this(id)
    {
      ID = id;

      m_model = model;
      // With a null model the bounds and coordinate system are left as the base set them.
      if (m_model != null)
      {
        Bounds.SetLimX(model.Grid.Xmin, model.Grid.Xmax);
        Bounds.SetLimY(model.Grid.Ymin, model.Grid.Ymax);
        this.UpdateCoordSys();
      }
    }

    public ModChanLayer(Int32 id, Model model, Parameter.Parameter par, Boolean isView3D)
      : this(id, model)
    {
      this.StampGridFamilyIdentity(par, isView3D);
      // The channel layer carries no legend or label list.
      this.IsLegendOn = false;
      this.IsLabeled = false;
    }

    public override void ChangePropertiesClick(object sender, EventArgs e)
    {
      LayerSettingsEditor.Current.EditProperties(this, this.Manager.Parent);
      this.m_manager.RefreshData();
    }

    // The channel centerlines and their host/receiver symbols, owned by the
    // runtime shape layer.
    public ShapeSetLayer ShapeLayer => _shapeLayer ??= new ShapeSetLayer { Name = "ModChan" };
    private ShapeSetLayer? _shapeLayer;

    // The native layers the scene drives — just the shape layer, kept gated
    // by SyncNative.
    private NativeLayerSet? _native;
    private NativeLayerSet Native => _native ??= new NativeLayerSet(ShapeLayer);

    public override IReadOnlyList<MapLayer>? NativeLayers => Native.Layers;

    // The last-baked state, so an identical re-sync does not re-bake.
    private ShapeState m_shapeStamp;
    private Boolean m_shapeStamped;

    // Count of record bakes, for tests.
    public Int32 ShapeBakes { get; private set; }

    // Drops the memoized bake.
    public override void ClearDisplayList()
    {
      // The revision bump re-bakes the centerlines on the next sync.
      this.Native.Invalidate();
      m_sceneStamp = default;
    }

    // Bakes the centerlines into the shape layer — a 2D Stroke per channel
    // pair and, when labeled, a host/receiver symbol pair sized to the
    // smaller cell dimension.
    public override void SyncNative(Viewer? viewer)
    {
      // Gate sets the shape layer's visibility even when it returns false. While hidden or
      // viewerless the stamp is kept, so showing the layer again with unchanged inputs does not
      // re-bake.
      if (!this.Native.Gate(m_visible, viewer))
        return;
      // This runs before the stamp is built because _toViewer is one of the stamped inputs.
      this.UpdateTransformations(viewer);

      var chans = this.m_model?.ModChan?.SegChan;
      // The channel list is stamped by reference, so edits made in place to the same list re-bake
      // only through Count or a Revision bump from ClearDisplayList.
      ShapeState state = new(
        chans, chans?.Count ?? 0, IsLabeled, this.Style.Color.ToArgb(),
        this.Style.Width, (Int32)(this.Style.DashStyle), m_isBottom, m_offset,
        this._toViewer, this.Native.Revision);
      // The flag makes the first sync always bake, even if its state happens to equal the default
      // struct.
      if (m_shapeStamped && state.SameBake(in m_shapeStamp))
        return;
      m_shapeStamp = state;
      m_shapeStamped = true;
      this.ShapeBakes++;
      // A null channel list still bakes, giving an empty shape list that clears any earlier
      // shapes.
      this.ShapeLayer.SetShapes(this.BuildShapes());
    }

    private ICoordinateTransform2D? m_toView;

    protected List<ShapeSetLayer.Shape> BuildShapes()
    {
      // The lambda reads _toViewer at each call, so a later transform swap is seen without
      // rebuilding this wrapper.
      if (m_toView == null)
        m_toView = new ProjNetTransform2D(() => _toViewer);

      var shapes = new List<ShapeSetLayer.Shape>();
      var chans = this.m_model?.ModChan?.SegChan;
      if (chans == null)
        return shapes;

      PenStyle style = MapLayerBridge.ToPenStyle(this.Style);
      // A zero or negative pen width is drawn at width 1.
      if (style.Width <= 0)
        style = style with { Width = 1f };
      // A pen with a custom dash style draws no centerlines.
      bool solid = this.Style.DashStyle != DashStyle.Custom;

      if (solid)
        foreach (var chan in chans)
        {
          var c1 = chan.Host(this.m_model);
          var c2 = chan.Reciever(this.m_model);
          // A channel whose host or receiver cell does not resolve is skipped. The labels pass
          // skips it the same way.
          if (c1 == null || c2 == null) continue;

          Point3D p1 = c1.Center(m_isBottom, m_offset);
          Point3D p2 = c2.Center(m_isBottom, m_offset);
          shapes.Add(new ShapeSetLayer.Stroke(
            [ToView(p1.X, p1.Y), ToView(p2.X, p2.Y)], style));
        }

      // Labels: a circle at the host cell, a square at the receiver, both in
      // the pen's color and scaled to a quarter of the smaller cell dimension
      // in model space.
      if (this.IsLabeled)
        foreach (var chan in chans)
        {
          var c1 = chan.Host(this.m_model);
          var c2 = chan.Reciever(this.m_model);
          if (c1 == null || c2 == null) continue;

          Point3D p1 = c1.Center(m_isBottom, m_offset);
          Point3D p2 = c2.Center(m_isBottom, m_offset);
          // The symbol size is a quarter of the smallest of the four cell sides. For example, host
          // 100×50 and receiver 80×120 give dx = 50, so symbols of 12.5.
          Single dx1 = c1.DX < c1.DY ? c1.DX : c1.DY;
          Single dx2 = c2.DX < c2.DY ? c2.DX : c2.DY;
          Single dx = dx1 < dx2 ? dx1 : dx2;
          // Symbols are baked even when a custom dash suppresses the lines.
          SymbolShapeBridge.Bake(shapes, SymbolStyle.Circle, p1.X, p1.Y,
            0.25 * dx, m_toView, style, this.Style.Color);
          SymbolShapeBridge.Bake(shapes, SymbolStyle.Square, p2.X, p2.Y,
            0.25 * dx, m_toView, style, this.Style.Color);
        }

      return shapes;
    }

    private Vector3d ToView(Double x, Double y)
    {
      (x, y) = Cartography.Transform(_toViewer, x, y);
      // The plan view always flattens to z = 0.
      return new Vector3d(x, y, 0);
    }

    // The 3D scene arm of this 2D shape layer — the same centerlines and
    // host/receiver symbols, elevated to the layer of interest and handed
    // to the scene to draw.
    public override bool DrawScene(IRenderContext ctx, in SceneState state, IViewport view)
    {
      if (!m_visible)
        return false;

      this.UpdateTransformations(m_viewer);

      // A null result means there is no channel list or nothing was baked, so DrawScene reports
      // false.
      ShapeSetLayer? layer = this.SyncSceneShapes();
      if (layer == null)
        return false;

      SceneLayerBridge.Render(ctx, in state, layer, view);
      return true;
    }

    // The scene arm's bake stamp, with ToViewer added so a transform swap
    // re-bakes.
    private (Object SegChan, Int32 Count, Boolean Labeled, Int32 Color, Single Width, Boolean Custom, Boolean IsBottom, Single Offset, Object ToViewer) m_sceneStamp;

    // Builds the scene line records, keyed on the channel list, the label
    // flag, the style, and the view; an unchanged stamp keeps the existing
    // shapes.
    protected ShapeSetLayer? SyncSceneShapes()
    {
      var chans = this.m_model?.ModChan?.SegChan;
      if (chans == null)
        return null;

      var stamp = ((Object)chans, chans.Count, this.IsLabeled, this.Style.Color.ToArgb(),
        this.Style.Width, this.Style.DashStyle == DashStyle.Custom, m_isBottom, m_offset, (Object)_toViewer);
      // Because chans is non-null here, the first call never equals the default stamp and always
      // bakes.
      if (!stamp.Equals(m_sceneStamp))
      {
        m_sceneToView ??= new ProjNetTransform2D(() => _toViewer);

        var shapes = new List<ShapeSetLayer.Shape>();
        // Only color and width are carried into the scene pen. Width falls back to 1 when it is
        // not positive.
        PenStyle style = new(this.Style.Color, this.Style.Width > 0 ? this.Style.Width : 1f);
        if (this.Style.DashStyle != DashStyle.Custom)
          foreach (var chan in chans)
          {
            var c1 = chan.Host(this.m_model);
            var c2 = chan.Reciever(this.m_model);
            if (c1 == null || c2 == null) continue;

            Point3D p1 = c1.Center(m_isBottom, m_offset);
            Point3D p2 = c2.Center(m_isBottom, m_offset);
            // Line ends take x and y from the cell's Xc/Yc and only z from Center, while the
            // symbols below use all three Center coordinates.
            shapes.Add(new ShapeSetLayer.Stroke(
              [ToSceneView(c1.Xc, c1.Yc, p1.Z), ToSceneView(c2.Xc, c2.Yc, p2.Z)], style));
          }

        if (this.IsLabeled)
          foreach (var chan in chans)
          {
            var c1 = chan.Host(this.m_model);
            var c2 = chan.Reciever(this.m_model);
            if (c1 == null || c2 == null) continue;

            Point3D p1 = c1.Center(m_isBottom, m_offset);
            Point3D p2 = c2.Center(m_isBottom, m_offset);
            Single dx1 = c1.DX < c1.DY ? c1.DX : c1.DY;
            Single dx2 = c2.DX < c2.DY ? c2.DX : c2.DY;
            Single dx = dx1 < dx2 ? dx1 : dx2;
            SymbolGlyphBridge.Bake(shapes, SymbolStyle.Circle,
              p1.X, p1.Y, p1.Z, 0.25f * dx, style, m_sceneToView);
            SymbolGlyphBridge.Bake(shapes, SymbolStyle.Square,
              p2.X, p2.Y, p2.Z, 0.25f * dx, style, m_sceneToView);
          }

        // The scene layer is created on the first bake and reused afterwards.
        m_sceneLayer ??= new ShapeSetLayer { Name = "ModChan3D" };
        m_sceneLayer.SetShapes(shapes);
        m_sceneStamp = stamp;
      }

      // An empty bake is treated the same as no layer.
      return m_sceneLayer is { Shapes.Count: > 0 } ? m_sceneLayer : null;
    }

    // Model space through the scene transform to layer-of-interest view
    // space; z rides the packed Vector3d.
    private ShapeSetLayer? m_sceneLayer;
    private ICoordinateTransform2D? m_sceneToView;
    private Vector3d ToSceneView(Double x, Double y, Double z)
    {
      m_sceneToView?.Transform(x, y, out x, out y);
      return new Vector3d(x, y, z);
    }

    public override ContextMenuStrip InitContexMenu()
    {
      m_menu = new ContextMenuStrip();
      m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, this.ChangePropertiesClick));
      if (!m_isView3D)
        m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, this.ViewExtentClick));
      m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, this.ModifyDataClick));
      m_menu.Items.Add(new ToolStripMenuItem("Remove", null, this.RemoveLayerClick));
      return m_menu;
    }

    public override void WriteIniFile(StreamWriter fo, String Section)
    {
      base.WriteIniFile(fo, Section);
      // These keys must match those read in ReadIniFile.
      fo.WriteLine("IsVisibleSymb={0}", m_ShowSymbol);

      IniWriter.WritePen(fo, "Style", Style);
    }
    public override void ReadIniFile(IniFile fi, String Section)
    {

      base.ReadIniFile(fi, Section);
      // A file without this key loads with symbols shown.
      m_ShowSymbol = fi.ReadBoolean(Section, "IsVisibleSymb", true);

      // The loaded pen replaces Style as a whole. The changed values re-bake through the plan-view
      // stamp.
      Style = fi.ReadPen(Section, "Style");
    }

    // The record-bake stamp: the channel list (reference — the revision
    // counter sees edits), the label flag, the style, the geometry inputs,
    // and the coordinate transform.
    private readonly record struct ShapeState(
      Object? SegChan, Int32 Count, Boolean Labeled, Int32 Color, Single Width,
      Int32 Dash, Boolean IsBottom, Single Offset, Object? ToViewer, Int32 Revision)
    {
      /// <summary>
      /// SegChan and ToViewer use object ==, which is reference equality. Width and Offset use
      /// Equals, so NaN matches NaN and does not re-bake on every sync.
      /// </summary>
      public Boolean SameBake(in ShapeState o) =>
        this.SegChan == o.SegChan && this.Count == o.Count
        && this.Labeled == o.Labeled && this.Color == o.Color
        && this.Width.Equals(o.Width) && this.Dash == o.Dash
        && this.IsBottom == o.IsBottom && this.Offset.Equals(o.Offset)
        && this.ToViewer == o.ToViewer && this.Revision == o.Revision;
    }

  }
}
