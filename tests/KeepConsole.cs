using System;
using System.IO;
using NUnit.Framework;
using NUnit.Framework.Interfaces;

[assembly: EVRALIX.Tests.KeepConsole]

namespace EVRALIX.Tests
{
    /// <summary>
    /// A main window's Work Logs takes Console.Out and keeps it when the window is disposed: each
    /// test gives the console back, so later tests' console writes don't reach a disposed log.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class KeepConsoleAttribute : Attribute, ITestAction
    {
        TextWriter m_out;
        public ActionTargets Targets => ActionTargets.Test;
        public void BeforeTest(ITest test) => m_out = Console.Out;
        public void AfterTest(ITest test) => Console.SetOut(m_out);
    }
}
