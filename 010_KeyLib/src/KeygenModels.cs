using System.Collections.Generic;

namespace KeyLib
{
    // Request results of the licensing proxy as KeygenWrapper reads them. Members are the ones its
    // callers use; names bind case-insensitively through KeygenWrapper's JSON options.

    /// <summary>
    /// Result of activateproduct. Status is "Success" or "Error"; Exception carries the server's
    /// message on failure.
    /// </summary>
    public class ActivationResponse
    {
        public string? Status { get; set; }
        public string? Exception { get; set; }
        public ActivationData? ActivatedData { get; set; }
    }

    /// <summary>
    /// The machine registered by an activation and its signed machine/license file text.
    /// </summary>
    public class ActivationData
    {
        public string? MachineId { get; set; }
        public string? License { get; set; }
    }

    /// <summary>
    /// Result of getlicensetext: ActivatedData is the license certificate text.
    /// </summary>
    public class LicenseTextResponse
    {
        public string? Status { get; set; }
        public string? Exception { get; set; }
        public string? ActivatedData { get; set; }
    }

    /// <summary>
    /// Result of getlicenseinfo. A null Error means the lookup succeeded.
    /// </summary>
    public class LicenseInfoResponse
    {
        public string? Error { get; set; }
        public License_Info? License { get; set; }
        public LicenseProduct? Product { get; set; }
        public LicensePolicy? Policy { get; set; }
    }

    /// <summary>
    /// A license as the server reports it. Expiry is the server's date text; the machine counts
    /// give the seats in use.
    /// </summary>
    public class License_Info
    {
        public string? Key { get; set; }
        public string? Name { get; set; }
        public string? Status { get; set; }
        public string? Expiry { get; set; }
        public int? TotalMachines { get; set; }
        public int? UsedMachines { get; set; }
        public string? ValidationCode { get; set; }
    }

    public class LicenseProduct
    {
        public string? Name { get; set; }
    }

    public class LicensePolicy
    {
        public string? Name { get; set; }
    }

    /// <summary>
    /// Outcome of CheckLicenseStatusAsync: "Success", or "Failure" with an ErrorCode such as
    /// LICENSE_REVOKED or MACHINE_NOT_FOUND.
    /// </summary>
    public class HeartbeatResponse
    {
        public string? Status { get; set; }
        public string? ErrorCode { get; set; }
        public string? Exception { get; set; }
    }

    /// <summary>
    /// Result of checkin. On success ActivatedData tells when the next check-in is due.
    /// </summary>
    public class CheckInResponse
    {
        public string? Status { get; set; }
        public string? ErrorCode { get; set; }
        public string? Exception { get; set; }
        public CheckInData? ActivatedData { get; set; }
    }

    public class CheckInData
    {
        public DateTime? NextCheckIn { get; set; }
    }

    /// <summary>
    /// Result of deactivateproduct. A null Error means the seat was released.
    /// </summary>
    public class DeactivationResponse
    {
        public bool Success { get; set; }
        public string? Error { get; set; }
    }

    public class ClientInfoResponse
    {
        public bool Success { get; set; }
        public string? Error { get; set; }
        public string? Message { get; set; }
    }

    public class SigninResponse
    {
        public string? Token { get; set; }
    }

    public class CreateUserResponse
    {
        public string? Status { get; set; }
        public string? Exception { get; set; }
    }

    /// <summary>
    /// Result of getmylicenses: the licenses of the signed-in user.
    /// </summary>
    public class GetAllLicensesResponse
    {
        public List<LicenseListItem>? ActivatedData { get; set; }
    }

    public class LicenseListItem
    {
        public LicenseListAttributes? Attributes { get; set; }
    }

    public class LicenseListAttributes
    {
        public string? Key { get; set; }
        public string? Name { get; set; }
    }

    public class ValidateLicenseResponse
    {
        public bool Valid { get; set; }
        public string? Detail { get; set; }
        public string? Error { get; set; }
    }

    public class DeactivateMachineResponse
    {
        public bool Success { get; set; }
        public string? Message { get; set; }
        public string? Error { get; set; }
    }

    public class UpdateMaxMachinesResponse
    {
        public string? Status { get; set; }
        public string? Exception { get; set; }
    }

    // Decrypted payload of a signed license or machine file. These are read with case-sensitive
    // names, so they keep the lower-case names of the file's JSON.

    public class LicenseRoot
    {
        public LicenseResource? data { get; set; }
        public List<LicenseResource>? included { get; set; }
        public LicenseMeta? meta { get; set; }
    }

    public class LicenseResource
    {
        public string? type { get; set; }
        public LicenseAttributes? attributes { get; set; }
    }

    public class LicenseAttributes
    {
        public string? key { get; set; }
        public string? name { get; set; }
        public string? status { get; set; }
        public DateTime? expiry { get; set; }
    }

    /// <summary>
    /// expiry is how long the local runtime may act on this file without reaching the server.
    /// </summary>
    public class LicenseMeta
    {
        public DateTime? issued { get; set; }
        public DateTime? expiry { get; set; }
    }
}
