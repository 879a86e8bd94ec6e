/*
 * Starts the desktop application by installing WinForms implementations of the UI services,
 * setting en-US as the default thread culture and UI culture, hooking exception handlers, and then
 * running the main form. When a network is available, telemetry and Sentry error reporting wrap
 * the main form's run; otherwise the form runs without them. After Application.Run returns,
 * file-read statistics and the session length are captured and telemetry is shut down. A small
 * dialog is also defined here that creates a named subfolder under a path set by the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.Common.Utilities;
using WinFormsDataViewFactory = Common.Windows.DataView.WinFormsDataViewFactory;
using EVRALIX.EFDC;
using Sentry;

namespace EVRALIX.EE
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // DI: wire WinForms UI implementations into the GUI-agnostic Common library.
            DialogService.Impl = new WinFormsDialogService();
            WinFormsDataViewFactory.Install();
            GLFWDiagnostics.Install();

            // Mitigate DPI-scaling issues on high-resolution screens.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                // Major version 6 is Windows Vista and later, where a process can declare itself
                // DPI-aware.
                Utilities.SetProcessDPIAware();
            }

            // This is read before the culture is replaced, so the app_start event reports the
            // user's original culture rather than en-US.
            string currentCultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name;

            try
            {
                // The name is compared exactly, so any other culture, such as "en-GB", triggers
                // the switch.
                if (!System.Threading.Thread.CurrentThread.CurrentCulture.Name.Equals("en-US"))
                {
                    var cultureInfo = CultureInfo.GetCultureInfo("en-US");
                    CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
                    CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
                }

                // The warning appears only for a 32-bit process that runs without a debugger
                // attached.
                if (!Debugger.IsAttached && !Environment.Is64BitProcess)
                    DialogService.Show("EEMS is not running as a 64-bit application, some functions will not work!", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                // A failure in culture setup or in the warning is logged, and startup continues.
                EVRALIX.Common.ErrorHelpers.Instance.GenericErrorHandler(ex);
            }

            Act_Program.Init();

            // Register the WinForms layer settings editor.
            LayerSettingsEditor.Register(new WinFormsLayerSettingsEditor());

            // Visual style stuff
            Application.EnableVisualStyles();
            // WinForms requires this call and SetUnhandledExceptionMode to run before any window
            // is created, so they come before the main form is constructed.
            Application.SetCompatibleTextRenderingDefault(false);
            // Route UI-thread exceptions to the ThreadException handler below.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            // Log UI-thread exceptions and keep the app running.
            Application.ThreadException += (_, e) =>
            {
                // Ignore exceptions raised when no GL context is available.
                if (e.Exception is GLContextUnavailableException) return;
                // The handler returns after logging and showing the dialog, so the message loop
                // keeps running.
                Console.WriteLine($"[Unhandled] {e.Exception.GetType().Name}: {e.Exception.Message}");
                EVRALIX.Common.ErrorHelpers.Instance.GenericErrorHandler(e.Exception);
                DialogService.Show("An unexpected error occurred. Details have been written to the Work Log.", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Error);
            };

            // This handler only writes to the console, and the runtime still ends the process
            // after a fatal exception.
            System.AppDomain.CurrentDomain.UnhandledException += (_, e) =>
            {
                // ExceptionObject need not be an Exception, and in that case nothing is written.
                Exception? ex = e.ExceptionObject as Exception;
                if (ex != null) Console.WriteLine($"[Fatal] {ex.GetType().Name}: {ex.Message}");
            };

            #region Error logging
            // The version plus the beta suffix is trimmed before it is used as both app_version
            // and the Sentry release.
            string ReleaseDate = PelriRio.LicSetting.EEMS_VERSION_FULL + Act_Program.BetaText;
            // The network check alone decides whether telemetry and Sentry are started before the
            // main form runs.
            bool useTelemetry = EVRALIX.Common.SystemHelpers.NetHelpers.IsNetworkAvailable();

            // Application-started timer (paired with app_exit below).
            var appStarted = System.Diagnostics.Stopwatch.StartNew();

            if (useTelemetry)
            {
                Telemetry.Init();

                // Windows display scaling factor (100 / 125 / 150 / ...), part of app_start.
                int dpiScalePercent;
                // A Graphics object for the zero window handle measures the screen, and 96 DPI
                // counts as 100 %, so 144 DPI gives Math.Round(1.5 * 100) = 150.
                using (var gfx = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                    dpiScalePercent = (int)Math.Round(gfx.DpiX / 96.0 * 100.0);

                Telemetry.Capture("app_start", new Dictionary<string, object>
                {
                    ["app_version"] = ReleaseDate.Trim(),
                    ["os_version"] = Environment.OSVersion.Version.ToString(),
                    ["dotnet_version"] = Environment.Version.ToString(),
                    ["culture"] = currentCultureName,
                    ["dpi_scale"] = dpiScalePercent
                });

                // Launch the app
                using (SentrySdk.Init(o =>
                {
                    o.Dsn = "YOUR_SENTRY_DSN";

                    // Set the version number
                    o.Release = ReleaseDate.Trim();

                    // Breadcrumb buffer size.
                    o.MaxBreadcrumbs = 50;

                    // When debugging, write diagnostic messages to the IDE Console
                    o.Debug = System.Diagnostics.Debugger.IsAttached;

                    // Sentry diagnostic verbosity.
                    o.DiagnosticLevel = Sentry.SentryLevel.Warning;

                    // Capture unhandled exceptions regardless of which thread raised them.
                    o.IsGlobalModeEnabled = true;

                    // Use enhanced stack traces.
                    o.StackTraceMode = Sentry.StackTraceMode.Enhanced;

                    // Don't capture failed HTTP requests.
                    o.CaptureFailedRequests = false;

                    // Don't send personal data by default.
                    o.SendDefaultPii = false;

                    // Report the environment user with events.
                    o.IsEnvironmentUser = true;

                    // Track sessions only when not debugging.
                    if (!System.Diagnostics.Debugger.IsAttached)
                    {
                        // Release sessions when EEMS is running normally
                        o.AutoSessionTracking = true;
                    }
                }))
                {
                    // Application.Run sits inside the using block, so Sentry stays active for the
                    // whole UI session and is closed once the main form closes; with no arguments
                    // the form receives null, not an empty array.
                    if (args.Length == 0)
                    {
                        Application.Run(new frmMain(null));
                    }
                    else
                    {
                        Application.Run(new frmMain(args));
                    }
                }
            }
            else
            {
                // Without a network the same argument rule applies, but no Sentry SDK is started.
                if (args.Length == 0)
                {
                    Application.Run(new frmMain(null));
                }
                else
                {
                    Application.Run(new frmMain(args));
                }
            }

            #endregion

            // Report file read statistics gathered during the session.
            var readProps = TelemetryEvents.FileReadProperties();
            // A null result means no file_read event is sent.
            if (readProps != null)
                Telemetry.Capture("file_read", readProps);

            // Report the session duration.
            Telemetry.Capture("app_exit", new Dictionary<string, object>
            {
                ["duration_seconds"] = (long)appStarted.Elapsed.TotalSeconds
            });
            // Shutdown is called only after both exit events have been captured.
            Telemetry.Shutdown();
        }

    }

    /// <summary>
    /// Dialog that creates the folder strPath plus a backslash plus the typed name, and closes with
    /// DialogResult.OK only when the folder was created.
    /// </summary>
    public class frmCreateFolder : Form
    {
        /// <summary>
        /// The caller must set this before showing the dialog, e.g. "C:\data" with the typed name
        /// "run1" gives "C:\data\run1".
        /// </summary>
        public string strPath;

        private System.ComponentModel.IContainer components;
        private Label label1;
        private Button cmdOK;
        private Button cmdCancel;
        private TextBox txtFolderName;

        public frmCreateFolder()
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        private void cmdCancel_Click(Object sender, EventArgs e)
        {
            // DialogResult is not set here, so a caller using ShowDialog sees Cancel.
            this.Close();
        }

        private void cmdOK_Click(Object sender, EventArgs e)
        {
            try
            {
                // When CreateDirectory returns false, the dialog stays open and shows no message
                // of its own.
                if (!CommonLib.CreateDirectory(string.Concat(strPath, "\\", txtFolderName.Text))) return;
            }
            catch (Exception ex)
            {
                // After an exception the dialog also stays open, so the user can correct the name.
                DialogService.Show(ex.Message);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void frm_CreateFolder_Load(Object sender, EventArgs e)
        {
            txtFolderName.Focus();
            // Replaces the designer's title with the application name at load time.
            this.Text = EE_Config.ApplicationName();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton is cmdOK, so pressing Enter in the text box runs cmdOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.txtFolderName = new TextBox();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 11);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(173, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Enter new directory name:";
            //
            // cmdOK
            //
            this.cmdOK.Location = new System.Drawing.Point(459, 68);
            this.cmdOK.Margin = new Padding(4, 4, 4, 4);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(100, 28);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            //
            // cmdCancel
            //
            this.cmdCancel.Location = new System.Drawing.Point(577, 68);
            this.cmdCancel.Margin = new Padding(4, 4, 4, 4);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(100, 28);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            //
            // txtFolderName
            //
            this.txtFolderName.Location = new System.Drawing.Point(16, 31);
            this.txtFolderName.Margin = new Padding(4, 4, 4, 4);
            this.txtFolderName.Name = "txtFolderName";
            this.txtFolderName.Size = new System.Drawing.Size(660, 22);
            this.txtFolderName.TabIndex = 3;
            //
            // frmCreateFolder
            //
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(699, 114);
            this.Controls.Add(this.txtFolderName);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCreateFolder";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "EFDC_Explorer10.0";
            this.Load += new EventHandler(this.frm_CreateFolder_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
