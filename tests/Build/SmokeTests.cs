using NUnit.Framework;

namespace EVRALIX.Tests.Build
{
    // Placeholder removed once a layer's own tests land: proves the runner loads the test assembly under Mono.
    [TestFixture]
    public class RunnerTests
    {
        [Test]
        public void RunnerLoadsTheTestAssembly() => Assert.That(typeof(RunnerTests).Assembly.GetName().Name, Is.EqualTo("EVRALIX.Tests"));
    }
}
