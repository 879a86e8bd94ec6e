using System;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The anonymous model-setup properties the "model_opened" event carries (frmMain captures them
    // with TelemetryEvents.ModelProperties when a model opens), for a small model.
    [TestFixture]
    public class TelemetryEventsTests
    {
        [Test]
        public void AnOpenedModelIsDescribedByBucketsAndOptionNamesOnly()
        {
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            var model = new Model(DateTime.Today);
            model.Grid = grid;
            model.Grid.Model = model;
            model.Grid.SetUniformDZC(3);
            var hydro = model.HydroModule.ControlData;
            hydro.SolutionMethod.Option = 0;
            hydro.WettingDrying.Option = 99;

            var props = TelemetryEvents.ModelProperties(model);

            Assert.That(props[TelemetryEvents.PropCellCountBucket], Is.EqualTo("1-1k"));
            Assert.That(props[TelemetryEvents.PropLayerCount], Is.EqualTo(3));
            Assert.That(props[TelemetryEvents.PropVerticalGrid], Is.EqualTo("sigma"));
            Assert.That(props[TelemetryEvents.PropTimeIntegration], Is.EqualTo("three_time_level"));
            Assert.That(props[TelemetryEvents.PropWetDryEnabled], Is.EqualTo(true));

            hydro.SolutionMethod.Option = 1;
            hydro.WettingDrying.Option = 0;
            props = TelemetryEvents.ModelProperties(model);
            Assert.That(props[TelemetryEvents.PropTimeIntegration], Is.EqualTo("two_time_level"));
            Assert.That(props[TelemetryEvents.PropWetDryEnabled], Is.EqualTo(false));
        }
    }
}
