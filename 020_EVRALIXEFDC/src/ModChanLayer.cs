/*
 * Draws the model's channel modifiers (the ModChan.SegChan list) as line segments between each
 * modifier's host and receiver cell centres. When the layer is labeled, it adds a circle at the
 * host end and a right-pointing triangle at the receiver end. It also finds, removes and
 * bulk-deletes modifiers by map point or by grid column and row, working directly on that shared
 * list. It saves and loads the symbol flag and the line pen through the layer's INI section, after
 * the base layer's own keys.
 */
using System.Drawing;
using EVRALIX.Common.Geometry;
using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System.Collections.Generic;

using DialogService = EVRALIX.Common.SystemHelpers.DialogService;

namespace EVRALIX.EFDC
{
public class ModChanLayer : EFDC_Layer
{

  #region Add four side layers to the ModChanLayer from ic_ext_cell
  /// <summary>
  /// Passed to Cell.Center together with m_offset when the drawing positions of both ends of every
  /// connection are computed.
  /// </summary>
  protected bool m_isBottom;
  #endregion

  #region Properties
  public bool ShowSymbol 
  { 
    get { return m_ShowSymbol; }
    set { m_ShowSymbol = value; }
  }

  /// <summary>
  /// Saved under IsVisibleSymb and read back with a default of true.
  /// </summary>
  protected bool m_ShowSymbol = true;

  protected float m_offset = 0.1f;

  //Style
  public Pen Style = new Pen(Color.Magenta, 1.5f);
  #endregion

  /// <summary>
  /// Builds the context menu before m_isView3D could be changed, so the menu reflects that flag's
  /// value at construction time.
  /// </summary>
  public ModChanLayer(int id) : base(id)
  {
    InitContexMenu();
    m_type = LayerType.BoundaryCondition;
  }

  /// <summary>
  /// Chains to the id-only constructor first, so the menu and layer type are already set; the
  /// extent is taken from the grid only when a model is supplied.
  /// </summary>
  public ModChanLayer(int id, Model model) : this(id)
  {
    ID = id;
    m_model = model;
    //Add Extent
    if (m_model != null)
    {
      Bounds.SetLimX(model.Grid.Xmin, model.Grid.Xmax);
      Bounds.SetLimY(model.Grid.Ymin, model.Grid.Ymax);
    }
  }

  /// <summary>
  /// The dialog is modal, so the manager refreshes only after the user closes it.
  /// </summary>
  public override void ChangePropertiesClick(object sender, System.EventArgs e)
  {
    frmModChan frm = new frmModChan(m_model, this);
    Utilities.SetControlCenter(Manager.Parent, frm);
    frm.ShowDialog(Manager.Parent);
    m_manager.RefreshData();
  }
  /// <summary>
  /// Returns the first modifier whose host or receiver cell contains the point's X and Y, or null.
  /// Each end is tested on its own, so a modifier with only one resolvable cell can still be hit.
  /// </summary>
  public object GetLineAt(EVRALIX.Common.Geometry.Point3D pt, float tolerance)
  {
    foreach (ChannelModifier mod in m_model.ModChan.SegChan)
    {
      Cell host = mod.Host(m_model);
      Cell reciever = mod.Reciever(m_model);

      if ((host != null && host.Contains(pt.X, pt.Y)) || (reciever != null && reciever.Contains(pt.X, pt.Y)))
      {
        return mod;
      }
    }
    return null;
  }

  /// <summary>
  /// The connection lines are compiled into a display list only when none exists (m_gl_id &lt;= 0);
  /// during animation no list is recorded, so the lines are issued directly on each call. The
  /// symbols are drawn after the list is closed, so they are rebuilt on every call.
  /// </summary>
  public override void Draw(Viewer viewer)
  {
    if (!m_visible)
      return;
    UpdateTransformations(viewer);

    if (m_gl_id <= 0)
    {
      if (!viewer.IsAnimate)
        BeginDisplayList();
      // A Custom dash style skips the line pass entirely.
      if (Style.DashStyle != System.Drawing.Drawing2D.DashStyle.Custom)//It is not polygon
      {
        GL.LineWidth(Style.Width);
        GL.Color3(Style.Color);

        GL.Enable(EnableCap.Blend);
        GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

        Viewer.SetLineStyle(Style);

        GL.Begin(PrimitiveType.Lines);
        foreach (ChannelModifier mod in m_model.ModChan.SegChan)
        {
          Cell host = mod.Host(m_model);
          Cell reciever = mod.Reciever(m_model);

          // A connection is drawn only when both cells resolve in the current model.
          if (host != null && reciever != null)
          {
            Point3D pt1 = host.Center(m_isBottom, m_offset);
            Point3D pt2 = reciever.Center(m_isBottom, m_offset);

            viewer.Vertex(pt1, _toViewer);
            viewer.Vertex(pt2, _toViewer);
          }
        }

        GL.End();

        GL.Disable(EnableCap.Blend);
      }

      if (!viewer.IsAnimate)
        EndDisplayList();
    }

    GL.LineWidth(1);
    if (IsLabeled)
    {
      GL.Color3(Style.Color);
      SolidBrush fillColor = new SolidBrush(Style.Color);
      foreach (ChannelModifier mod in m_model.ModChan.SegChan)
      {
        Cell host = mod.Host(m_model);
        Cell reciever = mod.Reciever(m_model);

        if (host != null && reciever != null)
        {
          Point3D pt1 = host.Center(m_isBottom, m_offset);
          Point3D pt2 = reciever.Center(m_isBottom, m_offset);
          // The symbol size is based on the smaller side of the smaller cell. Example: a host of
          // 100×80 gives 80, a receiver of 50×60 gives 50, so the size is 50 and each symbol gets
          // 0.25×50 = 12.5.
          float size1 = host.DX < host.DY ? host.DX : host.DY;
          float size2 = reciever.DX < reciever.DY ? reciever.DX : reciever.DY;
          float size = size1 < size2 ? size1 : size2;
          SymbolShape.DrawOpenGL(viewer, _toViewer, Style, fillColor
            , SymbolStyle.Circle, pt1.X, pt1.Y, pt1.Z, 0.25f * size);
          SymbolShape.DrawOpenGL(viewer, _toViewer, Style, fillColor
            , SymbolStyle.TriangleRight, pt2.X, pt2.Y, pt2.Z, 0.25f * size);
        }
      }
    }//IsLabeled

    CallDisplayList();
  }
  //called from viewer
  public override void Draw3D(Viewer viewer, bool selectionMode = false)
  {
    Draw(viewer);
  }

  /// <summary>
  /// Unlike GetLineAt and the removal methods, this requires both cells to resolve before either is
  /// compared.
  /// </summary>
  public object GetChannelModifier(int col, int row)
  {
    foreach (ChannelModifier mod in m_model.ModChan.SegChan)
    {
      Cell host = mod.Host(m_model);
      Cell reciever = mod.Reciever(m_model);
      
      if (host != null && reciever != null)
      {
        if ((host.Col == col && host.Row == row) || (reciever.Col == col && reciever.Row == row))
        {
          return mod;
        }
      }      
    }
    return null;
  }

  /// <summary>
  /// Only the first matching modifier is removed. It is found first and removed after the loop, so
  /// the list is not changed while it is being enumerated.
  /// </summary>
  public void RemoveChannelModifier(int col, int row)
  {
    ChannelModifier modRemove = null;
    foreach (ChannelModifier mod in m_model.ModChan.SegChan)
    {
      Cell host = mod.Host(m_model);
      Cell reciever = mod.Reciever(m_model);

      if ((host != null && host.Col == col && host.Row == row) || (reciever != null && reciever.Col == col && reciever.Row == row))
      {
        modRemove = mod;
        break;
      }
    }

    if (modRemove != null)
      m_model.ModChan.SegChan.Remove(modRemove);
  }

  public void RemoveChannelModifierGroup()
  {
    if (DialogService.Show("Are you sure to delete all Channel Modifiers?", "Remove Connection", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
      m_model.ModChan.SegChan.Clear();
  }

  /// <summary>
  /// A modifier whose host and receiver are both in the selection is collected twice, so Remove is
  /// called for it a second time. Removal is deferred until all cells are scanned, for the same
  /// enumeration reason as above.
  /// </summary>
  public void RemoveSelectedChannelModifiers(List<Cell> cells)
  {
    if (DialogService.Show("Are you sure to delete the selected Channel Modifiers?", "Delete Channel Modifiers", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
    {
      List<ChannelModifier> mods = new List<ChannelModifier>();
       
      foreach (Cell cell in cells)
      {
        foreach (ChannelModifier mod in m_model.ModChan.SegChan)
        {
          Cell host = mod.Host(m_model);
          Cell reciever = mod.Reciever(m_model);

          if ((host != null && host.Col == cell.Col && host.Row == cell.Row) || (reciever != null && reciever.Col == cell.Col && reciever.Row == cell.Row))
          {
            mods.Add(mod);
          }
        }
      }

      foreach (ChannelModifier mod in mods)
        m_model.ModChan.SegChan.Remove(mod);
    }
  }

  /// <summary>
  /// Linear scan of all grid cells; returns the first cell containing the point's X and Y, or null
  /// if the point lies outside every cell.
  /// </summary>
  private Cell Pt2Cell(Point3D pt)
  {
    foreach (Cell cell in m_model.Grid.Cells)
      if (cell.Contains(pt.X, pt.Y))
        return cell;

    return null;
  }

  public void AddChannelModifier(Point3D pt)
  {
    Cell host = Pt2Cell(pt);
  }

  /// <summary>
  /// Euclidean distance between the two cell centres (Xc, Yc).
  /// </summary>
  private static double Distance(Cell c1, Cell c2)
  {
    double dx = c2.Xc - c1.Xc;
    double dy = c2.Yc - c1.Yc;
    return System.Math.Sqrt(dx * dx + dy * dy);
  }

  public override System.Windows.Forms.ContextMenuStrip InitContexMenu()
  {
    m_menu = new System.Windows.Forms.ContextMenuStrip();

    m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
    // The zoom entry is offered only in 2D views.
    if (!m_isView3D)
      m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
    m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Edit ...", null, ModifyDataClick));
    m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Remove", null, RemoveLayerClick));

    return m_menu;
  }

  //Read and Write
  public override void WriteIniFile(System.IO.StreamWriter fo, string Section)
  {
    base.WriteIniFile(fo, Section);

    // The keys written here are the ones ReadIniFile reads back.
    fo.WriteLine("IsVisibleSymb={0}", m_ShowSymbol);
    IniWriter.WritePen(fo, "Style", Style);
  }
  public override void ReadIniFile(IniFile fi, string Section)
  {
    base.ReadIniFile(fi, Section);

    m_ShowSymbol = fi.ReadBoolean(Section, "IsVisibleSymb", true);
    Style = fi.ReadPen(Section, "Style", null);
  }
}
}
