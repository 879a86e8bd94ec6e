/*
 * Talks to an HTTP licensing proxy and reads and writes license files for the local machine. The
 * first constructor computes the hardware fingerprint and resolves the default `<fingerprint>.lic`
 * path, which LoadLicense_Ed25519 reads when no path is given. One HttpClient and one set of JSON
 * options serve every request method; all of them except GetClientInfoAsync post a JSON body built
 * by CreateJsonBody to a path under _baseUrl. Some methods fold failures into a returned response
 * object, while others throw, mostly as InvalidOperationException. SigninAsync must succeed before
 * GetMyLicensesAsync, because it stores the bearer token that call needs.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using NSec.Cryptography;

namespace KeyLib
{
    /// <summary>
    /// Holds one HttpClient for its whole lifetime, so instances should be disposed (or used in a
    /// using block) once the caller is done with remote calls.
    /// </summary>
    public class KeygenWrapper : IDisposable
    {
        /// <summary>
        /// Reused by every request method; its timeout is fixed at construction. A timeout surfaces
        /// as TaskCanceledException, which each method's catch blocks handle in their own way.
        /// </summary>
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Case-insensitive matching lets server JSON bind whatever its property casing.
        /// WhenWritingNull drops null fields from outgoing bodies, so optional arguments that the
        /// methods turn into null are left out of the request entirely.
        /// </summary>
        private readonly JsonSerializerOptions _jsonOptions;
        /// <summary>
        /// Prefix for every endpoint path; each method appends its own segment, such as
        /// "/activateproduct".
        /// </summary>
        public readonly string _baseUrl = "https://keygenproxy.example";
        /// <summary>
        /// Read only by UpdateMaxMachinesAsync, which sends it as the X-Admin-Key header when it is
        /// not blank.
        /// </summary>
        public string? AdminApiKey { get; set; }
        /// <summary>
        /// Set by a successful SigninAsync and sent as a bearer token by GetMyLicensesAsync; a
        /// later failed sign-in returns false and leaves any earlier token in place.
        /// </summary>
        private string? _userToken;

        /// <summary>
        /// Hex text of the raw Ed25519 public key that LoadLicense_Ed25519 uses to check
        /// signatures; it must parse as hex and import as a raw 32-byte Ed25519 key, or loading
        /// fails and returns null.
        /// </summary>
        public string PublicKeyHex { get; set; } =
            "8e8868874f80794810544815ed90e44549552d3d9caa802413b6153945bc0d37";

        /// <summary>
        /// Set by the first constructor; used in the license file name and, for machine files,
        /// appended to the license key before the decryption key is derived. With the handler
        /// constructor it stays empty.
        /// </summary>
        public string FingerPrint = "";
        /// <summary>
        /// Default file for LoadLicense_Ed25519; the first constructor fills it, and with the
        /// handler constructor it stays empty.
        /// </summary>
        public string LicenseFilePath = "";
        /// <summary>
        /// Receives the out flag from ResolveWritableMachineDataDir in the first constructor.
        /// </summary>
        public bool UsedLicenseDirFallback;

        /// <summary>
        /// Used as the subfolder name below the data folder when the license directory and file are
        /// resolved.
        /// </summary>
        protected string m_softwarename = "EEMS";
        protected string m_softwareversion = "8.3";

        /// <summary>
        /// Initial value only: the first constructor replaces it with the resolved writable
        /// directory, and the handler constructor keeps this one.
        /// </summary>
        public string LicensePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "EVRALIX");
        public KeygenWrapper(int timeoutSeconds = 30)
        {
            // Computed first because the license file name below is built from it.
            FingerPrint = HardwareFingerprint.GetFingerprint(false);
            string machineDir = Path.Combine("EVRALIX", m_softwarename);
            // The resolved directory is where a new license file goes when no existing one is
            // found.
            LicensePath = EVRALIX.Common.CommonLib.ResolveWritableMachineDataDir(machineDir, out UsedLicenseDirFallback);
            // Lowercased so that the file name does not depend on the fingerprint's casing; for
            // example, a fingerprint "AB12" gives "ab12.lic".
            string licFileName = $"{FingerPrint.ToLower()}.lic";
            // An existing file located for the relative path wins; only when that lookup returns
            // null does the path fall back to the writable directory resolved above.
            LicenseFilePath = EVRALIX.Common.CommonLib.FindExistingMachineDataFile(Path.Combine(machineDir, licFileName))
                              ?? Path.Combine(LicensePath, licFileName);
            _httpClient = new HttpClient
            {
                Timeout = TimeSpan.FromSeconds(timeoutSeconds)
            };
            // Added to the client's default headers, so every request from this instance carries
            // it.
            _httpClient.DefaultRequestHeaders.Add("app-identifier", "eems-app");

            _jsonOptions = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };
        }

        /// <summary>
        /// Accepts a caller-supplied message handler (for example a stub). It skips fingerprinting,
        /// path resolution and the app-identifier header, so FingerPrint and LicenseFilePath stay
        /// empty and machine-file decryption runs with no fingerprint appended.
        /// </summary>
        public KeygenWrapper(HttpMessageHandler handler, int timeoutSeconds = 30)
        {
            _httpClient = new HttpClient(handler)
            {
                Timeout = TimeSpan.FromSeconds(timeoutSeconds)
            };

            _jsonOptions = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };
        }

        /// <summary>
        /// Activates a product/license for the specified fingerprint
        /// </summary>
        /// <param name="machineInfo">Machine information object</param>
        /// <param name="key">The license key</param>
        /// <returns>ActivationResponse containing the result</returns>
        public Task<ActivationResponse> ActivateProductAsync(MachineInfo machineInfo, string key, string? ttl = null)
        {
            // Checked here, because the delegated overload would otherwise dereference a null
            // machineInfo.
            if (machineInfo == null)
            {
                throw new ArgumentNullException(nameof(machineInfo));
            }

            // Maps MachineInfo onto the string overload, passing Hostname for both the machine
            // name and the hostname arguments.
            return ActivateProductAsync(
                machineInfo.Fingerprint,
                key,
                machineInfo.Hostname,
                machineInfo.Hostname,
                machineInfo.Platform,
                machineInfo.Cores,
                ttl);
        }

        /// <summary>
        /// Activates a product/license for the specified fingerprint
        /// </summary>
        /// <param name="fingerprint">The machine fingerprint</param>
        /// <param name="key">The license key</param>
        /// <param name="machineName">Optional machine name</param>
        /// <param name="hostname">Optional hostname</param>
        /// <param name="platform">Optional platform information</param>
        /// <param name="cores">Optional number of cores</param>
        /// <returns>ActivationResponse containing the result</returns>
        public async Task<ActivationResponse> ActivateProductAsync(string fingerprint, string key,
            string? machineName = null, string? hostname = null, string? platform = null, int cores = 0, string? ttl = null)
        {
            // Argument checks throw before any network call; every later failure is returned as an
            // ActivationResponse with Status "Error" instead of being thrown.
            if (string.IsNullOrWhiteSpace(fingerprint))
                throw new ArgumentException("Fingerprint cannot be null or empty", nameof(fingerprint));
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("License key cannot be null or empty", nameof(key));

            var url = $"{_baseUrl}/activateproduct";

            // Property names go out as written (Fingerprint, Key, MachineName, ttl) because the
            // options set no naming policy; a null MachineName or ttl is left out of the body.
            var payload = new
            {
                Fingerprint = fingerprint,
                Key = key,
                MachineName = string.IsNullOrWhiteSpace(machineName) ? null : machineName,
                ttl = ttl
            };

            try
            {
                // Network failures and timeouts thrown here reach the final catch and come back as
                // "Unexpected error during activation".
                var response = await _httpClient.PostAsync(url, CreateJsonBody(payload));

                var content = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    string friendlyError = content; // Default: raw body (plain-text from Keygen)

                    // Proxy wraps Keygen 422 as JSON: { "Exception": "Error: ...", "Status": "Error" }
                    try
                    {
                        // A body that is not JSON, or whose Exception value is not a string,
                        // throws here and is swallowed, so friendlyError keeps the raw body.
                        using var doc = JsonDocument.Parse(content);
                        // A JSON null value makes GetString return null, so the returned Exception
                        // text can be null.
                        if (doc.RootElement.TryGetProperty("Exception", out var excEl))
                            friendlyError = excEl.GetString();
                    }
                    catch { /* not JSON — use raw body */ }

                    return new ActivationResponse
                    {
                        Status = "Error",
                        Exception = friendlyError
                    };
                }

                // Parse the response
                var activationResponse = JsonSerializer.Deserialize<ActivationResponse>(content, _jsonOptions);
                // A body that is the JSON literal null deserializes to null, which this fallback
                // covers.
                return activationResponse ?? new ActivationResponse
                {
                    Status = "Error",
                    Exception = "Failed to deserialize activation response"
                };
            }
            catch (JsonException ex)
            {
                // Reached when a success body is not valid JSON for ActivationResponse.
                return new ActivationResponse
                {
                    Status = "Error",
                    Exception = $"Failed to parse activation response: {ex.Message}"
                };
            }
            catch (Exception ex)
            {
                return new ActivationResponse
                {
                    Status = "Error",
                    Exception = $"Unexpected error during activation: {ex.Message}"
                };
            }
        }

        /// <summary>
        /// Gets license information including expiry date and entitlements
        /// </summary>
        /// <param name="key">The license key</param>
        /// <param name="fingerprint">Optional fingerprint to check machine status</param>
        /// <returns>LicenseInfoResponse containing the license information</returns>
        public async Task<LicenseInfoResponse?> GetLicenseInfoAsync(string key, string? fingerprint = null)
        {
            // Unlike ActivateProductAsync, this method throws on failure instead of returning an
            // error object.
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("License key cannot be null or empty", nameof(key));

            var url = $"{_baseUrl}/getlicenseinfo";

            var payload = new
            {
                Key = key,
                Fingerprint = string.IsNullOrWhiteSpace(fingerprint) ? null : fingerprint
            };

            try
            {
                var response = await _httpClient.PostAsync(url, CreateJsonBody(payload));

                var content = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    // Only the codes NOT_FOUND and LICENSE_NOT_FOUND, compared case-insensitively,
                    // get the dedicated exception that CheckLicenseStatusAsync watches for. It
                    // reaches the caller unchanged only if it derives from HttpRequestException,
                    // since the last catch below wraps every other type.
                    if (TryGetProxyErrorCode(content, out var errorCode) &&
                        (string.Equals(errorCode, "NOT_FOUND", StringComparison.OrdinalIgnoreCase) ||
                         string.Equals(errorCode, "LICENSE_NOT_FOUND", StringComparison.OrdinalIgnoreCase)))
                    {
                        throw new LicenseNotFoundException($"HTTP {(int)response.StatusCode}: {content}");
                    }
                    // Every other non-success status, including bodies with other error codes, is
                    // thrown as HttpRequestException and rethrown unchanged by the catch below.
                    throw new HttpRequestException($"HTTP {(int)response.StatusCode}: {content}");
                }

                var licenseInfoResponse = JsonSerializer.Deserialize<LicenseInfoResponse>(content, _jsonOptions);
                // The InvalidOperationException thrown here for a JSON null body is caught by the
                // general catch, so the caller sees it wrapped once more with the "Unexpected
                // error getting license info" prefix.
                return licenseInfoResponse ?? throw new InvalidOperationException("Failed to deserialize license info response");
            }
            catch (HttpRequestException)
            {
                throw; // Re-throw HTTP exceptions as is
            }
            catch (JsonException ex)
            {
                throw new InvalidOperationException($"Failed to parse license info response: {ex.Message}", ex);
            }
            catch (Exception ex)
            {
                // Also wraps timeouts (TaskCanceledException), so callers see
                // InvalidOperationException rather than a cancellation.
                throw new InvalidOperationException($"Unexpected error getting license info: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Reads an error code from either of two body shapes: a top-level string "ErrorCode", or a
        /// "license" object with a string "validation_code". For example,
        /// {"license":{"validation_code":"NOT_FOUND"}} gives true and "NOT_FOUND". A blank or
        /// non-JSON body gives false.
        /// </summary>
        private static bool TryGetProxyErrorCode(string content, out string? errorCode)
        {
            errorCode = null;
            if (string.IsNullOrWhiteSpace(content)) return false;
            try
            {
                using var doc = JsonDocument.Parse(content);
                var root = doc.RootElement;
                if (root.TryGetProperty("ErrorCode", out var el) && el.ValueKind == JsonValueKind.String)
                {
                    errorCode = el.GetString();
                    // A top-level ErrorCode that is present but blank returns false at once,
                    // without checking the second shape, and leaves that blank text in errorCode.
                    return !string.IsNullOrWhiteSpace(errorCode);
                }
                // Keygen-native shape
                if (root.TryGetProperty("license", out var lic) &&
                    lic.ValueKind == JsonValueKind.Object &&
                    lic.TryGetProperty("validation_code", out var vc) &&
                    vc.ValueKind == JsonValueKind.String)
                {
                    errorCode = vc.GetString();
                    return !string.IsNullOrWhiteSpace(errorCode);
                }
            }
            catch (JsonException) { /* non-JSON body - ignore */ }
            // Reached when neither shape matches or the body fails to parse; errorCode is then
            // null.
            return false;
        }

        /// <summary>
        /// Gets the license as a base64 encoded string with optional caching
        /// </summary>
        /// <param name="fingerprint">The machine fingerprint</param>
        /// <param name="key">The license key</param>
        /// <param name="ttl">Time to live in seconds: 60-86400, "indefinite", or null for default (24 hours)</param>
        /// <returns>LicenseTextResponse containing the base64 encoded license</returns>
        public async Task<LicenseTextResponse?> GetLicenseTextAsync(string fingerprint, string key, string? ttl = null)
        {
            // The HTTP status is not checked. Any body that deserializes becomes the result, so an
            // error reply in JSON comes back as a LicenseTextResponse carrying whatever fields
            // matched, while a non-JSON body ends in InvalidOperationException.
            if (string.IsNullOrWhiteSpace(fingerprint))
                throw new ArgumentException("Fingerprint cannot be null or empty", nameof(fingerprint));
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("License key cannot be null or empty", nameof(key));

            var url = $"{_baseUrl}/getlicensetext";

            // A null ttl is omitted from the body, so the server applies its own default.
            var payload = new
            {
                Fingerprint = fingerprint,
                Key = key,
                ttl = ttl
            };

            try
            {
                // ConfigureAwait(false) lets the continuation run off the caller's synchronization
                // context, which avoids deadlocks when a UI caller blocks on the task.
                var response = await _httpClient.PostAsync(url, CreateJsonBody(payload)).ConfigureAwait(false);
                var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                var licenseTextResponse = JsonSerializer.Deserialize<LicenseTextResponse>(content, _jsonOptions);
                return licenseTextResponse ?? throw new InvalidOperationException("Failed to deserialize license text response");
            }
            catch (HttpRequestException)
            {
                throw; // Re-throw HTTP exceptions as is
            }
            catch (JsonException ex)
            {
                throw new InvalidOperationException($"Failed to parse license text response: {ex.Message}", ex);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"Unexpected error getting license text: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Checks if a license is still valid and has not been revoked or expired
        /// </summary>
        /// <param name="licenseKey">The license key</param>
        /// <param name="machineFingerprint">Optional machine fingerprint to check machine status</param>
        /// <returns>HeartbeatResponse indicating the license status</returns>
        public async Task<HeartbeatResponse> CheckLicenseStatusAsync(string licenseKey, string? machineFingerprint = null)
        {
            // Checks run in a fixed order and the first match wins: license not found, revoked,
            // suspended, expired, then machine-removal codes (only when a fingerprint is given),
            // then overdue check-in. Exceptions from GetLicenseInfoAsync other than the not-found
            // one propagate to the caller.
            if (string.IsNullOrWhiteSpace(licenseKey))
                throw new ArgumentException("License key cannot be null or empty", nameof(licenseKey));

            // 1. Check license info from getlicenseinfo endpoint
            LicenseInfoResponse? licenseInfo;
            try
            {
                // A failure that is not a LicenseNotFoundException is not caught here and escapes
                // this method.
                licenseInfo = await GetLicenseInfoAsync(licenseKey, machineFingerprint);
            }
            catch (LicenseNotFoundException ex)
            {
                // Typed signal from proxy/Keygen: license or machine no longer exists.
                return new HeartbeatResponse
                {
                    Status = "Failure",
                    ErrorCode = "LICENSE_NOT_FOUND",
                    Exception = ex.Message
                };
            }

            // Check license status (proxy lowercases all values; normalize defensively)
            var status = licenseInfo?.License?.Status?.ToUpperInvariant();

            // Example: a server status of "expired" is uppercased to "EXPIRED" and reported below
            // as LICENSE_EXPIRED.
            if (status == "REVOKED")
            {
                return new HeartbeatResponse
                {
                    Status = "Failure",
                    ErrorCode = "LICENSE_REVOKED",
                    Exception = "License is revoked"
                };
            }

            if (status == "SUSPENDED")
            {
                return new HeartbeatResponse
                {
                    Status = "Failure",
                    ErrorCode = "LICENSE_SUSPENDED",
                    Exception = "License is suspended"
                };
            }

            if (status == "EXPIRED")
            {
                return new HeartbeatResponse
                {
                    Status = "Failure",
                    ErrorCode = "LICENSE_EXPIRED",
                    Exception = "License has expired"
                };
            }

            // 2. Check validation_code for machine removal or CHECKIN_OVERDUE.
            var validationCode = licenseInfo?.License?.ValidationCode?.ToUpperInvariant();

            // Without a fingerprint the machine-related codes are ignored and only the overdue
            // check remains.
            if (!string.IsNullOrWhiteSpace(machineFingerprint))
            {
                // Three different server codes collapse into the single MACHINE_NOT_FOUND error
                // code that callers see.
                if (validationCode == "MACHINE_NOT_FOUND" ||
                    validationCode == "NO_MACHINES" ||
                    validationCode == "FINGERPRINT_SCOPE_MISMATCH")
                {
                    return new HeartbeatResponse
                    {
                        Status = "Failure",
                        ErrorCode = "MACHINE_NOT_FOUND",
                        Exception = "Machine was removed from Keygen"
                    };
                }
            }

            // Checked whether or not a fingerprint was given.
            if (validationCode == "LICENSE_CHECKIN_OVERDUE")
            {
                return new HeartbeatResponse
                {
                    Status = "Failure",
                    ErrorCode = "CHECKIN_OVERDUE",
                    Exception = "License check-in is overdue"
                };
            }

            // All checks passed
            return new HeartbeatResponse { Status = "Success" };
        }

        /// <summary>
        /// Checks in a machine to verify its activation status and keep the license alive
        /// </summary>
        /// <param name="licenseKey">The license key</param>
        /// <param name="fingerprint">Optional fingerprint (REQUIRED for HEARTBEAT_KEEP_ALIVE license scheme)</param>
        /// <returns>CheckInResponse indicating success or failure with error code if applicable</returns>
        /// <remarks>
        /// For licenses with HEARTBEAT_KEEP_ALIVE scheme:
        /// - The fingerprint parameter is REQUIRED
        /// - The machine with this fingerprint must already exist and be activated
        /// - If the machine doesn't exist, you'll get HEARTBEAT_DEAD error code
        /// </remarks>
        public async Task<CheckInResponse> CheckInAsync(string licenseKey, string fingerprint)
        {
            // Only the key is validated; a blank fingerprint is sent as an omitted field rather
            // than rejected.
            if (string.IsNullOrWhiteSpace(licenseKey))
                throw new ArgumentException("License key cannot be null or empty", nameof(licenseKey));

            var url = $"{_baseUrl}/checkin";

            var payload = new
            {
                Key = licenseKey,
                Fingerprint = string.IsNullOrWhiteSpace(fingerprint) ? null : fingerprint
            };

            try
            {
                var response = await _httpClient.PostAsync(url, CreateJsonBody(payload)).ConfigureAwait(false);
                var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                if (!response.IsSuccessStatusCode)
                {
                    // Try to extract an error code from the body
                    TryGetProxyErrorCode(content, out var errorCodeHint);
                    return new CheckInResponse
                    {
                        Status = "Failure",
                        ErrorCode = errorCodeHint,
                        Exception = $"HTTP {(int)response.StatusCode}: {content}"
                    };
                }

                // A success body is trusted to carry its own Status and ErrorCode; a JSON null
                // body falls back to a generic failure.
                var checkInResponse = JsonSerializer.Deserialize<CheckInResponse>(content, _jsonOptions);
                return checkInResponse ?? new CheckInResponse
                {
                    Status = "Failure",
                    Exception = "Failed to deserialize check-in response"
                };
            }
            catch (Exception ex)
            {
                return new CheckInResponse
                {
                    Status = "Failure",
                    Exception = ex.Message
                };
            }
        }

        /// <summary>
        /// Deactivates a product/license for the specified fingerprint
        /// </summary>
        /// <param name="fingerprint">The machine fingerprint</param>
        /// <param name="key">The license key</param>
        /// <param name="debug">Optional debug parameter; (use "1")</param>
        /// <returns>DeactivationResponse containing the result</returns>
        public async Task<DeactivationResponse> DeactivateProductAsync(string fingerprint, string key, bool debug = false)
        {
            // Both arguments must be non-blank; these checks throw, while every later failure is
            // returned as Success false.
            if (string.IsNullOrWhiteSpace(fingerprint))
                throw new ArgumentException("Fingerprint cannot be null or empty", nameof(fingerprint));
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("License key cannot be null or empty", nameof(key));

            var url = $"{_baseUrl}/deactivateproduct";

            var payload = new
            {
                Fingerprint = fingerprint,
                Key = key,
                Debug = debug ? "1" : null
            };

            try
            {
                var response = await _httpClient.PostAsync(url, CreateJsonBody(payload)).ConfigureAwait(false);
                var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                // Try to parse the response even if the status code indicates failure
                var deactivationResponse = JsonSerializer.Deserialize<DeactivationResponse>(content, _jsonOptions);

                if (deactivationResponse == null)
                {
                    // If JSON parsing fails, create an error response
                    return new DeactivationResponse
                    {
                        Success = false,
                        Error = $"Failed to deserialize deactivation response"
                    };
                }

                // If HTTP status code indicates failure but we got a valid JSON response,
                // ensure the Success flag reflects the HTTP status
                if (!response.IsSuccessStatusCode)
                {
                    // Overrides whatever Success the body claimed, so a non-2xx reply is never
                    // reported as success. The raw status and body fill Error only when the body
                    // gave no error text.
                    deactivationResponse.Success = false;
                    if (string.IsNullOrEmpty(deactivationResponse.Error))
                    {
                        deactivationResponse.Error = $"HTTP {(int)response.StatusCode}: {content}";
                    }
                }

                return deactivationResponse;
            }
            catch (JsonException ex)
            {
                return new DeactivationResponse
                {
                    Success = false,
                    Error = $"Failed to parse deactivation response: {ex.Message}"
                };
            }
            catch (Exception ex)
            {
                return new DeactivationResponse
                {
                    Success = false,
                    Error = $"Unexpected error during deactivation: {ex.Message}"
                };
            }
        }

        /// <summary>
        /// Creates a license file from an activation response
        /// </summary>
        /// <param name="status">Status from ActivationResponse (ActivationResponse.Status)</param>
        /// <param name="licenseCertificate">License Certificate from ActivationResponse (ActivationResponse.ActivatedData.License, or GetLicenseText/GetMyLicenses LicenseCertificate)</param>
        /// <param name="fingerprint">Machine fingerprint</param>
        /// <param name="machineName">Machine name</param>
        /// <param name="filePath">Full file path where the license file should be created</param>
        /// <returns>True if file was created successfully</returns>
        public bool CreateLicenseFile(string status, string licenseCertificate, string fingerprint, string? machineName, string filePath)
        {
            // The comparison is exact and case-sensitive: "success" or "SUCCESS" is rejected.
            // These checks run outside the try, so their exceptions reach the caller unwrapped.
            if (status != "Success")
            {
                throw new InvalidOperationException("Activation response must be successful to create license file");
            }

            if (string.IsNullOrWhiteSpace(licenseCertificate))
            {
                throw new InvalidOperationException("LicenseText is empty");
            }

            if (string.IsNullOrWhiteSpace(fingerprint))
                throw new ArgumentException("Fingerprint cannot be null or empty", nameof(fingerprint));
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("File path cannot be null or empty", nameof(filePath));

            try
            {
                // Ensure the directory exists
                var directory = Path.GetDirectoryName(filePath);
                // A bare file name gives an empty directory, which is skipped, and the file is
                // written relative to the current working directory.
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // Writes the certificate text verbatim, replacing any existing file at the path.
                File.WriteAllText(filePath, licenseCertificate);
                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access-denied errors get a message naming the target folder; every other I/O
                // failure is wrapped with a generic prefix.
                throw new InvalidOperationException(BuildNoWritePermissionMessage(filePath), ex);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"Failed to create license file: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Builds the user-facing text for write-permission failures; it names only the folder part
        /// of the path, not the file name.
        /// </summary>
        private static string BuildNoWritePermissionMessage(string filePath)
        {
            var folder = Path.GetDirectoryName(filePath);
            return $"EEMS does not have permission to write the license file to:\n{folder}\n\nTry running EEMS once as administrator to activate, or ask your IT administrator to grant write access to this folder.";
        }


        /// <summary>
        /// Creates a encripted license file from an activation response
        /// </summary>
        /// <param name="activationResponse">The full ActivationResponse object</param>
        /// <param name="fingerprint">Machine fingerprint</param>
        /// <param name="machineName">Machine name</param>
        /// <param name="filePath">Full file path where the license file should be created</param>
        /// <returns>True if file was created successfully</returns>
        public bool CreateEncriptedLicenseFile(ActivationResponse activationResponse, string fingerprint,
            string? machineName, string filePath)
        {
            // Unlike CreateLicenseFile, this writes a JSON wrapper around the certificate. A
            // fingerprint-conflict message in the response lets a failed activation still produce
            // a file.
            if (activationResponse == null)
                throw new ArgumentNullException(nameof(activationResponse));

            // Handle specific case for machine name conflict
            var fingerPrintConflict = activationResponse.Exception?.Contains("Error: has already been taken") ?? false;

            /// Continue only if fingerprint name or activation was successful
            if (activationResponse.Status != "Success" && !fingerPrintConflict)
            {
                throw new InvalidOperationException("Activation response must be successful to create license file");
            }

            // Validate private key
            if (string.IsNullOrWhiteSpace(activationResponse.ActivatedData?.License) && !fingerPrintConflict)
            {
                throw new InvalidOperationException("Activation data is empty");
            }

            if (string.IsNullOrWhiteSpace(fingerprint))
                throw new ArgumentException("Fingerprint cannot be null or empty", nameof(fingerprint));

            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("File path cannot be null or empty", nameof(filePath));

            try
            {
                /// Create license file in memory with the license and machine information
                var licenseFile = new
                {
                    LicenseCertificate = activationResponse.ActivatedData?.License,
                    MachineFingerprint = fingerprint,
                    MachineName = machineName ?? "Unknown",
                    ActivatedAt = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"),
                    Version = "1.0"
                };

                // Ensure the directory exists
                var directory = Path.GetDirectoryName(filePath);
                // There is no empty check here, so a bare file name gives an empty directory and
                // CreateDirectory throws; that surfaces as "Failed to create license file".
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // Write the license file
                var json = JsonSerializer.Serialize(licenseFile, new JsonSerializerOptions { WriteIndented = true });
                File.WriteAllText(filePath, json);
                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new InvalidOperationException(BuildNoWritePermissionMessage(filePath), ex);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"Failed to create license file: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Validates a license file and returns whether it's valid and contains the expected fingerprint
        /// </summary>
        /// <param name="filePath">Full file path to the license file</param>
        /// <param name="fingerprint">Expected machine fingerprint to validate against</param>
        /// <returns>True if file is valid and fingerprint matches</returns>
        public bool ValidateLicenseFile(string filePath, string fingerprint)
        {
            // Expects the JSON layout written by CreateEncriptedLicenseFile. A file holding only a
            // raw certificate, as CreateLicenseFile writes, is not JSON and ends in "Failed to
            // parse license file".
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("File path cannot be null or empty", nameof(filePath));

            if (string.IsNullOrWhiteSpace(fingerprint))
                throw new ArgumentException("Fingerprint cannot be null or empty", nameof(fingerprint));

            // Checked before the try, so callers get FileNotFoundException itself rather than a
            // wrapped one.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException($"License file not found: {filePath}");
            }

            try
            {
                var json = File.ReadAllText(filePath);
                // If the root is not a JSON object, TryGetProperty throws and the general catch
                // wraps it.
                var licenseData = JsonSerializer.Deserialize<JsonElement>(json);

                // Check if machine fingerprint matches
                if (!licenseData.TryGetProperty("MachineFingerprint", out var storedFingerprint))
                {
                    // Thrown inside the try, so the general catch wraps it again, giving "Failed
                    // to validate license file: License file does not contain machine
                    // fingerprint".
                    throw new InvalidOperationException("License file does not contain machine fingerprint");
                }

                if (!licenseData.TryGetProperty("LicenseCertificate", out var licenseCertificate))
                {
                    throw new InvalidOperationException("License file does not contain license certificate");
                }

                // Validate fingerprint matches
                if (storedFingerprint.GetString() != fingerprint)
                {
                    return false;
                }

                // Validate license certificate has proper format
                var licenseCert = licenseCertificate.GetString();
                // Only the license-file marker is accepted; a certificate carrying the
                // machine-file marker makes this return false.
                if (string.IsNullOrWhiteSpace(licenseCert) ||
                    !licenseCert.Contains("-----BEGIN LICENSE FILE-----"))
                {
                    return false;
                }

                return true;
            }
            catch (JsonException ex)
            {
                throw new InvalidOperationException($"Failed to parse license file: {ex.Message}", ex);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"Failed to validate license file: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Gets client information from the proxy
        /// </summary>
        /// <returns>ClientInfoResponse containing the client information</returns>
        public async Task<ClientInfoResponse> GetClientInfoAsync()
        {
            // The only GET call here, with no body. Unlike the other methods, Error shows the
            // status enum name, for example "HTTP NotFound" rather than a number, and every
            // failure returns an object instead of throwing.
            try
            {
                var url = $"{_baseUrl}/getclientinfo";

                var response = await _httpClient.GetAsync(url);

                var content = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    return new ClientInfoResponse
                    {
                        Success = false,
                        Error = $"HTTP {response.StatusCode}",
                        Message = content
                    };
                }

                var clientInfoResponse = JsonSerializer.Deserialize<ClientInfoResponse>(content, _jsonOptions);
                return clientInfoResponse ?? new ClientInfoResponse
                {
                    Success = false,
                    Error = "Failed to deserialize response",
                    Message = content
                };
            }
            catch (HttpRequestException ex)
            {
                return new ClientInfoResponse
                {
                    Success = false,
                    Error = "Network error",
                    Message = ex.Message
                };
            }
            catch (JsonException ex)
            {
                return new ClientInfoResponse
                {
                    Success = false,
                    Error = "JSON parsing error",
                    Message = ex.Message
                };
            }
            catch (TaskCanceledException ex)
            {
                // Timeouts from the HttpClient arrive as TaskCanceledException and are labelled as
                // a request timeout.
                return new ClientInfoResponse
                {
                    Success = false,
                    Error = "Request timeout",
                    Message = ex.Message
                };
            }
            catch (Exception ex)
            {
                return new ClientInfoResponse
                {
                    Success = false,
                    Error = "Unexpected error",
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Signs in a user with username and password
        /// </summary>
        /// <param name="username">The username</param>
        /// <param name="password">The password</param>
        /// <returns>True if login was successful, false otherwise</returns>
        public async Task<bool> SigninAsync(string username, string password)
        {
            // Success is judged only by a non-blank Token in the body; the HTTP status is not
            // checked, and any exception, including network failure, returns false.
            if (string.IsNullOrWhiteSpace(username))
                throw new ArgumentException("Username cannot be null or empty", nameof(username));
            if (string.IsNullOrWhiteSpace(password))
                throw new ArgumentException("Password cannot be null or empty", nameof(password));

            var url = $"{_baseUrl}/signin";
            var payload = new { Username = username, Password = password };
            try
            {
                var response = await _httpClient.PostAsync(url, CreateJsonBody(payload));
                var content = await response.Content.ReadAsStringAsync();

                var signinResponse = JsonSerializer.Deserialize<SigninResponse>(content, _jsonOptions);

                if (string.IsNullOrWhiteSpace(signinResponse?.Token))
                {
                    return false;
                }

                // Kept for later authenticated calls; no Authorization default header is set, so
                // other requests still go out without the token.
                _userToken = signinResponse.Token;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Registers a new user account
        /// </summary>
        /// <param name="email">Email address</param>
        /// <param name="password">Password (minimum 8 characters, must include uppercase, lowercase, and number)</param>
        /// <param name="firstName">Optional first name</param>
        /// <param name="lastName">Optional last name</param>
        /// <returns>CreateUserResponse containing the created user details on success</returns>
        public async Task<CreateUserResponse> CreateUserAsync(string email, string password, string? firstName = null, string? lastName = null)
        {
            // Only emptiness is checked here; the password rules in the summary are not enforced
            // locally.
            if (string.IsNullOrWhiteSpace(email))
                throw new ArgumentException("Email cannot be null or empty", nameof(email));
            if (string.IsNullOrWhiteSpace(password))
                throw new ArgumentException("Password cannot be null or empty", nameof(password));

            var url = $"{_baseUrl}/createuser";

            var payload = new
            {
                Email = email,
                Password = password,
                FirstName = string.IsNullOrWhiteSpace(firstName) ? null : firstName,
                LastName = string.IsNullOrWhiteSpace(lastName) ? null : lastName
            };

            try
            {
                var response = await _httpClient.PostAsync(url, CreateJsonBody(payload));
                var content = await response.Content.ReadAsStringAsync();
                // The HTTP status is not checked, so an error reply that is valid JSON comes back
                // as a CreateUserResponse.
                var createUserResponse = JsonSerializer.Deserialize<CreateUserResponse>(content, _jsonOptions);
                // This throw sits inside the try, so the general catch rewraps it with the
                // "Unexpected error creating user" prefix.
                return createUserResponse ?? throw new InvalidOperationException("Failed to deserialize create user response");
            }
            catch (HttpRequestException)
            {
                throw; // Re-throw HTTP exceptions as is
            }
            catch (JsonException ex)
            {
                throw new InvalidOperationException($"Failed to parse create user response: {ex.Message}", ex);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"Unexpected error creating user: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Returns a map from license key to license name. There is no try block: a non-2xx status
        /// throws HttpRequestException from EnsureSuccessStatusCode, and a malformed body throws
        /// JsonException directly.
        /// </summary>
        public async Task<Dictionary<string, string>> GetMyLicensesAsync()
        {
            if (string.IsNullOrWhiteSpace(_userToken))
            {
                throw new InvalidOperationException("Not authenticated. Call SigninAsync first.");
            }

            var url = $"{_baseUrl}/getmylicenses";
            // An empty object, serialized as {}, gives the POST a JSON body.
            var tempPayload = new { };

            using var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = CreateJsonBody(tempPayload)
            };
            // Set on this request only, so the token is never attached to the anonymous calls that
            // share the client.
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", _userToken);

            using var response = await _httpClient.SendAsync(request).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            var getAllLicensesResponse = JsonSerializer.Deserialize<GetAllLicensesResponse>(json, _jsonOptions);
            if (getAllLicensesResponse == null)
            {
                throw new InvalidOperationException("Unable to parse response from server.");
            }

            if (getAllLicensesResponse.ActivatedData == null || !getAllLicensesResponse.ActivatedData.Any())
            {
                return new Dictionary<string, string>();
            }

            // Entries without attributes or with a blank key are dropped; for example [{Key "K1",
            // Name "Pro"}, {no attributes}] gives {"K1": "Pro"}. Two entries with the same key
            // make ToDictionary throw ArgumentException, and a missing name is stored as null.
            var licenses =
                getAllLicensesResponse.ActivatedData
                    .Where(ld => ld.Attributes != null && !string.IsNullOrWhiteSpace(ld.Attributes.Key))
                    .ToDictionary(ld => ld.Attributes!.Key!, ld => ld.Attributes!.Name!);

            return licenses;
        }

        /// <summary>
        /// Validates a license using fingerprint and license key (new proxy endpoint)
        /// </summary>
        /// <param name="fingerprint">Machine fingerprint</param>
        /// <param name="key">License key</param>
        /// <returns>ValidateLicenseResponse containing validity and detail</returns>
        public async Task<ValidateLicenseResponse> ValidateLicenseAsync(string fingerprint, string key, DateTime releaseDate)
        {
            // Validity comes from the HTTP status alone; the body is passed back as Detail without
            // being parsed.
            if (string.IsNullOrWhiteSpace(fingerprint)) throw new ArgumentException("Fingerprint cannot be null or empty", nameof(fingerprint));
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentException("License key cannot be null or empty", nameof(key));

            var url = $"{_baseUrl}/validate";

            var payload = new
            {
                Fingerprint = fingerprint,
                Key = key
            };

            try
            {
                var response = await _httpClient.PostAsync(url, CreateJsonBody(payload));
                var content = await response.Content.ReadAsStringAsync();

                // Non-2xx replies return Valid false with the numeric status in Error.
                if (!response.IsSuccessStatusCode)
                {
                    return new ValidateLicenseResponse
                    {
                        Valid = false,
                        Detail = content,
                        Error = $"HTTP {(int)response.StatusCode}"
                    };
                }

                // The endpoint may return plain-text detail. Try to detect success vs failure.
                bool isValid = response.StatusCode == System.Net.HttpStatusCode.OK;

                // Because non-success codes returned earlier, only exactly 200 gives Valid true; a
                // 201 or 204 yields Valid false with a null Error.
                return new ValidateLicenseResponse { Valid = isValid, Detail = content, Error = null };
            }
            catch (HttpRequestException ex)
            {
                return new ValidateLicenseResponse { Valid = false, Detail = ex.Message, Error = "Network error" };
            }
            catch (Exception ex)
            {
                return new ValidateLicenseResponse { Valid = false, Detail = ex.Message, Error = "Unexpected error" };
            }
        }

        /// <summary>
        /// Deactivates a machine using fingerprint and license key
        /// </summary>
        /// <param name="fingerprint">Machine fingerprint</param>
        /// <param name="key">License key</param>
        /// <returns>DeactivateMachineResponse containing operation outcome</returns>
        public async Task<DeactivateMachineResponse> DeactivateMachineAsync(string fingerprint, string key)
        {
            // Outcome is decided by the HTTP status alone, and the raw body is returned as Message
            // in both cases.
            if (string.IsNullOrWhiteSpace(fingerprint)) throw new ArgumentException("Fingerprint cannot be null or empty", nameof(fingerprint));
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentException("License key cannot be null or empty", nameof(key));

            var url = $"{_baseUrl}/deactivatemachine";

            var payload = new
            {
                Fingerprint = fingerprint,
                Key = key
            };

            try
            {
                var response = await _httpClient.PostAsync(url, CreateJsonBody(payload));
                var content = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    return new DeactivateMachineResponse { Success = false, Message = content, Error = $"HTTP {(int)response.StatusCode}" };
                }

                return new DeactivateMachineResponse { Success = true, Message = content, Error = null };
            }
            catch (HttpRequestException ex)
            {
                return new DeactivateMachineResponse { Success = false, Message = ex.Message, Error = "Network error" };
            }
            catch (Exception ex)
            {
                return new DeactivateMachineResponse { Success = false, Message = ex.Message, Error = "Unexpected error" };
            }
        }

        /// <summary>
        /// Shape of the decoded outer license file: enc holds the encrypted payload, sig its
        /// signature and alg the scheme name. The lowercase names matter because this type is
        /// deserialized without the case-insensitive options.
        /// </summary>
        private class LicenseFile
        {
            public string enc { get; set; }
            public string sig { get; set; }
            public string alg { get; set; }
        }

        /// <summary>
        /// Convenience overload that drops the metadata.
        /// </summary>
        public LicenseAttributes? LoadLicense_Ed25519(string licenseKey, string? filePath = null) =>
            LoadLicense_Ed25519(licenseKey, filePath, out _);

        /// <summary>
        /// Reads a license or machine file, checks its Ed25519 signature, decrypts its AES-GCM
        /// payload and returns the license attributes. Every failure, such as a missing file, wrong
        /// algorithm, bad signature, failed decryption or malformed data, yields null, and meta is
        /// set only once the payload has been decrypted and parsed.
        /// </summary>
        public LicenseAttributes? LoadLicense_Ed25519(string licenseKey, string? filePath, out LicenseMeta? meta)
        {
            meta = null;
            var path = string.IsNullOrEmpty(filePath) ? LicenseFilePath : filePath;
            if (!File.Exists(path)) return null;

            try
            {
                var licenseFileContent = File.ReadAllText(path);

                // Detect which format we're dealing with
                bool useFingerprint = licenseFileContent.Contains("-----BEGIN MACHINE FILE-----");
                string fileType = useFingerprint ? "machine" : "license";

                // Strip PEM headers if present - handles both LICENSE FILE and MACHINE FILE formats
                var strippedText = Regex.Replace(licenseFileContent, @"(-----BEGIN (LICENSE|MACHINE) FILE-----|-----END (LICENSE|MACHINE) FILE-----|\s)", "");
                var licenseFile = JsonSerializer.Deserialize<LicenseFile>(Encoding.UTF8.GetString(Convert.FromBase64String(strippedText)));

                // A null parse result also fails this check, so the dereferences below are safe.
                if (licenseFile?.alg != "aes-256-gcm+ed25519")
                {
                    return null;
                }

                // --- Step 1: Verify signature ---
                var signature = Convert.FromBase64String(licenseFile.sig);
                // The signed message is the file type, a slash and the encrypted text, for example
                // "machine/<enc>", so a license file checked as a machine file fails verification.
                var messageToVerify = Encoding.UTF8.GetBytes($"{fileType}/{licenseFile.enc}");
                // Turns the hex string into raw key bytes; a malformed hex string throws and is
                // caught below as a null result.
                var publicKeyBytes = System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary.Parse(PublicKeyHex).Value;

                var publicKey = NSec.Cryptography.PublicKey.Import(
                            NSec.Cryptography.SignatureAlgorithm.Ed25519,
                            publicKeyBytes,
                            KeyBlobFormat.RawPublicKey
                );

                var verified = SignatureAlgorithm.Ed25519.Verify(publicKey, messageToVerify, signature);
                if (!verified)
                    return null;

                // --- Step 2: Decrypt license ---
                var parts = licenseFile.enc.Split('.', 3);
                if (parts.Length != 3)
                    throw new InvalidOperationException("Invalid encrypted data format.");

                var ciphertext = Convert.FromBase64String(parts[0]);
                var tag = Convert.FromBase64String(parts[1]);
                var iv = Convert.FromBase64String(parts[2]);

                // Get the key - for machine files, combine license key with fingerprint
                string gKey = useFingerprint ? licenseKey + FingerPrint : licenseKey;
                byte[] decryptionKey;
                using (var sha256 = SHA256.Create())
                {
                    decryptionKey = sha256.ComputeHash(Encoding.UTF8.GetBytes(gKey));
                }

                using var aes = new AesGcm(decryptionKey, iv.Length);
                // GCM plaintext is exactly as long as the ciphertext.
                var plaintext = new byte[ciphertext.Length];

                try
                {
                    // A wrong key or tampered data fails authentication, and that failure is
                    // turned into a null result here.
                    aes.Decrypt(tag, ciphertext, iv, plaintext);
                }
                catch (CryptographicException)
                {
                    return null;
                }

                // Trailing NUL characters are stripped before JSON parsing so that padding does
                // not break the parser.
                var root = Encoding.UTF8.GetString(plaintext).TrimEnd('\0');
                var result = JsonSerializer.Deserialize<LicenseRoot>(root);
                if (result == null)
                    return null;

                meta = result.meta;

                // Machine files carry the license as an included resource of type "licenses",
                // matched case-insensitively, while license files carry it as the main data
                // resource.
                if (useFingerprint)
                {
                    var licenseResource = result.included?.FirstOrDefault(r =>
                        string.Equals(r.type, "licenses", StringComparison.OrdinalIgnoreCase));

                    return licenseResource?.attributes;
                }

                return result.data?.attributes;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Updates the maximum allowed machines for a license. Requires admin API key to be set.
        /// </summary>
        /// <param name="key">The license key to update</param>
        /// <param name="maxMachines">The new maximum machines (must be >= 0)</param>
        /// <returns>UpdateMaxMachinesResponse containing the result</returns>
        public async Task<UpdateMaxMachinesResponse> UpdateMaxMachinesAsync(string key, int maxMachines)
        {
            // Zero is accepted; only negative values are rejected before the request is sent.
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("License key cannot be null or empty", nameof(key));
            if (maxMachines < 0)
                throw new ArgumentException("maxMachines must be non-negative", nameof(maxMachines));

            var url = $"{_baseUrl}/updatemaxmachines";

            var payload = new
            {
                Key = key,
                maxMachines = maxMachines
            };

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, url);
                request.Content = CreateJsonBody(payload);

                // Add admin API key as X-Admin-Key header (proxy expects this)
                request.Headers.Add("Accept", "application/json");
                // Without an admin key the request is still sent, just without the header, and the
                // server decides the outcome.
                if (!string.IsNullOrWhiteSpace(AdminApiKey))
                {
                    request.Headers.Add("X-Admin-Key", AdminApiKey);
                }

                using var resp = await _httpClient.SendAsync(request).ConfigureAwait(false);
                var content = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);

                if (!resp.IsSuccessStatusCode)
                {
                    try
                    {
                        // A JSON error body is returned as is. Even {} deserializes to a non-null
                        // object with empty fields, so the fallback below applies only when
                        // parsing fails or the body is the JSON literal null.
                        var err = JsonSerializer.Deserialize<UpdateMaxMachinesResponse>(content, _jsonOptions);
                        if (err != null) return err;
                    }
                    catch { }

                    return new UpdateMaxMachinesResponse
                    {
                        Status = "Failure",
                        Exception = $"HTTP {(int)resp.StatusCode}: {resp.ReasonPhrase}"
                    };
                }

                var success = JsonSerializer.Deserialize<UpdateMaxMachinesResponse>(content, _jsonOptions);
                return success ?? new UpdateMaxMachinesResponse { Status = "Failure", Exception = "Empty response" };
            }
            catch (JsonException ex)
            {
                // Reached when a success body is not valid JSON.
                return new UpdateMaxMachinesResponse { Status = "Failure", Exception = ex.Message };
            }
            catch (Exception ex)
            {
                return new UpdateMaxMachinesResponse { Status = "Failure", Exception = ex.Message };
            }
        }

        /// <summary>
        /// Helper method to create JSON content that's compatible with the proxy server
        /// </summary>
        /// <param name="payload">The object to serialize as JSON</param>
        /// <returns>StringContent with proper headers and encoding</returns>
        private StringContent CreateJsonBody(object payload)
        {
            // Uses the shared options, so null payload fields are omitted and names keep their
            // declared casing. The content type goes out as application/json with a UTF-8 charset.
            var json = JsonSerializer.Serialize(payload, _jsonOptions);
            return new StringContent(
                json,
                System.Text.Encoding.UTF8,
                "application/json"
            );
        }

        /// <summary>
        /// Disposes the HttpClient
        /// </summary>
        public void Dispose()
        {
            // HttpClient built from a handler disposes that handler too, so a handler passed to
            // the second constructor must not be reused after this call.
            _httpClient?.Dispose();
        }
    }
}
