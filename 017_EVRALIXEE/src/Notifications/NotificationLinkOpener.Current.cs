/*
 * Opens notification links with the system's default handler, but only https links whose host is
 * listed or is a subdomain of a listed host.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace EVRALIX.EE.Notifications
{
    public static class NotificationLinkOpener
    {
        // Host suffixes; subdomains match too, lookalikes do not.
        private static readonly string[] AllowedHostSuffixes =
        {
            "product.example",
            "vendor.example",
            "linkedin.com",
            "youtube.com",
            "youtu.be"
        };

        /// <summary>Opens an allow-listed https URL in the default browser. Returns success.</summary>
        public static bool TryOpen(string url)
        {
            if (!IsAllowed(url))
                return false;

            try
            {
                // With UseShellExecute the URL goes to the shell, which launches whatever is
                // registered for it; any failure there is reported as false, not thrown.
                Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsAllowed(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return false;
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return false;
            if (uri.Scheme != Uri.UriSchemeHttps)
                return false;

            string host = uri.Host;
            return AllowedHostSuffixes.Any(suffix =>
                host.Equals(suffix, StringComparison.OrdinalIgnoreCase)
                || host.EndsWith("." + suffix, StringComparison.OrdinalIgnoreCase));
        }
    }
}
