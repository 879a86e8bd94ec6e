using System;
using System.Diagnostics;
using System.Linq;

namespace EVRALIX.EE.Notifications
{
    /// <summary>
    /// Opens notification links in the default browser, restricted to an allow-list of hosts.
    /// Only https URLs whose host matches one of the suffixes open — defense in
    /// depth against a compromised feed. TryOpen is non-throwing.
    /// </summary>
    public static class NotificationLinkOpener
    {
        // Host suffixes allowed to launch.
        private static readonly string[] AllowedHostSuffixes =
        {
            "product.example",
            "vendor.example",
            "linkedin.com",
            "youtube.com",
            "youtu.be"
        };

        public static bool TryOpen(string url)
        {
            if (!IsAllowed(url)) return false;
            try
            {
                // UseShellExecute must be true on .NET for a URL to open in the default browser.
                Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
                return true;
            }
            catch { return false; }
        }

        public static bool IsAllowed(string url)
        {
            if (string.IsNullOrWhiteSpace(url)) return false;
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return false;
            // Only https passes; http is rejected.
            if (uri.Scheme != Uri.UriSchemeHttps) return false;

            string host = uri.Host;
            return AllowedHostSuffixes.Any(suffix =>
                host.Equals(suffix, StringComparison.OrdinalIgnoreCase) ||
                host.EndsWith("." + suffix, StringComparison.OrdinalIgnoreCase));
        }
    }
}
