/*
 * Manages the license state kept in LicInfo and the path settings kept in FNO for the running
 * product. It reads and writes ini settings, gets host or dongle ids and activation, fulfillment
 * and product data from the license wrapper, and parses the XML replies into LicInfo. An external
 * checker process decides whether the .lic file is valid. The constructor builds the release
 * string, initialises the wrapper and starts a half-hourly timer that moves LicInfo.LastDate
 * forward. CheckLicensing is the interactive startup path, and ActivateAutomatically and
 * DeactivateAutomatically are console paths that share its first steps. InitParameters must run
 * before WriteLog can reach its file, and UpdateLicenseSetting must run before anything reads or
 * writes FNO.Lic_Setting or FNO.Lic_Path.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using Flexnet.WrapperDongle;
using Flexnet.WrapperDongle.Objects;
using Sentry;
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

namespace PelriRio
{
    /// <summary>
    /// LicInfo and FNO are used by type name rather than through this instance, so every method
    /// here reads and changes one shared license state. The instance itself holds only the product
    /// strings, the wrapper, the last message and the time data.
    /// </summary>
    public class Act_License
    {
        /// <summary>
        /// When true, LicenseTitle reports "PMC", and both CheckIfUninstall and CheckFNOLicense
        /// return at once, so the uninstall prompt and the server recheck are skipped. It is public
        /// and static, so one assignment changes this for every instance.
        /// </summary>
        public static bool PMCBypass = true;
        /// <summary>
        /// CheckPMC compares the UTC client date against these bounds. CheckPMC also stores PMCEnd
        /// as LicInfo.VersionDate before it checks anything else.
        /// </summary>
        public static DateTime PMCBegin = new DateTime(2026, 1, 1);
        public static DateTime PMCEnd = new DateTime(2026, 12, 31);
        public static string ForUser = "";

        /// <summary>
        /// Created in Init_FlexnetWrapper and re-initialised by UpdateLicenseSetting once the
        /// product is known. Every id generation, activation, deactivation and info request goes
        /// through it, and IsProxyServerAvailable guards against it being null.
        /// </summary>
        private Flexnet.WrapperDongle.FlexWrapperDongle m_wrapperD;
        /// <summary>
        /// Holds the last error or status text. Most wrapper calls clear it on entry and fill it on
        /// failure, and callers read it back through Msg after a false return.
        /// </summary>
        private string m_msg;
        /// <summary>
        /// Stays empty until InitParameters runs; while it is empty, WriteLog skips the file and
        /// can only show a dialog.
        /// </summary>
        protected string m_logfile;
        protected string m_ProdName;
        protected string m_ProdVersion;
        protected string m_ProdSubVersion;
        protected string m_ProdRelease;
        public string Msg { get { return m_msg; } }
        public string ProdName { get { return m_ProdName; } }
        public string ProdVersion { get { return m_ProdVersion; } }
        public string ProdSubVersion { get { return m_ProdSubVersion; } }
        public string ProdRelease { get { return m_ProdRelease; } }


        /// <summary>
        /// The build's own date for maintenance checks. CheckVersionDate rejects a perpetual
        /// license whose LicInfo.VersionDate is earlier than this, and IsAlreadyActived compares a
        /// trial fulfillment date plus 120 days against it. ReleaseDate only supplies the yyMMdd
        /// stamp in m_ProdRelease.
        /// </summary>
        public readonly DateTime VersionDate = new DateTime(2026, 6, 10);
        public readonly DateTime ReleaseDate = new DateTime(2026, 6, 10);
        /// <summary>
        /// Within this class, only accountUrl appears in a message (the maintenance notice) and
        /// only mailSupport appears in the stop messages; the other links are exposed for other
        /// code to read.
        /// </summary>
        public string evralixUrl = "https://www.vendor.example/";
        public string webUrl = "https://www.product.example";
        public string buyUrl = "https://www.product.example/buy/pricing";
        public string updateUrl = "https://www.product.example/user-center/downloads";
        public string accountUrl = "https://www.product.example/account";
        public string registerUrl = "https://www.product.example/register";
        public string resetUrl = "https://www.product.example/password-reset";
        public string mailSupport = "support@product.example";
        public string mailSales = "";
        public bool Is64BitMode = Environment.Is64BitProcess;

        protected bool isChecking;
        /// <summary>
        /// Starts as local time but is overwritten by the server-time fetch, first with UTC now and
        /// then with the server's time when one was parsed. The date checks compare UTC now against
        /// it.
        /// </summary>
        protected DateTime m_ServerTime = DateTime.Now;
        /// <summary>
        /// Parses the time reply from the server; its iTIme stays DateTime.MinValue when no time
        /// could be read.
        /// </summary>
        protected Seat_Info m_SeatInfo = new Seat_Info();

        /// <summary>
        /// beta must not be null, because it is trimmed before the emptiness test. Example:
        /// ProdSubVersion "2.1" with beta "" gives "2.1 Release yyMMdd", and with beta " b3 " gives
        /// "2.1b3 Build yyMMdd". The release string must be built before Init_FlexnetWrapper, which
        /// copies it into the wrapper's ReleaseNo.
        /// </summary>
        public Act_License(string ProdName, string ProdVersion, string ProdSubVersion, string beta="")
        {
            m_ProdName = ProdName;
            m_ProdVersion = ProdVersion;
            m_ProdSubVersion = ProdSubVersion;
            m_ProdRelease = ProdSubVersion + " Release " + ReleaseDate.ToString("yyMMdd");
            if (string.IsNullOrEmpty(beta.Trim()))
            {
                m_ProdRelease = $"{ProdSubVersion} Release {ReleaseDate.ToString("yyMMdd")}";
            }
            else
            {
                m_ProdRelease = $"{ProdSubVersion}{beta.Trim()} Build {ReleaseDate.ToString("yyMMdd")}";
            }
            // The wrapper must exist before the timer starts, because each tick writes LicInfo to
            // FNO.Lic_Setting.
            Init_FlexnetWrapper();
            LastDateTimer();
        }
        public void Init_FlexnetWrapper()
        {
            m_wrapperD = null;
            m_wrapperD = new FlexWrapperDongle();
            // ReleaseNo is assigned before Initialize so that the wrapper is initialised with this
            // product's release text.
            m_wrapperD.ReleaseNo = m_ProdRelease;
            if (m_wrapperD == null)
            {
                m_msg = "The licenseWrapper is not valid, the application will stop now. Please contact " + mailSupport;
                WriteLog(m_msg, true);
                Application.Exit();
            }
            // Software initialisation needs FNO.Lic_Product. If it has not been set yet, that step
            // waits for UpdateLicenseSetting, which repeats Initialize and InitializeSoftware once
            // the product is chosen.
            m_wrapperD.Initialize();
            if (!string.IsNullOrEmpty(FNO.Lic_Product))
            {
                m_wrapperD.InitializeSoftware(FNO.Lic_Product, FNO.Lic_Version);
            }
        }
        /// <summary>
        /// Turns the raw host id into the name passed to the local code validation. Example:
        /// "DISK_SERIAL_NUM=AB12" becomes "AB12". Ids without the marker are returned unchanged,
        /// and null or empty input gives "".
        /// </summary>
        public string GetHostIDName(string hostId)
        {
            if (string.IsNullOrEmpty(hostId)) return ""; 

            string find = "DISK_SERIAL_NUM=";
            if (hostId.IndexOf(find) != -1)
            {
                return hostId.Substring(find.Length);
            }
            return hostId;
        }        
        /// <summary>
        /// Only the feature text in LicInfo.FeatFNO is tested, not IsActivated. The order sets
        /// precedence: PMCBypass first, then trial or multitrial, rental, perpetual and demo. Any
        /// other feature, including an empty one, gives "NOT ACTIVATED".
        /// </summary>
        public string LicenseTitle()
        {
            if (PMCBypass)
            {
                return  "PMC";
            }
            if (IsFeatTrial() || IsFeatMultiTrial())
            {
                return  "TRIAL";
            }
            else if (IsFeatRental())
            {
                return "SUBSCRIPTION";
            }
            else if (IsFeatPerpetual())
            {
                return "PERPETUAL";
            }
            else if (IsFeatDemo())
            {
                return "DEMO MODE";
            }
            else
            {
                return "NOT ACTIVATED";
            }
        }

        /// <summary>
        /// Checks whether the directory already exists before it is created. Only a directory made
        /// by this call gets a rule that gives the Everyone group full control, inherited by its
        /// subfolders and files, so existing directories keep their ACL. If creation fails it
        /// stops, and any error while setting the ACL goes to LogFallback instead of the caller.
        /// </summary>
        private static void EnsureSharedDirectory(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            bool createdNow = !Directory.Exists(path);

            if (!CommonLib.CreateDirectory(path)) return;
            if (!createdNow) return; // preserve ACL on directories that already existed

            try
            {
                var dirInfo = new DirectoryInfo(path);
                var security = dirInfo.GetAccessControl();
                var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                security.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None, AccessControlType.Allow));
                dirInfo.SetAccessControl(security);
            }
            catch (Exception ex)
            {
                LogFallback(ex, "EnsureSharedDirectory");
            }
        }

        /// <summary>
        /// Records errors where WriteLog itself may be the part that failed. The two separate try
        /// blocks mean a Sentry failure does not stop the write to the temp-folder log, and neither
        /// failure can throw back to the caller.
        /// </summary>
        private static void LogFallback(Exception ex, string context)
        {
            try { SentrySdk.CaptureException(ex); } catch { }
            try
            {
                var logPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EVRALIX_ActLicense_errors.log");
                File.AppendAllText(logPath, $"{DateTime.Now} [{context}] {ex}{Environment.NewLine}");
            }
            catch { }
        }
        /// <summary>
        /// The log folder lives under the per-user LocalApplicationData. Its name joins
        /// FNO.EEMS_PRODUCT with this product's own version, not with FNO.EEMS_VERSION.
        /// </summary>
        private void InitParameters()
        {           
            // Get License information
            string dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVRALIX", FNO.EEMS_PRODUCT + m_ProdVersion);
            CommonLib.CreateDirectory(dir);
            m_logfile = System.IO.Path.Combine(dir, "ee_activation.log");            
        }
        /// <summary>
        /// Opens, appends and closes the log file on every call, adding a timestamp prefix. File
        /// errors and dialog errors are caught separately, so a failed file write still shows the
        /// dialog when showMsg is set. The dialog title joins product name and version.
        /// </summary>
        public void WriteLog(string msg, bool showMsg = false)
        {
            try
            {
                if (!string.IsNullOrEmpty(m_logfile))
                {
                    using (StreamWriter sw = File.AppendText(m_logfile))
                    {
                        sw.WriteLine(string.Format("{0} {1}", System.DateTime.Now, msg));
                    }
                }
            }
            catch (Exception ex)
            {
                // File write may fail due to permissions or disk space; do not hide silently
                LogFallback(ex, "WriteLog");
            }
            if (showMsg)
            {
                try
                {
                    DialogService.Show(msg.Trim(), m_ProdName + m_ProdVersion, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    LogFallback(ex, "WriteLog.showMsg");
                }
            }
        }      

        /// <summary>
        /// Returns the per-user LocalApplicationData folder, which is the root for the ini settings
        /// and the per-user license folder.
        /// </summary>
        private string GetUsersPublicPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }
        /// <summary>
        /// Runs only when the per-user settings just read left LicInfo not activated. The public
        /// root is the parent of CommonDocuments, and the file path always uses the EEMS_ product
        /// and version, so a public copy found there overwrites the LicInfo fields it contains.
        /// </summary>
        private void ReadLicenseFromUsersPublic()
        {
            string path = "";
            if (!LicInfo.IsActivated)
            {
                DirectoryInfo dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments));
                string publicPath = dir.Parent.FullName;
                string product = FNO.EEMS_PRODUCT;
                string version = FNO.EEMS_VERSION;
                path = System.IO.Path.Combine(publicPath, "EVRALIX", product + version, product + ".ini");
                if (File.Exists(path))
                {
                    LicInfo.ReadIniFile(path);
                }
            }
        }
        /// <summary>
        /// Updates the public copy only if it already exists and never creates one. This keeps
        /// WriteLicense from adding files to a folder shared by all users.
        /// </summary>
        public void WriteLicense2UsersPublic()
        {
            // Mono has no public profile (CommonDocuments is ""): there is no public copy to update.
            if (string.IsNullOrEmpty(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments))) return;
            DirectoryInfo dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments));
            string publicPath = dir.Parent.FullName;
            string product = FNO.EEMS_PRODUCT;
            string version = FNO.EEMS_VERSION;
            string path = System.IO.Path.Combine(publicPath, "EVRALIX", product + version, product + ".ini");
            if (File.Exists(path))
            {
                LicInfo.WriteIniFile(path);
            }
        }
        /// <summary>
        /// Reads the EEMS_ settings first; when they are not activated, it reads the EE8X_ settings
        /// next. It then chooses LicInfo.IsActivated and LicInfo.type. DealOldEEversion may change
        /// the type, so it runs before UpdateLicenseSetting, which uses the type to pick the
        /// product folders.
        /// </summary>
        private void ReadLicenseSettings()
        {
            string filePath = "";
            bool isEEMS = false;
            bool isEE = false;
            string featEEMS = "";
            string featEE = "";

            filePath = System.IO.Path.Combine(GetUsersPublicPath(), "EVRALIX",
                FNO.EEMS_PRODUCT + FNO.EEMS_VERSION, FNO.EEMS_PRODUCT + ".ini");
            if (File.Exists(filePath))
            {
                LicInfo.ReadIniFile(filePath);
                ReadLicenseFromUsersPublic();
            }
            // The values are captured here because reading the second ini file overwrites every
            // field LicInfo loaded from the first one.
            isEEMS = LicInfo.IsActivated;
            featEEMS = LicInfo.FeatFNO;

            filePath = System.IO.Path.Combine(GetUsersPublicPath(), "EVRALIX",
                FNO.EE8X_PRODUCT + FNO.EE8X_VERSION, FNO.EE8X_PRODUCT + ".ini");
            if (!isEEMS && File.Exists(filePath))
            {
                LicInfo.ReadIniFile(filePath);
                isEE = LicInfo.IsActivated;
                featEE = LicInfo.FeatFNO;
            }
            // EEMS_ activation takes precedence. Otherwise activation follows the EE8X_ file, and
            // the type falls back to EEMS when neither file is activated.
            if (isEEMS)
            {
                LicInfo.IsActivated = true;
                LicInfo.type = (featEEMS == FNO.FeatDEMO && isEE) ? LicType.EE : LicType.EEMS;
            }
            else
            {
                LicInfo.IsActivated = isEE;
                LicInfo.type = isEE ? LicType.EE : LicType.EEMS;
            }
            DealOldEEversion();
           
            UpdateLicenseSetting();
        }
        /// <summary>
        /// Applies only to the one product name it tests, when the version parses below 8.3.
        /// Example: "8.2" gives 8.2 and counts as older, and text that does not parse leaves d at
        /// 0, which also counts as older. For these versions an EEMS product license is dropped and
        /// the type is forced to EE.
        /// </summary>
        private void DealOldEEversion()
        {
            if (m_ProdName == "EFDC+ Explorer")
            {
                double d;
                double.TryParse(m_ProdVersion, out d);
                if (d < 8.3)
                {
                    if (LicInfo.ProdFNO.IndexOf("EEMS") != -1) // deal with the EEMS lic
                    {
                        LicInfo.IsActivated = false;
                        LicInfo.FeatFNO = "";
                        LicInfo.ProdFNO = "";
                        LicInfo.IsReportUsage = false;
                    }

                    LicInfo.type = LicType.EE;
                }
            }
        }
        /// <summary>
        /// Deletes only the *.lic files directly inside FNO.Lic_Path. Each failed delete is sent to
        /// Sentry and the loop goes on with the next file.
        /// </summary>
        public void DeleteLicFiles()
        {
            if (Directory.Exists(FNO.Lic_Path))
            {
                DirectoryInfo dir = new DirectoryInfo(FNO.Lic_Path);
                FileInfo[] fileInfo = dir.GetFiles("*.lic");
                foreach (FileInfo fi in fileInfo)
                {
                    try
                    {
                        fi.Delete();
                    }
                    catch (Exception ex) { SentrySdk.CaptureException(ex); }
                }
            }
        }
        /// <summary>
        /// Chooses the product and version from LicInfo.type, then places the settings ini under
        /// the per-user folder. Wrapper initialisation is repeated at the end so that it uses the
        /// newly chosen product.
        /// </summary>
        public void UpdateLicenseSetting()
        {
            string eems = FNO.EEMS_PRODUCT;
            string eemsVer = FNO.EEMS_VERSION;
            string ee = FNO.EE8X_PRODUCT;
            string eeVer = FNO.EE8X_VERSION;          
            FNO.Lic_Product = (LicInfo.type == LicType.EEMS) ? eems : ee;
            FNO.Lic_Version = (LicInfo.type == LicType.EEMS) ? eemsVer : eeVer;
            string publicPath = GetUsersPublicPath();
            FNO.Lic_Path = System.IO.Path.Combine(publicPath, "EVRALIX", FNO.Lic_Product + FNO.Lic_Version);           
            CommonLib.CreateDirectory(FNO.Lic_Path);
            FNO.Lic_Setting = System.IO.Path.Combine(FNO.Lic_Path, FNO.Lic_Product + ".ini");
            // FNO.Lic_Path is reassigned to the CommonApplicationData folder. After this call the
            // license folder and the settings ini sit under different roots, and new .lic files
            // such as those from RecreateLicenseFile go to the shared folder.
            publicPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            FNO.Lic_Path = System.IO.Path.Combine(publicPath, "EVRALIX", FNO.Lic_Product + FNO.Lic_Version);
            EnsureSharedDirectory(FNO.Lic_Path);
            m_wrapperD.Initialize();
            if (!string.IsNullOrEmpty(FNO.Lic_Product))
            {
                m_wrapperD.InitializeSoftware(FNO.Lic_Product, FNO.Lic_Version);
            }
        }
        /// <summary>
        /// A demo reset clears only the activation flag, the product and feature, and usage
        /// reporting, and keeps ActivationID, dates and seat counts. Any other reset clears
        /// everything and falls back to the EEMS type. Both cases then save through WriteLicense,
        /// which writes to FNO.Lic_Setting, so that path must already be set.
        /// </summary>
        public void ResetLicense()
        {
            if (IsFeatDemo())
            {
                LicInfo.IsActivated = false;
                LicInfo.FeatFNO = "";
                LicInfo.ProdFNO = "";
                LicInfo.IsReportUsage = false;                
            }
            else
            {
                LicInfo.IsActivated = false;
                LicInfo.IsDongle = false;
                LicInfo.ActivationID = "";
                LicInfo.FeatFNO = "";
                LicInfo.ProdFNO = "";
                LicInfo.LicenseFile = "";
                LicInfo.FulfillmentID = "";
                LicInfo.FulfillDate = 0;
                LicInfo.ExpirationDate = 0;
                LicInfo.VersionDate = 0;
                LicInfo.LastDate = 0;
                LicInfo.TotalCopies = 0;
                LicInfo.RemainingCopies = 0;
                LicInfo.UniqueId = "";
                LicInfo.type = LicType.EEMS;
                LicInfo.IsReportUsage = false;                
            }
            // Save
            WriteLicense();
        }

        #region LogClientInfomation

        /// <summary>
        /// Queries Win32_OperatingSystem through WMI. If several objects are returned, the last
        /// one's values remain. Missing properties stay empty, so a system without a service pack
        /// gives, for example, "Caption,64-bit,". On any error it logs and returns "".
        /// </summary>
        private string getOperatingSystemInfo()
        {
            try
            {
                String result = "";
                String strCaption = "";
                String strOSArchitecture = "";
                String strCSDVersion = "";
                //get operating system
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem");
                foreach (ManagementObject share in searcher.Get())
                {
                    if (share["Caption"] != null)
                    {
                        strCaption = share["Caption"].ToString();
                    }
                    if (share["OSArchitecture"] != null)
                    {
                        strOSArchitecture = share["OSArchitecture"].ToString();
                    }
                    if (share["CSDVersion"] != null)
                    {
                        strCSDVersion = share["CSDVersion"].ToString();
                    }
                }
                result = strCaption + "," + strOSArchitecture + "," + strCSDVersion;
                return result;
            }
            catch (Exception ex)
            {
                WriteLog("      Error getOperatingSystemInfo: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Reads the name of the first CPU from the local machine registry. A missing key or value
        /// gives "", and errors are logged rather than thrown.
        /// </summary>
        private string getProcessorInfo()
        {
            String result = "";
            try
            {
                Microsoft.Win32.RegistryKey processor_name = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Hardware\Description\System\CentralProcessor\0", Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                //CPU  
                if (processor_name != null)
                {
                    if (processor_name.GetValue("ProcessorNameString") != null)
                    {
                        result = processor_name.GetValue("ProcessorNameString").ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("      Error getProcessorInfo: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns the serial number of the first drive that WMI lists. With no drives, or after a
        /// logged error, it returns "".
        /// </summary>
        private string getHardiskSerialNumber()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
                foreach (ManagementObject share in searcher.Get())
                {
                    return share["SerialNumber"].ToString();
                }
            }
            catch (Exception ex)
            {
                WriteLog("      Error getHardiskSerialNumber: " + ex.Message);
                return "";
            }
            return "";
        }
        /// <summary>
        /// Each helper catches its own errors and returns "" on failure, so one missing value does
        /// not stop the rest. The values are joined with newlines into a single log entry that also
        /// carries the release string.
        /// </summary>
        public void WriteLogClientInfo()
        {
            try
            {
                //Get Operating System Information
                string os = getOperatingSystemInfo();
                //Get Processor Information
                string cpu = getProcessorInfo();
                //Get Harddisk Information
                string harddisk = getHardiskSerialNumber();
                string username = WindowsIdentity.GetCurrent().Name;
                string machine = System.Environment.MachineName;
                //Write All information to log
                string info = "     CPU: " + cpu;
                info = info + "\n     HDD_Serial: " + harddisk;
                info = info + "\n     Platform:" + os;
                info = info + "\n     Release Date:" + m_ProdRelease;
                WriteLog("  Client computer information:\n" + info);
            }
            catch (Exception ex)
            {
                WriteLog("  WriteLogClientInfo:\n" + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// The interval is 30 × 60 × 1000 = 1,800,000 ms. Ticks are raised on a thread-pool thread,
        /// not on the UI thread.
        /// </summary>
        private void LastDateTimer()
        {
            System.Timers.Timer t = new System.Timers.Timer();
            t.Interval = 30 * 60 * 1000;  // 30 minutes
            t.Elapsed += new System.Timers.ElapsedEventHandler(LastDateTimer_Elapsed);            
            t.Start();
        }

        /// <summary>
        /// LastDate holds a UTC OLE Automation date and only moves forward, so setting the clock
        /// back never lowers it. Example: a stored 45000.5 and a current 45000.6 update it and save
        /// it to FNO.Lic_Setting, while a current 45000.4 leaves it unchanged.
        /// </summary>
        private void LastDateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // check LastDate and change it
            DateTime dt = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now, TimeZoneInfo.Local);
            if (dt.ToOADate() > LicInfo.LastDate)
            {
                LicInfo.LastDate = dt.ToOADate();
                LicInfo.WriteIniFile(FNO.Lic_Setting);
                return;
            }
        }
        /// <summary>
        /// Validates the time-limited PMC mode. It rejects VMware, fetches the server time, and
        /// requires the UTC client date to be within one day of it. It then reloads the per-user
        /// settings for the current FNO product and requires the clock to have moved past
        /// LicInfo.LastDate. The PMCBegin to PMCEnd window is only tested after LastDate has been
        /// advanced and saved; a clock that has not moved forward fails with the date message.
        /// </summary>
        public bool CheckPMC(string prodName)
        {
            LicInfo.VersionDate = PMCEnd.ToOADate();
            if (EVRALIXLicense.IsVMWare())
            {
                DialogService.Show(string.Format("This version does not support running on a VMware workstation", prodName));
                return false;
            }
            GetEVRALIXDate();
            DateTime clientDate = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now, TimeZoneInfo.Local);
            // Example: a 23-hour gap passes and a 25-hour gap fails. When the server cannot be
            // reached, m_ServerTime was just set to UTC now, so the gap is nearly zero and the
            // check passes.
            if (Math.Abs((clientDate - m_ServerTime).TotalDays) < 1)
            {
                string publicPath = GetUsersPublicPath();
                FNO.Lic_Path = System.IO.Path.Combine(publicPath, "EVRALIX", FNO.Lic_Product + FNO.Lic_Version);
                CommonLib.CreateDirectory(FNO.Lic_Path);
                FNO.Lic_Setting = System.IO.Path.Combine(FNO.Lic_Path, FNO.Lic_Product + ".ini");
                if (File.Exists(FNO.Lic_Setting))
                {
                    LicInfo.ReadIniFile(FNO.Lic_Setting);
                }
                if (clientDate.ToOADate() > LicInfo.LastDate)
                {
                    LicInfo.LastDate = clientDate.ToOADate();
                    LicInfo.WriteIniFile(FNO.Lic_Setting);
                    if (clientDate < PMCBegin || clientDate > PMCEnd)
                    {
                        DialogService.Show(string.Format("{0} temporary license has expired.  Contact EVRALIX", prodName));
                        return false;
                    }
                }
                else
                {
                    DateTime lastDT = TimeZoneInfo.ConvertTimeFromUtc(DateTime.FromOADate(LicInfo.LastDate), TimeZoneInfo.Local);
                    WriteLog("Offline: The last date (" + lastDT.ToString("yyyy-MM-dd hh:mm") + ") < the current client date (" + DateTime.Now.ToString("yyyy-MM-dd hh:mm") + ").");
                    DialogService.Show("Your computer's system date is incorrect now. Please correct it!");
                    return false;
                }
            }
            else // online
            {
                DateTime lastDT = TimeZoneInfo.ConvertTimeFromUtc(DateTime.FromOADate(LicInfo.LastDate), TimeZoneInfo.Local);
                WriteLog("Online: Your system date is " + DateTime.Now.ToString("yyyy-MM-dd hh:mm") + ". But the Internet date is " + lastDT.ToString("yyyy-MM-dd hh:mm"));

                DialogService.Show("Your computer's system date is incorrect now. Please correct it!");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Applies only to activated licenses whose ActivationID is longer than 29 characters.
        /// RegOnline accepts codes of 26 to 29 characters, so those codes take the wrapper path
        /// instead. The code is validated locally against the cleaned host id. An invalid code
        /// opens the license manager and requests exit, and a valid one marks the user logged in
        /// and ends CheckLicensing.
        /// </summary>
        private async Task<bool> IsEVRALIXLicenseActivated(Form Parent)
        {
            if (LicInfo.IsActivated && LicInfo.ActivationID.Length > 29)
            {
                bool isValid = false;
                DateTime ddMin = DateTime.MinValue;
                DateTime exp = DateTime.MinValue;

                string hostid = GetHostIDName(LicInfo.LicenseHost);
                (isValid, exp, ddMin) = EVRALIXLicense.ValidLicensePMCCode(LicInfo.ActivationID, hostid);
                if (!isValid)
                {
                    ShowLicMan(Parent);
                    Application.Exit();
                    return false;
                }
                else
                {
                    LicInfo.IsLoggedIn = true;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// The interactive startup check. Its order is: set up logging, read settings, get a host
        /// or dongle id, fetch the server time, handle an uninstall request, then try the local
        /// code path and the demo sign-in, either of which can finish the check early. Only after
        /// that do the feature, server, checkout and version-date checks run for activated
        /// licenses; a license that is not activated gets the registration dialog.
        /// </summary>
        public async Task CheckLicensing(Form frmParent)
        {
            InitParameters();
            WriteLog(" ****** Check Licensing ******");
            // Write Client information
            WriteLogClientInfo();
            WriteLog(" 1. Read license information");
            ReadLicenseSettings();
            WriteLog(" 2. Get the machine id");
            // A dongle is only required when the saved settings say the license is activated with
            // one; every other case identifies the machine through GetHostId.
            if (LicInfo.IsActivated && LicInfo.IsDongle)
            {
                if (!GetDongleId())
                {
                    m_msg = "You are using the dongle version. Please plug in the dongle into any USB port.";
                    WriteLog(m_msg, true);
                    ShowLicMan(frmParent);
                    DialogService.Show(m_msg, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.Exit();
                }
            }
            else if (!GetHostId())
            {
                LicInfo.IsActivated = false;
                WriteLog(m_msg, true);
                return;
            }
            WriteLog("  LicenseHost="+LicInfo.LicenseHost);
            WriteLog(" 3. Get date, location from EVRALIX's website");
            // Dongle installations skip the server time fetch.
            if (!LicInfo.IsDongle)
            {
                GetEVRALIXDate();
            }
            WriteLog(" 4. Check if uninstalling product.");
            if (CheckIfUninstall())
            {
                return;
            }

            if (await IsEVRALIXLicenseActivated(frmParent))
            {
                return;
            }
            if (await IsDemoActivated(frmParent))
            {
                return;
            }
            
            WriteLog(" 5. Check the license is activated or not");
            if (LicInfo.IsActivated)
            {
                WriteLog(" 5.1 The license is activated. LicenseCode: " + LicInfo.ActivationID);
                if (!LicInfo.IsDongle)
                {
                    // For trial, multitrial and rental licenses the clock must be within a day of
                    // the server time; other features pass straight through.
                    if (!IsSystemDateValid())
                    {
                        Application.Exit();
                    }
                    WriteLog(" 5.1.1 Compare the client time with server time");
                }
                
                WriteLog(" 5.1.2 Check valid Product Features");
                if (!IsFeatMultiTrial() && (IsFeatTrial() && IsFeatRental() && IsFeatPerpetual()))
                {
                    DialogService.Show("Invalid feature!", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                WriteLog(" 5.1.3 Check the license is valid or not by checking with FNO server");                
                // Dongle licenses skip the server recheck and go straight to the external
                // checkout.
                if (!LicInfo.IsDongle)
                {
                    CheckFNOLicense();
                }
                
                // A passing checkout still has to pass the maintenance date. A perpetual license
                // older than this build shows the validation form instead of logging in, and only
                // a full pass shows expiration alerts and sets IsLoggedIn.
                if (CheckoutLicensefile())
                {
                    // Check VersionDate
                    if (!CheckVersionDate())
                    {
                        frmValidation frm = new frmValidation(this, 0);
                        Utilities.SetControlCenter(frmParent, frm);
                        frm.ShowDialog(frmParent);
                        return;
                    }
                    WriteLog("     VersionDate=" + LicInfo.VersionDate.ToString());
                    // Display License Information
                    ExpirationAlerts();                    
                    LicInfo.IsLoggedIn = true;
                }
                else
                {
                    ShowLicMan(frmParent);
                    DialogService.Show("The application will stop now.\nPlease contact " + mailSupport, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.Exit();
                }
            }
            else
            {
                // Show Register dialog
                frmValidation frm = new frmValidation(this, 0);
                Utilities.SetControlCenter(frmParent, frm);
                frm.ShowDialog(frmParent);
            }
        }
        /// <summary>
        /// The console path for deactivation. The licensecode argument is only echoed; the code
        /// that gets deactivated is the saved LicInfo.ActivationID. Demo licenses are treated as
        /// not activated and left alone. If the server reports no active fulfillment for this host,
        /// it returns without deactivating, because DeactivateProduct needs a fulfillment id.
        /// </summary>
        public void DeactivateAutomatically(string licensecode)
        {
            m_msg = "Checking the license code: " + licensecode;
            Console.WriteLine(m_msg);
            // Get License information
            InitParameters();
            WriteLog(" ****** Check Licensing ******");
            // Write Client information
            WriteLogClientInfo();
            WriteLog(" 1. Read license information");
            ReadLicenseSettings();
            WriteLog(" 2. Get the machine id");

            // Check for dongle first (if applicable)
            if (LicInfo.IsActivated && LicInfo.IsDongle)
            {
                if (!GetDongleId())
                {
                    m_msg = "You are using the dongle version. Please plug in the dongle into any USB port.";
                    WriteLog(m_msg, true);
                    Console.WriteLine(m_msg);
                    return;
                }
            }
            else if (!GetHostId())
            {
                WriteLog(m_msg, true);
                return;
            }
            WriteLog("  LicenseHost=" + LicInfo.LicenseHost);
            WriteLog(" 3. Get date, location from EVRALIX's website");
            if (IsFeatDemo())
            {
                LicInfo.IsActivated = false;
            }
            WriteLog(" 5. Check the license is activated or not");
            if (LicInfo.IsActivated)
            {
                if (GetProductInfo(LicInfo.ActivationID, LicInfo.LicenseHost))
                {
                    if (LicInfo.FulfillmentID == "")
                    {
                        return;
                    }
                }
                WriteLog(" 5.1 The license is activated. Deactivate it automatically");
                if (DeactivateProduct())
                {
                    Console.WriteLine("Deactivate successfully.");
                    return;
                }                
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// The console path for activation. If the saved license is already activated, it is
        /// validated as in CheckLicensing and a message is printed. Otherwise usage reporting is
        /// turned off and the given code is registered through RegOnline. Demo licenses count as
        /// not activated, so a new code replaces them.
        /// </summary>
        public void ActivateAutomatically(string licensecode)
        {
            m_msg = "Checking the license code: "+ licensecode;
            Console.WriteLine(m_msg);
            // Get License information
            InitParameters();
            WriteLog(" ****** Check Licensing ******");
            // Write Client information
            WriteLogClientInfo();
            WriteLog(" 1. Read license information");
            ReadLicenseSettings();
            WriteLog(" 2. Get the machine id");
            // Check for dongle first (if applicable)
            if (LicInfo.IsActivated && LicInfo.IsDongle)
            {
                if (!GetDongleId())
                {
                    m_msg = "You are using the dongle version. Please plug in the dongle into any USB port.";
                    WriteLog(m_msg, true);
                    Console.WriteLine(m_msg);
                    return;
                }
            }
            else if (!GetHostId())
            {
                WriteLog(m_msg, true);
                return;
            }
            WriteLog("  LicenseHost=" + LicInfo.LicenseHost);
            WriteLog(" 3. Get date, location from EVRALIX's website");
            GetEVRALIXDate();
            if (IsFeatDemo())
            {
                LicInfo.IsActivated = false;
            }
            WriteLog(" 5. Check the license is activated or not");
            if (LicInfo.IsActivated)
            {
                WriteLog(" 5.1 The license is activated. LicenseCode: " + LicInfo.ActivationID);
                if (!LicInfo.IsDongle)
                {
                    if (!IsSystemDateValid())
                    {
                        Application.Exit();
                    }
                    WriteLog(" 5.1.1 Compare the client time with server time");
                }

                WriteLog(" 5.1.2 Check valid Product Features");
                if (!IsFeatMultiTrial() && (IsFeatTrial() && IsFeatRental() && IsFeatPerpetual()))
                {
                    DialogService.Show("Invalid feature!", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                WriteLog(" 5.1.3 Check the license is valid or not by checking with FNO server");
                CheckFNOLicense();
                if (CheckoutLicensefile())
                {                   
                    if (!CheckVersionDate())
                    {
                        return;
                    }
                    WriteLog("     VersionDate=" + LicInfo.VersionDate.ToString());                   
                    LicInfo.IsLoggedIn = true;
                    Console.WriteLine("This computer already activated with the license code: " + LicInfo.ActivationID);
                    return;
                }
            }
            else
            {
                LicInfo.IsReportUsage = false;
                RegOnline(licensecode);
            }          
        }
        /// <summary>
        /// Accepts codes of 26 to 29 characters inclusive; for example, 25 characters are rejected
        /// and 29 are accepted. It needs the licensing server, asks it for the product and feature,
        /// sets the folders, and checks the clock. It then handles an existing fulfillment for this
        /// host, checks the free seats, and activates and checks out the license.
        /// </summary>
        private void RegOnline(string licensecode)
        {
            if (licensecode.Length < 26 || licensecode.Length > 29)
            {
                Console.WriteLine("The license code you have entered has an invalid length.");
                return;
            }
            if (!IsProxyServerAvailable())
            {
                m_msg = "Cannot connect to the licensing server. Please check your internet connection. Or wait 30 seconds and try again.";
                Console.WriteLine(m_msg);
                return;
            }
            LicInfo.ActivationID = licensecode;
            WriteLog(" 3. Get Product and Feature from the server based on the license code");
            if (!GetInfo(LicInfo.ActivationID, ""))
            {
                // Maps wrapper error ids to messages: -3 and -7 mean the server is unavailable, -6
                // means the code is invalid, and -1, -2 and -5 pass the server's text through.
                if (LicInfo.ErrID == -3 || LicInfo.ErrID == -7)
                {
                    m_msg = "Sorry, our server is currently unavailable. Please try again soon.";
                }
                else if (LicInfo.ErrID == -6)
                {
                    m_msg = "The license code is invalid. Please re-check it!";
                }
                else if (LicInfo.ErrID == -1 || LicInfo.ErrID == -2 || LicInfo.ErrID == -5)
                {
                    m_msg = "Error: " + LicInfo.ErrMessage;
                }
                else
                {
                    // Msg reads m_msg, which GetInfo already filled with the wrapper's error or
                    // the product message, so that text is kept.
                    m_msg = Msg; 
                }
                WriteLog(m_msg, false);
                Console.WriteLine(m_msg);
                return;
            }
            // Must follow GetInfo, because GetInfo set LicInfo.type from productName, and
            // UpdateLicenseSetting uses the type to pick the folders and the wrapper product.
            UpdateLicenseSetting();
            WriteLog(" 4. Comparing the client time with server time");
            if (!IsSystemDateValid())
            {
                Application.Exit();
            }
            WriteLog(" 5. Check if the fulfillment for this computer is exist on FNO");
            // Enters only when the server already holds an active fulfillment for this host that
            // has a unique id and license text. A trial rebuilds the .lic file from that text,
            // unless the text says the feature has expired. Rental and perpetual licenses free the
            // seat first, without resetting LicInfo, so the ids stay for the new activation.
            if (GetProductInfo(LicInfo.ActivationID, LicInfo.LicenseHost) && !string.IsNullOrEmpty(LicInfo.UniqueId) && !string.IsNullOrEmpty(LicInfo.LicenseText) && !string.IsNullOrEmpty(LicInfo.FulfillmentID))
            {
                if (IsFeatTrial() || IsFeatMultiTrial())
                {
                    if (LicInfo.LicenseText.IndexOf("Feature has expired") != -1)
                    {
                        m_msg = "The license code has expired.";
                        WriteLog(m_msg, false);
                        Console.WriteLine(m_msg);
                        return;
                    }
                    else if (RecreateLicenseFile())
                    {                        
                        LicInfo.IsLoggedIn = true;
                        Console.WriteLine("Activate successfully");
                        return; 
                    }
                    else
                    {                        
                        m_msg = "Your license fulfillment (" + LicInfo.FulfillmentID + ") already activated!";
                        WriteLog(m_msg, false);
                        Console.WriteLine(m_msg);
                        return;
                    }
                }
                else if (IsFeatRental() || IsFeatPerpetual())
                {
                    // deactivate first and then activate    
                    if (DeactivateProduct(false))
                    {
                        // The seat count is raised by hand to match the seat just freed. Example:
                        // seatsAvailable 0 with this host holding a seat becomes 1, so the seat
                        // check below lets activation go on.
                        LicInfo.RemainingCopies++;
                    }
                    else
                    {
                        m_msg = "Your license fulfillment (" + LicInfo.FulfillmentID + ") already activated!";
                        WriteLog(m_msg, false);
                        Console.WriteLine(m_msg);
                        return;
                    }
                }
            }
            // Perpetual and rental licenses need at least one free seat. A trial also needs
            // IsAlreadyActived to return true, which happens only when this host's earlier trial
            // fulfillment lies more than 120 days before the build's VersionDate. A multitrial
            // only needs a nonzero seat count.
            WriteLog(" 6. Check the remaining seats available for new activations");
            if (IsFeatPerpetual() || IsFeatRental())
            {
                if (LicInfo.RemainingCopies <= 0)
                {
                    m_msg = $"Your License has a total of [ {LicInfo.TotalCopies} ] Seats.\nCurrently you don't have any Seats available for activation.";
                    Console.WriteLine(m_msg);
                    return;
                }
            }
            else if (IsFeatTrial())
            {
                if (LicInfo.RemainingCopies == 0)
                {
                    m_msg = "The activation of the fulfillment is denied by the activation policy because fulfill count exceeded the available seat count.";
                    Console.WriteLine(m_msg);
                    return;
                }
                if (!IsAlreadyActived())
                {
                    m_msg = "This computer has already activated with a trial license. The activation information is: \n" + Msg;
                    Console.WriteLine(m_msg);
                    return;
                }
            }
            else if (IsFeatMultiTrial() || IsFeatRental())
            {
                if (LicInfo.RemainingCopies == 0)
                {
                    m_msg = "The activation of the fulfillment is denied by the activation policy because fulfill count exceeded the available seat count.";
                    Console.WriteLine(m_msg);
                    return;
                }
            }
            // To Activate
            WriteLog(" 7. Activating...");
            // Activation creates a fulfillment on the server, so a failed checkout is undone with
            // a deactivation that also resets the settings. On success, the product info is
            // fetched again to get the fulfillment and date fields. The maintenance date is then
            // checked before the settings are saved.
            if (ActivateProduct())
            {
                // if cannot get license file, deactivate it
                WriteLog(" 7.1 Deactivate if could not checkout the license file");
                if (!CheckoutLicensefile())
                {
                    Console.WriteLine("Could not check out the license file.\n" + Msg);
                    LicInfo.IsActivated = false;
                    DeactivateProduct(true);
                    return;
                }
                else
                {
                    WriteLog(" 7.2 Get fulfillment information");
                    GetProductInfo(LicInfo.ActivationID, LicInfo.LicenseHost);
                    LicInfo.IsActivated = true;
                    // check if the license is truly expired
                    WriteLog(" 7.3 Check if the perpetual has expired ...");
                    if (!CheckVersionDate())
                    {                        
                        return;
                    }
                    WriteLog(" 7.4 Write license configuration ...");
                    WriteLicense();
                    WriteLog(" 7.5 EE Activated and Checked Out Successfully");
                    Console.WriteLine("Activate successfully ...");
                    LicInfo.IsLoggedIn = true;
                }
            }
            else
            {
                Console.WriteLine(Msg);
            }
        }
        /// <summary>
        /// Opens the license manager modally, centred on parent, and blocks until it closes.
        /// </summary>
        private void ShowLicMan(Form parent)
        {
            frmLicMan frm = new frmLicMan(this);
            Utilities.SetControlCenter(parent, frm);
            frm.ShowDialog(parent);
        }
        /// <summary>
        /// Trial, multitrial and rental licenses are checked; perpetual and demo always pass. With
        /// iConnection 0 and an activated license, it only compares the clock against LastDate
        /// offline. Otherwise it fetches the server time and requires the clock to be within one
        /// day of it. On success it stores the server time as LastDate and saves it. Callers in
        /// this class use the default, 1.
        /// </summary>
        public bool IsSystemDateValid(int iConnection = 1)
        {
            if (IsFeatTrial() || IsFeatMultiTrial() || IsFeatRental())
            {
                DateTime nowDT = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now, TimeZoneInfo.Local);
                if (iConnection == 0 && LicInfo.IsActivated) // offline validation
                {
                    if (nowDT.ToOADate() > LicInfo.LastDate)
                    {
                        LicInfo.LastDate = m_ServerTime.ToOADate();
                        return true;
                    }
                    else
                    {
                        DateTime lastDT = TimeZoneInfo.ConvertTimeFromUtc(DateTime.FromOADate(LicInfo.LastDate), TimeZoneInfo.Local);
                        WriteLog("Offline: The last date (" + lastDT.ToString("yyyy-MM-dd hh:mm") + ") < the current client date (" + DateTime.Now.ToString("yyyy-MM-dd hh:mm") + ").");
                        DialogService.Show("Your computer's system date is incorrect now. Please correct it!");
                        return false;
                    }
                }
                GetEVRALIXDate();
                TimeSpan ts = nowDT - m_ServerTime;
                if (Math.Abs(ts.TotalDays) < 1)
                {
                    LicInfo.LastDate = m_ServerTime.ToOADate();
                    WriteLicense();// to save LicInfo.LastDate
                    return true;
                }
                else
                {
                    DateTime lastDT = TimeZoneInfo.ConvertTimeFromUtc(DateTime.FromOADate(LicInfo.LastDate), TimeZoneInfo.Local);
                    WriteLog("Online: Your system date is " + DateTime.Now.ToString("yyyy-MM-dd hh:mm") + ". But the Internet date is " + lastDT.ToString("yyyy-MM-dd hh:mm"));
                    
                    DialogService.Show("Your computer's system date is incorrect now. Please correct it!");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Writes the per-user settings first and then refreshes the shared public copy, but only
        /// if that copy already exists.
        /// </summary>
        public void WriteLicense()
        {
            // write setting
            LicInfo.WriteIniFile(FNO.Lic_Setting);
            WriteLicense2UsersPublic();
        }
        /// <summary>
        /// m_ServerTime is set to UTC now before any network call. When the server is unreachable
        /// or fails, comparisons against it then see almost no gap and pass. It is replaced only
        /// when the reply parses to a time other than DateTime.MinValue. Web errors log the
        /// response body when there is one, and every other error is logged and swallowed.
        /// </summary>
        private void GetEVRALIXDate()
        {
            try
            {
                DateTime nt = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now, TimeZoneInfo.Local);
                m_ServerTime = nt;// use file time
                if (!IsProxyServerAvailable())
                {
                    WriteLog("    ** Cannot connect to the internet!  Using local information.");
                    return;
                }
                using (WebClient client = new WebClient())
                {
                    try
                    {
                        client.Headers.Add("User-Agent", "FlexNet/1.0");
                        client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        string jsonTime = client.DownloadString(m_wrapperD.timeURL);
                        if (jsonTime.Trim() == "")
                        {
                            WriteLog("    ** Did not successfully retrieve GetTimeLocation from EVRALIX.  Will try to use local information.");
                        }
                        m_SeatInfo.GetInfoLocation(jsonTime);
                        if (m_SeatInfo.iTIme == DateTime.MinValue)
                        {
                            WriteLog("    ** Assign EVRALIX Server Time is UTC local: " + nt.ToString());
                        }
                        else
                        {
                            m_ServerTime = m_SeatInfo.iTIme;
                            WriteLog("    ** Valid EVRALIX Server Time: " + nt.ToString());
                        }
                    }
                    catch (WebException ex)
                    {
                        if (ex.Response != null)
                        {
                            using (StreamReader r = new StreamReader(ex.Response.GetResponseStream()))
                            {
                                WriteLog("Failed to get evralix date:" + r.ReadToEnd());
                            }
                        }
                        else
                        {
                            WriteLog("Failed to get evralix date:" + ex.Message);
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                WriteLog("Failed to get evralix date:" + ex.Message);
            }
        }
        /// <summary>
        /// Handles a start with exactly one argument equal to DEACTIVATE in any letter case; for
        /// example, the arguments "app.exe" and "deactivate" match. An activated perpetual or
        /// rental license shows the deactivation dialog and returns true. Every other match
        /// requests exit and returns false. Any other command line returns false at once.
        /// </summary>
        private bool CheckIfUninstall()
        {
            if (PMCBypass)
            {
                return false;// not ask for uninstall
            }
            string[] args = Environment.GetCommandLineArgs();            
            if (args.Length == 2 && args[1].ToUpper() == "DEACTIVATE")// for WiX uninstall
            {
                WriteLog("Uninstall " + m_ProdRelease);
                if (LicInfo.IsActivated)
                {
                    if (IsFeatPerpetual() || IsFeatRental())
                    {
                        frmDeactivation frm = new frmDeactivation(this);
                        frm.ShowDialog();
                        Application.Exit();
                        return true;
                    }
                }
                Application.Exit();
                return false;
            }
            return false;
        }
        /// <summary>
        /// Applies only to an activated demo feature. A successful sign-in returns true, which ends
        /// CheckLicensing early.
        /// </summary>
        private async Task<bool> IsDemoActivated(Form Parent)
        {
            if (!IsFeatDemo()) return false;
            if (LicInfo.IsActivated)
            {
                AuthSession authUser = AuthSession.GetAuthSession();
                if (await authUser.SignIn(this)) return true;// return true and existing the application. Otherwise showing login form
            }
            return false;
        }
        /// <summary>
        /// Both dates are cut to whole OLE days. Trial and multitrial licenses alert on each of the
        /// last seven days: with an expiration day of 100, days 94 through 100 show the form.
        /// Rental licenses alert only on days 93 and 70, exactly 7 and 30 days before. Nothing is
        /// shown after expiry.
        /// </summary>
        private void ExpirationAlerts()
        {
            int dt = (int)LicInfo.ExpirationDate;
            int td = (int)DateTime.Now.ToOADate();  
            if(td > dt)
            {// already expired
                return;
            }
            if (IsFeatTrial() || IsFeatMultiTrial())
            {
                if (td > dt - 7) // within seven days
                {
                    frmExpirationAlerts frm = new frmExpirationAlerts(this);
                    frm.ShowDialog();
                }                
            }
            else if (IsFeatRental())
            {
                if (td == dt - 7 || td == dt - 30) // exactly seven or thirty days before
                {
                    frmExpirationAlerts frm = new frmExpirationAlerts(this);
                    frm.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Saves the current expiration and version dates, then lets GetProductInfo and GetInfo
        /// overwrite them with the server's values. If the relevant date changed and still lies in
        /// the future, the license is reactivated to get the new terms. Example: a stored
        /// expiration of 45000 and a server value of 45365, at day 45100, triggers reactivation. No
        /// active fulfillment on the server, or error -6, invalidates the license.
        /// </summary>
        private void CheckFNOLicense()
        {            
            if (PMCBypass || IsFeatDemo()) return;
            if (string.IsNullOrEmpty(LicInfo.ActivationID)) return;
            if (!IsProxyServerAvailable())
            {
                return;
            }
            double seddt = LicInfo.ExpirationDate;
            double sveDate = LicInfo.VersionDate;
            if (GetProductInfo(LicInfo.ActivationID, LicInfo.LicenseHost) && LicInfo.FulfillmentID == "")
            {
                InvalidLicense();
            }
            if(!GetInfo(LicInfo.ActivationID,"") && LicInfo.ErrID == -6)
            {
                InvalidLicense();
            }

            if (IsFeatRental() || IsFeatTrial() || IsFeatMultiTrial())
            {
                if (LicInfo.ExpirationDate != 0)
                {
                    if (seddt != LicInfo.ExpirationDate)
                        if (DateTime.Now.ToOADate() < LicInfo.ExpirationDate)
                        {
                            if (!ReActivateLicense())
                            {
                                InvalidLicense();
                                return;
                            }
                        }
                }
            }
            else if (IsFeatPerpetual())
            {
                if (LicInfo.VersionDate != 0)
                {
                    if (sveDate != LicInfo.VersionDate)
                        if (DateTime.Now.ToOADate() < LicInfo.VersionDate)
                        {
                            if (!ReActivateLicense())
                            {
                                InvalidLicense();
                            }
                        }
                }
            }           
        }
        /// <summary>
        /// Clears LicInfo through ResetLicense, deletes the .lic file if it is still present, shows
        /// the stop message and requests application exit. A delete failure goes to Sentry and does
        /// not stop the rest.
        /// </summary>
        private void InvalidLicense()
        {
            ResetLicense();
            if (File.Exists(LicInfo.LicenseFile))
            {
                try
                {
                    File.Delete(LicInfo.LicenseFile);
                }
                catch (Exception ex) { SentrySdk.CaptureException(ex); }
            }

            // Show the message, then close the application
            string msg = string.IsNullOrEmpty(LicInfo.ActivationID) ? "" : string.Format($"Your license ({LicInfo.ActivationID}) are invalid.\n");
            msg += string.Format($"You will no longer be able to use the license. The application will stop now.\nPlease contact {mailSupport}");
            DialogService.Show(msg, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Application.Exit();
        }
        /// <summary>
        /// Deactivates without a reset, so the fulfillment and activation ids remain for the new
        /// activation, then activates again. It returns true only when both steps succeed, and it
        /// sets LicInfo.IsActivated to match. The settings are saved in every case, and a wait
        /// cursor is shown during the calls.
        /// </summary>
        private bool ReActivateLicense()
        {
            bool b = false;
            string msg = "  Your license has been updated. Please wait while the licensing system updates.";
            WriteLog(msg, true);
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            //Deactivate first
            WriteLog("     Deactivate first");
            if (DeactivateProduct(false))
            {
                //Activate again
                WriteLog("     Activate again");
                if (ActivateProduct())
                {
                    LicInfo.IsActivated = true;
                    msg = "     Licensing renewal successfully.";
                    b = true;
                }
                else
                {
                    LicInfo.IsActivated = false;
                    msg = "     Failed to update your license (could not activate)";
                }
            }
            else
            {
                LicInfo.IsActivated = false;
                msg = "     Failed to update your license (could not deactivate).";
            }
            WriteLog("      Write license configuration ...");
            WriteLicense();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            if (msg != "") WriteLog(msg, true);
            return b;
           
        }
        /// <summary>
        /// Only perpetual licenses are checked, and a VersionDate of 0 means no maintenance limit.
        /// A license whose maintenance ended before the build's VersionDate gets the renewal
        /// message. It is deactivated with a full reset if activated, and the method returns false.
        /// </summary>
        public bool CheckVersionDate()
        {
            if (!IsFeatPerpetual())
            {
                return true;
            }
            // check if the perpetual license has expired
            if (LicInfo.VersionDate != 0 && LicInfo.VersionDate < VersionDate.ToOADate())
            {
                m_msg = string.Format("Your maintenance period ended on {0} and does not cover {1} {2} (released {3}).\n\nTo continue, renew your maintenance at {4} or enter a different activation code on the next screen.",
                    System.DateTime.FromOADate(LicInfo.VersionDate).ToString("yyyy-MM-dd"), m_ProdName, m_ProdVersion, VersionDate.ToString("yyyy-MM-dd"), accountUrl);

                WriteLog(m_msg, true);                
                DialogService.Show(m_msg, "EEMS");                
                if (LicInfo.IsActivated)
                {
                    LicInfo.IsActivated = false;
                    DeactivateProduct();
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the status text used in the trial refusal message, with one line each for state,
        /// id and fulfillment date; repeated elements add more lines. A fulfillment date that does
        /// not parse becomes DateTime.MinValue, and the parsed date is also stored in
        /// LicInfo.FulfillmentDateTrial.
        /// </summary>
        private string GetFulfillmentInfo(string strXML)
        {
            string s = "";
            using (StringReader str = new StringReader(strXML))
            {
                using (XmlTextReader xreader = new XmlTextReader(str))
                {
                    xreader.XmlResolver = null;
                    while (xreader.Read())
                    {
                        if (xreader.IsStartElement())
                        {
                            switch (xreader.Name)
                            {
                                case "state":
                                    s += "    State=" + xreader.ReadString().ToUpper() + "\n";
                                    break;
                                case "id":
                                    s += "    FulfillmentID=" + xreader.ReadString() + "\n";
                                    break;
                                case "fulfillmentDate":
                                    string dt = xreader.ReadString();
                                    DateTime di = DateTime.MinValue;
                                    DateTime.TryParse(dt,out di);
                                    LicInfo.FulfillmentDateTrial = di;
                                    s += "    FulfillmentDate=" + di.ToString(StringConstants.FormatDate) + "\n";
                                    break;
                            }
                        }
                    }
                }
            }
            return s;
        }
        /// <summary>
        /// Copies the elements it knows from a wrapper reply into LicInfo and ignores all others. A
        /// date that does not parse leaves dt at DateTime.MinValue, whose ToOADate is 0, and the
        /// date checks treat 0 as no date. External entity resolution is switched off for every
        /// reader.
        /// </summary>
        private void ReadXML(string strXML, XMLType type)
        {           
            DateTime dt = DateTime.MinValue;
            switch (type)
            {
                case XMLType.Activate:
                    using (StringReader str = new StringReader(strXML))
                    {
                        using (XmlTextReader xreader = new XmlTextReader(str))
                        {
                            xreader.XmlResolver = null;
                            while (xreader.Read())
                            {
                                if (xreader.IsStartElement())
                                {                                   
                                    // The element names are case-sensitive, so this reply's id is
                                    // read from "UniqueId", while the other replies use
                                    // "uniqueId".
                                    switch (xreader.Name)
                                    {
                                        case "fileLocation":
                                            LicInfo.LicenseFile = xreader.ReadString();
                                            break;
                                        case "fulfillmentId":
                                            LicInfo.FulfillmentID = xreader.ReadString();
                                            break;
                                        case "UniqueId":
                                            LicInfo.UniqueId = xreader.ReadString();
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case XMLType.GetInfo:
                    using (StringReader str = new StringReader(strXML))
                    {
                        using (XmlTextReader xreader = new XmlTextReader(str))
                        {
                            xreader.XmlResolver = null;
                            while (xreader.Read())
                            {
                                if (xreader.IsStartElement())
                                {                                    
                                    switch (xreader.Name)
                                    {
                                        case "uniqueId":
                                            LicInfo.UniqueId = xreader.ReadString();
                                            break;
                                        case "expirationDate":
                                            DateTime.TryParse(xreader.ReadString(),out dt);
                                            LicInfo.ExpirationDate = dt.ToOADate();                                            
                                            break;
                                        case "versionDate":
                                            DateTime.TryParse(xreader.ReadString(), out dt);
                                            LicInfo.VersionDate = dt.ToOADate();
                                            break;
                                        // Maps the eight known product names to their feature and
                                        // to the EE or EEMS type. An unknown name clears both
                                        // ProdFNO and FeatFNO, and GetInfo then reports this as a
                                        // failure.
                                        case "productName":
                                            LicInfo.ProdFNO = xreader.ReadString();
                                            if (LicInfo.ProdFNO == FNO.EE8X_ProdTRIAL)
                                            {
                                                LicInfo.FeatFNO = FNO.EE8X_FeatTRIAL;
                                                LicInfo.type = LicType.EE;
                                            }
                                            else if (LicInfo.ProdFNO == FNO.EE8X_ProdMULTITRIAL)
                                            {
                                                LicInfo.FeatFNO = FNO.EE8X_FeatMULTITRIAL;
                                                LicInfo.type = LicType.EE;
                                            }
                                            else if (LicInfo.ProdFNO == FNO.EE8X_ProdRENTAL)
                                            {
                                                LicInfo.FeatFNO = FNO.EE8X_FeatRENTAL;
                                                LicInfo.type = LicType.EE;
                                            }
                                            else if (LicInfo.ProdFNO == FNO.EE8X_ProdPERPETUAL)
                                            {
                                                LicInfo.FeatFNO = FNO.EE8X_FeatPERPETUAL;
                                                LicInfo.type = LicType.EE;
                                            }
                                            else if (LicInfo.ProdFNO == FNO.EEMS_ProdTRIAL)
                                            {
                                                LicInfo.FeatFNO = FNO.EEMS_FeatTRIAL;
                                                LicInfo.type = LicType.EEMS;
                                            }
                                            else if (LicInfo.ProdFNO == FNO.EEMS_ProdMULTITRIAL)
                                            {
                                                LicInfo.FeatFNO = FNO.EEMS_FeatMULTITRIAL;
                                                LicInfo.type = LicType.EEMS;
                                            }
                                            else if (LicInfo.ProdFNO == FNO.EEMS_ProdRENTAL)
                                            {
                                                LicInfo.FeatFNO = FNO.EEMS_FeatRENTAL;
                                                LicInfo.type = LicType.EEMS;
                                            }
                                            else if (LicInfo.ProdFNO == FNO.EEMS_ProdPERPETUAL)
                                            {
                                                LicInfo.FeatFNO = FNO.EEMS_FeatPERPETUAL;
                                                LicInfo.type = LicType.EEMS;
                                            }
                                            else
                                            {
                                                LicInfo.ProdFNO = "";
                                                LicInfo.FeatFNO = "";
                                            }
                                            break;
                                        // Parses straight into the LicInfo fields. Text that does
                                        // not parse stores 0, and a seat count of 0 blocks
                                        // activation in RegOnline.
                                        case "seatsTotal":
                                            int.TryParse(xreader.ReadString(), out LicInfo.TotalCopies);
                                            break;
                                        case "seatsAvailable":
                                            int.TryParse(xreader.ReadString(), out LicInfo.RemainingCopies);
                                            
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case XMLType.ProductInfo:
                    using (StringReader str = new StringReader(strXML))
                    {
                        using (XmlTextReader xreader = new XmlTextReader(str))
                        {
                            xreader.XmlResolver = null;
                            while (xreader.Read())
                            {
                                if (xreader.IsStartElement())
                                {                                    
                                    switch (xreader.Name)
                                    {
                                        // Any state other than ACTIVE, in any letter case, clears
                                        // FulfillmentID and stops reading, so later elements are
                                        // not applied. GetProductInfo still returns true, so
                                        // callers test FulfillmentID to find an inactive
                                        // fulfillment.
                                        case "state":
                                            if (xreader.ReadString().ToUpper() != "ACTIVE")
                                            {
                                                LicInfo.FulfillmentID = "";
                                                return;
                                            }
                                            break;
                                        case "id":
                                            LicInfo.FulfillmentID = xreader.ReadString();
                                            break;
                                        case "uniqueId":
                                            LicInfo.UniqueId = xreader.ReadString();
                                            break;
                                        case "licenseText":
                                            LicInfo.LicenseText = xreader.ReadString();
                                            break;
                                        case "fulfillmentDate":
                                            DateTime.TryParse(xreader.ReadString(), out dt);
                                            LicInfo.FulfillDate = dt.ToOADate();
                                            break;
                                        case "expirationDate":
                                            DateTime.TryParse(xreader.ReadString(), out dt);
                                            LicInfo.ExpirationDate = dt.ToOADate();
                                            break;
                                        case "versionDate":
                                            DateTime.TryParse(xreader.ReadString(), out dt);
                                            LicInfo.VersionDate = dt.ToOADate();
                                            break;
                                        case "seatsTotal":
                                            int.TryParse(xreader.ReadString(), out LicInfo.TotalCopies);
                                            break;
                                        case "seatsAvailable":
                                            int.TryParse(xreader.ReadString(), out LicInfo.RemainingCopies);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Only the first hostId element is taken, and the break ends the read loop. If the
                // reply has none, LicInfo.LicenseHost keeps its earlier value.
                case XMLType.GetHostID:
                    using (StringReader str = new StringReader(strXML))
                    {
                        using (XmlTextReader xreader = new XmlTextReader(str))
                        {
                            xreader.XmlResolver = null;
                            while (xreader.Read())
                            {
                                if (xreader.IsStartElement())
                                {
                                    if (xreader.Name == "hostId")
                                    {
                                        LicInfo.LicenseHost = xreader.ReadString();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case XMLType.Deactivate:
                    // Done
                    break;
            }
        }
        /// <summary>
        /// Writes the server's license text to a file named after the fulfillment id in
        /// FNO.Lic_Path. The file is opened for appending, so text is added to any file already
        /// there. The result is valid only if the external checkout accepts it, and then the
        /// settings are saved. Otherwise IsActivated is turned back off, and the return value
        /// mirrors that flag.
        /// </summary>
        public bool RecreateLicenseFile()
        {
            WriteLog(" *** Recreate the license file *** ");
            CommonLib.CreateDirectory(FNO.Lic_Path);
            LicInfo.LicenseFile = System.IO.Path.Combine(FNO.Lic_Path, LicInfo.FulfillmentID + ".lic");
            using (System.IO.StreamWriter file = new System.IO.StreamWriter(LicInfo.LicenseFile, true))
            {
                file.WriteLine(LicInfo.LicenseText);
            }
            LicInfo.IsActivated = true;
            if (CheckoutLicensefile())
            {
                WriteLicense();
                WriteLog("     Recreate license file successfully ...");
            }
            else
            {
                LicInfo.IsActivated = false;
                WriteLog("     Failed to recreate license file.");
            }
            return LicInfo.IsActivated;
        }
        /// <summary>
        /// Like the other IsFeat tests, this compares LicInfo.FeatFNO with FNO constants; the other
        /// tests accept either the EE8X_ or the EEMS_ variant of their feature.
        /// </summary>
        public bool IsFeatDemo()
        {
            if (LicInfo.FeatFNO == FNO.FeatDEMO.ToString())
                return true;

            return false;
        }
        public bool IsFeatPerpetual()
        {
            if (LicInfo.FeatFNO == FNO.EE8X_FeatPERPETUAL.ToString() || LicInfo.FeatFNO == FNO.EEMS_FeatPERPETUAL.ToString())
                return true;

            return false;
        }
        public bool IsFeatRental()
        {
            if (LicInfo.FeatFNO == FNO.EE8X_FeatRENTAL.ToString() || LicInfo.FeatFNO== FNO.EEMS_FeatRENTAL.ToString())
                return true;

            return false;
        }
        public bool IsFeatTrial()
        {
            if (LicInfo.FeatFNO == FNO.EE8X_FeatTRIAL.ToString() || LicInfo.FeatFNO == FNO.EEMS_FeatTRIAL.ToString())
                return true;

            return false;
        }
        public bool IsFeatMultiTrial()
        {
            if (LicInfo.FeatFNO == FNO.EE8X_FeatMULTITRIAL.ToString() || LicInfo.FeatFNO == FNO.EEMS_FeatMULTITRIAL.ToString())
                return true;

            return false;
        }
        /// <summary>
        /// True for any paid or trial feature and false for demo or an empty feature.
        /// </summary>
        public bool IsFeatLicenses()
        {
            return (IsFeatPerpetual() || IsFeatRental() || IsFeatTrial() || IsFeatMultiTrial());
        }
        /// <summary>
        /// Decrypts the file's contents with the wrapper and reads them as a GetInfo reply. A
        /// missing file leaves LicInfo unchanged.
        /// </summary>
        public void GetLicenseInfo(string licFile)
        {
            if (File.Exists(licFile))
            {
                string strContent = File.ReadAllText(licFile);
                string strXml = m_wrapperD.Decrypt(strContent);
                ReadXML(strXml, XMLType.GetInfo);
            }
        }
        /// <summary>
        /// The wrapper's reply must contain a hostId. A successful call that gives an empty
        /// LicenseHost still returns false with its own message. A failed call passes on the
        /// wrapper's error text.
        /// </summary>
        public bool GetHostId()
        {
            m_msg = "";
            XmlResult XmlResult = m_wrapperD.GenerateMachineId();
            if (XmlResult.success)
            {
                ReadXML(XmlResult.InnerXml, XMLType.GetHostID);                
                if (LicInfo.LicenseHost == "")
                {
                    m_msg = "Failed to get Host ID!";
                    return false;
                }
            }
            else
            {
                m_msg = XmlResult.errorMessage;
            }
            return XmlResult.success;
        }
        /// <summary>
        /// Works like GetHostId, but reads the dongle's id into LicInfo.LicenseHost, so later
        /// server calls use the dongle as the host.
        /// </summary>
        public bool GetDongleId()
        {
            m_msg = "";
            XmlResult XmlResult = m_wrapperD.GenerateDongleId();
            if (XmlResult.success)
            {
                ReadXML(XmlResult.InnerXml, XMLType.GetHostID);
                if (LicInfo.LicenseHost == "")
                {
                    m_msg = "Failed to get Dongle ID!";
                    return false;
                }
            }
            else
            {
                m_msg = XmlResult.errorMessage;
            }
            return XmlResult.success;
        }
        /// <summary>
        /// Returns false, and logs to both the log file and Sentry, when the wrapper is missing or
        /// the check throws, so callers treat any failure as being offline.
        /// </summary>
        public bool IsProxyServerAvailable()
        {
            try
            {
                // Guard against a missing wrapper before the call.
                if (m_wrapperD == null)
                {
                    string nullMsg = "Proxy server check failed: m_wrapperD is null.";
                    WriteLog(nullMsg, false);
                    Sentry.SentrySdk.CaptureMessage(nullMsg, Sentry.SentryLevel.Warning);
                    return false;
                }
                return m_wrapperD.IsProxyServerAvailable();
            }
            catch (Exception ex)
            {
                WriteLog("An error occurred while checking proxy server availability: " + ex.Message, false);
                Sentry.SentrySdk.CaptureException(ex);
                return false;
            }
        }
        /// <summary>
        /// Stores the wrapper's error fields for callers to read. On success, m_msg gets the
        /// fulfillment summary, and the result is true only when the trial fulfillment date plus
        /// 120 days falls before the build's VersionDate. Example: a fulfillment 200 days before
        /// VersionDate gives true, and one 30 days before gives false. A failed call returns false.
        /// </summary>
        public bool IsAlreadyActived()
        {
            m_msg = "";
            XmlResult XmlResult = m_wrapperD.IsAlreadyActived(LicInfo.ProdFNO, LicInfo.ActivationID);
            LicInfo.ErrID = XmlResult.error;
            LicInfo.ErrMessage = XmlResult.errorMessage;
            LicInfo.ResultText = XmlResult.InnerText;
            LicInfo.ResultXml = XmlResult.InnerXml;
            if (XmlResult.success)
            {
                m_msg = GetFulfillmentInfo(XmlResult.InnerXml);
                return LicInfo.FulfillmentDateTrial.AddDays(120) < VersionDate;
            }
            m_msg = XmlResult.errorMessage;
            WriteLog("IsAlreadyActived: " + m_msg);
            return false;
        }
        /// <summary>
        /// Fetches product, feature, dates and seats for an activation code. The error id and
        /// message are stored even on success, because RegOnline and CheckFNOLicense branch on
        /// LicInfo.ErrID. A successful reply whose product is unknown still returns false.
        /// </summary>
        public bool GetInfo(string ActivationID, string fulfilmentID)
        {
            m_msg = "";
            XmlResult XmlResult = m_wrapperD.GetInfo2(ActivationID, fulfilmentID);
            LicInfo.ErrID = XmlResult.error;
            LicInfo.ErrMessage = XmlResult.errorMessage;
            LicInfo.ResultText = XmlResult.InnerText;
            LicInfo.ResultXml = XmlResult.InnerXml;
            if (XmlResult.success)
            {
                ReadXML(XmlResult.InnerXml, XMLType.GetInfo);
                if (LicInfo.ProdFNO == "")
                {
                    m_msg = "Could not get the product of this license code. Please re-check it!";
                    WriteLog("GetInfo: " + m_msg);
                    return false;
                }
            }
            else
            {
                m_msg = XmlResult.errorMessage;
                WriteLog("GetInfo: " + m_msg);
            }
            return XmlResult.success;
        }
        /// <summary>
        /// Returns the wrapper's success flag without judging the content. Callers must test
        /// FulfillmentID, UniqueId or LicenseText themselves, because an inactive state clears
        /// FulfillmentID but still returns true.
        /// </summary>
        public bool GetProductInfo(string ActivationID, string HostID)
        {
            m_msg = "";
            XmlResult XmlResult = m_wrapperD.GetProductInfo2(ActivationID, HostID);
            LicInfo.ErrID = XmlResult.error;
            LicInfo.ErrMessage = XmlResult.errorMessage;
            LicInfo.ResultText = XmlResult.InnerText;
            LicInfo.ResultXml = XmlResult.InnerXml;
            if (XmlResult.success)
            {
                ReadXML(XmlResult.InnerXml, XMLType.ProductInfo);
            }
            else
            {
                m_msg = XmlResult.errorMessage;
                WriteLog("GetProductInfo: " + m_msg);
            }
            return XmlResult.success;
        }
        /// <summary>
        /// Runs the checker program from the x86 subfolder with the arguments "appid feature".
        /// Example: the EEMS_ version with a rental feature gives "83 2". The license is accepted
        /// only when the exit code is one of checkValues; exit codes -1 to -3 set a message, and
        /// any other code leaves m_msg empty. FNO.Lic_Version is tested before the product name
        /// when the app id is chosen. A missing feature or app id returns false without running the
        /// program.
        /// </summary>
        public bool CheckoutLicensefile()
        {
            m_msg = "";

            try
            {
                // start to check license file exist and is already valid.
                int[] checkValues = { 71617983, 71617965, 49907279,77942658 };
                WriteLog("Check out license file ...");
                string prog = System.IO.Path.Combine(Application.StartupPath, "x86", "EFDC_LIC.exe");
                if (!File.Exists(prog))
                {
                    m_msg = "Could not find EFDC_Lic. " + prog;
                    WriteLog(m_msg, true);
                    DialogService.Show(m_msg, "Check license file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                string feature = "";
                if (IsFeatTrial())
                    feature = "0";
                else if (IsFeatMultiTrial())
                    feature = "1";
                else if (IsFeatRental())
                    feature = "2";
                else if (IsFeatPerpetual())
                    feature = "3";
                if (feature == "")
                {
                    m_msg = "Could not find Feature ID.";
                    return false;
                }
                string appid = "";
                if (FNO.Lic_Version == FNO.EEMS_VERSION)
                {
                    appid = "83";
                }
                else if (FNO.Lic_Version == FNO.EE8X_VERSION)
                {
                    appid = "80";
                }
                else if (m_ProdName == "Grid+")
                {
                    appid = "11";
                }
                if (appid == "")
                {
                    m_msg = "Could not find App ID.";
                    return false;
                }
                string args = string.Format($"{appid} {feature}");
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                process.StartInfo.CreateNoWindow = true;      // hide black screen. It shows once verified completed or not completes as some stage. Even programme hangs at some stage.
                process.StartInfo.RedirectStandardOutput = true;//for redirecting output message
                process.StartInfo.FileName = prog;
                process.StartInfo.Arguments = args;
                // executing the console programme.
                process.Start();

                //Wait until a process has to end.
                process.WaitForExit();
                //Till now all message is stored into stdoutput variable
                string stdoutput = process.StandardOutput.ReadToEnd();
                // log error
                if (process.ExitCode == -1)
                {
                    m_msg = "Missing .lic file.";
                }
                else if (process.ExitCode == -2)
                {
                    m_msg = "The license is expired.";
                }
                else if (process.ExitCode == -3)
                {
                    m_msg = "Invalid license file. No such feature exists.";
                }
                // return function
                return checkValues.Contains(process.ExitCode);
            }
            catch (Exception ex)
            {
                m_msg = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Calls Checkout on a late-bound COM object with the dongle flag, product, version,
        /// feature and license file, and succeeds on any positive result. If the ProgID is not
        /// registered, creating the object throws; that error, like any other, ends in m_msg and a
        /// false result.
        /// </summary>
        public bool CheckoutLicensefile2()
        {
            try
            {
                Type type = Type.GetTypeFromProgID("Flexnet.Checkout.Flexnet32"); // late binding to the COM object
                Object FLX = Activator.CreateInstance(type);
                object[] args = new object[5] { LicInfo.IsDongle, LicInfo.ProdFNO, FNO.Lic_Version, LicInfo.FeatFNO, LicInfo.LicenseFile };
                int result = (int)type.InvokeMember("Checkout", System.Reflection.BindingFlags.InvokeMethod, null, FLX, args);
                if (result == -1)
                {
                    m_msg = "Missing .lic file.";
                }
                else if (result == -2)
                {
                    m_msg = "The license is expired.";
                }
                else if (result == -3)
                {
                    m_msg = "Invalid license file. No such feature exists.";
                }
                return result > 0;
            }
            catch (Exception ex)
            {
                m_msg = ex.Message;
                return false;
            }
        }
       
        /// <summary>
        /// Needs both the fulfillment id and the unique id, and returns false without calling the
        /// server when either is empty. On success it marks the license not activated and deletes
        /// the .lic file. With isReset it also clears and saves LicInfo; passing false keeps the
        /// ids, which the reactivation paths need for the next activation.
        /// </summary>
        public bool DeactivateProduct(bool isReset = true)
        {
            m_msg = "";
            if(LicInfo.FulfillmentID == "" || LicInfo.UniqueId == "")
            {
                m_msg = "Fulfillment Id or Unique Id is empty!";
                return false;
            }
            WriteLog("     DeactivateProduct, FulfillmentID: " + LicInfo.FulfillmentID);
            XmlResult XmlResult = m_wrapperD.DeActivateProduct(LicInfo.FulfillmentID, LicInfo.UniqueId, LicInfo.ActivationID);
            if (XmlResult.success)
            {                
                LicInfo.IsActivated = false;
                if (File.Exists(LicInfo.LicenseFile))
                {
                    try
                    {
                        File.Delete(LicInfo.LicenseFile);
                    }
                    catch (Exception ex) { SentrySdk.CaptureException(ex); }
                }
                if (isReset)
                {
                    ResetLicense();
                    WriteLog("     DeactivateProduct and Reset the license.");
                }
            }
            else
            {
                m_msg = XmlResult.errorMessage;                
                WriteLog(m_msg);
            }
            return XmlResult.success;
        }
        /// <summary>
        /// Sends the activation code to the wrapper and reads the file location, fulfillment id and
        /// unique id from the reply. An empty file location counts as failure even when the wrapper
        /// reports success. An error mentioning "has expired" gets a fixed message, other errors
        /// keep the server's text, and an empty error gets a generic message.
        /// </summary>
        public bool ActivateProduct()
        {
            WriteLog("     ActivateProduct, ActivationID: " + LicInfo.ActivationID);
            XmlResult XmlResult = m_wrapperD.ActivateProduct(LicInfo.ActivationID, "", "");
            if (XmlResult.success)
            {
                ReadXML(XmlResult.InnerXml, XMLType.Activate);

                if (LicInfo.LicenseFile == "")
                {
                    m_msg = "Could not create the license (.lic) file. Please run as administrator.";
                    WriteLog(m_msg);
                    return false;
                }
                return true;
            }
            else
            {
                if (XmlResult.errorMessage.IndexOf("has expired") != -1)
                {
                    m_msg = "The license code has expired.";
                }
                else if (!string.IsNullOrEmpty(XmlResult.errorMessage))
                {
                    m_msg = XmlResult.errorMessage;
                }
                else
                {
                    m_msg = "Could not activate. Please re-check the license code."; 
                }
                WriteLog(m_msg);
                return false;
            }
        }
    }
}
