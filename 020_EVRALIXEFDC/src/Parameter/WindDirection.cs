/*
 * Presents wind direction in degrees as a parameter taken from the model's wind module, not from
 * result output. Map values come from the module's direction for all cells at a given time. 2D
 * layers get an angular color ramp unless the user has changed the layer. Time series run over the
 * result time steps, taken either from one chosen wind series or for each selected cell.
 */
using System;
using System.Linq;

using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
  public class WindDirection : Parameter
  {
    public WindDirection(Model model) :
      base(model, Parameters.WindDirection)
    {
      Name = "Wind Direction";
      Desc = "Wind Direction";
      Abbr = "WindD";
      this.Group = Group.Wind;
      m_NC = 1;
      m_NK = 1;
      m_units = new Units[] { new UnitArcDegree(), new UnitArcDegree() };

      m_3D = View3DType.SurfaceGradient;
      ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
    }

    /// <summary>
    /// Ignores cellIdx and the layer options and returns the direction for all cells as a single
    /// row.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
    {
      float[] vals = m_model.WindModule.GetDirection(time, null);
      return new float[][]{ vals };
    }

    /// <summary>
    /// An angular ramp is set only on layers the user has not edited, so the user's own colors are
    /// kept.
    /// </summary>
    public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
    {
      base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
      if (!layer.IsUserChanged)
      {
        layer.ColorRamp = new EVRALIX.Common.Graphics.AngularColorScheme();
      }
    }

    /// <summary>
    /// Output is indexed [point][time][0]. The end index is clamped to the last result time. Escape
    /// stops the loop and moves timeIdxEnd back to the last finished step.
    /// </summary>
    public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
    {
      float[][][] outputs = null;
      double[] times = m_model.Results.Times;
      timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
      int NT = timeIdxEnd - timeIdxBegin + 1; //Number of Times
      int NPoints = cellIdx == null || cellIdx.Length < 1 ? 1 : cellIdx.Length; //Number of selected cells
      EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref outputs, NPoints, NT, 1);

      int t;
      float[] v2DH;
      double tval;
      // ClassOption picks the wind series; a value outside 0..WSER.Count-1 falls back to series 0.
      int wndid = lyrOpts.ClassOption < 0 || lyrOpts.ClassOption >= m_model.WindModule.WSER.Count ? 0 : lyrOpts.ClassOption;

      if (m_diag != null) { m_diag.Reset(NT); }
      
      EVRALIX.Common.Utilities.isEscape = false;

      // Runs after the arrays are sized, so missing result times still give null rather than empty
      // data.
      if (times == null) return null;

      for (int tidx = 0; tidx < NT; tidx++)
      {
        t = timeIdxBegin + tidx;
        if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape) { NT = tidx; timeIdxEnd = t - 1; break; }
        tval = times[t];
        // With no cells selected, the single point gets the chosen series' direction; otherwise
        // each selected cell gets the module's direction, and null from the module aborts the
        // whole series.
        if (cellIdx == null || cellIdx.Length == 0)
        {
          outputs[0][tidx][0] = m_model.WindModule.WSER[wndid].GetDirection(tval);
        }
        else
        {
          v2DH = m_model.WindModule.GetDirection(tval, cellIdx);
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
