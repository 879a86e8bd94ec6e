using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using Microsoft.Extensions.Hosting;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Exit of the main window (its FormClosing, as File > Exit's Close raises it) while the licence
    /// heartbeat host that the check started after approval is running: the host is stopped and let go.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class ExitHeartbeatTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        // The heartbeat host as the licence's StartHeartbeatService holds it; records its stop.
        class RunningHost : IHost
        {
            public bool Stopped, Disposed;
            public IServiceProvider Services => null;
            public Task StartAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;
            public Task StopAsync(CancellationToken cancellationToken = default) { Stopped = true; return Task.CompletedTask; }
            public void Dispose() => Disposed = true;
        }

        [Test]
        public void ExitStopsTheHeartbeatHost()
        {
            const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            try
            {
                using (var main = new frmMain())
                {
                    var lic = typeof(frmMain).GetField("m_lic", Any).GetValue(main);
                    var hostField = lic.GetType().GetField("_licenseHost", Any);
                    var host = new RunningHost();
                    hostField.SetValue(lic, host);

                    var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                    typeof(frmMain).GetMethod("frm_Main_FormClosing", Any).Invoke(main, new object[] { main, closing });

                    Assert.That(closing.Cancel, Is.False);
                    Assert.That((host.Stopped, host.Disposed), Is.EqualTo((true, true)));
                    Assert.That(hostField.GetValue(lic), Is.Null);
                }
            }
            finally
            {
                DialogService.Impl = saved;
            }
        }
    }
}
