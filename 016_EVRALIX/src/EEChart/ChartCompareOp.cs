namespace EVRALIX.EEChart
{
   /// <summary>
   /// How a ChartCompare series' operands combine, point by point, into its own.
   /// </summary>
   public enum ChartCompareOp
   {
      Addition,
      /// <summary>
      /// The operand's place is named because order changes the result.
      /// </summary>
      Minuend,
      Subtrahend,
      Multiplication,
      Dividend,
      Divisor,
      Hypot,
   }
}
