/*
 * Exposes an editable, dimensionless per-cell flag that marks active wave cells, with 0 as the
 * lowest valid value.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter
{
  public class WaveCell : WaveParam
  {
    public WaveCell(Model model) :
      base(model, Parameters.WaveCell)
    {
      Name = "Wave Cell";
      Desc = "Active Wave Cell";
      Abbr = "";
      Group = Group.WaveParams;
      m_editable = true;
      m_NC = 1;
      m_NK = 1;
      m_units = new EVRALIX.Common.UnitConversion.Units[] {
        new EVRALIX.Common.UnitConversion.UnitDimensionless(),
        new EVRALIX.Common.UnitConversion.UnitDimensionless() };

      m_out = model.Results.OutputWC;
      m_ValidMin = 0.0f;
    }

    /// <summary>
    /// Returns one row of 1 or 0 for each requested cell, or for all LC cells when cellIdx is null.
    /// A cell gets 1 only when it passes WaveParam.isWave, is set in WaveCells, and has a water
    /// depth that is a number above HOFF. Depth is indexed by position p, while the wave flags use
    /// the cell index c. Returns null when no depth is available.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
    {
      WaveModule wave = m_model.WaveModule;
      int c;
      int NP = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      float[] nwc = new float[NP];
      float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
      if (depth == null) return null;
      for (int p = 0; p < NP; p++)
      {
        c = cellIdx == null ? p : cellIdx[p];
        nwc[p] = WaveParam.isWave(m_model, c) && wave.WaveCells[c] ? 1.0f : 0.0f;

        if (float.IsNaN(depth[p]) || depth[p] <= m_model.HOFF)
        {
          nwc[p] = 0.0f;
        }
      }

      return new float[][]{ nwc };
    }
  }
}
