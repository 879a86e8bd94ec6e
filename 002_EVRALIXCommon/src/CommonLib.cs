using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.OnlineHelp;
using EVRALIX.Common.SystemHelpers;
using Microsoft.Web.WebView2.Core;

namespace EVRALIX.Common
{
    /// <summary>
    /// The program-wide helpers the forms and modules call: settings (kept by AppSettings),
    /// file error reports, status bar sizing, clipboard, path checks and shared flags.
    /// </summary>
    public static partial class CommonLib
    {
        /// <summary>Time series files of this size or more (MiB, as GetFileSize gives it) are not copied in memory.</summary>
        public const int MAX_TIME_SERIES_FILE_SIZE = 100;
        public const string AVIFileExtension = ".avi";
        public const string MP4FileExtension = ".mp4";
        public const string WorkLogFileName = "WorkLog.txt";

        /// <summary>Data export allowed; set from the licence when the main window starts.</summary>
        public static bool ExtractData;
        /// <summary>Set when the grid editor runs as its own program.</summary>
        public static bool IsGridApp;
        /// <summary>Reports end with the footer; toggled from the report menu.</summary>
        public static bool ShowReportFooter = true;
        /// <summary>The WebView2 environment shared by the program's browser windows.</summary>
        public static CoreWebView2Environment WebView2Environment;

        static readonly Dictionary<string, object> s_tempValues = new Dictionary<string, object>();

        #region Settings (AppSettings)
        public static string APPDATA_LOCAL { get => AppSettings.AppDataLocal; set => AppSettings.AppDataLocal = value; }
        public static string USER_PUBLIC_FOLDER { get => AppSettings.UserPublicFolder; set => AppSettings.UserPublicFolder = value; }
        public static string EEMS_SETTING_FILE { get => AppSettings.EemsSettingFile; set => AppSettings.EemsSettingFile = value; }

        public static bool CreateDirectory(string path) => AppSettings.CreateDirectory(path);
        public static bool GetSettingFile(ref string filename) => AppSettings.GetSettingFile(ref filename);
        public static string GetSetting(string key, string value) => AppSettings.GetSetting(key, value);
        public static int GetSetting(string key, int value) => AppSettings.GetSetting(key, value);
        public static string GetPlotSetting(string key, string value) => AppSettings.GetPlotSetting(key, value);
        public static void SaveSetting(string key, string value) => AppSettings.SaveSetting(key, value);

        /// <summary>Stores a window's normal bounds and state under key ("left,top,width,height,state").</summary>
        public static void SaveSetting(string key, Form form)
        {
            System.Drawing.Rectangle b = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            SaveSetting(key, string.Join(",", b.X, b.Y, b.Width, b.Height, (int)form.WindowState));
        }

        /// <summary>Restores the bounds and state SaveSetting(key, form) stored; nothing when none is stored. A minimized window comes back normal.</summary>
        public static void GetSetting(string key, Form form)
        {
            string[] v = GetSetting(key, "").Split(',');
            int[] n = new int[5];
            if (v.Length != 5 || v.Where((s, i) => !int.TryParse(s, out n[i])).Any() || n[2] <= 0 || n[3] <= 0) return;
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new System.Drawing.Rectangle(n[0], n[1], n[2], n[3]);
            form.WindowState = n[4] == (int)FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
        }
        public static void SaveSettingSession(string section, string key, string value) => AppSettings.SaveSettingSession(section, key, value);
        public static List<string> GetRecentLayoutSetting(string ext) => AppSettings.GetRecentLayoutSetting(ext);
        public static AppSettings.SessionBatchScope BeginSessionBatch() => AppSettings.BeginSessionBatch();
        public static string ResolveWritableMachineDataDir(string relativeSubPath, out bool usedFallback) => AppSettings.ResolveWritableMachineDataDir(relativeSubPath, out usedFallback);
        public static string FindExistingMachineDataFile(string relativeFilePath) => AppSettings.FindExistingMachineDataFile(relativeFilePath);
        #endregion

        /// <summary>
        /// Values kept for the rest of the session only (not written to the settings file).
        /// </summary>
        public static void SetTempValue<T>(string key, T value)
        {
            lock (s_tempValues) s_tempValues[key] = value;
        }

        public static T GetTempValueOrDefault<T>(string key, T defaultValue)
        {
            lock (s_tempValues)
                return s_tempValues.TryGetValue(key, out object value) && value is T t ? t : defaultValue;
        }

        /// <summary>
        /// Reports a file that could not be read or written: sent to the error log, and shown to
        /// the user unless ShowError is false. cleanMessage shows the exception's message only,
        /// otherwise its full text.
        /// </summary>
        public static void ShowReadWriteFileError(string fileName, Exception ex, bool ShowError = true, bool cleanMessage = true)
        {
            ErrorHelpers.Instance.GenericErrorHandler(ex, fileName ?? "", "file");
            string msg = "Error reading or writing file:" + Environment.NewLine + fileName + Environment.NewLine + Environment.NewLine
                + (cleanMessage ? ex?.Message : ex?.ToString());
            if (ShowError)
                DialogService.Show(msg, "File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                Console.Error.WriteLine(msg);
        }

        /// <summary>
        /// Checks that a path can name a file: not empty, no invalid characters, and accepted by
        /// Path.GetFullPath. With showError an invalid path is reported to the user.
        /// </summary>
        public static bool IsValidPath(string path, bool showError = false)
        {
            bool valid = !string.IsNullOrWhiteSpace(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0;
            if (valid)
            {
                try
                {
                    Path.GetFullPath(path);
                    valid = Path.GetFileName(path).IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
                }
                catch (Exception)
                {
                    valid = false;
                }
            }
            if (!valid && showError)
                DialogService.Show("Invalid file path: " + path, "File Name Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return valid;
        }

        /// <summary>Replaces the characters a file name may not hold with '_'.</summary>
        public static string ToSafeFileName(string fileName)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            return new string(fileName.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        public static void ClipboardSetText(string text)
        {
            if (!string.IsNullOrEmpty(text))
                Clipboard.SetText(text);
        }

        /// <summary>
        /// Sizes a status bar to the form's font the way the main window sizes its tool strips:
        /// two font heights less the panel's vertical margin; the panel holding it follows.
        /// </summary>
        public static void SetStatusBarSize(Panel panel, StatusStrip statusStrip, int fontHeight)
        {
            statusStrip.AutoSize = false;
            statusStrip.Height = fontHeight * 2 - panel.Margin.Vertical;
            panel.Height = statusStrip.Height;
        }

        /// <summary>
        /// Opens the help page of a window, found by the help key in its Tag. A window without a
        /// key opens nothing.
        /// </summary>
        public static void ShowHelp(Form form)
        {
            string key = form?.Tag as string;
            if (string.IsNullOrWhiteSpace(key)) return;
            NetHelpers.Open(HelpService.Resolve(key, form.Text).Url);
        }

        /// <summary>The help page of a help key. (showDirectLink is not used: the link is always the page.)</summary>
        public static string HelpLink(string id, bool showDirectLink = false) => HelpService.Resolve(id, null).Url;

        public static bool isClose(double x1, double x2, double epsilon) => MathHelpers.IsClose(x1, x2, epsilon);
        public static string printOriginalHeader(List<string> header) => StringHelpers.printOriginalHeader(header);
        public static bool containString(List<string> list, params string[] str) => StringHelpers.containString(list, str);
    }
}
