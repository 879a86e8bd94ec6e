/*
 * Exposes the wind module's per-cell sheltering values as an editable, dimensionless map parameter
 * with no time-series view.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
  public class WindShelter : Parameter
  {
    public WindShelter(Model model) :
      base(model, Parameters.WindShelter)
    {
      Name = "Wind Shelter";
      Desc = "Wind Shelter";
      Abbr = "";
      Group = Group.Wind;
      m_editable = true;
      m_NC = 1;
      m_NK = 1;
      m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };

      m_3D = View3DType.SurfaceGradient;
      ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
    }

    /// <summary>
    /// Ignores time and cell selection and wraps the module's array as-is. Returns null when the
    /// module has no sheltering array.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
    {
      float[] vals = m_model.WindModule.Sheltering;
      if (vals == null)
      {
        return null;
      }

      return new float[][]{ vals };
    }
  }
}
