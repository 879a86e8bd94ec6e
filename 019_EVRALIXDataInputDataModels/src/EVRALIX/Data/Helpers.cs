/*
 * Reports the assembly version as major.minor.build, or "Unknown" when no version is available.
 */
using System.Reflection;

namespace EVRALIX.Data
{
    public class Helpers
    {
        public static string GetAppVersion()
        {
            var version = typeof(Helpers).Assembly.GetName().Version;
            return version?.ToString(3) ?? "Unknown";
        }
    }
}
