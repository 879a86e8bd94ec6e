/*
 * Carries the parameters of an edit action, whether on a general object or selection, or on a
 * boundary group at a cell.
 */
using EVRALIX.Common.Geometry;
using System;

namespace EVRALIX
{
  public class ObjectEditOptions
  {
    public Object Object { get; set; }
    public EditOptions Option { get; set; }
    public Point3D Point { get; set; }
    public EE_Selection Objects { get; set; }
    public int Index { get; set; }
    public ObjectEditOptions(EditOptions opt, Point3D point, Object obj, EE_Selection selection, int index = -1)
    {
      Option = opt;
      Object = obj;
      Point = point;
      Objects = selection;
      // Defaults to -1 when the caller gives no index.
      Index = index;
    }
  }

  public class BoundaryGroupEditOptions
  {
    public EFDC.Cell Cell { get; set; }
    public EFDC.BoundaryConditions.BoundaryGroup Group { get; set; }
    public EVRALIX.EditOptions Option { get; set; }
    public BoundaryGroupEditOptions(EFDC.Cell cell, EFDC.BoundaryConditions.BoundaryGroup group, EditOptions option)
    {
      Cell = cell;
      Group = group;
      Option = option;
    }

  }
}
