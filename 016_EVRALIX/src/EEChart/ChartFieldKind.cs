namespace EVRALIX.EEChart
{
   /// <summary>
   /// What a field a chart can show represents.
   /// </summary>
   public enum ChartFieldKind
   {
      /// <summary>
      /// A single value at each place and time.
      /// </summary>
      Scalar,

      /// <summary>
      /// A combination of two fields, point by point.
      /// </summary>
      Comparison,

      Mask,

      /// <summary>
      /// A particle's recorded path.
      /// </summary>
      ParticleTracking,

      /// <summary>
      /// An oil spill's recorded path.
      /// </summary>
      OilSpill,
   }
}
