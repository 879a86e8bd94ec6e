/*
 * Wraps a native licensing library so that managed callers get tuples instead of raw status codes.
 * Each wrapper first rejects a blank argument. It then allocates any unmanaged output buffers and
 * calls the native function. It maps the returned integer to a message, or reads ANSI strings back
 * out of the buffers, and frees every buffer in a finally block. Exceptions from the call,
 * including a failure to load the library, are caught and returned as an "Exception: ..." message
 * rather than thrown. UpdateLicInfo chains GetLicenseInfo into the static LicInfo fields, and
 * CleanupResources calls the native Cleanup.
 */
using System;
using System.Runtime.InteropServices;

namespace PelriRio
{
    public static class KeygenNativeClient
    {
        /// <summary>
        /// The runtime resolves this file name when a native function is first called, so a missing
        /// library surfaces as an exception inside a wrapper's try block.
        /// </summary>
        private const string LibraryName = "KeyLib.dll";

        // Native function declarations
        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int ActivateLicense([MarshalAs(UnmanagedType.LPStr)] string licenseKey, IntPtr fulfillmentIdBuffer, int bufferSize);

        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int DeactivateLicense([MarshalAs(UnmanagedType.LPStr)] string fulfillmentId);

        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int ValidateLicense([MarshalAs(UnmanagedType.LPStr)] string fulfillmentId);

        /// <summary>
        /// The caller supplies two string buffers with their sizes and a pointer to a 4-byte
        /// integer, and the native side fills them in.
        /// </summary>
        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int GetLicenseInfo(
            [MarshalAs(UnmanagedType.LPStr)] string fulfillmentId,
            IntPtr keyBuffer, int keyBufferSize,
            IntPtr expiryBuffer, int expiryBufferSize,
            IntPtr isActivated);

        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int GetDeviceFingerprint(IntPtr fingerprintBuffer, int bufferSize);

        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void Cleanup();

        public static (bool Success, string? FulfillmentId, string? ErrorMessage) ActivateLicenseKeygen(string licenseKey)
        {
            if (string.IsNullOrWhiteSpace(licenseKey))
                return (false, null, "License key cannot be empty");

            // The buffer and its size, 256 bytes, go to the native call together; status 3 is
            // mapped to "Buffer too small". The finally block frees the buffer on every path,
            // including an exception thrown from the call.
            IntPtr fulfillmentIdBuffer = Marshal.AllocHGlobal(256);
            try
            {
                int result = ActivateLicense(licenseKey, fulfillmentIdBuffer, 256);
                
                // Only status 0 reads the buffer; every other status returns without touching it,
                // and any code outside 0 to 3 becomes "General error".
                return result switch
                {
                    0 => HandleActivationSuccess(fulfillmentIdBuffer),
                    1 => (false, null, "Invalid license key"),
                    2 => (false, null, "Network error"),
                    3 => (false, null, "Buffer too small"),
                    _ => (false, null, "General error")
                };
            }
            catch (Exception ex)
            {
                return (false, null, "Exception: " + ex.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(fulfillmentIdBuffer);
            }
        }

        /// <summary>
        /// Reads the activation output as a NUL-terminated ANSI string.
        /// </summary>
        private static (bool, string?, string?) HandleActivationSuccess(IntPtr fulfillmentIdBuffer)
        {
            string? fulfillmentId = Marshal.PtrToStringAnsi(fulfillmentIdBuffer);
            // A null read becomes an empty string, so a successful result never carries a null
            // fulfillment id.
            return (true, fulfillmentId ?? "", null);
        }

        public static (bool Success, string? ErrorMessage) DeactivateLicenseKeygen(string fulfillmentId)
        {
            if (string.IsNullOrWhiteSpace(fulfillmentId))
                return (false, "Fulfillment ID cannot be empty");

            try
            {
                int result = DeactivateLicense(fulfillmentId);
                // Deactivation maps only codes 0 and 2, so a status of 1 or 3 is reported as
                // "General error".
                return result switch
                {
                    0 => (true, null),
                    2 => (false, "Network error"),
                    _ => (false, "General error")
                };
            }
            catch (Exception ex)
            {
                return (false, "Exception: " + ex.Message);
            }
        }

        public static (bool IsValid, string? ErrorMessage) ValidateLicenseKeygen(string fulfillmentId)
        {
            if (string.IsNullOrWhiteSpace(fulfillmentId))
                return (false, "Fulfillment ID cannot be empty");

            try
            {
                int result = ValidateLicense(fulfillmentId);
                // Validation maps only 0 and 1; a network failure or any other status is reported
                // as "General error" and not as invalid.
                return result switch
                {
                    0 => (true, null),
                    1 => (false, "License invalid or expired"),
                    _ => (false, "General error")
                };
            }
            catch (Exception ex)
            {
                return (false, "Exception: " + ex.Message);
            }
        }

        public static (KeygenLicenseInfo? Info, string? ErrorMessage) GetLicenseInfo(string fulfillmentId)
        {
            if (string.IsNullOrWhiteSpace(fulfillmentId))
                return (null, "Fulfillment ID cannot be empty");

            IntPtr keyBuffer = Marshal.AllocHGlobal(256);
            IntPtr expiryBuffer = Marshal.AllocHGlobal(256);
            // Four bytes match the Int32 that is read back into Activated.
            IntPtr isActivatedBuffer = Marshal.AllocHGlobal(4);

            try
            {
                int result = GetLicenseInfo(fulfillmentId, keyBuffer, 256, expiryBuffer, 256, isActivatedBuffer);
                
                if (result == 0)
                {
                    // FulfillmentId echoes the caller's argument, and Activated is true only when
                    // the native integer is exactly 1.
                    var info = new KeygenLicenseInfo
                    {
                        FulfillmentId = fulfillmentId,
                        Key = Marshal.PtrToStringAnsi(keyBuffer),
                        Activated = Marshal.ReadInt32(isActivatedBuffer) == 1
                    };

                    string? expiryStr = Marshal.PtrToStringAnsi(expiryBuffer);
                    // TryParse uses the current culture; an empty or unparsable string leaves
                    // Expiry null instead of failing the whole lookup.
                    if (!string.IsNullOrEmpty(expiryStr) && DateTime.TryParse(expiryStr, out DateTime expiry))
                    {
                        info.Expiry = expiry;
                    }

                    return (info, null);
                }
                else
                {
                    // Status 2 has no entry here, so it falls to "General error".
                    string errorMsg = result switch
                    {
                        1 => "License not found",
                        3 => "Buffer too small",
                        _ => "General error"
                    };
                    return (null, errorMsg);
                }
            }
            catch (Exception ex)
            {
                return (null, "Exception: " + ex.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(keyBuffer);
                Marshal.FreeHGlobal(expiryBuffer);
                Marshal.FreeHGlobal(isActivatedBuffer);
            }
        }

        public static (string? Fingerprint, string? ErrorMessage) GetDeviceFingerprint()
        {
            IntPtr fingerprintBuffer = Marshal.AllocHGlobal(256);

            try
            {
                int result = GetDeviceFingerprint(fingerprintBuffer, 256);
                
                if (result == 0)
                {
                    // On success an unreadable buffer yields an empty fingerprint, never null.
                    string fingerprint = Marshal.PtrToStringAnsi(fingerprintBuffer) ?? "";
                    return (fingerprint, null);
                }
                else
                {
                    string errorMsg = result switch
                    {
                        3 => "Buffer too small",
                        _ => "General error"
                    };
                    return (null, errorMsg);
                }
            }
            catch (Exception ex)
            {
                return (null, "Exception: " + ex.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(fingerprintBuffer);
            }
        }

        // Helper method to update LicInfo from KeygenLicenseInfo
        public static void UpdateLicInfo(string fulfillmentId)
        {
            // Copies a successful lookup into the shared static LicInfo, so every reader of
            // LicInfo sees the native state after this call.
            var (licenseInfo, errorMessage) = GetLicenseInfo(fulfillmentId);
            
            if (licenseInfo != null)
            {
                LicInfo.IsActivated = licenseInfo.Activated;
                // Expiry is stored as an OLE Automation date, and a missing expiry becomes 0,
                // which LicInfo.GetCheckoutTtl treats as undated.
                LicInfo.ExpirationDate = licenseInfo.Expiry?.ToOADate() ?? 0;
                LicInfo.ErrMessage = "";
                LicInfo.ErrID = 0;
            }
            else
            {
                // On failure, only the activation flag and the error fields change; ExpirationDate
                // and the other fields keep their earlier values.
                LicInfo.IsActivated = false;
                LicInfo.ErrMessage = errorMessage ?? "Unknown error";
                LicInfo.ErrID = 1;
            }
        }

        // Helper method to clean up resources
        public static void CleanupResources()
        {
            try
            {
                Cleanup();
            }
            catch (Exception ex)
            {
                // Cleanup errors are written to the console and not rethrown, so this call never
                // throws.
                Console.WriteLine($"Error during cleanup: {ex.Message}");
            }
        }
    }

    // Data structure to hold license information
    public class KeygenLicenseInfo
    {
        public string? Key { get; set; }
        public string? FulfillmentId { get; set; }
        public bool Activated { get; set; }
        /// <summary>
        /// Null when the native expiry string was empty or could not be parsed.
        /// </summary>
        public DateTime? Expiry { get; set; }
    }
}
