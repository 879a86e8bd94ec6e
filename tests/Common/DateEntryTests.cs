using System;
using EVRALIX.Common.SystemHelpers;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    /// <summary>
    /// A date typed into the "go to time" boxes of the time controls (DateTimeHelpers.GetDateTime).
    /// </summary>
    [TestFixture]
    public class DateEntryTests
    {
        // A day, a month number and a year, with no time, give that day at midnight.
        [Test]
        public void ADateTypedWithoutATimeIsMidnight()
        {
            DateTime date = DateTimeHelpers.GetDateTime("13 03 2020", new DateTime(2000, 1, 1));

            Assert.That(date, Is.EqualTo(new DateTime(2020, 3, 13)));
        }
    }
}
