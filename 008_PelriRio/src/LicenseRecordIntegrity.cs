using System;
using System.Security.Cryptography;
using System.Text;
using EVRALIX.Common.SystemHelpers;

namespace PelriRio
{
    // Seals the license record with a detached HMAC over its protected fields, so a
    // tampered record fails closed instead of being trusted as plaintext.
    internal static class LicenseRecordIntegrity
    {
        public const string SignatureKey = "Signature";

        // Versioned so the scheme can evolve without reading an old seal as a forgery.
        private const string SchemeVersion = "v1";

        /// <summary>
        /// Names and order both feed the tag. Changing this list alters every tag and makes
        /// existing sealed records verify as Tampered. Fields not listed here can change without
        /// affecting the seal.
        /// </summary>
        private static readonly string[] ProtectedFields =
        {
            "ActivationID",
            "ExpirationDate",
            "FeatureName",
            "IsActivated",
            "IsOffline",
            "LicenseFile",
            "LicenseHost"
        };

        public static void Sign(IniFile file, string section, string key)
        {
            if (file == null || string.IsNullOrWhiteSpace(key)) return;

            // Must run after all protected fields are written, because the tag is computed from
            // values read back from the file.
            file.WriteString(section, SignatureKey, ComputeTag(file, section, key));
        }

        public static LicenseRecordTrust Verify(IniFile file, string section, string key)
        {
            // No key means there is nothing to check against, not that the file is bad.
            if (file == null || string.IsNullOrWhiteSpace(key)) return LicenseRecordTrust.Trusted;

            string stored = file.ReadString(section, SignatureKey, string.Empty);

            // A record that predates the seal is not evidence of tampering.
            if (string.IsNullOrWhiteSpace(stored)) return LicenseRecordTrust.Unsigned;

            string expected = ComputeTag(file, section, key);

            // The comparison ignores case, so a lowercase hex seal matches the uppercase output of
            // ToHexString.
            return string.Equals(stored, expected, StringComparison.OrdinalIgnoreCase)
                ? LicenseRecordTrust.Trusted
                : LicenseRecordTrust.Tampered;
        }

        private static string ComputeTag(IniFile file, string section, string key)
        {
            var message = new StringBuilder(SchemeVersion);

            foreach (var name in ProtectedFields)
            {
                // Builds lines such as "v1\nActivationID=...\nExpirationDate=...". A missing field
                // contributes an empty value, so absent and empty give the same tag.
                message.Append('\n').Append(name).Append('=')
                    .Append(file.ReadString(section, name, string.Empty));
            }

            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key));
            var hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(message.ToString()));

            return BitConverter.ToString(hash).Replace("-", "");
        }
    }
}
