using System;
using System.Collections.Generic;
using System.Reflection;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Calib
{
    // Calibration time-series plots: binding station data to the chart and choosing the stations
    // of the group list.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CalibrationStationPlotTests
    {
        // A box-whisker series drawn twice with the station multiplier: each draw shows the data
        // scaled once, and the station's own data stays as it was.
        [Test]
        public void DrawingWithTheMultiplierTwiceLeavesTheDataUnscaled()
        {
            var stn = new Station { Z = 2 };
            var data = new TimeSeriesData(DateTime.Today);
            data.AddPoint(1.0, new float[] { 3f, 5f });
            var series = new EFDCSeries();

            EE_Calibration.BindingDataSeriesBW(series, stn, data, true);
            EE_Calibration.BindingDataSeriesBW(series, stn, data, true);

            Assert.That(data.Data[0].Values, Is.EqualTo(new float[] { 3f, 5f }));
            Assert.That(series.Points[0].Values, Is.EqualTo(new float[] { 6f, 10f }));
        }

        // A group list holding 0 ahead of group 1: the 0 is skipped and the first station is
        // still taken for the plot.
        [Test]
        public void AGroupEntryOfZeroIsSkipped()
        {
            var stations = new List<Station> { new Station(1) };
            typeof(EE_Calibration).GetField("m_model", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            EE_Calibration.GroupsIdx = new List<int> { 0, 1 };
            using (var plot = new frmPlotCalibTS(null, new Model(DateTime.Today)))
            {
                EE_Calibration.BindCalibData(plot, stations, EventArgs.Empty, null, false);
            }
            Assert.That(EE_Calibration.Stations, Is.EqualTo(stations));
        }
    }
}
