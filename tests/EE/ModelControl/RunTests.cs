using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The Run window's run (frmRun.RunEFDCPlus, what its Run button calls after its checks) on a
    // saved small model with the solver stand-in (stubs/EFDCPlus) as the EFDC+ executable: the run
    // input efdcplus.jnp and the run script 0run_efdc.bat are written in the model folder, and the
    // script's solver line, run in that folder as cmd runs it on Windows (cmd is played here by the
    // test, Mono cannot run a .bat), starts the stand-in, which finds the run input and writes the
    // run's log.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class RunTests
    {
        class Ok : EVRALIX.Common.SystemHelpers.IDialogService
        {
            public EVRALIX.Common.SystemHelpers.MsgResult Show(string text, string caption, EVRALIX.Common.SystemHelpers.MsgButtons buttons, EVRALIX.Common.SystemHelpers.MsgIcon icon, object owner = null) => EVRALIX.Common.SystemHelpers.MsgResult.Ok;
        }

        [Test]
        public void TheRunWritesItsInputAndAScriptThatStartsTheSolverInTheModelFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-run-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string exeBefore = frmRun.EFDC_EXE;
            // On this platform the run also starts the solver itself; its end is told by a message.
            var dialogs = EVRALIX.Common.SystemHelpers.DialogService.Impl;
            EVRALIX.Common.SystemHelpers.DialogService.Impl = new Ok();
            bool ended = false;
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                File.Delete(Path.Combine(folder, "efdcplus.jnp"));

                using (var frm = new frmRun(model, null, null))
                {
                    frmRun.EFDC_EXE = Path.Combine(TestContext.CurrentContext.TestDirectory, "EFDCPlus.exe");
                    MethodInfo load = typeof(frmRun).GetMethod("frm_Run_Load", BindingFlags.Instance | BindingFlags.NonPublic);
                    load.Invoke(frm, new object[] { frm, EventArgs.Empty });
                    frm.OnExited += (s, e) => ended = true;
                    typeof(frmRun).GetMethod("RunEFDCPlus", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(frm, new object[] { false });
                    Assert.That(frm.DialogResult, Is.EqualTo(System.Windows.Forms.DialogResult.OK));
                }

                Assert.That(File.Exists(Path.Combine(folder, "efdcplus.jnp")), Is.True);
                Assert.That(model.RunFolder, Is.EqualTo(folder));
                string[] script = File.ReadAllLines(Path.Combine(folder, "0run_efdc.bat"));
                Assert.That(script, Does.Contain("CD \"" + folder + "\""));
                string solverLine = script.Single(l => l.StartsWith("\""));
                string exe = solverLine.Substring(1, solverLine.IndexOf('"', 1) - 1);
                Assert.That(exe, Is.EqualTo(frmRun.EFDC_EXE));

                var start = new ProcessStartInfo("mono", "\"" + exe + "\"" + solverLine.Substring(exe.Length + 2))
                { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true };
                using (Process solver = Process.Start(start))
                {
                    solver.StandardOutput.ReadToEnd();
                    solver.WaitForExit();
                    Assert.That(solver.ExitCode, Is.EqualTo(0));
                }
                string log = File.ReadAllText(Path.Combine(folder, "#output", "EFDCLOG.OUT"));
                Assert.That(log, Does.Contain("Run input: " + Path.Combine(folder, "efdcplus.jnp")));
            }
            finally
            {
                System.Threading.SpinWait.SpinUntil(() => ended, 30000);
                EVRALIX.Common.SystemHelpers.DialogService.Impl = dialogs;
                frmRun.EFDC_EXE = exeBefore;
                Directory.Delete(folder, true);
            }
        }
    }
}
