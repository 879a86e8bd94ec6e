using System;

namespace PelriRio
{
    public class LicSetting
    {
        public static string Lic_Path;
        public static string Lic_Setting;

        // Abbreviated Product Name
        public static string EEMS_PRODUCT = "EEMS";

        /// <summary>
        /// Copied once at type initialization. Changing EEMS_PRODUCT later does not change
        /// Lic_Product.
        /// </summary>
        public static string Lic_Product = EEMS_PRODUCT;

        // Application Product Version
        public static string EEMS_VERSION_FULL = "13.0.0";

        // Major.minor part of the product version
        public static string EEMS_VERSION
        {
            get { return ToMajorMinor(EEMS_VERSION_FULL); }
        }

        /// <summary>
        /// For example, "13.0.0" gives "13.0". A one-part version comes back unchanged, and null or
        /// blank gives an empty string.
        /// </summary>
        private static string ToMajorMinor(string version)
        {
            if (string.IsNullOrWhiteSpace(version))
            {
                return string.Empty;
            }

            string[] parts = version.Split('.', StringSplitOptions.None);
            if (parts.Length >= 2)
            {
                return parts[0] + "." + parts[1];
            }

            return version;
        }

        // Licensing Schemes
        public static string PolicyPerpetual = "Perpetual";
        public static string PolicySubscription = "Subscription";
        public static string PolicyDemo = "Demo";

        // Policy value for a record whose policy is not recognized.
        public static string PolicyUnrecognized = "N/A";
    }
}
