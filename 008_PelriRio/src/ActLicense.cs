/*
 * Decides at startup whether the product may run and keeps that decision current while it runs.
 * CheckLicensing is the entry point: it reads the persisted license record into the static LicInfo
 * and LicSetting state, gets the machine fingerprint from the KeygenWrapper and samples the
 * licensing server's HTTP Date header to judge the local clock. It then verifies the signed .lic
 * file and either accepts it, renews it, re-activates silently or opens the activation dialog.
 * Server time is held as a UTC sample plus a Stopwatch reading, so later checks can project it
 * forward without trusting the wall clock. Once a license is accepted, StartHeartbeatService hosts
 * the background monitor and StopHeartbeatService tears it down. Messages go to a per-product
 * activation log with the license key masked.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using PelriRio.Hosting;
using KeyLib;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Sentry;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Http;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Timers.Timer;
using static EVRALIX.Common.CommonLib;

namespace PelriRio
{
    /// <summary>
    /// Holds per-instance product identity and server-time samples, while the activation record
    /// itself lives in the static LicInfo and LicSetting, so two instances read and change the same
    /// license state.
    /// </summary>
    public class ActLicense
    {

        #region Properties
        /// <summary>
        /// Re-raised from the monitor's notifier with this object as sender; it can only fire after
        /// StartHeartbeatService has wired up the notifier.
        /// </summary>
        public event EventHandler<LicenseMonitorEventArgs>? HeartbeatStatusChanged;
        public string ProdName { get { return _productName; } }

        public string ProdVersion { get { return _productVersion; } }

        public string ProdSubVersion { get { return _productSubVersion; } }

        /// <summary>
        /// Built once in the constructor from the sub-version, the optional beta tag and
        /// ReleaseDate in yyMMdd form, so it does not change afterwards.
        /// </summary>
        public string ProdRelease { get { return _productRelease; } }
        /// <summary>
        /// Last human-readable outcome; most checks overwrite it when they fail, so read it right
        /// after the call whose result it explains.
        /// </summary>
        public string? Msg
        {
            get { return _message; }
        }
        /// <summary>
        /// Set by CheckValidKeygenLicenseFile to the attributes of the last license file that
        /// passed verification.
        /// </summary>
        public LicenseAttributes? KeygenAttribute { get; set; }
        /// <summary>
        /// Set by GetLicenseInfoAsync from the server's license record; stays null until a server
        /// lookup succeeds.
        /// </summary>
        public License_Info? KeygenInfo { get; set; }
        /// <summary>
        /// Acts as the maintenance cutoff: a perpetual license whose expiry is earlier than this
        /// value cannot run this build, and the value is also stamped into ProdRelease.
        /// </summary>
        public readonly DateTime ReleaseDate = new DateTime(2026, 11, 19);
        public string evralixUrl { get; } = "https://www.vendor.example/";
        public string webUrl { get; } = "https://www.product.example";
        public string buyUrl { get; } = "https://www.product.example/buy/pricing";
        public string mailSupport { get; } = "support@product.example";

        /// <summary>
        /// Static, so it is shared by every instance; while it is true, GetLicenseTitle reports the
        /// PMC title whatever policy is stored.
        /// </summary>
        public static bool PMCBypass { get; set; } = true;
        /// <summary>
        /// PMCBegin and PMCEnd bound the window CheckPMC accepts, compared against UTC now; both
        /// hold midnight, so the window closes as soon as the end day begins.
        /// </summary>
        public static DateTime PMCBegin { get; set; } = new DateTime(2026, 11, 1);
        public static DateTime PMCEnd { get; set; } = new DateTime(2026, 12, 30);
        public static string ForUser { get; set; } = string.Empty;
        #endregion

        #region Fields
        private string _message = string.Empty;
        private string _logFilePath = string.Empty;
        /// <summary>
        /// Starts at the local clock and is only consulted once _serverTimeKnown is true.
        /// </summary>
        private DateTime _serverTime = DateTime.UtcNow;
        /// <summary>
        /// Stopwatch reading in milliseconds (timestamp × 1000 ÷ frequency) taken when _serverTime
        /// was set; the difference to a later reading is elapsed time that does not change when the
        /// wall clock is changed.
        /// </summary>
        private long _serverTimeSampledTicks = System.Diagnostics.Stopwatch.GetTimestamp() * 1000 / System.Diagnostics.Stopwatch.Frequency;
        private readonly LicenseRuntimeConfig _runtimeConfig;
        /// <summary>
        /// Allowed gap in either direction between the local clock and the projected server time: a
        /// gap of 1h59m passes, a gap of 2h fails.
        /// </summary>
        private static readonly TimeSpan SystemDateTolerance = TimeSpan.FromHours(2);
        private const string LICENSE_FILE_EXTENSION = "*.lic";
        /// <summary>
        /// Matches the 1,800,000 ms interval of the last-date timer.
        /// </summary>
        private const int LAST_DATE_UPDATE_INTERVAL_MINUTES = 30;
        private IHost? _licenseHost;
        private LicenseMonitorNotifier? _heartbeatNotifier;
        private LicenseMonitorService? _monitorService;
        private SystemWakeWatcher? _wakeWatcher;
        /// <summary>
        /// Created in InitWrapper during construction and used throughout for the fingerprint, file
        /// paths and server calls.
        /// </summary>
        private KeygenWrapper _keygen;
        /// <summary>
        /// True only after the server-date request has read a Date header; it gates clock
        /// validation, the watermark write and the LastDate updates.
        /// </summary>
        private bool _serverTimeKnown;
        /// <summary>
        /// Set by CheckValidKeygenLicenseFile when the file was rejected because of an expiry or an
        /// EXPIRED status rather than a bad signature or key; CheckLicensing uses it to choose the
        /// renewal path.
        /// </summary>
        private bool _licenseFileExpired;
        private readonly string _productName;
        private readonly string _productVersion;
        private readonly string _productSubVersion;
        private readonly string _productRelease;
        #endregion

        #region Constructors
        /// <summary>
        /// Order matters: InitializeParameters resolves the log path before InitWrapper and the
        /// later steps write to the log.
        /// </summary>
        public ActLicense(string productName, string productVersion, string productSubVersion, string beta = "")
        {
            _productName = productName ?? throw new ArgumentNullException(nameof(productName));
            _productVersion = productVersion ?? throw new ArgumentNullException(nameof(productVersion));
            _productSubVersion = productSubVersion ?? throw new ArgumentNullException(nameof(productSubVersion));
            // With sub-version "3.2" and beta "b1" this reads "3.2b1 Build " followed by the
            // yyMMdd release date; without a beta tag it reads "3.2 Release " followed by the same
            // date.
            _productRelease = string.IsNullOrWhiteSpace(beta)
                ? $"{productSubVersion} Release {ReleaseDate:yyMMdd}"
                : $"{productSubVersion}{beta.Trim()} Build {ReleaseDate:yyMMdd}";

            InitializeParameters();
            InitWrapper();
            InitializeLastDateTimer();
            _runtimeConfig = LicenseRuntimeConfig.Load();
            _ = PMCBypass;
        }
        #endregion

        #region Public
        /// <summary>
        /// Replaces the wrapper and publishes its fingerprint in LicInfo.IntegrityKey; calling it
        /// again discards any LicenseFilePath the previous wrapper had been moved to.
        /// </summary>
        public void InitWrapper()
        {
            _keygen = new KeygenWrapper(LAST_DATE_UPDATE_INTERVAL_MINUTES);
            LicInfo.IntegrityKey = _keygen?.FingerPrint ?? string.Empty;

            if (_keygen == null)
            {
                _message = "The license wrapper is not valid. The application will stop now. Please contact " + mailSupport;
                WriteLog(_message, true);
                Application.Exit();
            }
            else if (_keygen.UsedLicenseDirFallback)
            {
                // A fallback to the per-user folder is logged and also sent to Sentry as a
                // warning, since licensing state then differs per Windows account.
                var message = "License directory not writable under %ProgramData%; using per-user fallback: " + _keygen.LicensePath;
                WriteLog(message, false);
                SentrySdk.CaptureMessage(message, SentryLevel.Warning);
            }
        }

        /// <summary>
        /// Nothing holds a reference to the timer except its own running state; it fires every 30
        /// minutes on a thread-pool thread for the life of the process.
        /// </summary>
        private void InitializeLastDateTimer()
        {
            var timer = new Timer(1800000);
            timer.Elapsed += new ElapsedEventHandler(OnLastDateTimerElapsed);
            timer.Start();
        }

        /// <summary>
        /// Advances the persisted LastDate watermark, which only ever moves forward. It does
        /// nothing until a server time has been sampled and the local clock agrees with it, so a
        /// clock set far ahead cannot push the watermark.
        /// </summary>
        private void OnLastDateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (!_serverTimeKnown || !IsSystemDateValid())
            {
                return;
            }

            // Lic_Setting stays empty until UpdateLicenseSetting has run, so there is no ini file
            // to write yet.
            if (string.IsNullOrEmpty(LicSetting.Lic_Setting))
            {
                return;
            }

            var localdate = DateTime.UtcNow;
            // OLE Automation dates are days held in a double, so a later instant always compares
            // greater; an equal or earlier value leaves the file untouched.
            var t = localdate.ToOADate();
            if (t > LicInfo.LastDate)
            {
                LicInfo.LastDate = t;
                LicInfo.WriteIniFile(LicSetting.Lic_Setting, "LicenseInfo");
            }
        }

        /// <summary>
        /// Raw wrapper fingerprint; GetHostId copies it into LicInfo.LicenseHost.
        /// </summary>
        public string GetFingerprint() { return _keygen.FingerPrint; }

        /// <summary>
        /// The PMC flag takes priority, then the stored policy in upper case; a null policy yields
        /// an empty title.
        /// </summary>
        public string GetLicenseTitle()
        {
            if(PMCBypass)
            {
                return "PMC";
            }
            if (LicInfo.Policy != null)
            {
                return LicInfo.Policy.ToUpper();
            }
            else
            {
                return string.Empty;
            }
        }

        public string LicenseTitle() { return GetLicenseTitle(); }

        /// <summary>
        /// Gate for the PMC build. It refuses VMware machines, runs the same clock checks as
        /// CheckLicensing, tests the PMC window and advances LastDate on success. The expiry is set
        /// to PMCEnd first, so LicInfo shows the window's end even when the check fails.
        /// </summary>
        public bool CheckPMC(string prodName)
        {
            LicInfo.ExpirationDate = PMCEnd.ToOADate();

            // Do not allow users to run PMC version on virtual workstation
            if (EVRALIXLicense.IsVMWare())
            {
                MessageBox.Show("This version does not support running on a VMware workstation", prodName);
                return false;
            }
            // Resolves Lic_Setting so the stored LastDate can be read before the clock is judged.
            UpdateLicenseSetting();
            if (File.Exists(LicSetting.Lic_Setting))
            {
                LicInfo.ReadIniFile(LicSetting.Lic_Setting, "LicenseInfo");
            }

            // Takes a fresh server sample. With one, the clock must be within tolerance and the
            // verified time is recorded; without one, the rollback watermark is the only clock
            // check.
            GetEVRALIXDate();
            var today = DateTime.UtcNow;

            if (_serverTimeKnown)
            {
                if (!IsSystemDateValid())
                {
                    ReportSystemDateError();
                    return false;
                }
                RecordVerifiedClock();
            }
            else if (IsClockRolledBack())
            {
                ReportClockRollbackError();
                return false;
            }

            // Compared in UTC against midnight values: any moment after PMCEnd's midnight is
            // outside the window, and PMCBegin's day counts from its midnight.
            if (today < PMCBegin || today > PMCEnd)
            {
                WriteLog($"PMC window {PMCBegin:yyyy-MM-dd}..{PMCEnd:yyyy-MM-dd} does not include {today:yyyy-MM-dd} (UTC).");
                MessageBox.Show(prodName + " temporary license has expired. Contact EVRALIX", prodName);
                return false;
            }

            var t = today.ToOADate();
            // The watermark only moves when the date came from a clock that was validated against
            // the server.
            if (_serverTimeKnown && t > LicInfo.LastDate)
            {
                LicInfo.LastDate = t;
                LicInfo.WriteIniFile(LicSetting.Lic_Setting, "LicenseInfo");
            }

            return true;
        }

        /// <summary>
        /// True only for a demo license already marked activated whose auth session signs in;
        /// ConfigureAwait(true) keeps the continuation on the caller's context, which is the UI
        /// thread when this is called from a form.
        /// </summary>
        private async Task<bool> IsDemoActivated(Form Parent)
        {
            if (!LicInfo.IsDemo)
            {
                return false;
            }
            else if (LicInfo.IsActivated)
            {
                var session = AuthSession.GetAuthSession();
                var result = await session.SignIn(this).ConfigureAwait(true);
                return result;
            }
            return false;
        }

        /// <summary>
        /// Keeps only the last four characters of the key, matched case-insensitively: "key
        /// ABCD-EFGH-IJKL" becomes "key ****-IJKL". Keys that are blank or shorter than 8
        /// characters are not masked, and an empty message passes through unchanged.
        /// </summary>
        internal static string MaskKeyIn(string message, string key)
        {
            if (string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(key) || key.Length < 8)
            {
                return message;
            }

            return message.Replace(key, "****-" + key.Substring(key.Length - 4), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Appends one local-time line to the activation log with the license key masked. If the
        /// path is empty or the write fails, the line is lost and only a console note remains. The
        /// optional dialog shows the unmasked text and still appears when the file write failed.
        /// </summary>
        public void WriteLog(string message, bool showMessage = false)
        {
            try
            {
                var logPath = _logFilePath;
                if (!string.IsNullOrEmpty(logPath))
                {
                    // Rotation is checked before each append, so the file cannot grow past the
                    // limit LogFile applies.
                    LogFile.RotateIfOversized(logPath);
                    using (var sw = File.AppendText(logPath))
                    {
                        sw.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {MaskKeyIn(message, LicInfo.ActivationID)}");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to write to log file: " + ex.Message);
            }

            if (showMessage)
            {
                MessageBox.Show(message.Trim(), _productName + _productVersion, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Deletes every *.lic file directly in Lic_Path except the one whose full path matches
        /// keep, compared case-insensitively; a relative keep is resolved against the current
        /// directory. A file that cannot be deleted is reported to Sentry and the loop carries on.
        /// </summary>
        public void DeleteLicenseFiles(string? keep = null)
        {
            if (!Directory.Exists(LicSetting.Lic_Path))
            {
                return;
            }

            try
            {
                string? keepPath = string.IsNullOrEmpty(keep) ? null : Path.GetFullPath(keep);
                var dirInfo = new DirectoryInfo(LicSetting.Lic_Path);
                foreach (var file in dirInfo.GetFiles(LICENSE_FILE_EXTENSION))
                {
                    if (keepPath != null &&
                        string.Equals(file.FullName, keepPath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    try
                    {
                        file.Delete();
                    }
                    catch (Exception ex)
                    {
                        SentrySdk.CaptureException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog($"Error deleting license files: {ex.Message}");
            }
        }

        /// <summary>
        /// Clears the activation fields in memory and writes them straight to the ini file, so the
        /// next startup reads an unactivated record with a zero expiry, which CheckExpirationDate
        /// treats as invalid.
        /// </summary>
        public void ResetLicense()
        {
            LicInfo.IsActivated = false;
            LicInfo.IsOffline = false;
            LicInfo.ActivationID = string.Empty;
            LicInfo.Policy = string.Empty;
            LicInfo.Product = string.Empty;
            LicInfo.LicenseFile = string.Empty;
            LicInfo.ExpirationDate = 0;
            LicInfo.LastDate = 0;
            LicInfo.TotalCopies = 0;
            LicInfo.RemainingCopies = 0;
            LicInfo.IsReportUsage = false;
            WriteLicense();
        }

        /// <summary>
        /// Stores the fingerprint as LicInfo.LicenseHost; an empty fingerprint returns false
        /// without setting _message.
        /// </summary>
        public bool GetHostId()
        {
            try
            {
                LicInfo.LicenseHost = GetFingerprint();
                return !string.IsNullOrEmpty(LicInfo.LicenseHost);
            }
            catch (Exception ex)
            {
                _message = $"Failed to get host ID: {ex.Message}";
                WriteLog(_message);
                return false;
            }
        }

        /// <summary>
        /// Reachability probe used before server-dependent steps. It checks that the wrapper's base
        /// URL is valid, then counts only a successful status from a blocking GET with a 10-second
        /// timeout as reachable. Any exception counts as unreachable and is reported to Sentry.
        /// </summary>
        public bool IsProxyServerAvailable()
        {
            var apiurl = _keygen._baseUrl;

            try
            {
                // Check if the proxy URL is valid
                if (!EVRALIX.Common.SystemHelpers.NetHelpers.IsValidUrl(apiurl))
                {
                    SentrySdk.CaptureMessage($"Invalid proxy URL: {apiurl}", SentryLevel.Warning);
                    return false;
                }

                // Check server using HTTP
                var canAccessHttp = EVRALIX.Common.SystemHelpers.NetHelpers.IsPortAccessible(apiurl, 80);

                // Check server using HTTPS
                var canAccessHttps = EVRALIX.Common.SystemHelpers.NetHelpers.IsPortAccessible(apiurl, 443);

                // Check if the proxy server is reachable
                using (var httpClient = new HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(10);

                    // Add headers if needed, e.g., for authentication
                    httpClient.DefaultRequestHeaders.Add("app-identifier", "eems-app");

                    // Blocks on .Result, so the calling thread can wait for up to the 10-second
                    // timeout.
                    var response = httpClient.GetAsync(_keygen._baseUrl).Result;

                    // Return true if we received a successful response
                    return response.IsSuccessStatusCode;
                }
            }
            // Catch specific HTTP errors
            catch (WebException ex)
            {
                SentrySdk.CaptureMessage(
                    $"Proxy URL blocked or unreachable: {apiurl}. WebException: {ex.Message}",
                    SentryLevel.Error);
                return false;
            }
            // Fallback for other exceptions
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                SentrySdk.CaptureMessage(
                    $"Unexpected error while checking proxy URL: {apiurl}. Exception: {ex.Message}",
                    SentryLevel.Fatal);
                return false;
            }
        }

        /// <summary>
        /// Logs the CPU, the first disk serial, the OS and the release string; each helper catches
        /// its own errors and returns an empty string, so one missing value does not stop the
        /// others.
        /// </summary>
        public void WriteLogClientInfo()
        {
            try
            {
                string os = GetOperatingSystemInfo();
                string cpu = GetProcessorInfo();
                string hdd = GetHardDiskSerialNumber();
                string userName = WindowsIdentity.GetCurrent().Name;
                string computer = Environment.MachineName;

                string userInfo = $"     CPU: {cpu}";
                userInfo += $"\n     HDD_Serial: {hdd}";
                userInfo += $"\n     Platform: {os}";
                userInfo += $"\n     Release Date: {_productRelease}";

                WriteLog($"  Client computer information:\n{userInfo}");
            }
            catch (Exception ex)
            {
                WriteLog($"WriteLogClientInfo error: {ex.Message}");
            }
        }
        private string GetOperatingSystemInfo()
        {
            try
            {
                string platformInfo = "";
                string caption = "";
                string osArchitecture = "";
                string servicePack = "";

                // If the query yields several instances, the last non-null values win; on success
                // the result always has three comma-separated fields, so an empty service pack
                // leaves a trailing comma.
                using (var searcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem"))
                {
                    foreach (ManagementObject os in searcher.Get())
                    {
                        if (os["Caption"] != null)
                        {
                            caption = os["Caption"].ToString();
                        }

                        if (os["OSArchitecture"] != null)
                        {
                            osArchitecture = os["OSArchitecture"].ToString();
                        }

                        if (os["CSDVersion"] != null)
                        {
                            servicePack = os["CSDVersion"].ToString();
                        }
                    }

                    platformInfo = $"{caption},{osArchitecture},{servicePack}";
                    return platformInfo;
                }
            }
            catch (Exception ex)
            {
                WriteLog($"Error getting operating system info: {ex.Message}");
                return string.Empty;
            }
        }

        private string GetProcessorInfo()
        {
            try
            {
                // Only processor 0 is read; rk is null when the key is missing, which falls
                // through to the empty result.
                using (var rk = Registry.LocalMachine.OpenSubKey(@"Hardware\Description\System\CentralProcessor\0"))
                {
                    if (rk?.GetValue("ProcessorNameString") != null)
                    {
                        return rk.GetValue("ProcessorNameString").ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog($"Error getting processor info: {ex.Message}");
            }
            return string.Empty;
        }

        private string GetHardDiskSerialNumber()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive"))
                {
                    // Returns on the first drive the query yields, so only one serial is ever
                    // logged.
                    foreach (ManagementObject drive in searcher.Get())
                    {
                        return drive["SerialNumber"]?.ToString() ?? string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog($"Error getting hard disk serial number: {ex.Message}");
            }
            return string.Empty;
        }

        /// <summary>
        /// Server time moved forward by the Stopwatch time since it was sampled: a call 90,000 ms
        /// after the sample returns the sample plus 90 seconds, whatever the wall clock did in
        /// between.
        /// </summary>
        private DateTime ProjectedServerTimeUtc =>
            _serverTime.AddMilliseconds(System.Diagnostics.Stopwatch.GetTimestamp() * 1000 / System.Diagnostics.Stopwatch.Frequency - _serverTimeSampledTicks);

        /// <summary>
        /// True when no server time is known, or when the projected server time and UtcNow differ
        /// by less than SystemDateTolerance; a local clock 3 hours ahead gives 3h ≥ 2h and so
        /// false. An exception also returns true, so a failing check does not block startup.
        /// </summary>
        public bool IsSystemDateValid(int connectionCount = 1)
        {
            try
            {
                if (!_serverTimeKnown)
                {
                    return true;
                }

                var referenceUtc = ProjectedServerTimeUtc;
                var systemDateTimeNow = DateTime.UtcNow;

                if ((systemDateTimeNow - referenceUtc).Duration() < SystemDateTolerance)
                {
                    return true;
                }

                WriteLog($"System date validation failed. Local: {DateTime.Now:yyyy-MM-dd HH:mm}, " +
                         $"Server: {TimeZoneInfo.ConvertTimeFromUtc(referenceUtc, TimeZoneInfo.Local):yyyy-MM-dd HH:mm}");
                return false;

            }
            catch (Exception ex)
            {
                WriteLog($"System date validation error: {ex.Message}");

                return true;
            }
        }

        /// <summary>
        /// Clears the previous sample before trying, so a failed request leaves _serverTimeKnown
        /// false instead of reusing an old value. The Date header is taken from any response
        /// whatever its status code, and the Stopwatch is read straight after, so the projection
        /// starts from the moment the response arrived.
        /// </summary>
        private void GetEVRALIXDate()
        {
            _serverTimeKnown = false;
            _serverTime = DateTime.UtcNow;
            _serverTimeSampledTicks = System.Diagnostics.Stopwatch.GetTimestamp() * 1000 / System.Diagnostics.Stopwatch.Frequency;

            try
            {
                var apiurl = _keygen?._baseUrl;
                if (string.IsNullOrWhiteSpace(apiurl) || !EVRALIX.Common.SystemHelpers.NetHelpers.IsValidUrl(apiurl))
                {
                    return;
                }

                using var httpClient = new HttpClient();
                httpClient.Timeout = TimeSpan.FromSeconds(10);

                httpClient.DefaultRequestHeaders.Add("app-identifier", "eems-app");

                using var response = httpClient.GetAsync(apiurl).Result;

                var serverDateTime = response.Headers.Date;
                if (serverDateTime == null)
                {
                    return;
                }

                _serverTime = serverDateTime.Value.UtcDateTime;
                _serverTimeSampledTicks = System.Diagnostics.Stopwatch.GetTimestamp() * 1000 / System.Diagnostics.Stopwatch.Frequency;
                _serverTimeKnown = true;
                WriteLog($" Server time (UTC): {_serverTime:yyyy-MM-dd HH:mm}");
            }
            catch (Exception ex)
            {
                WriteLog($"Error getting server date: {ex.Message}");
            }
        }

        /// <summary>
        /// Judges LicInfo.ExpirationDate by policy. Zero, the value ResetLicense writes, is always
        /// invalid. Subscriptions and unverified policies fail once the local clock passes the
        /// expiry. A perpetual license fails only when its expiry is earlier than ReleaseDate, so
        /// one whose maintenance ended after this build's release still passes. Any other policy
        /// passes.
        /// </summary>
        public bool CheckExpirationDate(bool showMessage = true)
        {
            if (LicInfo.ExpirationDate == 0)
            {
                _message = $"License expiration date is invalid. Please contact {mailSupport}";
                WriteLog(_message, showMessage);
                return false;
            }

            if (LicInfo.IsSubscription || LicInfo.IsPolicyUnverified)
            {
                var expDate = DateTime.FromOADate(LicInfo.ExpirationDate);
                // ExpirationDate is turned back into a DateTime and compared with local
                // DateTime.Now, the same zone SyncExpirationDate stores.
                if (expDate < DateTime.Now)
                {
                    _message = $"Your subscription license expired on: {expDate:yyyy-MM-dd}";
                    WriteLog(_message, showMessage);
                    return false;
                }
            }
            else if (LicInfo.IsPerpetual && LicInfo.ExpirationDate < ReleaseDate.ToOADate())
            {
                var expdate = DateTime.FromOADate(LicInfo.ExpirationDate).ToString("yyyy-MM-dd");
                _message = string.Format("Sorry, you cannot activate this version ({0}). Your active maintenance period expired on: {1}",
                    ReleaseDate.ToString("yyyy-MM-dd"), expdate);
                WriteLog(_message, showMessage);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Startup sequence. Each numbered log line marks a step, and several branches end the
        /// process through Environment.Exit instead of returning to the caller.
        /// </summary>
        public async Task CheckLicensing(Form parentForm)
        {
            // Resolved again so the log path is valid even if the log directory was removed after
            // construction.
            InitializeParameters();
            WriteLog(" ****** Check Licensing ******");
            WriteLogClientInfo();
            WriteLog(" 1. Read license information");
            // Loads LicInfo from the first ini file found; every later step reads LicInfo.
            ReadLicenseSettings();

            WriteLog(" 2. Get the machine id");
            // Without a fingerprint no license file can be verified, so the user is shown _message
            // and startup stops here.
            if (!GetHostId())
            {
                LicInfo.IsActivated = false;
                WriteLog(_message, true);
                return;
            }
            WriteLog(" LicenseHost=" + LicInfo.LicenseHost);
            // The per-user fallback is logged because licensing state then belongs to this Windows
            // account only.
            if (_keygen?.UsedLicenseDirFallback == true)
            {
                WriteLog(" %ProgramData% is not writable; licensing state is per-user in " + LicenseDataDirectory + ".");
            }

            // Runs before the license file is checked, because CheckValidKeygenLicenseFile judges
            // an unverified policy as a subscription.
            await RestoreUnverifiedPolicyAsync();

            WriteLog(" 3. Get date, location from EVRALIX's website");
            if (!LicInfo.IsOffline)
            {
                // Offline licenses never contact the server, so _serverTimeKnown stays false for
                // them and the steps gated on it are skipped.
                GetEVRALIXDate();
            }
            // Writes the server-verified time into the monitor state store so later runs have a
            // watermark to compare against; it does nothing without a server sample.
            RecordVerifiedClock();

            WriteLog(" 4. Check if uninstalling product.");
            if (CheckIfUninstall()) { return; }

            // A demo license that signs in through the auth session skips all the remaining
            // checks.
            var demoActivated = await IsDemoActivated(parentForm);
            if (demoActivated)
            {
                return;
            }

            WriteLog(" 4.5 Validate the system clock against server time");
            // Only enforced when a server sample exists; an unreachable server does not block
            // startup here.
            if (_serverTimeKnown && !IsSystemDateValid())
            {
                ShowSystemDateError();    // shows the notice and exits
                return;
            }

            WriteLog(" 4.6 Check for a rolled-back system clock (offline anti-tamper)");
            // Applies to server-managed licenses only; IsClockRolledBack reads the watermark
            // recorded by earlier runs, or the filesystem floor when none was saved.
            if (!LicInfo.IsOffline && IsClockRolledBack())
            {
                ShowClockRollbackError(); // shows the notice and exits
                return;
            }

            WriteLog(" 5. Check if license is already activated.");
            // Verifies the recorded .lic file; when it fails, _message carries the reason and
            // _licenseFileExpired tells an expiry apart from other rejections.
            LicInfo.IsActivated = CheckoutLicenseFile();
            if (!LicInfo.IsActivated)
            {
                WriteLog(" 5.a Stored license rejected: " + _message);
            }

            // An expired file is first retried against the server, which may already hold a
            // renewal.
            if (!LicInfo.IsActivated && _licenseFileExpired)
            {
                WriteLog(" 5.a.1 License file reports expired - re-checking the server for a renewal.");
                var renewed = await TryRefreshExpiredLicenseFileAsync();
                LicInfo.IsActivated = renewed;
                if (LicInfo.IsActivated)
                {
                    WriteLog(" 5.a.2 License renewed on the server; local license file refreshed.");
                }
            }

            // An accepted license goes through these checks in order: fatal server status, server
            // validation with certificate refresh, local expiry, then the expiry alerts.
            if (LicInfo.IsActivated)
            {
                WriteLog(" 5.0 Fast fatal-license check (revoked/suspended/expired/machine or license removed)");
                // On a confirmed revocation, local state has already been cleared and the lock
                // dialog shown by the time this returns false.
                var ok = await PerformStartupFatalCheckAsync(parentForm);
                if (!ok)
                {
                    return;
                }

                // Can end the process on an expired subscription or on any exception; on success
                // it also refreshes the local certificate.
                await ValidateLicenseOnServer(parentForm);

                WriteLog(" 5.1 The license is activated. LicenseCode: " + LicInfo.ActivationID);

                // Runs silently after server validation, which may have updated the expiry. On
                // failure the license manager opens, and a non-demo license ends the process once
                // it closes.
                if (!CheckExpirationDate(showMessage: false))
                {
                    ShowLicMan(parentForm);
                    if (!LicInfo.IsDemo)
                    {
                        Environment.Exit(0);
                    }
                    return;
                }

                ExpirationAlerts();
                // IsLoggedIn marks a completed startup check; FinalizeActivation sets it as well.
                LicInfo.IsLoggedIn = true;
                return;
            }

            // Still expired after the renewal attempt: ShowExpiredLicenseFile explains why and
            // exits.
            if (_licenseFileExpired)
            {
                ShowExpiredLicenseFile(parentForm);
                return;
            }

            // Not activated, but there may still be a perfectly good activation we can reuse: the
            // stored key on the server, or a machine slot this computer already holds. This is
            // what recovers a license whose machine registration went missing in the database.
            var silentlyActivated = await TryActivateSilentlyAsync();
            if (silentlyActivated)
            {
                WriteLog(" 7. Silent re-activation succeeded. LicenseCode: " + LicInfo.ActivationID);
                ExpirationAlerts();
                return;
            }

            // Last resort: the interactive activation dialog, modal over the parent form.
            frmValidation frmLicValidation = new frmValidation(this);
            Utilities.SetControlCenter(parentForm, frmLicValidation);
            frmLicValidation.ShowDialog(parentForm);
        }

        /// <summary>
        /// Runs only when a key is stored but the policy could not be verified. A successful lookup
        /// rewrites Policy through GetPolicy and persists it; if the policy is still unverified
        /// afterwards, nothing is written.
        /// </summary>
        private async Task RestoreUnverifiedPolicyAsync()
        {
            if (!LicInfo.IsPolicyUnverified || string.IsNullOrEmpty(LicInfo.ActivationID))
            {
                return;
            }

            WriteLog(" 2.1 License policy is not verified - asking the licensing server.");
            try
            {
                if (!IsProxyServerAvailable())
                {
                    WriteLog(" 2.1.a Licensing server not reachable; the subscription rules apply until it is.");
                    return;
                }

                // quiet: true keeps GetLicenseInfoAsync from showing its error box during startup.
                var result = await GetLicenseInfoAsync(LicInfo.ActivationID, quiet: true);
                if (!result || LicInfo.IsPolicyUnverified)
                {
                    WriteLog(" 2.1.b The server did not return a policy; the subscription rules apply.");
                    return;
                }

                WriteLog(" 2.1.c Policy restored from the server: " + LicInfo.Policy + ".");
                PersistLicenseSettings();
            }
            catch (Exception ex)
            {
                WriteLog(" 2.1.x Policy lookup failed (subscription rules apply): " + ex.Message);
            }
        }

        /// <summary>
        /// Reports the error, then ends the process; CheckPMC calls only the reporting half so that
        /// it can return false instead.
        /// </summary>
        private void ShowSystemDateError()
        {
            ReportSystemDateError();
            Environment.Exit(0);
        }

        /// <summary>
        /// The "actual" date is the projected server time converted to the local zone, so both
        /// dates shown are in the same zone.
        /// </summary>
        private void ReportSystemDateError()
        {
            string message =
                $"Your computer's system date appears to be incorrect.\n\n" +
                $"Local date: {DateTime.Now:yyyy-MM-dd HH:mm}\n" +
                $"Actual date: {TimeZoneInfo.ConvertTimeFromUtc(ProjectedServerTimeUtc, TimeZoneInfo.Local):yyyy-MM-dd HH:mm}\n\n" +
                $"Please correct the Windows date and time, then start {_productName}{_productVersion} again.";

            WriteLog(message);
            MessageBox.Show(message, _productName + _productVersion, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Offline/anti-tamper check: has the system clock been moved backwards? Uses the
        /// persisted license-monitor state (clock watermark); when no state exists yet, falls
        /// back to a filesystem-timestamp floor so the very first run is covered too.
        /// </summary>
        private bool IsClockRolledBack()
        {
            try
            {
                // A persisted state answers on its own, even when it reports no rollback; the
                // filesystem floor is only consulted when no state has been saved yet.
                var state = GetMonitorStateStore()?.Load();
                if (state is { IsPersisted: true })
                {
                    return state.RollbackDetected;
                }

                if (SystemTimeFloor.IndicatesRollback(DateTime.UtcNow))
                {
                    WriteLog($"No monitor state on disk and the system clock ({DateTime.UtcNow:yyyy-MM-dd}) is more than {SystemTimeFloor.Tolerance.TotalDays:0} days behind the filesystem floor " +
                             $"({SystemTimeFloor.TryGetFloorUtc():yyyy-MM-dd}).");
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Errors never block startup: the check then reports no rollback.
                WriteLog("Clock-rollback check skipped: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The store is keyed by fingerprint, so without one there is no state to read or write and
        /// callers skip it.
        /// </summary>
        private LicenseMonitorStateStore? GetMonitorStateStore()
        {
            if (string.IsNullOrWhiteSpace(_keygen?.FingerPrint))
            {
                return null;
            }

            return LicenseMonitorStateStore.Create(LicenseDataDirectory, _keygen.FingerPrint);
        }

        /// <summary>
        /// Only a server-derived time is recorded, never the local clock, so changing the Windows
        /// date cannot advance the watermark.
        /// </summary>
        private void RecordVerifiedClock()
        {
            if (!_serverTimeKnown)
            {
                return;
            }
            try
            {
                GetMonitorStateStore()?.RecordVerifiedTime(ProjectedServerTimeUtc);
            }
            catch (Exception ex)
            {
                WriteLog("Could not record the verified clock: " + ex.Message);
            }
        }

        private void ShowClockRollbackError()
        {
            ReportClockRollbackError();
            Environment.Exit(0);
        }

        /// <summary>
        /// The log line stays generic, while the dialog shows the current local date next to the
        /// instructions.
        /// </summary>
        private void ReportClockRollbackError()
        {
            var message =
                "Your computer's system date appears to have been set backwards.\n\n" +
                $"Current system date: {DateTime.Now:yyyy-MM-dd HH:mm}\n\n" +
                "Please correct the Windows date and time, or connect to the internet once " +
                "so the date can be checked, then start " +
                _productName + _productVersion + " again.";

            WriteLog("Startup blocked: system clock rolled back beyond tolerance (license monitor watermark).");
            MessageBox.Show(message, _productName + _productVersion, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// The wording depends on whether a server time was sampled: without one, the expiry may
        /// come from a wrong local clock, so the user is asked to check the date first. The license
        /// manager then opens in expired mode, and the process ends when it closes.
        /// </summary>
        private void ShowExpiredLicenseFile(Form? parentForm)
        {
            var dateNote = _serverTimeKnown
                ? string.Empty
                : "\n\nYour computer's system date may also be incorrect, which produces the same result. Please check the Windows date and time, then start " +
                  _productName + _productVersion + " again.\n\nIf the date is correct, your license needs to be renewed.";

            var message = _serverTimeKnown
                ? $"{_message}\n\nPlease renew your license, then start {_productName}{_productVersion} again."
                : _message + dateNote;

            WriteLog(message);
            MessageBox.Show(message, _productName + _productVersion, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            ShowLicMan(parentForm, expiredLicense: true);
            Environment.Exit(0);
        }

        /// <summary>
        /// Renewal path for an expired local file. It confirms on the server that the expiry has
        /// moved into the future, downloads and commits a new certificate, and verifies it through
        /// CheckoutLicenseFile again before persisting. Any failure leaves the reason in _message
        /// and returns false.
        /// </summary>
        public async Task<bool> TryRefreshExpiredLicenseFileAsync()
        {
            try
            {
                if (LicInfo.IsOffline || string.IsNullOrEmpty(LicInfo.ActivationID))
                {
                    _message = "This license cannot be renewed automatically because it is not a server-managed license.";
                    WriteLog($"Renewal re-check skipped: IsOffline={LicInfo.IsOffline}, key={(string.IsNullOrEmpty(LicInfo.ActivationID) ? "<none>" : "present")}.");
                    return false;
                }

                if (!IsProxyServerAvailable())
                {
                    _message = "Cannot reach the licensing server. Please check the internet connection and try again.";
                    WriteLog("Renewal re-check skipped: the licensing server is not reachable.");
                    return false;
                }

                // GetLicenseInfoAsync can overwrite ExpirationDate before failing on a later
                // field, so the file's value is kept in order to restore it.
                var fileExpiry = LicInfo.ExpirationDate;
                var result = await GetLicenseInfoAsync(LicInfo.ActivationID, quiet: false);
                if (!result)
                {
                    LicInfo.ExpirationDate = fileExpiry;
                    WriteLog("Renewal re-check failed: could not read the license from the server. " + _message);
                    return false;
                }

                // Zero means the server record has no expiry; with no expiry or a past one there
                // is nothing to renew. A server expiry of yesterday therefore still returns false.
                if (LicInfo.ExpirationDate == 0 || DateTime.FromOADate(LicInfo.ExpirationDate) < DateTime.Now)
                {
                    var expiry = LicInfo.ExpirationDate == 0 ? "<none>" : DateTime.FromOADate(LicInfo.ExpirationDate).ToString("yyyy-MM-dd");
                    _message = "The license is still expired on the licensing server (expiry: " + expiry + ").";
                    WriteLog($"Renewal re-check: no renewal found. Server expiry={expiry}, local now={DateTime.Now:yyyy-MM-dd HH:mm}.");
                    return false;
                }

                WriteLog($"Renewal re-check: server reports expiry {DateTime.FromOADate(LicInfo.ExpirationDate):yyyy-MM-dd}; re-checking out the license file.");

                // Write the renewed certificate to disk before deciding anything else - the local
                // license file now carries the stale expiry the loader just rejected.
                var refreshed = await RefreshLicenseFile();
                if (!refreshed)
                {
                    _message = "The renewed license could not be written to this computer. " + _message;
                    return false;
                }

                // Re-runs the verification startup uses, so a refreshed file that is still
                // rejected is reported instead of accepted.
                if (!CheckoutLicenseFile())
                {
                    WriteLog("Renewal re-check failed: the refreshed license file is still rejected. " + _message);
                    return false;
                }

                PersistLicenseSettings();
                return true;
            }
            catch (Exception ex)
            {
                _message = "Renewal check failed: " + ex.Message;
                WriteLog($"Renewal re-check threw (treated as still expired): {ex}");
                return false;
            }
        }

        /// <summary>
        /// Tries, without any UI, to turn a stored key back into a working license file. It reads
        /// the key from the server, checks the expiry, checks in, reuses this machine's existing
        /// registration if there is one, and only then registers the machine as a new seat.
        /// </summary>
        private async Task<bool> TryActivateSilentlyAsync()
        {
            try
            {
                if (LicInfo.IsOffline || string.IsNullOrEmpty(LicInfo.ActivationID))
                {
                    WriteLog(" 6. No stored license key to try silently - the activation dialog is next.");
                    return false;
                }

                WriteLog(" 6. Not activated, but a stored license key was found - trying silent re-activation.");

                if (!IsProxyServerAvailable())
                {
                    WriteLog(" 6.1 Silent re-activation skipped: the licensing server is not reachable.");
                    return false;
                }

                WriteLog(" 6.2 Reading the stored key from the licensing server.");
                var keyResult = await GetLicenseInfoAsync(LicInfo.ActivationID, quiet: true);
                if (!keyResult)
                {
                    WriteLog(" 6.2.a Silent re-activation failed: the server does not recognise the stored key.");
                    return false;
                }

                // Other policies skip the expiry check here; the file verification inside
                // FinalizeActivation judges them later.
                if (LicInfo.IsSubscription || LicInfo.IsPerpetual)
                {
                    if (!CheckExpirationDate(showMessage: false))
                    {
                        WriteLog(" 6.3 Silent re-activation failed: " + _message);
                        return false;
                    }
                }

                // Heal the server first: this refreshes last-seen and clears any overdue state a
                // previous failure may have left behind.
                try
                {
                    var check = await _keygen.CheckInAsync(LicInfo.ActivationID, _keygen.FingerPrint);
                    if (check?.Status == "Success")
                    {
                        WriteLog(" 6.4 License check-in refreshed (cleared any overdue state).");
                    }
                }
                catch (Exception checkInEx)
                {
                    WriteLog(" 6.4 Check-in error (non-fatal): " + checkInEx.Message);
                }

                WriteLog(" 6.5 Checking whether this machine is already registered.");
                // Success here means the server already holds a machine with this fingerprint, so
                // its certificate can be written without using a seat.
                var checkout = await _keygen.GetLicenseTextAsync(_keygen.FingerPrint, LicInfo.ActivationID, LicInfo.GetCheckoutTtl()).ConfigureAwait(true);
                if (checkout?.Status == "Success")
                {
                    WriteLog(" 6.5.a Machine already registered; re-creating the license file.");
                    if (FinalizeActivation(checkout.Status, checkout.ActivatedData))
                    {
                        return true;
                    }
                    // A bad certificate is not a reason to stop - registering afresh may succeed.
                }

                // RemainingCopies is TotalCopies minus the used machines read at step 6.2: with 5
                // total and 5 used it is 0, so no new registration is attempted.
                if (LicInfo.RemainingCopies <= 0)
                {
                    WriteLog($" 6.6 Silent re-activation failed: no seats available ({LicInfo.TotalCopies} total).");
                    return false;
                }

                WriteLog(" 6.7 Registering this machine with the stored key.");
                // Cleared first so that a failed activation leaves no machine ID from an earlier
                // registration.
                LicInfo.MachineID = string.Empty;
                var machineInfo = HardwareFingerprint.GetMachineInfo(false);
                var activation = await _keygen.ActivateProductAsync(machineInfo, LicInfo.ActivationID, LicInfo.GetCheckoutTtl()).ConfigureAwait(true);
                if (activation?.Status != "Success")
                {
                    WriteLog(" 6.7.a Silent re-activation failed: " + (activation?.Exception ?? "the server rejected the activation."));
                    return false;
                }

                LicInfo.MachineID = activation.ActivatedData?.MachineId;
                // The certificate comes from the activation response's License field, while the
                // check-in path passed ActivatedData directly.
                return FinalizeActivation(activation.Status, activation.ActivatedData?.License);
            }
            catch (Exception ex)
            {
                WriteLog(" 6.x Silent re-activation threw (falling back to the activation dialog): " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the certificate that came back from the server and checks out the license file,
        /// working out the real expiry. Shared by the check-in path (the machine is already
        /// registered) and a fresh activation.
        /// </summary>
        internal bool FinalizeActivation(string status, string? certificate)
        {
            var licensePath = WriteActivatedLicenseFile(status, certificate);
            // A null path means neither the wrapper's location nor any fallback accepted the file.
            LicInfo.IsActivated = licensePath != null;
            if (!LicInfo.IsActivated)
            {
                _message = "The license file could not be created.";
                WriteLog(" Activation: " + _message);
                return false;
            }

            // Must be set before CheckoutLicenseFile, which reads the path from LicInfo.
            LicInfo.LicenseFile = licensePath;
            if (!CheckoutLicenseFile())
            {
                // The new certificate is being managed exactly like any other license: if it will
                // not load here, that is found out now rather than at the next startup.
                LicInfo.IsActivated = false;
                WriteLog(" Activation: the new license file failed validation. " + _message);
                return false;
            }

            LicInfo.IsLoggedIn = true;
            // Persisted only after the new file has passed verification, so a rejected certificate
            // never reaches the ini file.
            PersistLicenseSettings();
            return true;
        }

        /// <summary>
        /// Writes to the wrapper's default path. Only an InvalidOperationException wrapping an
        /// access or I/O error triggers the fallbacks, and the first fallback that accepts the file
        /// becomes the wrapper's LicenseFilePath. If all fallbacks fail, the original exception is
        /// rethrown.
        /// </summary>
        private string? WriteActivatedLicenseFile(string status, string? certificate)
        {
            var licensePath = _keygen.LicenseFilePath;
            try
            {
                return _keygen.CreateLicenseFile(status, certificate, _keygen.FingerPrint, Environment.MachineName, licensePath)
                    ? licensePath
                    : null;
            }
            catch (InvalidOperationException ex) when (ex.InnerException is UnauthorizedAccessException or IOException)
            {
                // The machine cache under %ProgramData% is not writable (standard account, relocated
                // drive, restricted profile). Try the fallback locations so the activation can still
                // be persisted.
                WriteLog($" Activation: could not write {licensePath} ({ex.InnerException.Message}); trying another location.");

                foreach (var candidate in LicenseFileFallbacks(licensePath))
                {
                    try
                    {
                        if (!_keygen.CreateLicenseFile(status, certificate, _keygen.FingerPrint, Environment.MachineName, candidate))
                        {
                            continue;
                        }

                        WriteLog(" Activation: license file written to " + candidate + " instead.");
                        _keygen.LicenseFilePath = candidate;
                        return candidate;
                    }
                    catch (InvalidOperationException fallbackEx)
                    {
                        WriteLog($" Activation: could not write {candidate} either ({fallbackEx.Message}).");
                    }
                }
                // Rethrows the first failure with its stack, including when the fallbacks returned
                // false rather than throwing.
                throw;
            }
        }

        /// <summary>
        /// Yields the wrapper's license directory first and then, when the failed folder lies under
        /// %ProgramData%, the same relative folder under %LocalAppData%. A failure at
        /// ProgramData\EVRALIX\P\m\a.lic adds LocalAppData\EVRALIX\P\m\a.lic. Duplicates and the
        /// failed path itself are dropped by full path, compared case-insensitively.
        /// </summary>
        private IEnumerable<string> LicenseFileFallbacks(string failedPath)
        {
            var fileName = Path.GetFileName(failedPath);

            var candidates = new List<string> { Path.Combine(_keygen.LicensePath, fileName) };

            // Mirror the relative machine subfolder under the per-user folder the wrapper already
            // falls back to (%LocalAppData%).
            string allUsers = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string dir = Path.GetDirectoryName(failedPath) ?? string.Empty;
            var relative = Path.GetRelativePath(allUsers, dir);
            // GetRelativePath returns a path starting with ".." when dir lies outside
            // %ProgramData%, or a rooted path when it is on another drive; neither can be
            // mirrored.
            if (!relative.StartsWith("..", StringComparison.Ordinal) && !Path.IsPathRooted(relative))
            {
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                candidates.Add(Path.Combine(local, relative, fileName));
            }

            // Seeded with the failed path so it is never retried; as this is an iterator, none of
            // it runs until the caller's foreach starts.
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { Path.GetFullPath(failedPath) };
            foreach (var candidate in candidates)
            {
                if (seen.Add(Path.GetFullPath(candidate)))
                {
                    yield return candidate;
                }
            }
        }

        /// <summary>
        /// An unresolved settings path or a write error is only logged, so callers continue with
        /// the in-memory state.
        /// </summary>
        private void PersistLicenseSettings()
        {
            try
            {
                if (string.IsNullOrEmpty(LicSetting.Lic_Setting))
                {
                    return;
                }

                LicInfo.WriteIniFile(LicSetting.Lic_Setting, "LicenseInfo");
            }
            catch (Exception ex)
            {
                WriteLog("Could not persist the license settings: " + ex.Message);
            }
        }

        /// <summary>
        /// Modal; returns when the user closes the license manager.
        /// </summary>
        private void ShowLicMan(Form? parent, bool expiredLicense = false)
        {
            frmLicMan frmLicenseManagement = new frmLicMan(this, expiredLicense);
            Utilities.SetControlCenter(parent, frmLicenseManagement);
            frmLicenseManagement.ShowDialog(parent);
        }

        private bool CheckIfUninstall()
        {
            try
            {
                return false;
            }
            catch (Exception ex)
            {
                WriteLog($"Uninstall check error: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// TimeSpan.Days truncates: 7 days 23 hours left gives 7 and shows the alert, 8 days 1 hour
        /// gives 8 and does not. A subscription that has already expired gives zero or less and is
        /// also alerted.
        /// </summary>
        private void ExpirationAlerts()
        {
            try
            {
                if (LicInfo.IsSubscription)
                {
                    var expDate = DateTime.FromOADate(LicInfo.ExpirationDate);
                    var daysLeft = (expDate - DateTime.Now).Days;
                    if (daysLeft <= 7)
                    {
                        frmExpirationAlerts expirationAlerts = new frmExpirationAlerts(this);
                        expirationAlerts.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog($"Expiration alerts error: {ex.Message}");
            }
        }

        /// <summary>
        /// Reads the first ini file that exists: the machine location, then per-user, then the old
        /// Users\Public location; a file found in either of the last two is rewritten to the
        /// machine path. TryReadLicenseIni returns true for any existing file whatever its trust
        /// level, so an unsigned or tampered machine file still ends the search.
        /// </summary>
        private void ReadLicenseSettings()
        {
            try
            {
                UpdateLicenseSetting();

                // Prefer the writable per-machine store; fall back to wherever the license was
                // actually stored before, so customers who activated with an earlier build are
                // not left in the not-activated state. A settings file that exists but whose
                // hash no longer matches its content (edited in place, or the wrong application
                // secret) is rejected: the policy and the expiry date are what gate the product
                // when no license file can be verified, so they must never be taken at face value.
                if (TryReadLicenseIni(LicSetting.Lic_Setting, "machine"))
                {
                    return;
                }

                if (TryReadLicenseIni(PerUserIniPath, "per-user"))
                {
                    MigrateLicenseSettings("per-user");
                    return;
                }

                if (TryReadLicenseIni(LegacyPublicIniPath, @"Users\Public"))
                {
                    MigrateLicenseSettings(@"Users\Public");
                }
            }
            catch (Exception ex)
            {
                WriteLog("Error reading license settings: " + ex.Message);
            }
        }

        /// <summary>
        /// Where activations were stored before the machine-wide %ProgramData% location. The wrapper
        /// writes its cache under a per-user path in a standard (non-elevated) account, so this is
        /// how that data is reached again from a different context.
        /// </summary>
        private static string PerUserIniPath => Path.Combine(
            GetUsersPublicPath(), "EVRALIX", LicSetting.EEMS_PRODUCT, LicSetting.EEMS_PRODUCT + ".ini");

        /// <summary>
        /// The parent of the shared Documents folder, which is the public profile; empty when that
        /// folder has no parent.
        /// </summary>
        private static string LegacyPublicIniPath
        {
            get
            {
                string documents = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                string publicProfile = new DirectoryInfo(documents).Parent?.FullName ?? string.Empty;
                return Path.Combine(publicProfile, "EVRALIX", LicSetting.EEMS_PRODUCT, LicSetting.EEMS_PRODUCT + ".ini");
            }
        }

        /// <summary>
        /// Returns true for any existing file; the trust result only decides what is logged.
        /// </summary>
        private bool TryReadLicenseIni(string path, string description)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }

            var trust = LicInfo.ReadIniFile(path, "LicenseInfo");
            WriteLog($" License settings read from the {description} location: {path}");

            switch (trust)
            {
                case LicenseRecordTrust.Unsigned:
                    WriteLog(" License settings carry no integrity tag. The policy and the expiry date have been discarded; they are restored from the server or judged by the license file.");
                    break;
                case LicenseRecordTrust.Tampered:
                    WriteLog(" License settings failed their integrity check - the file was edited outside the application. The policy and the expiry date have been discarded; they are restored from the server or judged by the license file.");
                    break;
            }
            return true;
        }

        /// <summary>
        /// PersistLicenseSettings writes to Lic_Setting, the machine path set by
        /// UpdateLicenseSetting, and the file the data came from is left in place.
        /// </summary>
        private void MigrateLicenseSettings(string source)
        {
            PersistLicenseSettings();
            WriteLog($" License settings migrated from the {source} location to {LicSetting.Lic_Setting}.");
        }

        /// <summary>
        /// The licensing server's expiry is a UTC instant; parsing it straight out of the license
        /// response stores a UTC wall-clock as the local expiry. Convert to the machine's local
        /// time first so the figure agrees with the license file and with the licensing server's
        /// own reports.
        /// </summary>
        private static void SyncExpirationDate(DateTime? expiry)
        {
            if (expiry is not { } value)
            {
                return;
            }

            // A UTC expiry of 23:00 on a machine at UTC+2 becomes 01:00 the next day in local
            // time; Local and Unspecified values are stored unchanged.
            var local = value.Kind == DateTimeKind.Utc ? value.ToLocalTime() : value;
            LicInfo.ExpirationDate = local.ToOADate();
        }

        /// <summary>
        /// Verifies only when a license file is recorded and exists; otherwise _message says which
        /// of the two is missing. Exceptions are only logged and return false.
        /// </summary>
        public bool CheckoutLicenseFile()
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrEmpty(LicInfo.LicenseFile) && File.Exists(LicInfo.LicenseFile))
                {
                    result = CheckValidKeygenLicenseFile();
                }
                else
                {
                    _message = string.IsNullOrEmpty(LicInfo.LicenseFile)
                        ? "No license file is recorded in the license settings."
                        : "The recorded license file is missing: " + LicInfo.LicenseFile;
                }
            }
            catch (Exception ex)
            {
                WriteLog("License file checkout failed: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// First line of the file, used to see what the loader is actually complaining about when
        /// a license file refuses to load.
        /// </summary>
        private static string GetLicenseFileHeader(string path)
        {
            // Never throws: every failure becomes a bracketed marker for the log line.
            try
            {
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    return "<missing>";
                }
                using var reader = new StreamReader(path);
                return reader.ReadLine() ?? "<empty>";
            }
            catch (Exception ex)
            {
                return "<unreadable: " + ex.Message + ">";
            }
        }

        /// <summary>
        /// Verifies the Ed25519-signed file for the stored key on this machine, then applies the
        /// policy rules. Every rejection sets _message and sets IsActivated to false; on success
        /// the certificate's expiry is synced into LicInfo and KeygenAttribute holds the license.
        /// </summary>
        public bool CheckValidKeygenLicenseFile()
        {
            // Reset on every call, so the flag describes only this verification.
            _licenseFileExpired = false;

            try
            {
                if (string.IsNullOrEmpty(LicInfo.ActivationID))
                {
                    _message = "Failed to get the license key.";
                    LicInfo.IsActivated = false;
                    return false;
                }

                // meta receives the offline snapshot whose expiry is checked below; a null license
                // means the file did not load or verify for this key and machine.
                var license = _keygen.LoadLicense_Ed25519(LicInfo.ActivationID, LicInfo.LicenseFile, out var meta);

                if (license is null)
                {
                    _message = "Failed to load or verify the license file.";
                    WriteLog($" Load failed. File={LicInfo.LicenseFile}, WrapperPath={_keygen.LicenseFilePath}, " +
                             $"Fingerprint={_keygen.FingerPrint}, Key={LicInfo.ActivationID}, " +
                             $"Header={GetLicenseFileHeader(LicInfo.LicenseFile)}");
                    LicInfo.IsActivated = false;
                    return false;
                }

                // Besides the key passed to the loader, the certificate's own key must match
                // exactly, case included.
                if (LicInfo.ActivationID != license.key)
                {
                    _message = "License key mismatch.";
                    LicInfo.IsActivated = false;
                    return false;
                }

                // When the stored policy is unknown the monitor treats the license as a
                // subscription (safer to over-enforce than to under-enforce), so expiry has to be
                // judged the same way here - otherwise a tampered or unsigned settings file that
                // drops the policy would restore full perpetual behaviour and never show the
                // expired/renewal flow.
                if (LicInfo.IsSubscription || LicInfo.IsPolicyUnverified)
                {
                    var unverified = LicInfo.IsPolicyUnverified
                        ? " The license settings on this computer could not be verified; connect to the internet once so they can be restored from the licensing server."
                        : string.Empty;

                    // A status other than ACTIVE is terminal - revoked, suspended, or whatever a
                    // vendor adds next - whether or not its expiry date has passed yet, so report
                    // the status itself rather than calling it an expiry.
                    if (!string.Equals(license.status, "ACTIVE", StringComparison.OrdinalIgnoreCase))
                    {
                        _message = $"Subscription license is not active: {license.status}.{unverified}";
                        // Only the EXPIRED status opens the renewal path in CheckLicensing; any
                        // other non-ACTIVE status stays a plain rejection.
                        _licenseFileExpired = string.Equals(license.status, "EXPIRED", StringComparison.OrdinalIgnoreCase);
                        SyncExpirationDate(license.expiry);
                        LicInfo.IsActivated = false;
                        return false;
                    }

                    // Expiry is stored in the certificate as a UTC instant, so it is compared in UTC.
                    if (license.expiry.HasValue && license.expiry.Value < DateTime.UtcNow)
                    {
                        _message = $"Subscription license has expired.{unverified}";
                        _licenseFileExpired = true;
                        SyncExpirationDate(license.expiry);
                        LicInfo.IsActivated = false;
                        return false;
                    }

                    // A subscription also ships an offline snapshot whose own expiry says how long
                    // the local runtime is permitted to act on it.
                    if (meta?.expiry != null && meta.expiry.Value < DateTime.UtcNow)
                    {
                        // The snapshot can lapse before the license does: an active license valid
                        // for a year whose snapshot lapsed yesterday still fails here until a
                        // refresh.
                        _message = $"Offline license snapshot has expired; please reconnect to refresh the license.{unverified}";
                        _licenseFileExpired = true;
                        LicInfo.IsActivated = false;
                        return false;
                    }
                }
                else if (LicInfo.IsPerpetual && !string.Equals(license.status, "ACTIVE", StringComparison.OrdinalIgnoreCase) && !string.Equals(license.status, "EXPIRED", StringComparison.OrdinalIgnoreCase))
                {
                    // Perpetual licenses accept both ACTIVE and EXPIRED, because their expiry only
                    // bounds maintenance and is judged by CheckExpirationDate.
                    _message = $"Perpetual license status is invalid: {license.status}";
                    LicInfo.IsActivated = false;
                    return false;
                }

                // Reached by valid subscriptions, perpetual licenses and any other policy; the
                // expiry is synced so later checks read the certificate's date.
                SyncExpirationDate(license.expiry);

                LicInfo.IsActivated = true;
                KeygenAttribute = license;
                return true;
            }
            catch (Exception ex)
            {
                _message = $"Exception during license validation: {ex.Message}";
                LicInfo.IsActivated = false;
                return false;
            }
        }

        /// <summary>
        /// Releases this machine's seat on the server. On success the local file is removed and,
        /// with isReset, the ini record is cleared too. A server answer that no machine has this
        /// fingerprint, or any exception, also removes the local file.
        /// </summary>
        public async Task<bool> DeactivateProduct(bool isReset = true)
        {
            _message = string.Empty;
            if (string.IsNullOrEmpty(LicInfo.ActivationID))
            {
                _message = "License key is empty!";
                return false;
            }

            if (string.IsNullOrEmpty(_keygen.FingerPrint))
            {
                _message = "Hardware ID is empty!";
                return false;
            }

            WriteLog("Finger Print ID: " + _keygen.FingerPrint);

            try
            {
                var deactivateResult = await _keygen.DeactivateProductAsync(_keygen.FingerPrint, LicInfo.ActivationID, false);
                if (deactivateResult != null && string.IsNullOrEmpty(deactivateResult.Error))
                {
                    DeleteLicenseFile();
                    if (isReset)
                    {
                        ResetLicense();
                        WriteLog("DeactivateProduct and Reset the license.");
                    }
                    WriteLog("DeactivateProduct succeeded.");
                    return true;
                }
                else
                {
                    if (deactivateResult != null)
                    {
                        // Matched on the message text, so it depends on the server's exact
                        // wording.
                        var isMachineNotFound = deactivateResult.Error?.Contains("No machine found with fingerprint");
                        if (isMachineNotFound == true)
                        {
                            DeleteLicenseFile();
                        }
                    }
                    _message = deactivateResult?.Error ?? "Unknown error during deactivation.";
                    WriteLog(_message);
                    return false;
                }
            }
            catch (Exception ex)
            {
                _message = "Exception in DeactivateProduct: " + ex.Message;
                WriteLog(_message);
                SentrySdk.CaptureException(ex);
                DeleteLicenseFile();
                return false;
            }
        }

        private string LicenseDataDirectory
        {
            get
            {
                // The wrapper has already resolved the real directory - use it so the monitor state
                // lands next to the cache even when the license lives under a per-user fallback.
                if (!string.IsNullOrWhiteSpace(_keygen?.LicensePath))
                {
                    return _keygen.LicensePath;
                }

                // Used only when the wrapper has no license path; the resolver's out value is
                // ignored.
                return CommonLib.ResolveWritableMachineDataDir(System.IO.Path.Combine("EVRALIX", LicSetting.EEMS_PRODUCT), out _);
            }
        }

        /// <summary>
        /// Activation and runtime logs go through AppDataPaths - the same directory the heartbeat
        /// logger uses - so a standard (non-elevated) account can write and read them.
        /// </summary>
        internal static string LogDirectory => AppDataPaths.LogsDir;

        /// <summary>
        /// A failure leaves _logFilePath empty, which WriteLog treats as file logging turned off.
        /// </summary>
        private void InitializeParameters()
        {
            try
            {
                System.IO.Directory.CreateDirectory(LogDirectory);
                _logFilePath = System.IO.Path.Combine(LogDirectory, ActivationLogFileName);
            }
            catch (Exception ex)
            {
                _logFilePath = string.Empty;
                Console.WriteLine("Failed to resolve the activation log path: " + ex.Message);
            }
        }

        /// <summary>
        /// Component prefix of the log file names: "grid" for the GridMagie suite, "ee" otherwise.
        /// Each application logs to its own activation/monitor pair so two products installed on the
        /// same machine do not interleave into one shared file.
        /// </summary>
        internal static string ComponentLogPrefixOf(string productName)
            => productName?.Contains("Grid") == true ? "grid" : "ee";

        /// <summary>
        /// "MyGrid" gives grid_activation.log; the test is a case-sensitive Contains, so a name
        /// with a lower-case "grid" or a null name gives ee_activation.log.
        /// </summary>
        internal static string ActivationLogFileNameOf(string productName)
            => ComponentLogPrefixOf(productName) + "_activation.log";

        internal static string MonitorLogFileNameOf(string productName)
            => ComponentLogPrefixOf(productName) + "_monitor.log";

        private string ActivationLogFileName => ActivationLogFileNameOf(_productName);

        private string MonitorLogFileName => MonitorLogFileNameOf(_productName);

        /// <summary>
        /// Returns the per-user local application data folder, which PerUserIniPath builds on.
        /// </summary>
        private static string GetUsersPublicPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }

        /// <summary>
        /// Resolves Lic_Path and Lic_Setting; it must run before the ini file is read or written. A
        /// failed folder creation is only logged, so Lic_Setting is still set and later writes fail
        /// on their own.
        /// </summary>
        public void UpdateLicenseSetting()
        {
            // Machine-wide data directory (license, caches, monitor state) - any writable
            // per-machine location, not product installs; spills to per-user when the machine is
            // not writable by a standard account. The legacy Documents/Public location remains
            // only as a read fallback so existing installs keep working.
            LicSetting.Lic_Path = _keygen?.LicensePath
                ?? CommonLib.ResolveWritableMachineDataDir(Path.Combine("EVRALIX", LicSetting.Lic_Product), out _);

            // Make sure it actually exists and is writable - otherwise license settings and
            // validation logs silently go nowhere when the folder is missing or read-only.
            try
            {
                Directory.CreateDirectory(LicSetting.Lic_Path);
            }
            catch (Exception ex)
            {
                WriteLog($"Could not create the license folder {LicSetting.Lic_Path}: {ex.Message}");
            }

            LicSetting.Lic_Setting = Path.Combine(LicSetting.Lic_Path, LicSetting.Lic_Product + ".ini");
        }

        /// <summary>
        /// Writes the in-memory record to Lic_Setting; an unresolved or unwritable path is only
        /// logged.
        /// </summary>
        public void WriteLicense()
        {
            try
            {
                LicInfo.WriteIniFile(LicSetting.Lic_Setting, "LicenseInfo");
            }
            catch (Exception ex)
            {
                WriteLog($"Failed to write license: {ex.Message}");
            }
        }

        /// <summary>
        /// Removes the local license .lic file - used when the server no longer recognises the
        /// machine (e.g. it was deleted from the db). Leaving the dead file behind just causes the
        /// product to start, miss the file, then silently re-register the same machine.
        /// </summary>
        private void DeleteLicenseFile()
        {
            // Marked not activated first, so the in-memory state is consistent even if a deletion
            // fails.
            LicInfo.IsActivated = false;
            DeleteFileQuietly(_keygen?.LicenseFilePath);
            // After a relocation the recorded file and the wrapper's path differ, and both copies
            // are removed so neither can be loaded again.
            if (!string.Equals(LicInfo.LicenseFile, _keygen?.LicenseFilePath, StringComparison.OrdinalIgnoreCase))
            {
                DeleteFileQuietly(LicInfo.LicenseFile);
            }
        }

        /// <summary>
        /// Missing files are ignored; a failed delete is logged and reported to Sentry, never
        /// thrown.
        /// </summary>
        private void DeleteFileQuietly(string? path)
        {
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                return;
            }
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                WriteLog($"Could not delete the license file {path}: {ex.Message}");
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Local-only removal that does not contact the server.
        /// </summary>
        public void RemoveLocalLicense(string reason = "License removed from this computer at the user's request after a failed server deactivation.")
        {
            DeleteLicenseFile();
            ResetLicense();
            WriteLog(reason);
        }

        /// <summary>
        /// File-based counterpart of GetLicenseInfoAsync: it reads the same license record from a
        /// local file through SecureStorageHelper and fills LicInfo in the same way. A parse error
        /// in any field is caught and returns false with _message set.
        /// </summary>
        public bool GetLicenseInfo(string licenseFile)
        {
            try
            {
                if (string.IsNullOrEmpty(licenseFile) || !File.Exists(licenseFile))
                {
                    _message = "License dat file not found.";
                    return false;
                }

                WriteLog("Getting license info from file: " + licenseFile);
                var licInfo = SecureStorageHelper.LoadObject<LicenseInfoResponse>(licenseFile);
                if (licInfo is not null)
                {
                    LicInfo.Product = licInfo.Product.Name;
                    GetPolicy(licInfo.Policy.Name.ToLower());
                    var licenseInfo = licInfo.License;
                    LicInfo.ActivationID = licenseInfo.Key;
                    if (licenseInfo.Expiry != null)
                    {
                        LicInfo.ExpirationDate = DateTime.Parse(licenseInfo.Expiry).ToOADate();
                    }
                    LicInfo.TotalCopies = licenseInfo.TotalMachines ?? 0;
                    var usedCopies = licenseInfo.UsedMachines ?? 0;
                    // Total minus used: 3 of 5 machines in use leaves 2 remaining.
                    LicInfo.RemainingCopies = LicInfo.TotalCopies - usedCopies;
                }
                return true;
            }
            catch (Exception ex)
            {
                _message = $"Error getting license info: {ex.Message}";
                WriteLog(_message);
                return false;
            }
        }

        /// <summary>
        /// Fills KeygenInfo and LicInfo from the server record for activationId: key, status,
        /// expiry, seat counts, product and policy, in that order. An exception partway through
        /// leaves the earlier fields written; quiet suppresses only the error dialog, not the log
        /// entry.
        /// </summary>
        public async Task<bool> GetLicenseInfoAsync(string activationId, bool quiet = false)
        {
            try
            {
                LicenseInfoResponse licInfo;
                licInfo = await _keygen.GetLicenseInfoAsync(activationId).ConfigureAwait(true);

                // A response with a non-empty Error counts as a failure: nothing is written and
                // _message is left unchanged.
                if (string.IsNullOrEmpty(licInfo.Error))
                {
                    KeygenInfo = licInfo.License;
                    LicInfo.ActivationID = KeygenInfo.Key;
                    LicInfo.Status = KeygenInfo.Status;

                    if (KeygenInfo.Expiry != null)
                    {
                        LicInfo.ExpirationDate = DateTime.Parse(KeygenInfo.Expiry).ToOADate();
                    }
                    LicInfo.TotalCopies = KeygenInfo.TotalMachines ?? 0;
                    var usedCopies = KeygenInfo.UsedMachines ?? 0;
                    LicInfo.RemainingCopies = LicInfo.TotalCopies - usedCopies;

                    LicInfo.Product = licInfo.Product.Name;
                    GetPolicy(licInfo.Policy.Name.ToLower());

                    return true;
                }
                return string.IsNullOrEmpty(licInfo.Error);
            }
            catch (Exception ex)
            {
                _message = $"Error getting license info: {ex.Message}";
                WriteLog(_message);

                if (!quiet)
                {
                    MessageBox.Show("Unable to retrieve license information for the specified license code",
                                   "License Error",
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Error);
                }
                return false;
            }
        }

        /// <summary>
        /// Online re-check for an activated, server-managed license: it refreshes LicInfo from the
        /// server, stops on an expired subscription, then pulls a fresh certificate. An unreachable
        /// server or a failed lookup returns quietly, while an exception shows an error box and
        /// ends the process.
        /// </summary>
        public async Task ValidateLicenseOnServer(Form? parentForm)
        {
            try
            {
                if (!LicInfo.IsActivated || LicInfo.IsOffline || string.IsNullOrEmpty(LicInfo.ActivationID))
                {
                    return;
                }

                if (!IsProxyServerAvailable())
                {
                    return;
                }

                // Not quiet: an exception inside shows GetLicenseInfoAsync's own error dialog
                // before this method sees false.
                var result = await GetLicenseInfoAsync(LicInfo.ActivationID);
                if (!result)
                {
                    _message = "Failed to retrieve license information from the server.";
                    WriteLog(_message);
                    return;
                }
                CheckSubscriptionLicense(parentForm);

                // Pull a renewed certificate down as soon as one exists, so a local file past its
                // expiry does not force a full machine reactivation when the server already offers
                // a fresh one.
                var refreshed = await RefreshLicenseFile();
                if (refreshed)
                {
                    PersistLicenseSettings();
                }
            }
            catch (Exception ex)
            {
                _message = $"Error validating license on server: {ex.Message}";
                WriteLog(_message);
                SentrySdk.CaptureException(ex);
                MessageBox.Show(_message, "License Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Asks the server to re-issue the certificate so the local .lic file carries the latest
        /// status and expiry. No machine registration, no seat consumed.
        /// </summary>
        private async Task<bool> RefreshLicenseFile()
        {
            try
            {
                if (LicInfo.IsOffline)
                {
                    WriteLog("Refresh skipped: offline (file-based) license.");
                    return false;
                }
                if (string.IsNullOrEmpty(LicInfo.ActivationID) || string.IsNullOrEmpty(_keygen.FingerPrint))
                {
                    WriteLog("Refresh skipped: no license key or no hardware fingerprint.");
                    return false;
                }

                var licInfo = await _keygen.GetLicenseTextAsync(_keygen.FingerPrint, LicInfo.ActivationID, LicInfo.GetCheckoutTtl()).ConfigureAwait(true);
                if (licInfo?.Status != "Success" || string.IsNullOrWhiteSpace(licInfo.ActivatedData))
                {
                    _message = "The licensing server did not issue a new license file.";
                    WriteLog($"Refresh failed: no certificate returned. Status={licInfo?.Status ?? "<none>"}, " +
                             $"Detail={licInfo?.Exception ?? "<none>"}, Ttl={LicInfo.GetCheckoutTtl()}");
                    return false;
                }

                var licPath = string.IsNullOrWhiteSpace(LicInfo.LicenseFile) ? _keygen.LicenseFilePath : LicInfo.LicenseFile;
                if (TryCommitLicenseFile(licInfo.ActivatedData, licPath))
                {
                    return true;
                }

                // The verified .new must live in the destination directory for File.Replace (same
                // volume) and Move to work, and the destination - e.g. a protected Program Files
                // install folder - may reject that write. Step down to the wrapper's license
                // directory so the refreshed license is not left silently stale.
                var fallbackPath = Path.Combine(_keygen.LicensePath, Path.GetFileName(licPath));
                // The same path means the fallback location has already been tried.
                if (string.Equals(fallbackPath, licPath, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                if (!TryCommitLicenseFile(licInfo.ActivatedData, fallbackPath))
                {
                    return false;
                }

                WriteLog($"License file relocated to a writable location: {fallbackPath} (was {licPath}).");
                LicInfo.LicenseFile = fallbackPath;
                _keygen.LicenseFilePath = fallbackPath;
                PersistLicenseSettings();
                return true;
            }
            catch (Exception ex)
            {
                _message = "Could not refresh the license file: " + ex.Message;
                WriteLog("RefreshLicenseFile failed (non-fatal): " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Creates the new cert as a sibling temp file, proves this machine can actually load it,
        /// and only then commits it over the existing license file (atomic, with a .bak rollback).
        ///
        /// A cert is bound to the exact machine fingerprint that was registered for this key. If
        /// that registration goes stale the freshly minted cert won't load - signature fine, but
        /// fingerprint mismatch in LoadLicense_Ed25519 - so committing it unchecked would break
        /// the product's license.
        /// </summary>
        private bool TryCommitLicenseFile(string certificate, string licPath)
        {
            // The .new sibling sits on the destination's volume, which File.Replace and File.Move
            // require.
            string? tmpPath = licPath + ".new";
            try
            {
                _keygen.CreateLicenseFile("Success", certificate, _keygen.FingerPrint, Environment.MachineName, tmpPath);

                // Loading the temp copy proves this machine's fingerprint matches the new
                // certificate before the working file is touched.
                var license = _keygen.LoadLicense_Ed25519(LicInfo.ActivationID, tmpPath);
                if (license is null || !string.Equals(license.key, LicInfo.ActivationID, StringComparison.Ordinal))
                {
                    _message = "The new license file issued for this computer could not be verified.";
                    WriteLog("Refresh skipped: new cert is not loadable on this machine (likely fingerprint drift); keeping existing license file. Target=" + licPath);
                    return false;
                }

                // File.Replace atomically swaps the .new into place and keeps a .bak for rollback.
                if (File.Exists(licPath))
                {
                    File.Replace(tmpPath, licPath, licPath + ".bak", ignoreMetadataErrors: true);
                }
                else
                {
                    File.Move(tmpPath, licPath);
                }
                // Cleared so the finally block does not delete the file that now sits at licPath.
                tmpPath = null;

                WriteLog($"Refreshed local machine file from server (verified loadable). File={licPath}, " +
                         $"Status={license.status}, Expiry={(license.expiry.HasValue ? license.expiry.Value.ToString("yyyy-MM-dd HH:mm") + "Z" : "<none>")}");
                return true;
            }
            catch (Exception ex)
            {
                // Any write or move error, such as access being denied in a protected folder,
                // returns false so RefreshLicenseFile can try its fallback.
                _message = "Could not write the license file to " + Path.GetDirectoryName(licPath) + ": " + ex.Message;
                WriteLog("Refresh could not commit to " + licPath + ": " + ex.Message);
                return false;
            }
            finally
            {
                try
                {
                    if (!string.IsNullOrEmpty(tmpPath) && File.Exists(tmpPath))
                    {
                        File.Delete(tmpPath);
                    }
                }
                catch { /* best-effort temp cleanup */ }
            }
        }

        /// <summary>
        /// Wipes the local activation state quietly - no UI. Used when the server reports the
        /// license as revoked/suspended/expired or the machine no longer registered, so the
        /// stale local state can't keep the product "activated" after a server-side change.
        /// </summary>
        private void ClearLocalLicenseSilently()
        {
            // isReset is false because ResetLicense runs right after anyway.
            DeactivateProduct(isReset: false);
            DeleteLicenseFile();
            ResetLicense();
            WriteLog("License cleared locally (revoked, suspended, or removed by admin).");
        }

        /// <summary>
        /// Startup fast fatal-check. Checks the license status once and, if the response is one of
        /// the fatal codes, waits with jitter and re-checks once - a single hit might be a transient
        /// glitch (server restart, cold cache) and clearing local state on a false positive is worse
        /// than a 5-second delay. On confirmed fatal: clear the local license, write log, show modal,
        /// return false (caller should bail out). Returns true when startup can proceed normally.
        /// </summary>
        private async Task<bool> PerformStartupFatalCheckAsync(Form? parentForm)
        {
            // Offline or keyless licenses have no server status to check.
            if (LicInfo.IsOffline || string.IsNullOrWhiteSpace(LicInfo.ActivationID))
                return true;

            var first = await TryCheckLicenseStatusAsync();
            // A null result (the call failed), a Success status or a non-fatal error code lets
            // startup continue; only a fatal code leads to the re-check.
            if (first == null || first.Status == "Success" || !LicenseMonitorService.IsFatalError(first.ErrorCode))
                return true;

            // Waits 3 to 5 seconds: NextDouble is in [0,1), so the jitter adds less than 2
            // seconds.
            await Task.Delay(TimeSpan.FromSeconds(3 + new System.Random().NextDouble() * 2));

            var second = await TryCheckLicenseStatusAsync();
            // Anything short of a confirmed revocation on the second answer, including a failed
            // call, lets startup proceed.
            if (LicenseMonitorService.EvaluateFatalRecheck(second?.Status, second?.ErrorCode) != FatalConfirmationOutcome.ConfirmedRevoked)
                return true;

            // An expiry is left to CheckExpirationDate and the renewal flow, which can recover it,
            // instead of wiping the activation.
            if (second?.ErrorCode == "LICENSE_EXPIRED")
            {
                WriteLog("Startup fatal-check: license expired — leaving activation intact, deferring to the normal expiry flow.");
                return true;
            }

            WriteLog("Startup fatal-check confirmed: " + second?.ErrorCode + " — clearing local license.");
            ClearLocalLicenseSilently();

            var modal = new frmLicenseLock(null);
            modal.UpdateContent(
                "License Revoked",
                "Your license could not be validated — it may have been revoked, expired, " +
                "or this machine may have been removed from the license. Please contact support.",
                false);
            modal.ShowDialog(parentForm);
            return false;
        }

        /// <summary>
        /// Exceptions become null so that network problems never block startup.
        /// </summary>
        private async Task<HeartbeatResponse?> TryCheckLicenseStatusAsync()
        {
            try
            {
                return await _keygen.CheckLicenseStatusAsync(LicInfo.ActivationID, _keygen.FingerPrint);
            }
            catch (Exception ex)
            {
                WriteLog("Startup license check failed (treated as network issue, not blocking): " + ex.Message);
                return null;
            }

        }

        /// <summary>
        /// When an activated subscription is past its local expiry, the license manager opens and
        /// the process ends once it closes; in every other case this returns without effect.
        /// </summary>
        private void CheckSubscriptionLicense(Form? parentForm)
        {
            if (LicInfo.IsActivated && LicInfo.IsSubscription && DateTime.FromOADate(LicInfo.ExpirationDate) < DateTime.Now)
            {
                _message = "The license code has expired.";
                WriteLog(_message);
                ShowLicMan(parentForm);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Runs the service-free license monitor: check-ins, fatal handling and offline expiry
        /// enforcement, driven by an internal scheduling loop instead of an OS service. Start it
        /// after CheckLicensing approves the license.
        /// </summary>
        /// <param name="machineId">The fingerprint reported on each check-in</param>
        /// <param name="mainForm">Parent surface for the monitor UI and the process anchor</param>
        public void StartHeartbeatService(string machineId, Form mainForm)
        {
            // An empty machineId falls back to the fingerprint; with neither, the monitor is not
            // started.
            if (string.IsNullOrWhiteSpace(machineId))
            {
                machineId = _keygen?.FingerPrint!;
            }

            if (string.IsNullOrWhiteSpace(machineId))
            {
                return;
            }

            ArgumentNullException.ThrowIfNull(mainForm);

            // One host per instance; a second call is ignored until StopHeartbeatService clears
            // it.
            if (_licenseHost != null)
            {
                return;
            }

            LicenseMonitorLog.Initialize(LogDirectory, MonitorLogFileName);
            // The last argument is a delegate, so each call reads LicInfo as it is at that moment:
            // true for a perpetual license whose expiry is on or after ReleaseDate.
            _licenseHost = LicenseHostBuilder.CreateHost(
                _keygen,
                _runtimeConfig,
                machineId,
                _keygen.FingerPrint,
                LicInfo.ActivationID,
                mainForm,
                out _heartbeatNotifier,
                out _monitorService,
                LicenseDataDirectory,
                () => LicInfo.IsPerpetual && ReleaseDate.ToOADate() <= LicInfo.ExpirationDate);
            // Forwards the notifier's status changes with this object as sender, so subscribers
            // need not know about the host.
            _heartbeatNotifier.HeartbeatStatusChanged += (sender, args) => HeartbeatStatusChanged?.Invoke(this, args);
            // A clear request from the monitor runs the same silent wipe as a confirmed startup
            // revocation.
            _heartbeatNotifier.LicenseClearRequested += (sender, args) => ClearLocalLicenseSilently();
            _licenseHost.Start();

            // Laptops miss their wall-clock tick while asleep; re-check as soon as the machine
            // wakes instead of waiting for the next due slot.
            _wakeWatcher = new SystemWakeWatcher(() =>
            {
                _monitorService?.NotifyEnvironmentChanged();
            });
        }

        /// <summary>
        /// Fires an on-demand validation - used after reactivation so the monitor repopulates its
        /// state from the fresh license instead of waiting for its next slot.
        /// </summary>
        public void TriggerValidationNow()
        {
            // Does nothing before StartHeartbeatService or after StopHeartbeatService.
            _monitorService?.TriggerValidationNow();
        }

        /// <summary>
        /// Stops the host within 800 ms, blocking the calling thread meanwhile; a cancelled stop is
        /// accepted. Disposal and the reset in finally happen either way, so StartHeartbeatService
        /// can run again later.
        /// </summary>
        public void StopHeartbeatService()
        {
            if (_licenseHost == null)
            {
                return;
            }

            try
            {
                using var stopCts = new CancellationTokenSource(TimeSpan.FromMilliseconds(800));
                _licenseHost.StopAsync(stopCts.Token).GetAwaiter().GetResult();
            }
            catch (OperationCanceledException)
            {
                // Shutdown is bounded; abandon a check-in that would otherwise delay exit.
            }
            finally
            {
                _wakeWatcher?.Dispose();
                _wakeWatcher = null;

                _licenseHost.Dispose();
                _licenseHost = null;
                _heartbeatNotifier = null;
                _monitorService = null;
            }
        }

        /// <summary>
        /// Maps the lower-cased server policy name by prefix or substring, testing perpetual first:
        /// "per_rental" becomes perpetual because the first test wins, while "sub_annual" and
        /// "monthly_rental" become subscription. An unknown name keeps the stored policy, or sets
        /// PolicyUnrecognized when none is stored.
        /// </summary>
        private void GetPolicy(string policy)
        {
            if (policy.StartsWith("per_") || policy.Contains("perpetual"))
            {
                LicInfo.Policy = LicSetting.PolicyPerpetual;
            }
            else if (policy.StartsWith("sub_") || policy.Contains("rental"))
            {
                LicInfo.Policy = LicSetting.PolicySubscription;
            }
            else
            {
                // The server name is not something this client recognises. Never invent a
                // policy here: keep what is stored, or mark it as unrecognized.
                WriteLog($"Unrecognized license policy name '{policy}'; keeping Policy={(string.IsNullOrEmpty(LicInfo.Policy) ? "<none>" : LicInfo.Policy)}.");
                if (string.IsNullOrEmpty(LicInfo.Policy))
                {
                    LicInfo.Policy = LicSetting.PolicyUnrecognized;
                }
            }
        }

        #endregion Public

    }
}
