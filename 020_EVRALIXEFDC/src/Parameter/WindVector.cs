/*
 * Presents wind as a two-component x/y vector in speed units, drawn as a vector surface in 3D. Map
 * values come from the wind module's component fields. When cyclones are on, a cyclone wind field
 * is applied to those values. Time series return only the vector magnitude, one value per point
 * per time step.
 */
using System;
using System.Linq;

using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
  public class WindVector : Parameter
  {
    public WindVector(Model model) :
      base(model, Parameters.WindVector)
    {
      Name = "Wind Vector";
      Desc = "Wind Vector";
      Abbr = "";
      Group = Group.Wind;

      m_NC = 2;
      m_NK = 1;
      m_units = new EVRALIX.Common.UnitConversion.Units[] {
        new EVRALIX.Common.UnitConversion.UnitSpeedMeterPerSecond(),
        new EVRALIX.Common.UnitConversion.UnitSpeedFootPerSecond() };

      m_3D = View3DType.VectorSurface;
      ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
    }

    /// <summary>
    /// With cyclones on and no module components, zero arrays for all LC cells are made first, so
    /// CycloneWindField has arrays to write into. It gets vals by reference, so it may replace
    /// them.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
    {
      float[][] vals = m_model.WindModule.GetComponents(time, null);
      if (m_model.IsCycloneOn && m_model.Cyclone != null)
      {
        if (vals == null)
        {
          int LC = m_model.Grid.LC;
          vals = new float[2][];
          vals[0] = new float[LC];
          vals[1] = new float[LC];
          Array.Clear(vals[0], 0, LC);
          Array.Clear(vals[1], 0, LC);
        }
        m_model.Cyclone.CycloneWindField(time, ref vals);
      }
      return vals;
    }

    /// <summary>
    /// Only forwards to the base build and adds no vector-specific step.
    /// </summary>
    public override void BuildVector2DH(ref EFDC_Layer layer, double time, int timeIdx, int lyrOpt, object fixedLevel)
    {
      base.BuildVector2DH(ref layer, time, timeIdx, lyrOpt, fixedLevel);
    }

    /// <summary>
    /// Each output is the magnitude sqrt(x² + y²); for example, x = 3 and y = 4 give 5. The chosen
    /// series returns a flat two-entry array, while the module returns [component][point], so the
    /// two branches index differently.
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
          v2DH = m_model.WindModule.WSER[wndid].GetComponents(tval);
          double val_2DH = 0.0;
          for (int d = 0; d < 2; d++) { val_2DH += v2DH[d] * v2DH[d]; }
          val_2DH = Math.Sqrt(val_2DH);
          outputs[0][tidx][0] = (float)val_2DH;
        }
        else
        {
          float[][] val_t = m_model.WindModule.GetComponents(tval, cellIdx);
          if (val_t == null)
          {
            return null;
          }

          for (int p = 0; p < NPoints; p++)
          {
            double val_2DH = 0.0;
            for (int d = 0; d < 2; d++) { val_2DH += val_t[d][p] * val_t[d][p]; }
            val_2DH = Math.Sqrt(val_2DH);
            outputs[p][tidx][0] = (float)val_2DH;
          }
        }

        if (m_diag != null) { m_diag.UpdateText(NT, tidx, tval, m_model.Timing.TEND, true); }
      }
      return outputs;
    }
  }
}
