/*
 * Holds, as public static strings, the product name and version of two product lines, with paired
 * product and feature identifiers for their perpetual, rental, trial and multi-trial licences. It
 * also holds one demo feature and four unset fields describing the licence in use.
 */
namespace PelriRio
{
    using System;
    public class FNO
    {
        /// <summary>
        /// These four have no initializer, so they stay null until other code assigns them.
        /// </summary>
        public static String Lic_Path;
        public static String Lic_Setting;
        public static String Lic_Product;
        public static String Lic_Version;

        public static String EE8X_PRODUCT = "EFDC+ Explorer";
        public static String EE8X_VERSION = "8.0";
        public static String EE8X_ProdPERPETUAL = "PND_EE_VERSIONDATE_20160217";
        public static String EE8X_FeatPERPETUAL = "EE_VERSIONDATE";

        /// <summary>
        /// Each Prod string goes with the Feat string that follows it for the same licence kind.
        /// </summary>
        public static String EE8X_ProdRENTAL = "PND_EE_RENTAL_20160217";
        public static String EE8X_FeatRENTAL = "EE_RENTAL_8_0";

        public static String EE8X_ProdTRIAL = "PND_EE_TRIAL_20160217";
        public static String EE8X_FeatTRIAL = "EE_TRIAL_8_0";

        public static String EE8X_ProdMULTITRIAL = "PND_EE_MULTI_TRIAL_20160225";
        public static String EE8X_FeatMULTITRIAL = "EE_MULTI_TRIAL_8_0";

        public static String EEMS_PRODUCT = "EEMS";
        public static String EEMS_VERSION = "8.3";
        public static String EEMS_ProdPERPETUAL = "EEMS_PERPETUAL_20170802";
        public static String EEMS_FeatPERPETUAL = "EEMS_VERSIONDATE";

        public static String EEMS_ProdRENTAL = "EEMS_RENTAL_20170802";
        public static String EEMS_FeatRENTAL = "EEMS_RENTAL";

        public static String EEMS_ProdTRIAL = "EEMS_TRIAL_20170802";
        public static String EEMS_FeatTRIAL = "EEMS_TRIAL";

        public static String EEMS_ProdMULTITRIAL = "EEMS_MULTITRIAL_20170802";
        public static String EEMS_FeatMULTITRIAL = "EEMS_MULTI_TRIAL";

        public static String FeatDEMO = "EE_DEMO_8_3";
    }
}
