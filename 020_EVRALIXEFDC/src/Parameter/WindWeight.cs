/*
 * Shows the per-cell weight a wind station gets in the wind map, or a uniform weight of 1 when the
 * model has fewer than two wind series. StationId picks the station, with 0 shown as the total.
 * BlockTimeIdex fixes a time block; at -1 the block is found from the display time. Time-series
 * and profile views are dropped when the wind map has fewer than two time blocks.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
  public class WindWeight : Parameter
  {
    public int StationId = 0;
    public int BlockTimeIdex = -1;

    public WindWeight(Model model) :
      base(model, Parameters.WindWeight)
    {
      Name = "Wind Weighting";
      Desc = "Wind Weighting";
      Abbr = "";
      Group = Group.Wind;
      m_NC = 1;
      m_NK = 1;
      m_units = new EVRALIX.Common.UnitConversion.Units[] {
        new EVRALIX.Common.UnitConversion.UnitDimensionless(),
        new EVRALIX.Common.UnitConversion.UnitDimensionless() };

      m_3D = View3DType.SurfaceGradient;
      ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;

      if (m_model.WindModule?.WindMap != null && m_model.WindModule.WindMap.TimeCount < 2)
      {
        ViewOpt = Parameter.VIEW_2DH | Parameter.VIEW_3D;
      }
    }

    /// <summary>
    /// WindMap.Times is a 2 x N table with block starts in row 0 and ends in row 1. Example: blocks
    /// [0,10] and [10,20] with time 10 match both, and the loop keeps the last match, so block 1
    /// wins. Returns null when the table is malformed or no block holds the time.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
    {
      float[] vals = null;

      if (m_model.NWSER < 2)
      {
        vals = EVRALIX.Common.SystemHelpers.ArrayResize.Assign<float>(m_model.Grid.LC, 1.0f);
      }
      else
      {
        if (BlockTimeIdex == -1)
        {
          double[,] times = m_model.WindModule.WindMap.Times;
          if (times == null || times.GetLength(0) != 2 || times.GetLength(1) < 1)
          {
            return null;
          }

          int timesNum = times.GetLength(1);

          for (int i = 0; i < timesNum; i++)
          {
            if (time >= times[0, i] && time <= times[1, i])
            {
              vals = m_model.WindModule.WindMap.Weights(i, StationId);
            }
          }
        }
        else
        {
          vals = m_model.WindModule.WindMap.Weights(BlockTimeIdex, StationId);
        }

        if (vals == null)
        {
          return null;
        }
      }

      return new float[][]{ vals };
    }

    /// <summary>
    /// Copies the station and block ids to the layer. The name is "Wind Weight: " plus "Total
    /// Weight" for station 0, else the name of WSER entry StationId - 1. A time range is added only
    /// for a fixed block whose start and end differ.
    /// </summary>
    public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
    {
      base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
      if (layer != null)
      {
        layer.StationId = StationId;
        layer.BlockTimeId = BlockTimeIdex;

        if (!layer.IsUserChanged)
        {
          string name = StationId == 0 ? "Total Weight" : m_model.WindModule.WSER[StationId - 1].Name;
          string desc = "Wind Weight: " + name;

          if (BlockTimeIdex >= 0 &&
            m_model.WindModule.WindMap.Times[0, BlockTimeIdex] != m_model.WindModule.WindMap.Times[1, BlockTimeIdex])
          {
            desc += string.Format(", Time {0}-{1} ",
              m_model.WindModule.WindMap.Times[0, BlockTimeIdex],
              m_model.WindModule.WindMap.Times[1, BlockTimeIdex]
              );
          }

          layer.Name = desc;
        }
      }
    }
  }
}
