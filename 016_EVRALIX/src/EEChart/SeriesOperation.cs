namespace EVRALIX.EEChart
{
   /// <summary>
   /// How two series are combined, point by point.
   /// </summary>
   public enum SeriesOperation
   {
      Sum,
      Difference,
      Mean,
   }
}
