/*
 * Switches particle tracking on and off through the ISPD field, which IsActive reads and writes.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.ParticleTracking;

public class ParticleTracking
{
  [JsonProperty("enabled", Order = 1)]
  public bool IsActive
  {
    get { return ISPD > 0; }
    set
    {
      // Turning tracking on keeps a nonzero ISPD, so 4 stays 4.
      if (value && ISPD == 0)
      {
        ISPD = 1;
      }
      else if (value == false)
      {
        ISPD = 0;
      }
    }
  }

  [JsonProperty("ispd", Order = 2)]
  public int ISPD;

  public ParticleTracking Clone()
  {
    return (ParticleTracking)this.MemberwiseClone();
  }

}
