/*
 * Shows cyclone tracks from Objects. In 2D each track is a line strip with optional point markers,
 * a red star marks the position interpolated at the current Time, and time labels are built by
 * UpdateLables. For 3D, Update3D records the time and calls UpdateVBO, which flattens every track
 * point into shared vertex and colour arrays and keeps per-track index lists. Draw3D then draws
 * each track's points from those arrays, so it has nothing to draw until UpdateVBO has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Geometry;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.EFDC
{
  public class TrackLayer<T> : EFDC_Layer, IDisposable
     where T : CycloneTrack
  {
    /// <summary>
    /// One list per track, each holding positions into the shared m_vertices array.
    /// </summary>
    private List<List<int>> indices = new List<List<int>>();

    /// <summary>
    /// Fixed layer with a legend; the extent starts from the grid and UpdateLables widens it with
    /// the track points.
    /// </summary>
    public TrackLayer(int id, Model model) 
      : base(id, model)
    {
      InitContexMenu();
      m_type = LayerType.CycloneTrack;
      ID = id;
      FixedLayer = true;
      IsLegendOn = true;
      m_model = model;
      if (m_model != null)
      {
        //Add Extent
        Bounds.SetLimX(model.Grid.Xmin, model.Grid.Xmax);
        Bounds.SetLimY(model.Grid.Ymin, model.Grid.Ymax);
      }
    }

    /// <summary>
    /// Rebuilds every label and widens Bounds with each point. Without a model, a label is Time
    /// with two decimals. With a model, the first point of a track, and any point on a new day,
    /// shows the date (adding HH:mm unless it is exactly midnight); other points show only HH:mm.
    /// Example: Time 1.5 days after DateBase gives the date plus 12:00, and a following 1.75 gives
    /// just 18:00.
    /// </summary>
    public void UpdateLables()
    {      
      m_label_list.Clear();

      foreach(CycloneTrack track in Objects)
      {
        // Reset for each track so that its first point always shows a date.
        DateTime date = DateTime.MinValue;
        for (int i = 0; i < track.Points.Count; i++)
        {
          CycloneTrackPoint pt = track.Points[i];
          Bounds.Add(pt.X, pt.Y, 0);
          string txt = pt.Time.ToString("F2");
          if (m_model != null)
          {
            DateTime dt = m_model.Timing.DateBase.AddDays(pt.Time);
            if (date.Date != dt .Date )
            {
              txt = dt.Hour == 0 ? dt.ToString("yyyy-MM-dd") : dt.ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
              txt = dt.ToString("HH:mm");
            }
            date = dt;
          }          
          m_label_list.AddLabel(new Point3D(pt.X, pt.Y, 0), txt);
        }
      }
    }

    public override void Draw(Viewer viewer)
    {
      m_viewer = viewer;
      // IsReDrawn skips the whole draw, including labels.
      if (!m_visible || IsReDrawn)
        return;

      UpdateTransformations(viewer);

      if (m_gl_id <= 0)
      {
        if (!viewer.IsAnimate)
          BeginDisplayList();

        Viewer.SetLineStyle(LineStyle);
        foreach (CycloneTrack track in Objects)
        {
          //Draw Line
          GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.LineStrip);

          for (int i = 0; i < track.Points.Count; i++)
          {
            CycloneTrackPoint pt = track.Points[i];

            viewer.Vertex(pt.X, pt.Y, 0, _toViewer);
          }

          GL.End();

          //Draw marker
          if (IsMarkerVisible)
          {
            for (int i = 0; i < track.Points.Count; i++)
            {
              CycloneTrackPoint pt = track.Points[i];
              DrawSymbol(viewer, new OpenTK.Mathematics.Vector3((float)pt.X, (float)pt.Y, 0), Symbol);
            }
          }

          // The star is recorded inside the display list, so it shows the Time at which the list
          // was built until the list is cleared, for example by UpdateVBO.
          CycloneTrackPoint now = track.Interpolate(Time);
          if (now != null)
          {
            SymbolObject sym = new SymbolObject(SymbolStyle.Star, System.Drawing.Color.Red);
            sym.Size = 30;
            DrawSymbol(viewer, new OpenTK.Mathematics.Vector3((float)now.X, (float)now.Y, 0), sym);
          }
         
        }
        GL.LineWidth(1.0f);
        GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.LineStipple);

        if (!viewer.IsAnimate)
          EndDisplayList();
      }

      CallDisplayList();

     // Labels are drawn outside the display list, on each call.
     if(m_labeled)
      m_label_list.Draw(viewer, _toViewer, m_isView3D);
    }
    /// <summary>
    /// Works on a copy so the caller's symbol is not changed. The size is converted through
    /// viewer.Distance with the inverse of _toViewer, and the outline takes the fill colour at
    /// width 1.5.
    /// </summary>
    private void DrawSymbol(Viewer viewer, OpenTK.Mathematics.Vector3 pt, SymbolObject sym)
    {
      SymbolObject temp = new SymbolObject(sym.Style, sym.FillColor);
      var inv = Cartography.GetInvCoordTrans(_toViewer);
      temp.Size = (float)viewer.Distance(sym.Size, inv);
      temp.Outline.Color = sym.FillColor;
      temp.Outline.Width = 1.5f;
      temp.DrawOpenGL(viewer, _toViewer, pt);
    }
    /// <summary>
    /// Applies the shared Labels.Style to each label, replacing any style the label had, before
    /// writing it.
    /// </summary>
    private void DrawLabels(Viewer viewer)
    {
      if (m_label_list == null || m_label_list.Count == 0)
        return;
      for(int i=0;i< m_label_list.Count;i++)
      {
        TextLabel label = m_label_list[i];
        label.Style = Labels.Style;
        viewer.WriteLabel(label, _toViewer);
      }
    }

    #region update VBO
    /// <summary>
    /// Assumes the viewer is a View3D; the cast throws for any other viewer.
    /// </summary>
    public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
    {
      m_viewer = viewer;

      Time = time;
      TimeIdx = timeIdx;

      UpdateTransformations(viewer);

      UpdateVBO((View3D)m_viewer);
    }
    public void UpdateVBO(View3D viewer, bool useNormals = false)
    {
      m_viewer = viewer;

      // Converts 0–255 colour bytes to the 0–1 range; every point gets opaque black.
      float fclr = 1f / 255f;
      float alpha = 1f;
      System.Drawing.Color clr = System.Drawing.Color.Black;

      List<OpenTK.Mathematics.Vector3> vertices = new List<OpenTK.Mathematics.Vector3>();
      List<OpenTK.Mathematics.Vector4> colors = new List<OpenTK.Mathematics.Vector4>();

      // Keeps counting across tracks so the indices point into the shared arrays. Example: tracks
      // of 3 and 2 points give [0,1,2] and [3,4].
      int idx = 0;

      indices.Clear();
      foreach (CycloneTrack track in Objects)
      {
        List<int> idxs = new List<int>();
        for (int i = 0; i < track.Points.Count; i++)
        {
          CycloneTrackPoint pt = track.Points[i];
          
          OpenTK.Mathematics.Vector3 v1 = ((Viewer)viewer).Forward(pt.X, pt.Y, 0, _toViewer);
          vertices.Add(v1);
          colors.Add(new OpenTK.Mathematics.Vector4(clr.R * fclr, clr.G * fclr, clr.B * fclr, alpha));
          idxs.Add(idx++);
        }
        indices.Add(idxs);
      }

      m_vertices = vertices.ToArray();
      m_colors = colors.ToArray();
      UpdateVBO();
      // Clearing the list forces Draw to rebuild its 2D geometry on the next call.
      ClearDisplayList();
    }
    //called from viewer
    public override void Draw3D(Viewer viewer, bool selectionMode = false)
    {
      if (!m_visible)
        return;
      UpdateTransformations(viewer);

      GL.PointSize(10);
      GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.PointSmooth);
      GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
      GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactor.SrcAlpha, OpenTK.Graphics.OpenGL.BlendingFactor.OneMinusSrcAlpha);
      // Each track is drawn separately by loading its index list into m_indices. The draw path is
      // chosen by VersionGL: VBO, then vertex arrays, then immediate mode.
      for (int i = 0; i < indices.Count; i++)
      {
        m_indices = indices[i].ToArray();
        if (viewer.VersionGL >= 1500)
          DrawVBO(viewer, OpenTK.Graphics.OpenGL.PrimitiveType.Points, false, selectionMode);
        else if (viewer.VersionGL >= 1100)
          DrawVertexArrays(viewer, OpenTK.Graphics.OpenGL.PrimitiveType.Points, false, selectionMode);
        else
          DrawImmediate(viewer, OpenTK.Graphics.OpenGL.PrimitiveType.Points, false, selectionMode);
      }
      // Restores the smoothing and blending state enabled above.
      GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.PointSmooth);
      GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
    }

    #endregion
  }
}
