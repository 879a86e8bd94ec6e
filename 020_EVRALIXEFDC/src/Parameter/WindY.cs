/*
 * Presents the y component of the wind module's per-cell wind vector as a scalar parameter in m/s
 * or knots.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
  public class WindY : Parameter
  {
    public WindY(Model model) :
      base(model, Parameters.WindY)
    {
      Name = "Y-Wind";
      Desc = "Y-Wind";
      Abbr = "Wy";
      Group = Group.Wind;
      m_NC = 1;
      m_NK = 1;
      m_out = null;
      m_units = new EVRALIX.Common.UnitConversion.Units[] {
        new EVRALIX.Common.UnitConversion.UnitSpeedMeterPerSecond(),
        new EVRALIX.Common.UnitConversion.UnitSpeedKnot() };

      m_ValidMin = 0.0f;
      m_3D = View3DType.SurfaceGradient;
      ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
    }

    /// <summary>
    /// Fetches the components for every cell, then takes component 1 for each requested cell, or
    /// for all LC cells when cellIdx is null. The result is one layer shaped [point][1].
    /// </summary>
    public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
    {
      float[][] vals = m_model.WindModule.GetComponents(time, null);
      int NP = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      float[][] out2DH = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(NP, 1);

      for (int p = 0; p < NP; p++)
      {
        int c = cellIdx == null ? p : cellIdx[p];
        out2DH[p][0] = vals[1][c];
      }

      return new float[][][] { out2DH };
    }
  }
}
