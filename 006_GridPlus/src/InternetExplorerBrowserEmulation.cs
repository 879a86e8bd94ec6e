using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace GridPlus
{
    /// <summary>
    /// The Internet Explorer version the WebBrowser controls of this program emulate: the
    /// FEATURE_BROWSER_EMULATION value of the executable under the current user's Internet
    /// Explorer feature controls (11001: IE11 edge mode).
    /// </summary>
    public static class InternetExplorerBrowserEmulation
    {
        private const string KeyPath = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
        private const int IE11Edge = 11001;

        private static string ExeName => Path.GetFileName(Process.GetCurrentProcess().MainModule?.FileName ?? "GridPlus.exe");

        /// <summary>True when a value is set for this executable.</summary>
        public static bool IsBrowserEmulationSet()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath, false))
                    return key?.GetValue(ExeName) != null;
            }
            catch (Exception) { return false; }
        }

        /// <summary>Sets IE11 edge mode for this executable; false when the key cannot be written.</summary>
        public static bool SetBrowserEmulationVersion()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
                {
                    key.SetValue(ExeName, IE11Edge, RegistryValueKind.DWord);
                    return true;
                }
            }
            catch (Exception) { return false; }
        }
    }
}
