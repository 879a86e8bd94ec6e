using System.IO;
using System.Text.Json;

namespace PelriRio
{
    /// <summary>
    /// Reads the license information that comes with an offline license (the .dat beside the
    /// .lic): a JSON object of the licensing server's getlicenseinfo shape.
    /// </summary>
    internal static class SecureStorageHelper
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        /// <summary>
        /// Null for an empty file; a file that is not such JSON throws, which the caller reports.
        /// </summary>
        public static T? LoadObject<T>(string path) where T : class
        {
            string json = File.ReadAllText(path);
            return string.IsNullOrWhiteSpace(json) ? null : JsonSerializer.Deserialize<T>(json, Options);
        }
    }
}
