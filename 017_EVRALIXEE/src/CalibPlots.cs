using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Windows;

namespace EVRALIX.EE
{
    /// <summary>
    /// A class to run the calibration plot commands of the main menu
    /// </summary>
    public partial class CalibPlots
    {
        /// <summary>
        /// Main Execuction method for producing plots and running plotter commands
        /// </summary>
        /// <param name="parent">parent form for displaying the plots</param>
        /// <param name="model">Selected instance of the Model</param>
        /// <param name="item">Menu item clicked</param>
        public static void PlotCalibrationSeries(Form parent, Model model, ToolStripMenuItem item)
        {
            // The tag must hold a boxed int, or the unboxing cast throws.
            int tagNumber = (int)item.Tag;

            // The tag packs the group in multiples of 10000 and the station index below that; e.g.
            // 30007 gives group 30000 and index 7.
            int menuNumber = tagNumber - (tagNumber % 10000); // Menu Items choices
            int menuItem = tagNumber % 10000; // Menu items choices

            // A group with no case here does nothing.
            switch ((MainMenuItems)menuNumber)
            {
                case MainMenuItems.TimeSeriesCalibration:
                    {
                        Calib_TSPlots(parent, model, menuItem, ComparisonType.TS);
                        return;
                    }
                case MainMenuItems.HiFreqCalibration:
                    {
                        Calib_TSPlots(parent, model, menuItem, ComparisonType.HF);
                        return;
                    }
                case MainMenuItems.TransectCalibration:
                    {
                        Calib_TSPlots(parent, model, menuItem, ComparisonType.FX);
                        return;
                    }
                case MainMenuItems.VProfilePlot:
                    {
                        Calib_TSPlots(parent, model, menuItem, ComparisonType.VP);
                        return;
                    }
                case MainMenuItems.CruiseTracks:
                    {
                        Calib_TSPlots(parent, model, menuItem, ComparisonType.CR);
                        return;
                    }
                case MainMenuItems.StructureOutput:
                    {
                        DialogService.Show("Not yet implemented!");
                        return;
                    }
            }
        }
        /// <summary>
        /// Executes the calibration time series, high frequency and transect plots.
        /// </summary>
        /// <param name="parent">Parent window to where the plots are shown</param>
        /// <param name="model">Model</param>
        /// <param name="idx">Station number</param>
        /// <param name="Calitype">EFDC.ComparisonType plot type</param>
        public static void Calib_TSPlots(Form parent, Model model, int idx, ComparisonType Calitype)
        {
            // Vertical profile and cruise track open the profile window; every other type opens
            // the time-series window.
            Calib_TSPlots(parent, model, idx, Calitype, DefaultWindow(Calitype));
        }
        /// <summary>
        /// Pulls the data out of the model and creates a new charting instance
        /// </summary>
        /// <param name="parent">A form to be used as the charts parent</param>
        /// <param name="model">current instance of the model</param>
        /// <param name="idx">Station index to be plotted or zero for all positive in the model</param>
        /// <param name="Calitype">EFDC.ComparisonType type</param>
        /// <param name="window">Kind of plot window to open</param>
        public static void Calib_TSPlots(Form parent, Model model, int idx, ComparisonType Calitype, CalibPlotWindow window)
        {
            ///Flag indicates the user selected a single station from the menu by right clicking
            ///the menu option.  When true, the single station is plotted and no console output
            ///is written to the chart
            model.isCalViewMenu = idx != 0;

            // The single-station flag above is already set even when this returns null and nothing
            // is plotted.
            List<EFDC.Station> stationList = StationList(model, Calitype);

            if (stationList == null)
            {
                // future type
                return;
            }

            if (window == CalibPlotWindow.Profile)
            {
                EE_Calibration.ShowPlotCalibProfile(parent, model, idx, false, model.Calibration, stationList, Calitype);
            }
            else
            {
                EE_Calibration.ShowPlotCalibTS(parent, model, idx, false, model.Calibration, stationList, Calitype);
            }
        }
        /// <summary>
        /// Map right-click choices other than the three listed use the station's own type and that
        /// type's default window.
        /// </summary>
        public static (ComparisonType type, CalibPlotWindow window) MapPlot(EFDC.Station station, EditOptions item)
        {
            switch (item)
            {
                case EditOptions.CalibTimeSeries:
                    // This type shares the time-series list (CalTS) rather than the high-frequency
                    // list (CalHF).
                    return (ComparisonType.TS, CalibPlotWindow.TimeSeries);

                case EditOptions.CalibCruiseLine:
                    return (ComparisonType.CR, CalibPlotWindow.TimeSeries);

                case EditOptions.CalibCruiseProfile:
                    return (ComparisonType.CR, CalibPlotWindow.Profile);

                default:
                    return (station.Type, DefaultWindow(station.Type));
            }
        }
        /// <summary>
        /// Plots the calibration station that was right-clicked on the map.
        /// </summary>
        public static void Calib_StationPlots(Form parent, Model model, EFDC.Station station, EditOptions item)
        {
            (ComparisonType type, CalibPlotWindow window) = MapPlot(station, item);

            // Looked up in the list of the mapped type, which may differ from the station's own
            // type.
            int stationNumber = StationNumber(model, station, type);

            // Zero must stop here, because Calib_TSPlots treats index zero as "plot all stations".
            if (stationNumber == 0)
            {
                // The station is not part of the model's calibration.
                DialogService.Show($"{station.Name} is no longer one of the model's calibration stations. Right-click it on the map again to plot it.");
                return;
            }

            Calib_TSPlots(parent, model, stationNumber, type, window);
        }
        /// <summary>
        /// Position of a station within the per-type list that its plot index is taken from.
        /// The station is found by reference, not value.
        /// </summary>
        /// <returns>The per-type plot index, or zero if the station is not one of the model's
        /// calibration stations.</returns>
        public static int StationNumber(Model model, EFDC.Station station, ComparisonType Calitype)
        {
            List<EFDC.Station> members = StationList(model, Calitype);

            // The result is 1-based. FindIndex gives -1 when the station is absent, so absent
            // becomes 0, and the first entry becomes 1. A type with no list also gives 0.
            return members == null ? 0 : members.FindIndex(s => ReferenceEquals(s, station)) + 1;
        }

        internal static List<EFDC.Station> StationList(Model model, ComparisonType Calitype)
        {
            switch (Calitype)
            {
                // Both time-series kinds share CalTS. Plain HighFrequency uses CalHF instead.
                case ComparisonType.TS:
                    return model.CalTS;

                case ComparisonType.VP:
                    return model.CalVP;

                case ComparisonType.HF:
                    return model.CalHF;

                case ComparisonType.FX:
                    return model.CalFlux;

                case ComparisonType.CR:
                    return model.CalTrack;

                // Null means the type has no station list. Callers then plot nothing, and
                // StationNumber returns zero.
                default:
                    return null;
            }
        }

        private static CalibPlotWindow DefaultWindow(ComparisonType Calitype)
        {
            return (Calitype == ComparisonType.VP || Calitype == ComparisonType.CR)
                ? CalibPlotWindow.Profile
                : CalibPlotWindow.TimeSeries;
        }
        /// <summary>
        /// The plot entries the calibration menu offers at one sub-menu.
        /// </summary>
        public static System.Collections.Generic.IReadOnlyList<(string Text, CalibMenuPlot Kind)> PlotMenuItems(MainMenuItems group)
        {
            switch (group)
            {
                case MainMenuItems.TimeSeriesCalibration:
                    // Each call returns a new array. An unknown group gets an empty list, so its
                    // sub-menu offers no plot entries.
                    return new[]
                    {
                        ("View Time-Series Plots", CalibMenuPlot.Series),
                        ("View Correlation Plots", CalibMenuPlot.Correlation)
                    };

                // High-frequency and transect groups offer only the series entry.
                case MainMenuItems.HiFreqCalibration:
                case MainMenuItems.TransectCalibration:
                    return new[] { ("View Time-Series Plots", CalibMenuPlot.Series) };

                case MainMenuItems.VProfilePlot:
                    return new[] { ("View Vertical Profile Plots", CalibMenuPlot.Series) };

                case MainMenuItems.CruiseTracks:
                    return new[]
                    {
                        ("View Cruise Line Plots", CalibMenuPlot.CruiseLine),
                        ("View Cruise Profile Plots", CalibMenuPlot.CruiseProfile)
                    };

                default:
                    return Array.Empty<(string, CalibMenuPlot)>();
            }
        }

    }
}
