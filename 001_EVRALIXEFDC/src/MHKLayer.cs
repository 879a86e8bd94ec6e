/*
 * Builds and draws the model's marine hydrokinetic devices in two ways: a 2D native map layer puts
 * a square marker on each MHK grid cell and syncs labels through a NativeLayerSet, and a 3D path
 * loads Collada turbine and optional support meshes and clones them once per device into
 * m_objects. LoadDevices picks between LoadTurbines, which scales meshes from each device type's
 * dimensions and can spread several devices across one cell or merge fractional devices across
 * cells, and LoadObjects, which places one copy per cell at its center. Both loaders hand
 * AddObject a position and scale, and AddObject appends the finished copies to m_objects.
 * DrawScene then renders them through SyncScene. SyncScene rebuilds its scene objects only when
 * the m_objects list instance or its count changes, and refreshes transforms, materials and
 * visibility on every pass.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.InputDataModels.MarineHydrokinetic;
using EVRALIX.Visualization.Layers;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using EVRALIX.Common.SystemHelpers;
using OpenTK.Mathematics;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
  /// <summary>
  /// Layer that renders the marine hydrokinetic devices of the model.
  /// </summary>
  public class MHKLayer : EFDC_Layer, ILayerNativeRender
  {
    /// <summary>
    /// Created lazily by MapLayer. Its view transform is a delegate that reads _toViewer at render
    /// time, so later transformation updates are picked up without rebuilding the layer.
    /// </summary>
    private MHKMapLayer m_mapLayer;

    private NativeLayerSet m_native;

    // ---- Engine-neutral, retained render stream ---------
    // The per-device 3D objects in m_objects repacked into the engine's neutral SceneObjectLayer.
    private SceneObjectLayer m_sceneLayer;
    /// <summary>
    /// m_sceneBuilt, m_sceneBuiltRef and m_sceneBuiltCount are written together in SyncScene.
    /// Setting m_sceneBuilt to null forces the next pass to rebuild.
    /// </summary>
    private List<(Object3D bundle, SceneObject obj)> m_sceneBuilt;  // per-bundle pairing built from m_objects
    private object m_sceneBuiltRef;   // reference token of the m_objects list the cache was built from
    private int m_sceneBuiltCount;    // element count of that list when built

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="id">layer id</param>
    /// <param name="model">model</param>
    public MHKLayer(int id, Model model) : base(id, model)
    {
    }

    /// <summary>
    /// Ties the layer's geometry identity to the MHK parameter and files it under the References
    /// group.
    /// </summary>
    public MHKLayer(int id, Model model, bool isView3D) : this(id, model)
    {
      StampGeometryIdentity(model.GetParameter(Parameters.MHK), "MHK");
      Group = Group.References;

      // MHK/turbine uses the shared v2 symbol legend.
      IsLegendOn = false;
      IsView3D = isView3D;
    }

    /// <summary>
    /// Only a setting equal to true selects the per-device-type layout. Any other value gives one
    /// copy per MHK cell at unit mesh scale.
    /// </summary>
    public void LoadDevices()
    {
      if (m_model.MHK.UseDeviceSettings == true)
      {
        LoadTurbines();
      }
      else
      {
        LoadObjects();
      }
    }

    // MHK/turbine symbol legend is the shared neutral v2 builder — no view to capture.
    public override EVRALIX.Visualization.Layers.LegendContent GetLegend()
    {
      return BuildSymbolLegend();
    }

    // ===== Native render-graph path =====================================================
    // The MHK cell markers + their labels as native MapLayers.  Reuses EFDC_Layer.m_label_list
    // to build the label ShapeSetLayer (NativeLayerSet.SyncLabels).

    public MHKMapLayer MapLayer => m_mapLayer
        ??= new MHKMapLayer(this) { LayerToView = new ProjNetTransform2D(() => _toViewer) };

    public ShapeSetLayer LabelLayer => Native.Labels;

    /// <summary>
    /// Created on first use and wraps the single MHK map layer together with a label layer named
    /// "MHK labels".
    /// </summary>
    private NativeLayerSet Native => m_native ??= new NativeLayerSet("MHK labels", new MapLayer[] { MapLayer });

    public override System.Collections.Generic.IReadOnlyList<MapLayer> NativeLayers => Native.Layers;

    public int LabelBakes => Native.LabelBakes;

    /// <summary>
    /// The native layers are invalidated before the base clear runs, so the next SyncNative
    /// rebuilds them from current data.
    /// </summary>
    public override void ClearDisplayList()
    {
      Native.Invalidate();
      base.ClearDisplayList();
    }

    /// <summary>
    /// Nothing is refreshed when Native.Gate rejects the current visibility, viewer and label
    /// state. Transformations are updated before the labels so that SyncLabels gets the current
    /// _toViewer and _fromViewer.
    /// </summary>
    public override void SyncNative(Viewer viewer)
    {
      if (!Native.Gate(m_visible, viewer, IsLabeled))
        return;

      UpdateTransformations(viewer);

      if (IsLabeled)
        Native.SyncLabels(viewer, m_label_list, _toViewer, _fromViewer);
    }


    /// <summary>
    /// Method to load the objects from .Dae file to the OpenGL viewer object
    /// </summary>
    public void LoadObjects()
    {
      // A missing turbine file returns early and leaves the existing objects untouched.
      if (!System.IO.File.Exists(m_model.MHK.Turbine.FileName))
        return;

      List<object> turbineParts = new List<object>();
      List<object> supportParts = new List<object>();
      Bounds turbineBounds = new Bounds();
      Bounds supportBounds = new Bounds();
      
      {
        // The viewer bounds centroid is mapped through _toViewer and passed to the Collada loader
        // as the model centroid.
        double x = 0;
        double y = 0;

        (x, y) = Cartography.Transform(_toViewer, (double)Viewer.Bounds.Centroid.X, (double)Viewer.Bounds.Centroid.Y);

        Point3D modelCentroid = new Point3D(x, y, Viewer.Bounds.Centroid.Z);

        // Objects are replaced only when the turbine mesh loads and there is at least one MHK
        // cell. Otherwise the earlier object list stays.
        if (ColladaModel.LoadColladaFile(m_model.MHK.Turbine.FileName, turbineParts, modelCentroid, turbineBounds, Viewer, true) && m_model.MHK.Cells != null && m_model.MHK.Cells.Count > 0)
        {
          Objects = new List<object>();
          List<object> support = null;
          if (m_model.MHK.Support.IsShow && File.Exists(m_model.MHK.Support.FileName))
          {
            // The support mesh is used only if it loaded with at least one part. Otherwise
            // turbines are placed on their own.
            if (ColladaModel.LoadColladaFile(m_model.MHK.Support.FileName, supportParts, modelCentroid, supportBounds, Viewer, true))
              if (supportParts != null && supportParts.Count > 0)
                support = supportParts;
          }
          // With a unit scale the mesh keeps its loaded size, apart from any scale factor in the
          // turbine settings.
          OpenTK.Mathematics.Vector3 scaleFactorTurbine = new OpenTK.Mathematics.Vector3(1.0f, 1.0f, 1.0f);
          foreach (MHKCell cMHK in m_model.MHK.Cells)
          {
            Cell cell = m_model.Grid.Cells.Where(g => g.Col == cMHK.I && g.Row == cMHK.J).FirstOrDefault();
            if (cell != null)
            {
              Point3D pos = cell.Center(true , 0);
              AddObject(turbineParts, scaleFactorTurbine, m_model.MHK.Turbine.Settings, pos);

              if (support != null)
                AddObject(support, scaleFactorTurbine, m_model.MHK.Support.Settings, pos);
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the bed elevation (VertexBed Z) at the cell's four corner vertices. Col and Row are
    /// 1-based, so Col=3, Row=5 reads VertexMap at [2,4], [2,5], [3,5] and [3,4], going around the
    /// cell.
    /// </summary>
    private float[] GetTopCorners(Cell cell)
    {
      float[] zCorners = new float[4];
      var grid = m_model.Grid;
      var vbed = grid.VertexBed;
      var vwsel = grid.VertexWSEL;
      var vmap = grid.VertexMap;
      int col = cell.Col - 1;
      int row = cell.Row - 1;
      int v0 = vmap[col, row];
      int v1 = vmap[col, row + 1];
      int v2 = vmap[col + 1, row + 1];
      int v3 = vmap[col + 1, row];
      int[] vert = { v0, v1, v2, v3 };
      for (int i = 0; i < 4; i++)
      {
        int v = vert[i];
        zCorners[i] = vbed[v].Z;
      }

      return zCorners;
    }

    /// <summary>
    /// Places device meshes using each MHK cell's device type. Whole DevicesPerCell values spawn
    /// that many devices inside the cell. Fractional values pool consecutive cells until the
    /// fractions reach one device.
    /// </summary>
    public void LoadTurbines()
    {
      Point3D pos = new Point3D();
      Point3D supportPos = new Point3D();
      Point3D trPos = new Point3D();
      double z = 0d;
      float devicePerCell = 0;
      Bounds turbineBounds = new Bounds();
      Bounds supportBounds = new Bounds();

      List<object> turbineParts = new List<object>();
      List<object> supportParts = new List<object>();

      // devicePerCell, trPos and turbineCounter accumulate fractional cells. sing and changed hold
      // the Y stepping direction, and whether it has flipped, for the even and odd spawn branches.
      int devicePerCellCount = 0;
      int turbineCounter = 0;
      int[] sing = { 1, 1 };
      bool[] changed = new bool[2];
      int[] sgn = { 1, 1, 1 };
      int[] sgn1 = { 1, 1, 1 };
      Vector3 scaleFactorTurbine = new Vector3();
      Vector3 scaleFactorSupport = new Vector3();
      float[] zTop;


      double x = 0;
      double y = 0;
      (x, y) = EVRALIX.Common.Mapping.Cartography.Transform(_toViewer, (double)Viewer.Bounds.Centroid.X, (double)Viewer.Bounds.Centroid.Y);
      Point3D modelCentroid = new Point3D(x, y, Viewer.Bounds.Centroid.Z);
      if (File.Exists(m_model.MHK.Turbine.FileName))
      {
        if (EVRALIX.Common.FileFormats.ColladaModel.LoadColladaFile(m_model.MHK.Turbine.FileName, turbineParts, modelCentroid, turbineBounds, Viewer, true))
        {          
          //to get model dimensions
          if (m_model.MHK.Cells != null && m_model.MHK.Cells.Count > 0 && turbineParts != null && turbineParts.Count > 0)
          {
            Objects = new List<object>();
            List<object> support = null;
            if (m_model.MHK.Support.IsShow && File.Exists(m_model.MHK.Support.FileName))
            {
              if (ColladaModel.LoadColladaFile(m_model.MHK.Support.FileName, supportParts, modelCentroid, supportBounds, Viewer, true))
                if (supportParts != null && supportParts.Count > 0)
                  support = supportParts;
            }

            MarineHydrokineticDeviceType mhk = null;
            foreach (MHKCell cMHK in m_model.MHK.Cells)
            {
              Cell cell = m_model.Grid.Cells.Where(g => g.Col == cMHK.I && g.Row == cMHK.J).FirstOrDefault();
              if (cell != null)
              {
                // DeviceTypes is indexed by Type - 1, so device types are numbered from 1.
                mhk = ((EVRALIX.Data.Components.ControlDataContainer<EVRALIX.Data.InputDataModels.MarineHydrokinetic.MarineHydrokinetic>)m_model.MHK).ControlData.DeviceTypes[cMHK.Type - 1];
                // The mesh is scaled to the device's real size. For a width of 10 and a mesh X
                // extent of 2, X and Y scale by 5, and Z is the device height (top minus bottom
                // offset) over the mesh Z extent.
                scaleFactorTurbine.X = (float)((mhk.Device.Width) / (turbineBounds.Max.X - turbineBounds.Min.X));
                scaleFactorTurbine.Y = scaleFactorTurbine.X;
                scaleFactorTurbine.Z = (float)((mhk.Device.TopOffset - mhk.Device.BottomOffset) / (turbineBounds.Max.Z - turbineBounds.Min.Z));
                if (support != null)
                {
                  scaleFactorSupport.Z = (float)((mhk.SupportStructure.TopOffset - mhk.SupportStructure.BottomOffset) / (supportBounds.Max.Z - supportBounds.Min.Z));
                  scaleFactorSupport.X = (float)((mhk.SupportStructure.Width) / (supportBounds.Max.X - supportBounds.Min.X));
                  scaleFactorSupport.Y = scaleFactorSupport.X;
                }

                {
                  // The mean of the four corner bed elevations serves as the cell's base elevation
                  // for all devices placed in it.
                  zTop = GetTopCorners(cell);
                  // Fractional devices: cell positions and base elevations are summed until the
                  // fractions add up to 1, then one device goes at the average. For example, two
                  // 0.5 cells at (0,0) and (10,0) with bases -20 and -22 give one device at (5,0)
                  // with base -21.
                  if (mhk.Device.DevicesPerCell < 1)
                  {
                    //Center the group on the centroid of the cell
                    devicePerCell += mhk.Device.DevicesPerCell;
                    trPos.X += cMHK.X;
                    trPos.Y += cMHK.Y;
                    z = zTop.Average();
                    trPos.Z += (float)z;
                    turbineCounter++;
                    if (devicePerCell >= 1)
                    {
                      trPos.X = trPos.X / turbineCounter;
                      trPos.Y = trPos.Y / turbineCounter;
                      // The mesh is centered halfway between the bottom and top offsets above the
                      // averaged base. pos only carries the Z here.
                      pos.Z = trPos.Z / turbineCounter + (mhk.Device.BottomOffset + ((mhk.Device.TopOffset - mhk.Device.BottomOffset) / 2));
                      devicePerCellCount++;
                      AddObject(turbineParts, scaleFactorTurbine, m_model.MHK.Turbine.Settings, new Point3D(trPos.X, trPos.Y, pos.Z));

                      if (support != null)
                      {
                        pos.Z = trPos.Z / turbineCounter + mhk.SupportStructure.BottomOffset;
                        AddObject(support, scaleFactorSupport, m_model.MHK.Support.Settings, new Point3D(trPos.X, trPos.Y, pos.Z));
                      }

                      // All accumulators are reset so the next fractional group starts empty.
                      devicePerCell = 0;
                      trPos.X = 0;
                      trPos.Y = 0;
                      trPos.Z = 0;
                      turbineCounter = 0;
                    }
                  }
                  else if (mhk.Device.DevicesPerCell >= 1)
                  {
                    //Center the group on the centroid of the cell and spawn the turbines.
                    //Re center on cell center
                    pos.X = (float)cell.Xc;
                    pos.Y = (float)cell.Yc;
                    z = zTop.Average();
                    pos.Z = (float)(z + (mhk.Device.BottomOffset + ((mhk.Device.TopOffset - mhk.Device.BottomOffset) / 2)));
                    supportPos.Z = (float)(z + mhk.SupportStructure.BottomOffset);
                    supportPos.X = pos.X;
                    supportPos.Y = pos.Y;

                    // Row counters and flip flags are reset for each cell, so every cell's layout
                    // starts from its center in the same way.
                    int counterX = 1;
                    int counterY = 1;
                    sing[0] = 1;
                    sing[1] = 1;
                    changed[0] = false;
                    changed[1] = false;

                    // One device is placed per whole unit of DevicesPerCell, and each iteration
                    // counts one device.
                    for (int i = 1; i <= mhk.Device.DevicesPerCell; i++)
                    {
                      devicePerCellCount++;
                      if (i == 1)
                      {
                        AddObject(turbineParts, scaleFactorTurbine, m_model.MHK.Turbine.Settings, pos);

                        if (support != null)
                          AddObject(support, scaleFactorSupport, m_model.MHK.Support.Settings, new Point3D(pos.X, pos.Y, supportPos.Z));
                      }
                      else if (i > 1)
                      {
                        if (i % 2 == 0)
                        {
                          //spawn a turbine along x-axis
                          pos.X += mhk.Device.Width * sgn[0];
                          // Past the cell's right edge, X returns to the MHK cell X and Y moves
                          // half a width per wrap, counterX times, in direction sing[0].
                          if (pos.X > cell.Xc + cell.DX / 2)
                          {
                            pos.X = (float)cMHK.X;
                            pos.Y = (float)(cMHK.Y + (mhk.Device.Width * sgn[1] / 2) * counterX * sing[0]);
                            counterX++;
                          }
                          // Past the top edge, the Y direction flips downward and the offset count
                          // restarts once. Positions still outside the cell are pulled back to the
                          // center Y or to half a width above the bottom edge.
                          if (pos.Y > cell.Yc + cell.DY / 2)
                          {
                            //flip the sign
                            sing[0] = -1;
                            if (!changed[0])
                            {
                              counterX = 1;
                              changed[0] = true;
                              pos.Y = (float)(cMHK.Y + (mhk.Device.Width * sgn[1] / 2) * counterX * sing[0]);
                            }
                            if (pos.Y > cell.Yc + cell.DY / 2)
                            {
                              pos.Y = (float)cMHK.Y;
                            }
                            if (pos.Y < cell.Yc - cell.DY / 2)
                            {
                              pos.Y = (float)(cell.Yc - cell.DY / 2 + (mhk.Device.Width * sgn[1] / 2));
                            }
                          }
                          AddObject(turbineParts, scaleFactorTurbine, m_model.MHK.Turbine.Settings, pos);
                          if (support != null)
                            AddObject(support, scaleFactorSupport, m_model.MHK.Support.Settings, new Point3D(pos.X, pos.Y, supportPos.Z));
                        }
                        else
                        {
                          //spawn a turbine along y-axis
                          supportPos.X -= mhk.Device.Width * sgn[0];
                          // Past the left edge, the odd cursor restarts 1.5 widths left of the MHK
                          // cell X and steps Y like the even branch, using its own counterY and
                          // sing[1].
                          if (supportPos.X < cell.Xc - cell.DX / 2)
                          {
                            supportPos.X = (float)(cMHK.X - (mhk.Device.Width + (mhk.Device.Width / 2)) * sgn[0]);
                            supportPos.Y = (float)(cMHK.Y + (mhk.Device.Width * sgn[1] / 2) * counterY * sing[1]);
                            counterY++;
                          }

                          if (supportPos.Y > cell.Yc + cell.DY / 2)
                          {
                            //flip the sign;
                            sing[1] = -1;
                            if (!changed[1])
                            {
                              counterY = 1;
                              changed[1] = true;
                              supportPos.Y = (float)(cMHK.Y + (mhk.Device.Width * sgn[1] / 2) * counterY * sing[1]);
                            }
                          }
                          if (supportPos.Y < cell.Yc - cell.DY / 2)
                          {
                            supportPos.Y = (float)(cell.Yc - cell.DY / 2 + (mhk.Device.Width * sgn[1] / 2));
                          }
                          // The odd-branch turbine takes its X and Y from supportPos but its Z
                          // from pos, because supportPos.Z holds the support's base height.
                          AddObject(turbineParts, scaleFactorTurbine, m_model.MHK.Turbine.Settings, new Point3D(supportPos.X, supportPos.Y, pos.Z));

                          if (support != null)
                            AddObject(support, scaleFactorSupport, m_model.MHK.Support.Settings, supportPos);
                        }
                      }
                    }
                  }
                }
              }
            }
            // Fractional devices still pooled after the last cell are averaged into one final
            // device here, so a leftover group below one whole device is still drawn.
            if (devicePerCell != 0)
            {
              var cell = m_model.MHK.Cells[(int)devicePerCell];
              MarineHydrokineticDeviceType mhk1 = ((EVRALIX.Data.Components.ControlDataContainer<EVRALIX.Data.InputDataModels.MarineHydrokinetic.MarineHydrokinetic>)m_model.MHK).ControlData.DeviceTypes[cell.Type - 1];
              if (mhk != null && mhk1 != null)
              {
                trPos.X = trPos.X / turbineCounter;
                trPos.Y = trPos.Y / turbineCounter;
                pos.Z = trPos.Z / turbineCounter + mhk1.Device.BottomOffset + ((mhk.Device.TopOffset - mhk.Device.BottomOffset) / 2);
                devicePerCellCount++;
                AddObject(turbineParts, scaleFactorTurbine, m_model.MHK.Turbine.Settings, new Point3D(trPos.X, trPos.Y, pos.Z));

                if (support != null)
                {
                  pos.Z = trPos.Z / turbineCounter + mhk1.SupportStructure.BottomOffset;
                  AddObject(support, scaleFactorSupport, m_model.MHK.Support.Settings, new Point3D(trPos.X, trPos.Y, pos.Z));
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Each loaded part is deep-cloned so that per-device scale, rotation, color and position never
    /// change the loaded template or earlier copies. The position is copied into a new Point3D
    /// because LoadTurbines keeps changing the same pos and supportPos instances between calls.
    /// </summary>
    private void AddObject(List<object> lstOpj, Vector3 scaleFactor, Object3D settings, Point3D pos)
    {
      foreach (object oTemp in lstOpj)
      {
        Object3D objCopy = new Object3D(0);
        objCopy = (Object3D)DeepCopyByExpressionTrees.DeepClone(oTemp, null);
        objCopy.Visible = true;

        // Mirror this layer's legend state onto every per-device copy.
        objCopy.IsLegendOn = IsLegendOn;

        //Set the temp scale factor
        if (settings != null)
        {
          // The computed size scale is combined with the settings' own scale factor. Rotation is
          // always taken from the settings, and color is copied only when the settings enable it.
          objCopy.ScaleFactor = scaleFactor * settings.ScaleFactor;
          objCopy.Rotation = settings.Rotation;
          if (settings.useColor == true)
          {
            objCopy.useColor = true;
            objCopy.ObjectColor = settings.ObjectColor;
          }
        }
        else
          objCopy.ScaleFactor = scaleFactor;

        //copy the position
        objCopy.Position = new Point3D(pos.X, pos.Y, pos.Z);

        // Copies are appended, so callers replace Objects before a load to avoid keeping an
        // earlier layout.
        m_objects.Add(objCopy);
      }
    }

    /// <summary>
    /// Draws the per-device 3D objects through the engine-neutral retained scene stream.
    /// Returns <c>false</c> when the layer is hidden or there is nothing to draw.
    /// </summary>
    public override bool DrawScene(EVRALIX.Visualization.Rendering.IRenderContext ctx, in EVRALIX.Visualization.Rendering.SceneState state, EVRALIX.Visualization.Rendering.IViewport view)
    {
      // A hidden layer, or one with no visible objects, reports false so the caller knows nothing
      // was drawn.
      if (!m_visible)
        return false;
      SceneObjectLayer scene = SyncScene();
      if (scene == null)
        return false;
      SceneLayerBridge.Render(ctx, state, scene, view);
      return true;
    }

    protected SceneObjectLayer SyncScene()
    {
      // Transformations are refreshed first because WorldTransform below reads _toViewer.
      UpdateTransformations(m_viewer);

      // The scene layer is built lazily and reused on every render pass.
      m_sceneLayer ??= new SceneObjectLayer { Name = string.IsNullOrEmpty(Name) ? "MHK" : Name };

      // Only Object3D entries of m_objects are rendered.
      var objects = m_objects?.OfType<Object3D>().ToList();
      // An empty list clears the cache, so objects added later always trigger a fresh build.
      if (objects == null || objects.Count == 0)
      {
        m_sceneBuilt = null;
        return null;
      }

      // The mesh data build is reused until m_objects is replaced or its element count changes.
      if (m_sceneBuilt == null
          || !ReferenceEquals(m_sceneBuiltRef, m_objects)
          || m_sceneBuiltCount != m_objects.Count)
      {
        m_sceneBuilt = new List<(Object3D bundle, SceneObject obj)>(objects.Count);
        foreach (var bundle in objects)
          m_sceneBuilt.Add((bundle, Object3DSceneBridge.Build(bundle)));

        m_sceneBuiltRef = m_objects;
        m_sceneBuiltCount = m_objects.Count;
        // The scene layer's object set is replaced only on a rebuild. On other passes the same
        // SceneObject instances are updated.
        m_sceneLayer.SetObjects(m_sceneBuilt.Select(b => b.obj));
      }

      // Per-frame state: the current transform (with grid scale), material and each bundle's
      // visibility.  A layer with no visible bundle is skipped outright.
      Vector3d gridScale = (m_viewer != null) ? m_viewer.Scale : Vector3d.One;
      // The transform, material and visibility are recomputed each pass, so moving or hiding an
      // Object3D takes effect without a rebuild.
      bool anyVisible = false;
      foreach (var (bundle, obj) in m_sceneBuilt)
      {
        obj.Transform = Object3DSceneBridge.WorldTransform(bundle, _toViewer, gridScale);
        obj.Material = Object3DSceneBridge.Material(bundle);
        obj.Visible = bundle.Visible;
        anyVisible |= bundle.Visible;
      }

      // Returning null when nothing is visible makes DrawScene skip the render.
      return anyVisible ? m_sceneLayer : null;
    }
  }

  /// <summary>
  /// The MHK native map-layer items: a square marker at the center of each MHK cell,
  /// drawn with the layer's line style.
  /// </summary>
  public sealed class MHKMapLayer : MapLayer
  {
    /// <summary>
    /// Back-reference to the owning layer, used to read its line style and its model's MHK cells
    /// and grid.
    /// </summary>
    private readonly MHKLayer m_layer;

    public MHKMapLayer(MHKLayer layer)
    {
      // A null owner layer throws here.
      m_layer = layer ?? throw new System.ArgumentNullException(nameof(layer));
      Name = "MHK";
      IsSelectable = false;
    }

    /// <summary>
    /// Set by MHKLayer.MapLayer to a transform that reads the owning layer's current _toViewer.
    /// </summary>
    public EVRALIX.Visualization.Geometry.ICoordinateTransform2D LayerToView { get; set; }

    public override void Render(EVRALIX.Visualization.Rendering.IRenderContext ctx, EVRALIX.Visualization.Rendering.IViewport view)
    {
      // A missing or transparent line style draws nothing.
      Pen pen = m_layer.LineStyle;
      if (pen == null || pen.Color == Color.Transparent)
        return;

      MHKModule mhk = m_layer.Model?.MHK;
      Grid grid = m_layer.Model?.Grid;
      // Nothing is drawn without MHK cells or a grid.
      if (mhk?.Cells == null || mhk.Cells.Count == 0 || grid == null)
        return;

      EVRALIX.Visualization.Styles.PenStyle penStyle = MapLayerBridge.ToPenStyle(pen);

      // Mark each MHK cell (located in the grid by Col/I, Row/J) at its center.
      foreach (var cMHK in mhk.Cells)
      {
        Cell cell = grid.Cells.Where(g => g.Col == cMHK.I && g.Row == cMHK.J).FirstOrDefault();
        if (cell != null)
        {

          // The marker size is a quarter of the cell's shorter side. A 40 by 20 cell gives 0.5 ×
          // 0.5 × 20 = 5.
          float sizeToUse = 0.5f * (0.5f * (cell.DX < cell.DY ? cell.DX : cell.DY));
          Point3D p3d = cell.Center(true, 0);
          // Positions are in layer coordinates and go through LayerToView, and every marker uses
          // the line style's color.
          SymbolShapeBridge.Draw(ctx, SymbolStyle.Square, p3d.X, p3d.Y, sizeToUse, LayerToView, penStyle, pen.Color, 0d);
        }
      }
    }
  }
}
