/*
 * Checks the Plot menu that BcSeriesPlotMenu.ForSeries builds from a series' traits, by the entry
 * texts at each level and the plot request each entry carries.
 */
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.EE;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The Plot menu the model control offers for a boundary series (BcSeriesPlotMenu.ForSeries from
    // the series' traits): a layered sediment load offers its total load summed over layers and
    // classes, and every layer kept apart; a wind series offers the wind rose.
    [TestFixture]
    public class BcSeriesPlotMenuTests
    {
        [Test]
        public void LayeredLoadOfClassesSumsTotalAndSeparatesEveryLayer()
        {
            // Three layers held as loads, with two classes at indexes 0 and 2; the class indexes
            // need not be contiguous.
            var traits = new BcSeriesPlotTraits
            {
                Type = DataSeriesType.Cohesive,
                Shape = BcSeriesPlotTraits.ShapeOf(DataSeriesType.Cohesive),
                LayerCount = 3,
                LayersAreLoads = true,
                Classes = new[] { new SeriesClass(0, "Clay", true), new SeriesClass(2, "Silt", true) },
                ClassTotalLabel = BcSeriesPlotTraits.TotalLabelFor(DataSeriesType.Cohesive, false),
                CanPlotEachClass = true,
            };
            var menu = BcSeriesPlotMenu.ForSeries(traits);

            // The top level holds exactly three entries in this order, so menu[0] is the
            // total-load entry and menu[1] the every-layer entry.
            Assert.That(menu.Select(e => e.Text), Is.EqualTo(new[] { "Plot Total Load", BcSeriesPlotMenu.EveryLayer, BcSeriesPlotMenu.MultipleSeries }));
            var total = menu[0].Children.Single(e => e.Text == "Total Cohesive").Request;
            // On the total entry, both classes and layers are summed into one curve.
            Assert.That((total.ClassMode, total.LayerMode), Is.EqualTo((AggregationMode.Sum, AggregationMode.Sum)));
            Assert.That(menu[0].Children.Any(e => e.Text == BcSeriesPlotMenu.EachClass), Is.True);
            var silt = menu[1].Children.Single(e => e.Text == "Silt").Request;
            Assert.That(silt.LayerMode, Is.EqualTo(AggregationMode.Separate));
            // ClassMask(3) has one flag per class index up to 3, so Silt at index 2 gives false,
            // false, true; Clay's index 0 stays off.
            Assert.That(silt.ClassMask(3), Is.EqualTo(new[] { false, false, true }));
            // Each Class is offered under the total but not under the every-layer entry.
            Assert.That(menu[1].Children.Any(e => e.Text == BcSeriesPlotMenu.EachClass), Is.False);
        }

        [Test]
        public void WindSeriesOffersWindRose()
        {
            // Wind needs only Type and Shape; the second top-level entry's request asks for the
            // wind rose.
            var menu = BcSeriesPlotMenu.ForSeries(new BcSeriesPlotTraits { Type = DataSeriesType.Wind, Shape = BcSeriesPlotTraits.ShapeOf(DataSeriesType.Wind) });
            Assert.That(menu[0].Text, Is.EqualTo("Plot Speed and Direction"));
            Assert.That(menu[1].Request.Action, Is.EqualTo(BcPlotAction.WindRose));
        }
    }
}
