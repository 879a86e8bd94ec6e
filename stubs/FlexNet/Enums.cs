// Stand-in: result and attribute codes of the FlexNet Publisher interop, with the descriptions
// that FlexWrapperDongle reports through GetDescriptionForEnum.
using System.ComponentModel;

namespace Flexnet.WrapperDongle.Enums
{
    public enum ResultEnum
    {
        [Description("Success")] Success = 0,
        [Description("The FlexNet licensing service is not available.")] Failed = -1,
        [Description("The license path is empty.")] LicencePathPointerNull = -2,
        [Description("No licensing job has been created.")] JobHandleNull = -3,
        [Description("The feature name is empty.")] FeaturePointerNull = -4,
        [Description("The version is empty.")] VersionPointerNull = -5,
        [Description("The license file name is empty.")] LicenseFilePointerNull = -6
    }

    public enum InitResultEnum
    {
        [Description("Success")] Success = 0,
        [Description("The FlexNet licensing service is not available.")] Failed = -1
    }

    public enum InitPropertyTypeEnum { SetFlags = 1 }

    public enum InitValueTypeEnum { EncodedCallEmbedded = 1 }

    public enum AttributeEnum { LicensePath = 1, License = 2, HostId = 3, DongleId = 4 }
}
