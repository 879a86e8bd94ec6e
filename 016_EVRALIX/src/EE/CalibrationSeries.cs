using EVRALIX.Common.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace EVRALIX.EE;

/// <summary>
/// Default styling of a calibration plot's series, and matching of plotted series
/// to those of a saved layout.
/// </summary>
public static class CalibrationSeries
{
   static readonly Dictionary<CalibrationSeriesRole, Color> DefaultColors = new()
   {
      [CalibrationSeriesRole.Model] = Color.Blue,
      [CalibrationSeriesRole.LayerAverage] = Color.Blue,
      [CalibrationSeriesRole.LayerMinimum] = Color.LimeGreen,
      [CalibrationSeriesRole.LayerMaximum] = Color.Cyan,
      [CalibrationSeriesRole.Data] = Color.Red,
      [CalibrationSeriesRole.MassFlux] = Color.Green,
      [CalibrationSeriesRole.AverageConcentration] = Color.DarkOrange,
      [CalibrationSeriesRole.Pairs] = Color.Blue,
      [CalibrationSeriesRole.OneToOne] = Color.Black,
      [CalibrationSeriesRole.Regression] = Color.Red,
      [CalibrationSeriesRole.WaterSurface] = Color.Cyan,
      [CalibrationSeriesRole.Bottom] = Color.Brown,
   };

   static readonly Color[] ImportedColors =
      [ Color.DarkGreen, Color.Magenta, Color.DarkOrange, Color.Purple, Color.Teal, Color.Olive ];

   /// <summary>
   /// An imported series is marked as such, drawn as a line without markers, and
   /// given a colour from a palette of its own, chosen by its index.
   /// </summary>
   public static void ApplyImportedStyle(EFDCSeries series, int index)
   {
      series.Role = CalibrationSeriesRole.Imported;
      // The palette repeats every six indexes: index 7 and index -1 both give 7 % 6 = 1 and 1 % 6
      // = 1, so both get Magenta.
      series.SetSeriesColor(ImportedColors[Math.Abs(index) % ImportedColors.Length]);
      series.ShowLine = true;
      series.ShowSymbol = false;
   }

   /// <summary>
   /// Restore a series' role's default colour, line, and marker styling.
   /// </summary>
   public static void ApplyDefaultStyle(EFDCSeries series)
   {
      // Roles with no default colour, such as None, Filtered and Imported, keep their current
      // styling.
      if (!DefaultColors.TryGetValue(series.Role, out Color color))
         return;

      // Paired points plot as markers, every other role as a line.
      bool markers = series.Role == CalibrationSeriesRole.Pairs;

      series.SetSeriesColor(color);
      series.ShowLine = !markers;
      series.ShowSymbol = markers;

      if (markers)
      {
         series.Symbol.Style = SymbolStyle.Circle;
         series.Symbol.Outline.Color = Color.Black;
         series.Symbol.Size = 6;
      }
   }

   /// <summary>
   /// OnStation counts earlier series with the same role and station, and InPlot counts earlier
   /// series with the same role, both from 0.
   /// </summary>
   readonly record struct Key (CalibrationSeriesRole Role, string Station, int OnStation, int InPlot);

   /// <summary>
   /// Each plotted series' counterpart in the layout, or null where there is none.
   /// A series is matched by its role, station and place among that station's
   /// series of the role, else by its role and place among the plot's series of
   /// the role.
   /// </summary>
   public static EFDCSeries[] Match (IReadOnlyList<EFDCSeries> plotted, IReadOnlyList<EFDCSeries> layout)
   {
      EFDCSeries[] matched = new EFDCSeries[plotted.Count];

      // A layout written before the series carried a role has nothing to match on.
      bool anyRole = layout.Any (series => series.Role != CalibrationSeriesRole.None);

      // With no roles, series are paired by position, and plotted series beyond the layout's count
      // stay null.
      if (!anyRole)
      {
         for (int i = 0; i < plotted.Count && i < layout.Count; i++)
            matched[i] = layout[i];

         return matched;
      }

      Dictionary<(CalibrationSeriesRole Role, string Station, int OnStation), EFDCSeries> byStation = new ();
      Dictionary<(CalibrationSeriesRole Role, int InPlot), EFDCSeries> byRole = new ();

      Key[] layoutKeys = Keys (layout);

      for (int i = 0; i < layout.Count; i++)
      {
         Key key = layoutKeys[i];
         // Keys from one list are unique by construction, so each layout series enters both maps
         // once.
         byStation.TryAdd ((key.Role, key.Station, key.OnStation), layout[i]);
         byRole.TryAdd ((key.Role, key.InPlot), layout[i]);
      }

      Key[] plottedKeys = Keys (plotted);

      for (int i = 0; i < plotted.Count; i++)
      {
         Key key = plottedKeys[i];

         // A failed lookup sets matched[i] to null before the role lookup runs. With layout Data
         // series at stations A and B and plotted Data at B and C, B matches B by station, and C
         // falls back to the second layout Data series.
         if (!byStation.TryGetValue ((key.Role, key.Station, key.OnStation), out matched[i]))
            byRole.TryGetValue ((key.Role, key.InPlot), out matched[i]);
      }

      return matched;
   }

   /// <summary>
   /// Each series' key, numbering it among the series before it with the same role
   /// and station, and among those with the same role.
   /// </summary>
   static Key[] Keys (IReadOnlyList<EFDCSeries> series)
   {
      Dictionary<(CalibrationSeriesRole Role, string Station), int> stationCount = new ();
      Dictionary<CalibrationSeriesRole, int> roleCount = new ();

      Key[] keys = new Key[series.Count];

      for (int i = 0; i < series.Count; i++)
      {
         CalibrationSeriesRole role = series[i].Role;
         // A null station counts as empty, so series with a null station and series with an empty
         // station match each other.
         string station = series[i].StationName ?? "";

         // A role or station not yet seen reads as 0.
         stationCount.TryGetValue ((role, station), out int onStation);
         roleCount.TryGetValue (role, out int inPlot);

         keys[i] = new Key (role, station, onStation, inPlot);

         // The counts are updated only after the key is built, so each key counts just the series
         // before it.
         stationCount[(role, station)] = onStation + 1;
         roleCount[role] = inPlot + 1;
      }

      return keys;
   }
}
