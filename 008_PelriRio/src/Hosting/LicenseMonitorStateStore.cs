using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace PelriRio.Hosting
{
    /// <summary>
    /// Persists <see cref="LicenseMonitorState"/> across restarts, encrypted with DPAPI (CurrentUser
    /// scope) and authenticated with an HMAC.
    ///
    /// Why encrypt and sign: the state file lives on a machine the end user fully controls. Without
    /// protection it could be rewound (stale MaxObservedUtc) to keep personal use running after expiry,
    /// or forged to mint an Ok state. DPAPI defeats offline copying / non-user tamper; the HMAC defeats
    /// DPAPI-user tampering and cannot be reproduced without the per-install fingerprint.
    /// </summary>
    public class LicenseMonitorStateStore
    {
        private const int HmacLength = 32;
        /// <summary>
        /// Only a backwards jump of more than this counts as rollback. With the mark at 10:00 on
        /// day 2, a clock reading 11:00 on day 1 passes and 09:00 on day 1 is flagged.
        /// </summary>
        private static readonly TimeSpan ClockRollbackTolerance = TimeSpan.FromHours(24);
        private readonly string _filePath;
        private readonly string _fingerprint;

        public LicenseMonitorStateStore(string filePath, string fingerprint)
        {
            if (string.IsNullOrWhiteSpace(filePath)) throw new ArgumentException("filePath cannot be null or empty", nameof(filePath));
            _filePath = filePath;
            // A null fingerprint becomes empty, so the entropy and HMAC key are always built from
            // a string.
            _fingerprint = fingerprint ?? string.Empty;
        }

        /// <summary>
        /// Factory that derives the state file path from the license directory and the machine fingerprint.
        /// </summary>
        public static LicenseMonitorStateStore Create(string licenseDirectory, string fingerprint)
        {
            if (string.IsNullOrWhiteSpace(licenseDirectory)) throw new ArgumentException("licenseDirectory cannot be null or empty", nameof(licenseDirectory));
            // A blank fingerprint maps to "default.monitor". Any other fingerprint becomes the
            // file name itself. The store still receives the fingerprint as passed.
            string nameSuffix = string.IsNullOrWhiteSpace(fingerprint) ? "default" : fingerprint;
            var path = Path.Combine(licenseDirectory, nameSuffix + ".monitor");
            return new LicenseMonitorStateStore(path, fingerprint);
        }

        /// <summary>
        /// Loads the persisted state, checking for clock rollback against the current time. A missing or
        /// unreadable file is treated as offline (fail-safe), never as "valid".
        /// </summary>
        public LicenseMonitorState Load() => Load(DateTime.UtcNow);

        /// <summary>
        /// Load overload that compares MaxObservedUtc against the supplied clock.
        /// </summary>
        public LicenseMonitorState Load(DateTime now)
        {
            var state = TryReadFromDisk();
            // A missing, truncated, forged or undecryptable file all end here. The result has no
            // LastSuccessUtc, so offline grace cannot start from it.
            if (state == null) return FailSafeState(now);

            // MaxObservedUtc is a high-water mark: keep whichever is later (normally `now`).
            var advanced = state.MaxObservedUtc > now ? state.MaxObservedUtc : now;
            // This compares against the stored mark before it is advanced below, because advancing
            // first would hide the rollback.
            bool rollback = now < state.MaxObservedUtc - ClockRollbackTolerance;
            if (rollback)
            {
                // Immediately offline-restricted: the online grace is no longer trustworthy.
                state.LastSuccessUtc = null;
            }
            state.RollbackDetected = rollback;
            state.MaxObservedUtc = advanced;
            // Load only changes the object in memory. Nothing is written back until Save.
            state.IsPersisted = true;
            return state;
        }

        /// <summary>
        /// Persists the state, forcing MaxObservedUtc to never decrease.
        /// </summary>
        public void Save(LicenseMonitorState state) => Save(state, DateTime.UtcNow);

        public void Save(LicenseMonitorState state, DateTime now)
        {
            if (state == null) throw new ArgumentNullException(nameof(state));
            // Re-reading from disk keeps a stale in-memory state from lowering a mark that a later
            // Save raised. The result is the latest of now, the object and the disk.
            var existing = TryReadFromDisk();
            var maxObserved = now;
            if (state.MaxObservedUtc > maxObserved) maxObserved = state.MaxObservedUtc;
            if (existing != null && existing.MaxObservedUtc > maxObserved) maxObserved = existing.MaxObservedUtc;
            state.MaxObservedUtc = maxObserved;
            Write(state);
        }

        /// <summary>
        /// Records a verified time sample after an online time-authenticated validation.
        /// Unlike Save, this may persist a sample that is earlier than the old MaxObservedUtc,
        /// and it clears the rollback flag.
        /// </summary>
        public void RecordVerifiedTime(DateTime verifiedUtc)
        {
            // An unreadable file starts from a fresh state, so its other fields are lost.
            var state = TryReadFromDisk() ?? new LicenseMonitorState();
            // This is the one path that may move the mark backwards, so it takes only a time
            // verified online.
            state.MaxObservedUtc = verifiedUtc;
            state.LastVerifiedClockUtc = verifiedUtc;
            state.RollbackDetected = false;
            Write(state);
        }

        private void Write(LicenseMonitorState state)
        {
            try
            {
                var json = JsonSerializer.Serialize(state);
                var plain = Encoding.UTF8.GetBytes(json);
                // The entropy ties the ciphertext to this fingerprint. CurrentUser scope means
                // another Windows account cannot unprotect it.
                var cipher = ProtectedData.Protect(plain, GetEntropy(), DataProtectionScope.CurrentUser);
                // The MAC covers the ciphertext, so altered bytes are rejected before Unprotect
                // runs.
                var mac = ComputeHmac(cipher);

                var container = new byte[cipher.Length + mac.Length];
                Buffer.BlockCopy(cipher, 0, container, 0, cipher.Length);
                Buffer.BlockCopy(mac, 0, container, cipher.Length, mac.Length);

                var dir = Path.GetDirectoryName(_filePath);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllBytes(_filePath, container);
            }
            catch
            {
                // Persistence is best effort: a failed write simply leaves the prior state on disk.
            }
        }

        private LicenseMonitorState? TryReadFromDisk()
        {
            try
            {
                if (!File.Exists(_filePath)) return null;
                var container = File.ReadAllBytes(_filePath);
                // A file of 32 bytes or fewer cannot hold any ciphertext besides the tag.
                if (container.Length <= HmacLength) return null;

                var cipherLen = container.Length - HmacLength;
                var cipher = new byte[cipherLen];
                var mac = new byte[HmacLength];
                Buffer.BlockCopy(container, 0, cipher, 0, cipherLen);
                Buffer.BlockCopy(container, cipherLen, mac, 0, HmacLength);

                var expected = ComputeHmac(cipher);
                // The comparison time does not depend on where the two tags first differ.
                if (!CryptographicOperations.FixedTimeEquals(mac, expected)) return null;

                var plain = ProtectedData.Unprotect(cipher, GetEntropy(), DataProtectionScope.CurrentUser);
                var json = Encoding.UTF8.GetString(plain);
                return JsonSerializer.Deserialize<LicenseMonitorState>(json);
            }
            catch
            {
                return null;
            }
        }

        private static LicenseMonitorState FailSafeState(DateTime now) => new()
        {
            LastSuccessUtc = null,
            NextCheckInUtc = null,
            MaxObservedUtc = now
        };

        private byte[] GetEntropy() => Encoding.UTF8.GetBytes("PelriRio.LicenseMonitorState:" + _fingerprint);

        private byte[] ComputeHmac(byte[] data)
        {
            // HMACSHA256 accepts any key length, so the fingerprint bytes are used directly as the
            // key.
            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(_fingerprint));
            return hmac.ComputeHash(data);
        }
    }
}
