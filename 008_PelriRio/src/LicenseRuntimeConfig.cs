/*
 * Holds the licensing timing settings: the validation interval, the offline grace and warning
 * periods, and the retry backoff steps. Load returns the built-in defaults, and CreateForTesting
 * lets a caller supply any values. Because the constructor is private, these two factories are the
 * only way to create an instance.
 */
using System;

namespace PelriRio
{
    public sealed class LicenseRuntimeConfig
    {
        private static readonly TimeSpan DefaultValidateInterval = TimeSpan.FromHours(8);
        private static readonly TimeSpan DefaultOfflineGracePeriod = TimeSpan.FromDays(7);
        private static readonly TimeSpan DefaultOfflineWarningPeriod = TimeSpan.FromDays(14);

        /// <summary>
        /// The steps are 5 minutes, 15 minutes and 1 hour.
        /// </summary>
        public static readonly TimeSpan[] DefaultRetryBackoff =
        {
            TimeSpan.FromMinutes(5),
            TimeSpan.FromMinutes(15),
            TimeSpan.FromHours(1)
        };

        public TimeSpan ValidateInterval { get; }
        public TimeSpan OfflineGracePeriod { get; }
        public TimeSpan OfflineWarningPeriod { get; }
        public TimeSpan[] RetryBackoff { get; }

        private LicenseRuntimeConfig(TimeSpan validateInterval, TimeSpan offlineGracePeriod, TimeSpan offlineWarningPeriod, TimeSpan[]? retryBackoff)
        {
            ValidateInterval = validateInterval;
            OfflineGracePeriod = offlineGracePeriod;
            OfflineWarningPeriod = offlineWarningPeriod;
            // A null backoff falls back to the shared default array.
            RetryBackoff = retryBackoff ?? DefaultRetryBackoff;
        }

        internal static LicenseRuntimeConfig CreateForTesting(TimeSpan validateInterval, TimeSpan offlineGracePeriod, TimeSpan offlineWarningPeriod, TimeSpan[]? retryBackoff = null)
        {
            return new LicenseRuntimeConfig(validateInterval, offlineGracePeriod, offlineWarningPeriod, retryBackoff);
        }

        public static LicenseRuntimeConfig Load()
        {
            // Every value comes from the defaults; nothing is read from outside the class.
            return new LicenseRuntimeConfig(DefaultValidateInterval, DefaultOfflineGracePeriod, DefaultOfflineWarningPeriod, DefaultRetryBackoff);
        }
    }
}
