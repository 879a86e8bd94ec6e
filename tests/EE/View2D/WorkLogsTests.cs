using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EE;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>Work Logs, which takes the console when a model opens, while a GL view opens.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class WorkLogsTests
    {
        [Test]
        public void MonosX11ErrorReportIsListedLaterAndOtherLinesAtOnce()
        {
            var console = Console.Out;
            var logs = new frmLogs();
            try
            {
                logs.Show();
                var list = (ListBox)typeof(frmLogs).GetField("listBox1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(logs);
                int n = list.Items.Count;

                // Listed at once: the model load counts the errors and warnings just logged.
                Console.WriteLine("Warning: a log line");
                Assert.That(list.Items.Count, Is.EqualTo(n + 1));
                // Mono's X11 error handler writes this from inside an Xlib call, where painting the
                // list deadlocks: the report waits for the message loop.
                Console.WriteLine("X11 Error encountered: {0}{1}\n", "\n  Error: BadMatch", "\n  at XplatUIX11.HandleError");
                Assert.That(list.Items.Count, Is.EqualTo(n + 1));
                Application.DoEvents();
                Assert.That(list.Items.Cast<ComboboxItem>().Select(i => i.Text), Has.Some.StartsWith("X11 Error encountered"));
            }
            finally
            {
                Console.SetOut(console);
                logs.Dispose();
            }
        }
    }
}
