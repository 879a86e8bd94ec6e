/*
 * Holds three option codes set at construction, plus a layer count and a value array left for
 * callers to set.
 */
namespace EVRALIX.EFDC.Fields
{
  public class FieldData
  {
    public int NL;
    public int ITOPT;
    public int IUPDATE;
    public int IDIST;
    public float[][][] Values;

    public FieldData(int interp, int update, int dist)
    {
      ITOPT = interp;
      IUPDATE = update;
      IDIST = dist;
    }
  }
}
