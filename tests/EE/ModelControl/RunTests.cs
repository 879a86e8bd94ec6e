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

        // Answers No to the all-cores warning and Yes to every other question.
        class NoToAllCores : EVRALIX.Common.SystemHelpers.IDialogService
        {
            public EVRALIX.Common.SystemHelpers.MsgResult Show(string text, string caption, EVRALIX.Common.SystemHelpers.MsgButtons buttons, EVRALIX.Common.SystemHelpers.MsgIcon icon, object owner = null)
                => text.Contains("all CPU cores") ? EVRALIX.Common.SystemHelpers.MsgResult.No : EVRALIX.Common.SystemHelpers.MsgResult.Yes;
        }

        // Run with Overwrite checked over an earlier run's output, then No at the all-cores warning:
        // no run starts, and the earlier output is still there.
        [Test]
        public void ARunCancelledAtTheAllCoresWarningKeepsTheEarlierOutput()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-runno-" + Guid.NewGuid().ToString("N"));
            string output = Path.Combine(folder, "#output");
            Directory.CreateDirectory(output);
            File.WriteAllText(Path.Combine(output, "EE_WS.OUT"), "");
            File.WriteAllText(Path.Combine(output, "efdc.log"), "earlier run");
            string exeBefore = frmRun.EFDC_EXE;
            var dialogs = EVRALIX.Common.SystemHelpers.DialogService.Impl;
            EVRALIX.Common.SystemHelpers.DialogService.Impl = new NoToAllCores();
            TextWriter console = Console.Out;
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                model.WorkPath = folder;
                using (var frm = new frmRun(model, null, null))
                {
                    frmRun.EFDC_EXE = Path.Combine(TestContext.CurrentContext.TestDirectory, "EFDCPlus.exe");
                    const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
                    typeof(frmRun).GetMethod("frm_Run_Load", any).Invoke(frm, new object[] { frm, EventArgs.Empty });
                    ((System.Windows.Forms.CheckBox)typeof(frmRun).GetField("chkOverwrite", any).GetValue(frm)).Checked = true;
                    ((System.Windows.Forms.TextBox)typeof(frmRun).GetField("txtMaxOMP", any).GetValue(frm)).Text = "1";
                    ((System.Windows.Forms.NumericUpDown)typeof(frmRun).GetField("nudOMP", any).GetValue(frm)).Value = 1;
                    typeof(frmRun).GetMethod("btnRun_Click", any).Invoke(frm, new object[] { frm, EventArgs.Empty });
                }
                Assert.That(File.Exists(Path.Combine(output, "efdc.log")), Is.True);
            }
            finally
            {
                Console.SetOut(console);
                EVRALIX.Common.SystemHelpers.DialogService.Impl = dialogs;
                frmRun.EFDC_EXE = exeBefore;
                Directory.Delete(folder, true);
            }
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
