/*
 * Checks the length of the parameter list GetParametersWQ returns: 32 entries by default and with
 * the load-unit flag, and 28 when the algae-class layout is requested.
 */
using EVRALIX.EFDC.Parameter.WaterQuality;
using NUnit.Framework;

namespace EVRALIX.EFDC.Tests.Parameter.WaterQuality
{
    public class TestEEParameterHelper
    {
        [Test]
        public void Test_GetParameters()
        {

            var parametersWq = WqParamHelpers.GetParametersWQ();
            Assert.That(parametersWq.Length, Is.EqualTo(32));
            parametersWq = WqParamHelpers.GetParametersWQ(false, true);
            Assert.That(parametersWq.Length, Is.EqualTo(32));
            parametersWq = WqParamHelpers.GetParametersWQ(true);
            Assert.That(parametersWq.Length, Is.EqualTo(28));
        }
    }
}
