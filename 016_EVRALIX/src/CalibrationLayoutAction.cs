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
      // The parts of a station's layout applied on their own (EE_Calibration.ApplyLayoutPart): the
      // time axes, and the station's style.
      Axes,
      Station,
   }
}
