/*
 * Holds the settings that control how a model layer is shown, such as class, layer, water-quality
 * and toxic options, time window, station, level and ice use. The two copy constructors copy
 * twelve fields, leaving FixedLayer at false. A null source leaves every field at its default,
 * with OrthorPositive true.
 */
using EVRALIX.EFDC;
using System;

namespace EVRALIX
{
  public class LayerOptions
  {
    public int StationId, BlockTimeId, ToxicOption, ClassOption;
    public bool UseIce;
    public int LayerOption, WQOption;
    public float DOCutoff, TimeLen;
    public int TimeOption;
    /// <summary>
    /// An object, so copies share the same Level instance rather than getting their own.
    /// </summary>
    public Object Level;
    public bool FixedLayer;
    /// <summary>
    /// Defaults to true for the parameterless constructor and for a null copy source.
    /// </summary>
    public bool OrthorPositive = true;

    public LayerOptions()
    {

    }
    public LayerOptions(EFDC_Layer lyr)
    {
      if (lyr != null)
      {
        this.ClassOption = lyr.ClassOption;
        this.LayerOption = lyr.LayerOption;
        this.WQOption = lyr.WQOption;
        this.DOCutoff = lyr.DOCutoff;
        this.TimeOption = lyr.TimeOption;
        this.TimeLen = lyr.TimeLen;
        this.StationId = lyr.StationId;
        this.BlockTimeId = lyr.BlockTimeId;
        this.ToxicOption = lyr.ToxicOption;
        this.Level = lyr.Level;
        this.UseIce = lyr.UseIce;
        this.OrthorPositive = lyr.OrthorPositive;

      }
    }
    /// <summary>
    /// Copies the same twelve fields as the EFDC_Layer constructor, so FixedLayer is not carried
    /// over.
    /// </summary>
    public LayerOptions(LayerOptions lyr)
    {
      if (lyr != null)
      {
        this.ClassOption = lyr.ClassOption;
        this.LayerOption = lyr.LayerOption;
        this.WQOption = lyr.WQOption;
        this.DOCutoff = lyr.DOCutoff;
        this.TimeOption = lyr.TimeOption;
        this.TimeLen = lyr.TimeLen;
        this.StationId = lyr.StationId;
        this.BlockTimeId = lyr.BlockTimeId;
        this.ToxicOption = lyr.ToxicOption;
        this.Level = lyr.Level;
        this.UseIce = lyr.UseIce;
        this.OrthorPositive = lyr.OrthorPositive;

      }
    }
    public LayerOptions(int classOption, int layerOption, int wqOption, float doCutoff, int timeOption, float timeLen, 
                        int stationId, int blockTimeId, int toxicOption, Object level, bool includeIce = false, bool orthorPositive = true)
    {
     ClassOption = classOption;
      LayerOption = layerOption;
      WQOption = wqOption;
      DOCutoff = doCutoff;
      TimeOption = timeOption;
      TimeLen = timeLen;
      StationId = stationId;
      BlockTimeId = blockTimeId;
      ToxicOption = toxicOption;
      Level = level;
      UseIce = includeIce;
      OrthorPositive = orthorPositive;
        
    }
  }
}
