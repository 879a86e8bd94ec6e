/*
 * Holds the application's license state in static fields shared by the whole process, for example
 * through KeygenNativeClient.UpdateLicInfo. The policy properties derive the license kind from
 * Policy, and GetCheckoutTtl turns the policy and expiry into a time-to-live in seconds.
 * WriteIniFile and ReadIniFile persist the fields to an INI section, with LicenseRecordIntegrity
 * signing on write and verifying on read. A read that fails verification discards the policy and
 * expiry, which makes IsPolicyUnverified true and sends GetCheckoutTtl to its undated branch.
 */
using System;

namespace PelriRio
{
    public class LicInfo
    {
        //ACTIVATION            
        // --------------------------------------------------			
        public static bool IsActivated;
        public static bool IsOffline;
        public static bool IsDongle;

        // LICENSER INFORMATION
        // --------------------------------------------------			
        public static string Product;
        public static string Policy;
        public static string Status;
        public static string ActivationID;
        public static string LicenseFile;
        public static string FulfillmentID;
        public static string UniqueId;
        /// <summary>
        /// The license type as held in this process; the INI methods neither write nor read it.
        /// </summary>
        public static LicType type;

        // FlexNet names of the product and feature (Act_License): the same record fields as
        // Product and Policy.
        public static string ProdFNO { get { return Product; } set { Product = value; } }
        public static string FeatFNO { get { return Policy; } set { Policy = value; } }

        // DATE INFORMATION
        // --------------------------------------------------
        public static double StartDate;
        public static double ExpirationDate;
        public static double LastDate;
        public static double FulfillDate;
        public static DateTime FulfillmentDateTrial; //Required to define first date of trial period.
        public static double VersionDate;

        // LICENSE COPY INFO
        // --------------------------------------------------
        public static int TotalCopies;
        public static int RemainingCopies;

        // OFFLINE LICENSING
        // --------------------------------------------------
        public static string LicenseHost;
        public static string LicenseText;

        // ERROR INFORMATION (using for debugging)
        // ----------------------------------------
        public static int ErrID;
        public static string ErrMessage;
        public static string ResultText;
        public static string ResultXml;

        // USAGE REPORTING
        // --------------------------------------------------
        // Kept only because it is persisted in the license record by name.
        [Obsolete("Nothing reads this to decide whether usage analytics are sent; consent is EVRALIX.EE.Telemetry.Enabled. Still persisted in the license record by name, so it cannot be removed.")]
        public static bool IsReportUsage = true;

        // MACHINE ID
        // --------------------------------------------------
        public static string MachineID;

        // LOGIN STATE
        // --------------------------------------------------
        public static bool IsLoggedIn = false;        

        // INTEGRITY KEY (HMACSHA256 key for the detached license-record signature)
        // --------------------------------------------------
        // Held in memory only - never written into the record on disk.
        public static string IntegrityKey = string.Empty;
        /// <summary>
        /// Each policy check compares Policy with a LicSetting string using ordinal, case-sensitive
        /// equality.
        /// </summary>
        public static bool IsSubscription
        {
            get { return Policy == LicSetting.PolicySubscription; }
        }

        public static bool IsPerpetual
        {
            get { return Policy == LicSetting.PolicyPerpetual; }
        }

        public static bool IsDemo
        {
            get { return Policy == LicSetting.PolicyDemo; }
        }

        public static bool IsPolicyUnverified
        {
            // True after an untrusted read, because ReadIniFile then sets Policy to empty.
            get { return string.IsNullOrEmpty(Policy) || Policy == LicSetting.PolicyUnrecognized; }
        }

        // Checkout TTL in seconds for a license without a usable expiry date.
        private const string UndatedCheckoutTtlSeconds = "31556952"; // 365.2425 days

        /// <summary>
        /// Perpetual licenses and licenses with no expiry date get the fixed undated value. A dated
        /// license gets the whole seconds left, so an expiry 2 days away yields "172800".
        /// </summary>
        public static string GetCheckoutTtl()
        {
            if (IsPerpetual)
            {
                return UndatedCheckoutTtlSeconds;
            }

            // A dated license is bounded by the time left until it expires.
            if (ExpirationDate != 0)
            {
                // ExpirationDate is an OLE Automation date, and the difference is taken against
                // local time.
                double ttlSeconds = (DateTime.FromOADate(ExpirationDate) - DateTime.Now).TotalSeconds;

                if (ttlSeconds > 0)
                {
                    // The cast truncates the fraction, and the invariant culture keeps the digits
                    // free of group separators.
                    return ((long)ttlSeconds).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            return UndatedCheckoutTtlSeconds;
        }
        
        /// <summary>
        /// A null string field is written as an empty value.
        /// </summary>
        public static void WriteIniFile(string fileName, string Section = "LicenseInfo", string Prefix = "")
        {
            try
            {
                using (EVRALIX.Common.SystemHelpers.IniFile file = new EVRALIX.Common.SystemHelpers.IniFile(fileName))
                {
                    file.WriteBoolean2(Section, "IsActivated", IsActivated);
                    file.WriteBoolean2(Section, "IsOffline", IsOffline);
                    file.WriteString(Section, "ProdNameVersion", Product ?? string.Empty);
                    file.WriteString(Section, "FeatureName", Policy ?? string.Empty);
                    file.WriteString(Section, "ActivationID", ActivationID ?? string.Empty);
                    file.WriteString(Section, "LicenseFile", LicenseFile ?? string.Empty);
                    file.WriteDouble(Section, "StartDate", StartDate);
                    file.WriteDouble(Section, "ExpirationDate", ExpirationDate);
                    file.WriteDouble(Section, "LastDate", LastDate);
                    file.WriteInteger(Section, "TotalCopies", TotalCopies);
                    file.WriteInteger(Section, "RemainingCopies", RemainingCopies);
                    file.WriteBoolean2(Section, "IsDongle", IsDongle);
                    file.WriteString(Section, "FulfillmentID", FulfillmentID ?? string.Empty);
                    file.WriteString(Section, "UniqueId", UniqueId ?? string.Empty);
                    file.WriteDouble(Section, "FulfillDate", FulfillDate);
                    file.WriteDouble(Section, "VersionDate", VersionDate);

                    // These optional keys are left unwritten when empty; a later read then returns
                    // "" as the default.
                    if (!string.IsNullOrEmpty(LicenseHost))
                        file.WriteString(Section, "LicenseHost", LicenseHost);

                    if (!string.IsNullOrEmpty(LicenseText))
                        file.WriteString(Section, "LicenseText", LicenseText);

                    file.WriteBoolean2(Section, "IsReportUsage", IsReportUsage);

                    if (!string.IsNullOrEmpty(MachineID))
                        file.WriteString(Section, "MachineID", MachineID);

                    // Signing runs after all fields are written, because the tag is computed from
                    // the values as they now stand in the file. Sign writes nothing when
                    // IntegrityKey is blank.
                    LicenseRecordIntegrity.Sign(file, Section, IntegrityKey);
                }
            }
            catch (Exception ex)
            {
                // Write errors are logged and sent to Sentry, never rethrown.
                Console.WriteLine("Error when writing INI File for license: " + ex.Message);
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        public static LicenseRecordTrust ReadIniFile(string fileName, string Section = "LicenseInfo", string Prefix = "")
        {
            LicenseRecordTrust trust = LicenseRecordTrust.Trusted;

            try
            {
                using (EVRALIX.Common.SystemHelpers.IniFile file = new EVRALIX.Common.SystemHelpers.IniFile(fileName))
                {
                    // Verification reads the file before any field is assigned, so the verdict
                    // reflects the stored values rather than the in-memory ones.
                    trust = LicenseRecordIntegrity.Verify(file, Section, IntegrityKey);

                    IsActivated = file.ReadBoolean(Section, "IsActivated", false);
                    IsOffline = file.ReadBoolean(Section, "IsOffline", false);
                    Product = file.ReadString(Section, "ProdNameVersion", "");
                    Policy = file.ReadString(Section, "FeatureName", "");
                    ActivationID = file.ReadString(Section, "ActivationID", "");
                    LicenseFile = file.ReadString(Section, "LicenseFile", "");
                    StartDate = file.ReadDouble(Section, "StartDate", 0);
                    ExpirationDate = file.ReadDouble(Section, "ExpirationDate", 0);
                    LastDate = file.ReadDouble(Section, "LastDate", 0);
                    TotalCopies = file.ReadInteger(Section, "TotalCopies", 0);
                    RemainingCopies = file.ReadInteger(Section, "RemainingCopies", 0);
                    IsDongle = file.ReadBoolean(Section, "IsDongle", false);
                    FulfillmentID = file.ReadString(Section, "FulfillmentID", "");
                    UniqueId = file.ReadString(Section, "UniqueId", "");
                    FulfillDate = file.ReadDouble(Section, "FulfillDate", 0);
                    VersionDate = file.ReadDouble(Section, "VersionDate", 0);
                    LicenseHost = file.ReadString(Section, "LicenseHost", "");
                    LicenseText = file.ReadString(Section, "LicenseText", "");

                    // A record with no IsReportUsage key reads as false, unlike the field's
                    // initial value of true.
                    IsReportUsage = file.ReadBoolean(Section, "IsReportUsage", false);

                    MachineID = file.ReadString(Section, "MachineID", "");
                }

                // A record that is not trusted keeps no policy or expiry.
                if (trust != LicenseRecordTrust.Trusted)
                {
                    Policy = string.Empty;
                    ExpirationDate = 0;
                }

                // Only a mismatched signature is reported; a record with no signature is not.
                if (trust == LicenseRecordTrust.Tampered)
                {
                    Sentry.SentrySdk.CaptureMessage("License record failed its integrity check; policy and expiry discarded.", Sentry.SentryLevel.Warning);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error when reading INI File for license: " + ex.Message);
                Sentry.SentrySdk.CaptureException(ex);
            }

            // Returns the verdict so that callers can act on an untrusted record beyond the fields
            // cleared here.
            return trust;
        }
    }
}
