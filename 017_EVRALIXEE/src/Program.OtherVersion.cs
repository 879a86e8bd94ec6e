using EVRALIX.Common.Geometry;

using MongoDB.Driver;

using Sentry;

using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO.Compression;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;

namespace EVRALIX.EE
{
  internal static class Program
  {
    #region Private Methods

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
      // This should support all windows versions since Vista
      if (Environment.OSVersion.Version.Major >= 6) Common.Utilities.SetProcessDPIAware();
      // Read before the culture is forced, so telemetry reports the user's own culture.
      string OriginalCultureName = Thread.CurrentThread.CurrentCulture.Name;

      // Failures in the culture and bitness checks go to the generic handler, and start-up carries
      // on.
      try
      {
        // Check to see if we are in English and if not force it so comma/decimal and date formatting will be correct
        if (!Thread.CurrentThread.CurrentCulture.Name.Equals("en-US"))
        {
          // Must be invariant or file save/open sometimes fails
          CultureInfo ci = CultureInfo.GetCultureInfo("en-US");
          // Set as the process-wide default, so threads started later also use en-US number and
          // date formatting.
          CultureInfo.DefaultThreadCurrentCulture = ci;
          CultureInfo.DefaultThreadCurrentUICulture = ci;
        }

        // Give a warning about running under 64 bit machine to make sure RAM is accessible.
        if (!Debugger.IsAttached && !Environment.Is64BitProcess)
        {
          // Skipped under a debugger, so 32-bit debug sessions are not interrupted by this dialog.
          EVRALIX.Common.SystemHelpers.DialogService.Show("EEMS is not running as a 64-bit application, some functions will not work!",
            "EEMS", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }
      }
      catch (Exception ex)
      {
        EVRALIX.Common.ErrorHelpers.Instance.GenericErrorHandler(ex);
      }

      Act_Program.Init();
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      // Route UI thread exceptions to the ThreadException handler below,
      // so we can catch them and capture to Sentry.
      Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

      // Handle UI thread exceptions — capture to Sentry and show a friendly dialog.
      Application.ThreadException += (_, e) =>
      {
        // frmLogs redirects Console into the work log list, which is where this line appears.
        Console.WriteLine($"[Unhandled] {e.Exception.GetType().Name}: " + e.Exception.Message);
        EVRALIX.Common.ErrorHelpers.Instance.GenericErrorHandler(e.Exception);
        EVRALIX.Common.SystemHelpers.DialogService.Show(
            "An unexpected error occurred. Details have been written to the Work Log.",
            "EEMS", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      };

      // Backup handler for exceptions that escape non-UI threads — diagnostic only,
      // Sentry's own unhandled exception integration handles the actual capture.
      AppDomain.CurrentDomain.UnhandledException += (_, e) =>
      {
        if (e.ExceptionObject is Exception ex)
        {
          Console.WriteLine($"[Fatal] {ex.GetType().Name}: {ex.Message}");
        }
      };

      string ReleaseDate = string.Empty;
      // The sub-version needs at least two characters or Substring throws. The result is the
      // release tag sent to both PostHog and Sentry.
      ReleaseDate = Act_Program.ProdSubVersion.Substring(2) + Act_Program.BetaText;
      var NetworkAvailable = Common.NetHelpers.IsNetworkAvailable();

      Stopwatch sessionTimer = Stopwatch.StartNew();

      // Offline, neither PostHog nor Sentry is initialised, and the form runs without crash
      // reporting.
      if (NetworkAvailable)
      {
        // Init PostHog Telemetry
        Telemetry.Init();

        int dpiScale;
        using (var g = Graphics.FromHwnd(IntPtr.Zero))
          dpiScale = (int)Math.Round(g.DpiX / 96.0 * 100);

        Telemetry.Capture("app_start", new()
        {
          ["app_version"] = ReleaseDate.Trim(),
          ["os_version"] = Environment.OSVersion.Version.ToString(),
          ["dotnet_version"] = Environment.Version.ToString(),
          ["culture"] = OriginalCultureName,
          ["dpi_scale"] = dpiScale
        });

        // Sentry stays initialised only while Application.Run is active. Disposing it, after the
        // main form closes, ends the SDK.
        using (SentrySdk.Init(o =>
        {
          o.Dsn = "https://00000000000000000000000000000000@sentry.example/0";

          // Version
          o.Release = ReleaseDate.Trim();

          // Memory and telemetry
          o.MaxBreadcrumbs = 50;
          o.Debug = Debugger.IsAttached;
          o.IsGlobalModeEnabled = true;
          o.StackTraceMode = StackTraceMode.Enhanced;
          o.CaptureFailedRequests = false;
          o.SendDefaultPii = false;
          o.IsEnvironmentUser = true;
          // Sessions are tracked only outside the debugger, so development runs add no sessions.
          if (!Debugger.IsAttached) o.AutoSessionTracking = true;
        }))
        {
          // Arguments are handed to the form only when there is at least one.
          Application.Run(args.Length == 0 ? new frmMain() : new frmMain(args));
        }
      }
      else
      {
        Application.Run(args.Length == 0 ? new frmMain() : new frmMain(args));
      }

      // Capture app exit with session duration before shutting down
      Telemetry.Capture("app_exit", new()
      {
        ["duration_seconds"] = (long)sessionTimer.Elapsed.TotalSeconds
      });

      // Ensure all queued analytics events are flushed before the process terminates
      Telemetry.Shutdown();
    }

    #endregion
  }
}
