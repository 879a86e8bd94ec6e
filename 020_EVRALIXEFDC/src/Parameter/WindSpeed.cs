/*
 * Presents wind speed from the wind module as a parameter in m/s or ft/s. Map values are the
 * module's speed for all cells at a time. Time series run over the result time steps, taken from
 * one chosen wind series when no cells are selected, else from the module for each selected cell.
 */
using System;
using System.Linq;

using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
  public class WindSpeed : Parameter
  {
    public WindSpeed(Model model) :
      base(model, Parameters.WindSpeed)
    {
      Name = "Composite Wind Speed";
      Desc = "Computed cell-centroid wind speed";
      Abbr = "";
      this.Group = Group.Wind;
      m_NC = 1;
      m_NK = 1;
      m_units = new EVRALIX.Common.UnitConversion.Units[] {
        new EVRALIX.Common.UnitConversion.UnitSpeedMeterPerSecond(),
        new EVRALIX.Common.UnitConversion.UnitSpeedFootPerSecond() };

      m_3D = View3DType.SurfaceGradient;
      ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
    }

    /// <summary>
    /// Ignores cellIdx and returns speeds for all cells as a single row.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
    {
      float[] vals = m_model.WindModule.GetSpeed(time, null);
      return new float[][]{ vals };
    }

    /// <summary>
    /// Output is indexed [point][time][0], with the end index clamped to the last result time.
    /// Escape stops the loop and moves timeIdxEnd back to the last finished step, but the arrays
    /// keep their full size.
    /// </summary>
    public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
    {
      float[][][] outputs = null;
      double[] times = m_model.Results.Times;
      timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
      int NT = timeIdxEnd - timeIdxBegin + 1; //Number of Times
      int NPoints = cellIdx == null || cellIdx.Length < 1 ? 1 : cellIdx.Length; //Number of selected cells
      ArrayResize.Resize3D(ref outputs, NPoints, NT, 1);

      int t;
      float[] v2DH;
      double tval;
      // A ClassOption outside the range of WSER falls back to series 0.
      int wndid = lyrOpts.ClassOption < 0 || lyrOpts.ClassOption >= m_model.WindModule.WSER.Count ? 0 : lyrOpts.ClassOption;

      if (m_diag != null) { m_diag.Reset(NT); }

      EVRALIX.Common.Utilities.isEscape = false;
      for (int tidx = 0; tidx < NT; tidx++)
      {
        t = timeIdxBegin + tidx;
        if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape) { NT = tidx; timeIdxEnd = t - 1; break; }
        tval = times[t];
        if (cellIdx == null || cellIdx.Length == 0)
        {
          outputs[0][tidx][0] = m_model.WindModule.WSER[wndid].GetSpeed(tval);
        }
        else
        {
          // Speeds for the selected cells come back in cellIdx order, and a null result aborts the
          // whole series.
          v2DH = m_model.WindModule.GetSpeed(tval, cellIdx);
          if (v2DH == null)
          {
            return null;
          }

          for (int p = 0; p < NPoints; p++)
          {
            outputs[p][tidx][0] = v2DH[p];
          }
        }

        if (m_diag != null) { m_diag.UpdateText(NT, tidx, tval, m_model.Timing.TEND, true); }
      }
      return outputs;
    }
  }
}
