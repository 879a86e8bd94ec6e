/*
 * Drives the real frmMain with no licence on an STA thread. A dialog service records every message
 * and answers No. A WinForms timer plays the user: every 200 ms it quits any visible frmValidation
 * through its private btnQuit and closes the splash screen and frmLicMan. The first test pumps
 * messages until the main window disposes itself, then checks the last message and that
 * Act_License.PMCBypass was cleared. The second clicks the private License Management menu item
 * directly. SetUp swaps DialogService.Impl and the synchronization context, and TearDown restores
 * both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using NUnit.Framework;
using PelriRio;

namespace EVRALIX.Tests.Licensing
{
    /// <summary>
    /// The program without a licence, as a user meets it: the main window's own Load (splash screen,
    /// licence check, the refusing stand-ins) and Help > License Management. Every question is
    /// answered No; the refusal must end the program all the same.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class UnlicensedStartTests
    {
        class No : IDialogService
        {
            public readonly List<string> Texts = new List<string>();
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null)
            {
                Texts.Add(text);
                // Only a box with just an Ok button gets Ok. Every other button set gets No, which
                // takes the refusing path at each question.
                return buttons == MsgButtons.Ok ? MsgResult.Ok : MsgResult.No;
            }
        }

        No answers;
        IDialogService saved;
        SynchronizationContext savedContext;
        System.Windows.Forms.Timer user;

        [SetUp]
        public void Begin()
        {
            saved = DialogService.Impl;
            DialogService.Impl = answers = new No();
            savedContext = SynchronizationContext.Current;
            // A WindowsFormsSynchronizationContext makes work posted through
            // SynchronizationContext.Current run on this thread when the test pumps messages with
            // Application.DoEvents.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // The user: closes the splash screen, quits the activation dialog, closes License Management.
            user = new System.Windows.Forms.Timer { Interval = 200 };
            user.Tick += (s, e) =>
            {
                // ToList copies the open forms first, because quitting or closing one inside the
                // loop changes Application.OpenForms while it is being walked.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    if (f is frmValidation) ((Button)typeof(frmValidation).GetField("btnQuit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f)).PerformClick();
                    else if (f is frmSplashScreen || f is frmLicMan) f.Close();
            };
            user.Start();
        }

        [TearDown]
        public void End()
        {
            user.Dispose();
            // Pumps the messages still queued by the closed forms and the disposed timer before
            // the dialog service and context are put back.
            Application.DoEvents();
            DialogService.Impl = saved;
            SynchronizationContext.SetSynchronizationContext(savedContext);
        }

        [Test]
        public void QuittingTheActivationAndAnsweringNoEndsTheProgramWithTheCodesMessage()
        {
            // Setting the flag to true first lets the last assert show that the unlicensed start
            // turned it off.
            Act_License.PMCBypass = true;
            using (var main = new frmMain())
            {
                main.Show();                                   // Load: splash screen, licence check
                var sw = Stopwatch.StartNew();
                // The refusal ends the program by disposing frmMain. The loop pumps messages until
                // that happens and gives up after 60 s, so a window that stays open fails the test
                // instead of hanging it.
                while (!main.IsDisposed && sw.ElapsedMilliseconds < 60000) { Application.DoEvents(); Thread.Sleep(10); }

                Assert.That(LicInfo.IsActivated, Is.False);
                Assert.That(main.IsDisposed, Is.True, "the unlicensed main window stayed open");
                Assert.That(answers.Texts.Last(), Is.EqualTo("The application will stop now!"));
                Assert.That(Act_License.PMCBypass, Is.False);
            }
        }

        [Test]
        public void LicenseManagementOnAnUnlicensedProgramSaysItIsNotActivated()
        {
            LicInfo.IsActivated = false;
            ActLicense.PMCBypass = Act_License.PMCBypass = false;   // as frm_Main_Load leaves them
            using (var main = new frmMain())
            {
                ((ToolStripItem)typeof(frmMain).GetField("licenseManagerToolStripMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).PerformClick();

                Assert.That(answers.Texts, Has.Some.StartsWith("Your license is not activated."));
                Assert.That(LicInfo.IsActivated, Is.False);
            }
        }
    }
}
