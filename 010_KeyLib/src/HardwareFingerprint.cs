using System;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;
using Sentry;
using EVRALIX.Common.SystemHelpers;

namespace KeyLib{
    public class MachineInfo
    {
        public string Fingerprint { get; set; } = string.Empty;
        public string Hostname { get; set; } = string.Empty;
        public string Platform { get; set; } = string.Empty;
        public int Cores { get; set; }
        public string VmBiosUuid { get; set; } = string.Empty;
    }

    /// <summary>
    /// Generates a stable hardware fingerprint for offline licensing.
    /// - Uses Windows CPU ID + BIOS Serial (primary source)
    /// - Windows CPU ID + BIOS Serial + VM UUID  (if available - Virtual Machines)
    /// - Persists fingerprint in registry to survive reboots and WMI changes
    /// - Never rotates the fingerprint automatically to avoid revoking previously issued licenses
    /// </summary>
    public class HardwareFingerprint
    {
        /// <summary>
        /// This path is under HKEY_CURRENT_USER, so each Windows user keeps a separate fingerprint.
        /// </summary>
        private const string REGISTRY_KEY = @"SOFTWARE\EVRALIX\EEMS";
        private const string FINGERPRINT_VALUE = "HardwareFingerprint";

        private static string? _cachedFingerprint;
        private static MachineInfo? _cachedMachineInfo;

        public static MachineInfo GetMachineInfo(bool forceRefresh = false)
        {
            if (!forceRefresh && _cachedMachineInfo != null)
            {
                return _cachedMachineInfo;
            }

            // forceRefresh also passes down to GetFingerprint, so refreshing machine info
            // regenerates and overwrites the stored fingerprint.
            HardwareInfo Machine = HardwareInfo.Instance;
            _cachedMachineInfo = new MachineInfo
            {
                Fingerprint = GetFingerprint(forceRefresh),
                Hostname = Machine.Hostname,
                Platform = Machine.Platform,
                Cores = Machine.LogicalCoreCount,
                VmBiosUuid = GetVmBiosUuid()
            };

            return _cachedMachineInfo;
        }

        public static void SaveFingerprint(string fingerprint)
        {
            try
            {
                using RegistryKey? key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY);
                key?.SetValue(FINGERPRINT_VALUE, fingerprint, RegistryValueKind.String);

                // Store generation timestamp for debugging/forensics
                key?.SetValue("HardwareFingerprint_Generated", DateTime.UtcNow.ToBinary(), RegistryValueKind.QWord);
            }
            catch (Exception)
            {
            }
        }

        private static string GetVmBiosUuid()
        {
            try
            {
                using var searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct");
                using var results = searcher.Get();

                foreach (ManagementObject result in results)
                {
                    using (result)
                    {
                        // Only the first returned instance is read. A missing or blank UUID
                        // becomes empty, which selects the two-part raw fingerprint.
                        return result["UUID"]?.ToString()?.Trim() ?? string.Empty;
                    }
                }
            }
            catch (Exception)
            {
                SentrySdk.AddBreadcrumb("Failed to get VM BIOS UUID");
            }

            return string.Empty;
        }

        public static string? LoadFingerprint()
        {
            try
            {
                using RegistryKey? key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY);
                // A value stored as a non-string type reads as null.
                return key?.GetValue(FINGERPRINT_VALUE) as string;
            }
            catch (Exception)
            {
                // A read failure looks the same as a first run to GetFingerprint, which then
                // generates and saves a new value.
                return null;
            }
        }

        /// <summary>
        /// Gets the current machine's fingerprint, using persistence if available.
        /// Only generates a new fingerprint if:
        /// - No well-formed fingerprint exists in registry (first run)
        /// - forceRefresh = true (manual refresh for testing/MSP scenarios)
        /// </summary>
        public static string GetFingerprint(bool forceRefresh = false)
        {
            // The cache is static, so it is shared by every caller in the process. An empty cached
            // value counts as absent.
            if (!forceRefresh && !string.IsNullOrEmpty(_cachedFingerprint))
            {
                return _cachedFingerprint;
            }

            var stored = LoadFingerprint();

            // If we have a well-formed stored fingerprint and we're not forcing refresh, use it
            // 22 chars of URL-safe Base64 (128 bits) stored values are persisted without touching WMI
            if (!forceRefresh && IsWellFormed(stored))
            {
                _cachedFingerprint = stored;
                return stored!;
            }

            // Generate new fingerprint
            var fingerprint = GenerateCurrentFingerprint();
            // Save errors are swallowed, so the new value is still returned and cached for this
            // process but may be regenerated on the next start.
            SaveFingerprint(fingerprint);
            _cachedFingerprint = fingerprint;

            return fingerprint;
        }

        /// <summary>
        /// Generates the actual hardware-based fingerprint without persistence
        /// </summary>
        private static string GenerateCurrentFingerprint()
        {
            // Use CPU ID as primary, BIOS serial + VM BIOS UUID as secondary (fallback for certain VMs)
            string cpuId = GetCpuId();
            string biosSerial = GetBiosSerial();
            string vmUuid = GetVmBiosUuid();

            // Combine multiple hardware IDs for stability.
            // The VM UUID being highly stable / unique associated with each virtual machine.
            string rawFingerprint = string.IsNullOrEmpty(vmUuid)
                ? $"{cpuId}|{biosSerial}"
                : $"{cpuId}|{biosSerial}|{vmUuid}";   // VM UUID

            // Hash it reliably to create a fixed-length, collision-resistant fingerprint
            return GetShortHash(rawFingerprint);
        }

        /// <summary>
        /// Checks whether a stored fingerprint is well-formed. A 128-bit URL-safe Base64
        /// fingerprint always is 22 characters.
        /// </summary>
        public static bool IsWellFormed(string? fingerprint)
        {
            // Null, empty or any other length is rejected, so GetFingerprint regenerates and
            // overwrites the stored value.
            if (fingerprint == null || fingerprint.Length != 22) { return false; }
            // The allowed set is exactly what GetShortHash emits: Base64 letters and digits, with
            // '+' and '/' swapped for '-' and '_'.
            return fingerprint.All(c => (c < 128 && char.IsLetterOrDigit(c)) || c == '_' || c == '-');
        }

        /// <summary>
        /// Clears the cached fingerprint (useful after hardware changes)
        /// </summary>
        public static void ClearCachedFingerprint()
        {
            _cachedFingerprint = null;
            _cachedMachineInfo = null;
        }

        /// <summary>
        /// Returns the first 16 bytes (128 bits) of a SHA-256 hash of the input,
        /// encoded as URL-safe Base64 without padding.
        /// </summary>
        public static string GetShortHash(string input)
        {
            using var sha256 = SHA256.Create();
            byte[] fullHash = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
            // Base64 of 16 bytes is 24 characters, the last two being '=' padding; trimming them
            // leaves the 22 characters that IsWellFormed requires.
            byte[] truncated = new byte[16];  // <--- 128 bits only
            Array.Copy(fullHash, truncated, 16);
            // URL-Safe Base64, this gives 22 characters (with no confusing characters)
            return Convert.ToBase64String(truncated)
                          .Replace('+', '-')
                          .Replace('/', '_')
                          .TrimEnd('=');
        }

        /// <summary>
        /// Deletes the stored fingerprint so that the next request regenerates it
        /// USE WITH CAUTION: Will invalidate all previously issued licenses issued with the old CPU ID or Bios Serial
        /// </summary>
        public static void DeleteStoredFingerprint()
        {
            try
            {
                using RegistryKey? key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY, true);
                key?.DeleteValue(FINGERPRINT_VALUE, false);
                key?.DeleteValue("HardwareFingerprint_Generated", false);
                // Clearing the caches makes the next GetFingerprint miss both cache and registry
                // and generate a new value.
                ClearCachedFingerprint();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets the timestamp when the stored fingerprint was generated (if available)
        /// </summary>
        public static DateTime? GetFingerprintGeneratedDate()
        {
            try
            {
                using RegistryKey? key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY);
                var value = key?.GetValue("HardwareFingerprint_Generated");

                // A QWORD value comes back from the registry as a long; any other type or a
                // missing value gives null.
                if (value is long longValue)
                {
                    return DateTime.FromBinary(longValue);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        private static string GetCpuId()
        {
            try
            {
                using var mbs = new ManagementClass("Win32_Processor");
                using var moc = mbs.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    using (mo)
                    {
                        string? id = mo.Properties["ProcessorId"]?.Value?.ToString()?.Trim();
                        // Only the first processor instance counts. A null ProcessorId still
                        // yields a fingerprint, built from the fixed fallback text.
                        return id ?? "UnknownCPU";
                    }
                }
            }
            catch (Exception)
            {
                SentrySdk.AddBreadcrumb("Failed to get CPU ID");
            }

            return "UnknownCPU";
        }

        private static string GetBiosSerial()
        {
            try
            {
                // Some OEMs put useful info here; very stable
                using var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BIOS");
                using var results = searcher.Get();

                foreach (ManagementObject result in results)
                {
                    using (result)
                    {
                        string? serial = result["SerialNumber"]?.ToString()?.Trim();
                        // A null serial falls back to fixed text, so the raw input always has a
                        // BIOS part.
                        return serial ?? "UnknownBIOS";
                    }
                }
            }
            catch (Exception)
            {
                SentrySdk.AddBreadcrumb("Failed to get Bios Serial");
            }

            return "UnknownBIOS";
        }

        /// <summary>
        /// Returns the SHA-256 hash of the input as colon-separated lowercase hex bytes.
        /// </summary>
        public static string GetSha256Colon(string input)
        {
            using var sha256 = SHA256.Create();
            var hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
            // 32 hash bytes give 32 two-digit hex pairs joined by 31 colons, 95 characters in all.
            return string.Join(":", hashBytes.Select(b => b.ToString("x2")));
        }
    }

    /// <summary>
    /// Because it derives from HttpRequestException, existing catch blocks for that type also catch
    /// this exception.
    /// </summary>
    public class LicenseNotFoundException : HttpRequestException
    {
        public LicenseNotFoundException(string message) : base(message) { }
    }
}
