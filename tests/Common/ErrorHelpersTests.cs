using System;
using System.Collections.Generic;
using EVRALIX.Common;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // The error handler (ErrorHelpers.GenericErrorHandler) reports an exception with its context
    // as a breadcrumb; a context the JSON serializer cannot write is left out of the report.
    [TestFixture]
    public class ErrorHelpersTests
    {
        [Test]
        public void ContextWithACycleDoesNotThrowFromTheHandler()
        {
            var context = new List<object>();
            context.Add(context);

            Assert.DoesNotThrow(() => ErrorHelpers.Instance.GenericErrorHandler(new Exception("x"), context, "test"));
        }
    }
}
