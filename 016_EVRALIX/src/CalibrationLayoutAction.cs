namespace EVRALIX
{
   /// <summary>
   /// How a calibration plot's layout is applied.
   /// </summary>
   public enum CalibrationLayoutAction
   {
      ApplyDatesToAll,
      ApplyToSameParameter,
      ApplyToAll,
      ResetAll,
   }
}
