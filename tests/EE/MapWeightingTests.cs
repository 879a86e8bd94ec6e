using EVRALIX.EE;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    [TestFixture]
    public class MapWeightingTests
    {
        // "Generate" in the series weighting dialog cuts time into blocks at the ends of each
        // station's valid records (-999 marks a missing one) and gives a station weight 1 in the
        // blocks its data span: station 0 valid 0-10 and station 1 valid 5-20 give 0-5 (1, 0),
        // 5-10 (1, 1) and 10-20 (0, 1).
        [Test]
        public void GenerateWeightsEachStationOverTheBlocksItsValidRecordsSpan()
        {
            var first = Series(0, new double[] { 0, 5, 10, 15, 20 }, new float[] { 1, 2, 3, -999, -999 });
            var second = Series(1, new double[] { 0, 5, 10, 15, 20 }, new float[] { -999, 4, 5, 6, 7 });
            var map = new frmMapWeighting.MapWeighting(2, 1, new double[2, 1], new float[2, 1]);

            map.GenMap(new[] { first, second });

            Assert.That(map.TimeCount, Is.EqualTo(3));
            Assert.That(map.Times, Is.EqualTo(new double[,] { { 0, 5, 10 }, { 5, 10, 20 } }));
            Assert.That(map.WScales, Is.EqualTo(new float[,] { { 1, 1, 0 }, { 0, 1, 1 } }));
        }

        // A station with one valid record, then missing ones, then valid again from 15: its data
        // span only 15-20, so it weighs nothing over 0-15.
        [Test]
        public void GenerateDoesNotWeightAStationOverItsMissingRecords()
        {
            var first = Series(0, new double[] { 0, 5, 10, 15, 20 }, new float[] { 1, -999, -999, 4, 5 });
            var second = Series(1, new double[] { 0, 5, 10, 15, 20 }, new float[] { 1, 1, 1, 1, 1 });
            var map = new frmMapWeighting.MapWeighting(2, 1, new double[2, 1], new float[2, 1]);

            map.GenMap(new[] { first, second });

            Assert.That(map.Times, Is.EqualTo(new double[,] { { 0, 15 }, { 15, 20 } }));
            Assert.That(map.WScales, Is.EqualTo(new float[,] { { 0, 1 }, { 1, 1 } }));
        }

        private static DataSeries Series(int id, double[] times, float[] values)
        {
            var ds = new DataSeries(id) { Times = times, Values = new float[values.Length, 1] };
            for (int i = 0; i < values.Length; i++)
                ds.Values[i, 0] = values[i];
            return ds;
        }
    }
}
