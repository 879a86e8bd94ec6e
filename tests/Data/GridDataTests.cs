using System.Collections.Generic;
using EVRALIX.Data.Components;
using NUnit.Framework;

namespace EVRALIX.Tests.Data
{
    // When the model grid changes size, the grid sends "GridSizeUpdated" through the mediator and
    // every registered initial-condition grid follows: dead cells are dropped by the cell
    // remapping, water grids take KC layers and bed grids KB.
    [TestFixture]
    public class GridDataResizeTests
    {
        [Test]
        public void RemovedCellsAreDroppedFromTheInitialConditions()
        {
            var water = new GridData<float>(new[] { new[] { 1f, 1f }, new[] { 2f, 2f }, new[] { 3f, 3f } });
            var mediator = new GridMediator();
            mediator.RegisterComponent(water);

            // Cell 1 is dead: new cell 0 is old cell 0, new cell 1 is old cell 2.
            mediator.Notify(this, "GridSizeUpdated", new GridSizeEventArgs(2, 2, 1, new List<ICellData>(), new[] { 0, 2 }, 3));

            Assert.That(water.MaxCells, Is.EqualTo(2));
            Assert.That(water.Values, Is.EqualTo(new[] { new[] { 1f, 1f }, new[] { 3f, 3f } }));
        }

        [Test]
        public void BedGridsFollowTheBedLayerCount()
        {
            var water = new GridData<float>(2, 3);
            var bed = new GridData<float>(2, 3);
            var mediator = new GridMediator();
            mediator.RegisterComponent(water);
            mediator.RegisterBedComponent(bed);

            mediator.Notify(this, "GridSizeUpdated", new GridSizeEventArgs(4, 5, 3, new List<ICellData>()));

            Assert.That((water.MaxCells, water.MaxLayers), Is.EqualTo((4, 5)));
            Assert.That((bed.MaxCells, bed.MaxLayers), Is.EqualTo((4, 3)));
        }
    }
}
