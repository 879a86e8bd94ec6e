using Sentry;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace EVRALIX.Common.SystemHelpers
{
    public static class NetHelpers
    {
        public static void Open(string ID)
        {
            // Does nothing when offline. UseShellExecute is required on .NET Core and later to
            // open a URL or document through the shell.
            if(IsNetworkAvailable())
                Process.Start(new ProcessStartInfo { FileName = ID, UseShellExecute = true });
        }

        public static bool IsNetworkAvailable()
        {
            try
            {
                // Checking the adapters first avoids a 5 s HTTP wait when none is up.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    return false;
                }

                // Additional verification by trying to reach a specific URL
                return CheckNetworkAvailabilityViaHttp("http://www.msftconnecttest.com/connecttest.txt");
            }
            catch (Exception e)
            {
                SentrySdk.CaptureException(e);
                return false;
            }
        }

        /// <summary>
        /// Checks for network connectivity by attempting to connect to a URL via HTTP.
        /// </summary>
        /// <param name="url">The URL to connect to.</param>
        /// <returns>True if the connection is successful, otherwise false.</returns>
        private static bool CheckNetworkAvailabilityViaHttp(string url)
        {
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                // For a malformed URL, falls back to the adapter check.
                return NetworkInterface.GetIsNetworkAvailable(); // Fall back to the interface check if the URL is malformed.
            }

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Credentials = CredentialCache.DefaultCredentials;
                request.Method = "GET";
                request.Timeout = 5000; // 5 seconds timeout

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // HttpWebRequest follows redirects by default. Error statuses surface as
                    // WebException and return false.
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException ex)
            {
                // Logged at Info because being offline is an expected case.
                SentrySdk.CaptureMessage($"HTTP check failed for {url}. {ex.Message}", SentryLevel.Info);
                return false;
            }
        }

        #region "Common IP address/port helpers"

        /// <summary>
        /// Pings a site provided on a specific port to check if it's accessible.
        /// </summary>
        /// <param name="url">The URL of the site to check.</param>
        /// <param name="port">The port number to use for the connection attempt.</param>
        /// <returns>True if the connection is successful, otherwise false.</returns>
        public static bool IsPortAccessible(string url, int port = 80)
        {
            var host = string.Empty;

            // A relative or malformed url makes the Uri constructor throw UriFormatException. That
            // lands in the general handler with host still empty.
            try
            {
                // Create a Uri object to parse the URL
                Uri uri = new Uri(url);

                // Extract the host (domain name) from the URL
                host = uri.Host;

                // Create a TCP client to connect to the site
                using (TcpClient Client = new TcpClient())
                {
                    // These timeouts do not apply to Connect, which waits for the system's connect
                    // timeout.
                    Client.ReceiveTimeout = 5000; // 5 seconds timeout for receiving data
                    Client.SendTimeout = 5000;    // 5 seconds timeout for sending data

                    // Attempt to connect to the host on the specified port
                    Client.Connect(host, port);
                    return true; // Connection successful
                }
            }
            catch (SocketException exs)
            {
                SentrySdk.CaptureMessage($"Connection failed to {host}:{port}. SocketException: {exs.Message}", SentryLevel.Error);
                return false; // Connection failed
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                SentrySdk.CaptureMessage($"Unexpected error while checking port {port} on {host}. Exception: {ex.Message}", SentryLevel.Fatal);
                return false; // Unexpected error
            }
        }

        public static bool IsValidUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url)) return false;
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        #endregion
    }
}
