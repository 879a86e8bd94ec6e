/*
 * Keeps the current licence state and the outcome of the last licence request as process-wide
 * static fields. WriteIniFile saves the licence part of that state to one section of an INI file,
 * and ReadIniFile loads it back into the same fields. The fields type, IsLoggedIn and
 * FulfillmentDateTrial and the result fields are never saved or loaded here. Both methods swallow
 * any exception after logging it to the console and sending it to Sentry, so callers get no signal
 * that a save or load failed.
 */
using System;
using System.Windows.Forms;
using Sentry;
using EVRALIX.Common.SystemHelpers;


namespace PelriRio
{
    public class LicInfo
    {
        /// <summary>
        /// All fields are static, so every part of the program sees and changes one shared licence
        /// state.
        /// </summary>
        public static bool IsActivated;
        public static bool IsDongle;
        public static string ProdFNO; // FNO ProdNameVersion
        public static string FeatFNO; // FeatureName
        public static string ActivationID;
        public static string LicenseFile;
        public static string FulfillmentID;
        public static string UniqueId;
        /// <summary>
        /// Dates are kept as double numbers and read back as 0.0 when their key is absent.
        /// </summary>
        public static double FulfillDate;
        /// <summary>
        /// Not saved by WriteIniFile or loaded by ReadIniFile, so it only lives for the current
        /// process.
        /// </summary>
        public static DateTime FulfillmentDateTrial; //Required to define first date of trial period.
        public static double StartDate;
        public static double ExpirationDate;
        public static double VersionDate;
        public static double LastDate;
        public static int TotalCopies;
        public static int RemainingCopies;
        public static string LicenseHost;
        public static string LicenseText;
        public static LicType type;
        public static bool IsReportUsage;
        public static bool IsLoggedIn; // Account Logged in for EEMS activation/deactivation

        // Results
        public static int ErrID;
        public static string? ErrMessage;
        public static string ResultText;
        public static string ResultXml;

        // Save as ini file
        public static void WriteIniFile(string fileName, string Section = "LicenseInfo", string Prefix = "")
        {
            try
            {
                // The IniFile is disposed when the block ends, including when a write throws.
                using (var iniFile = new IniFile(fileName))
                {
                    // Write info
                    iniFile.WriteBoolean2(Section, "IsActivated", IsActivated);
                    iniFile.WriteBoolean2(Section, "IsDongle", IsDongle);
                    // Write strings only if its not empty
                    if (!string.IsNullOrEmpty(ProdFNO))
                        iniFile.WriteString(Section, "ProdNameVersion", ProdFNO);
                    // An empty or null string writes no key; ReadIniFile then falls back to an
                    // empty string for that key if it is absent from the file.
                    if (!string.IsNullOrEmpty(FeatFNO))
                        iniFile.WriteString(Section, "FeatureName", FeatFNO);
                    if (!string.IsNullOrEmpty(ActivationID))
                        iniFile.WriteString(Section, "ActivationID", ActivationID);
                    if (!string.IsNullOrEmpty(LicenseFile))
                        iniFile.WriteString(Section, "LicenseFile", LicenseFile);
                    if (!string.IsNullOrEmpty(FulfillmentID))
                        iniFile.WriteString(Section, "FulfillmentID", FulfillmentID);
                    if (!string.IsNullOrEmpty(UniqueId))
                        iniFile.WriteString(Section, "UniqueId", UniqueId);
                    // Write dates and other info
                    iniFile.WriteDouble(Section, "FulfillDate", FulfillDate);
                    // Numbers are always written, so an unset date goes out as 0 and an unset
                    // count as 0.
                    iniFile.WriteDouble(Section, "StartDate", StartDate);
                    iniFile.WriteDouble(Section, "ExpirationDate", ExpirationDate);
                    iniFile.WriteDouble(Section, "LastDate", LastDate);
                    iniFile.WriteDouble(Section, "VersionDate", VersionDate);
                    iniFile.WriteInteger(Section, "TotalCopies", TotalCopies);
                    iniFile.WriteInteger(Section, "RemainingCopies", RemainingCopies);
                    if (!string.IsNullOrEmpty(LicenseHost))
                        iniFile.WriteString(Section, "LicenseHost", LicenseHost);
                    if (!string.IsNullOrEmpty(LicenseText))
                        iniFile.WriteString(Section, "LicenseText", LicenseText);

                    iniFile.WriteBoolean2(Section, "IsReportUsage", IsReportUsage);
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and reported but not rethrown, so the caller cannot tell
                // that the save did not finish.
                Console.WriteLine("Error when writing INI File for license: " + ex.Message);
                SentrySdk.CaptureException(ex);
            }
        }

        // Load from ini file
        public static void ReadIniFile(string fileName, string Section = "LicenseInfo", string Prefix = "")
        {
            try
            {
                // Each key falls back to a default (false, empty string, 0.0 or 0) when absent, so
                // a section missing its keys resets those fields rather than keeping their old
                // values.
                using (var iniFile = new IniFile(fileName))
                {
                    // Read boolean and string info
                    IsActivated = iniFile.ReadBoolean(Section, "IsActivated", false);
                    IsDongle = iniFile.ReadBoolean(Section, "IsDongle", false);
                    ProdFNO = iniFile.ReadString(Section, "ProdNameVersion", "");
                    FeatFNO = iniFile.ReadString(Section, "FeatureName", "");
                    ActivationID = iniFile.ReadString(Section, "ActivationID", "");
                    LicenseFile = iniFile.ReadString(Section, "LicenseFile", "");
                    UniqueId = iniFile.ReadString(Section, "UniqueId", "");
                    // Read dates and other info
                    FulfillDate = iniFile.ReadDouble(Section, "FulfillDate", 0.0);
                    StartDate = iniFile.ReadDouble(Section, "StartDate", 0.0);
                    ExpirationDate = iniFile.ReadDouble(Section, "ExpirationDate", 0.0);
                    LastDate = iniFile.ReadDouble(Section, "LastDate", 0.0);
                    VersionDate = iniFile.ReadDouble(Section, "VersionDate", 0.0);
                    TotalCopies = iniFile.ReadInteger(Section, "TotalCopies", 0);
                    RemainingCopies = iniFile.ReadInteger(Section, "RemainingCopies", 0);
                    LicenseHost = iniFile.ReadString(Section, "LicenseHost", "");
                    LicenseText = iniFile.ReadString(Section, "LicenseText", "");

                    IsReportUsage = iniFile.ReadBoolean(Section, "IsReportUsage", false);
                }
            }
            catch (Exception ex)
            {
                // If reading throws partway, the fields already assigned hold the file's values
                // while the rest keep their earlier values.
                Console.WriteLine("Error when reading INI File for license: " + ex.Message);
                SentrySdk.CaptureException(ex);
            }
        }
    }
}
