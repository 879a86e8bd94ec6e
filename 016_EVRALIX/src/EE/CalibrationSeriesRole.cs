using System;

namespace EVRALIX.EE;

/// <summary>
/// What a series of a calibration plot stands for.
/// </summary>
public enum CalibrationSeriesRole
{
   /// <summary>
   /// This is the value in layouts saved before series carried a role. If every layout series has
   /// it, Match pairs series by position.
   /// </summary>
   None,
   Model,
   LayerAverage,
   LayerMinimum,
   LayerMaximum,
   Data,
   [Obsolete("No longer produced: the low-pass filter replaces a series' points in place, as the moving average does. Kept so layouts saved with Role=Filtered still read.")]
   Filtered,
   MassFlux,
   AverageConcentration,
   Pairs,
   OneToOne,
   Regression,
   WaterSurface,
   Bottom,
   Imported,
}
