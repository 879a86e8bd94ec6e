using System;
using System.Web;
using System.Windows.Forms;

using System.Security.AccessControl;
using System.Security.Principal;
using System.Management;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace PelriRio
{
    // Type of license request
    public enum XMLType
    {
        Activate = 1,
        Deactivate = 2,
        Checkout = 3,
        ProductInfo = 4,
        GetInfo = 6,
        // Added for EEMS
        EEMSUserInfo = 7,
        EEMSUpgradePackages = 8,
        EEMSGetID = 9,
        GetHostID = 10 // Special case
    }

    // EE version 7.0 or EEMS
    public enum LicType
    {
        EE,
        EEMS
    }

}
