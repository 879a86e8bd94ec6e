// Stand-in: the result objects of the Flexnet.WrapperDongle wrapper and the replies of its
// licensing proxy (activate, deactivate, get info), as FlexWrapperDongle and PelriRio read them.
using System.Collections.Generic;
using System.Xml;

namespace Flexnet.WrapperDongle.Objects
{
    /// <summary>
    /// Outcome of a wrapper call: result holds the XML answer on success, error and errorMessage
    /// (and foreignData for a licensing-library error) on failure.
    /// </summary>
    public class XmlResult
    {
        public bool success;
        public int error;
        public string errorMessage = string.Empty;
        public XmlDocument result;
        public ForeignData foreignData;

        public string InnerXml => result?.InnerXml ?? string.Empty;
        public string InnerText => result?.InnerText ?? string.Empty;
    }

    public class ForeignData
    {
        public int foreignError;
        public string foreignMessage;
        public XmlDocument failedResponse;

        public string InnerText => failedResponse?.InnerText ?? string.Empty;
    }

    /// <summary>Reply of the proxy's getinfo, getproductinfo and isalreadyactived calls.</summary>
    public class GetInfoResponse
    {
        public string Status { get; set; }
        public int Error { get; set; }
        public string Exception { get; set; }
        public List<FulfillmentInfo> ReturnedData { get; set; }
    }

    public class FulfillmentInfo
    {
        public string id { get; set; }
        public string uniqueId { get; set; }
        public string licenseText { get; set; }
        public string fulfillmentDate { get; set; }
        public string expirationDate { get; set; }
        public string versionDate { get; set; }
        public string state { get; set; }
        public ProductInfo product { get; set; }
    }

    public class ProductInfo
    {
        public string productName { get; set; }
        public string productVersion { get; set; }
        public string seatsUsed { get; set; }
        public string seatsAvailable { get; set; }
        public string seatsTotal { get; set; }
    }

    /// <summary>Error reply of the licensing server: the failed items and the overall reason.</summary>
    public class ServerException
    {
        public List<FailedData> failedData { get; set; }
        public StatusInfo statusInfo { get; set; }
    }

    public class FailedData
    {
        public string reason { get; set; }
    }

    public class StatusInfo
    {
        public string reason { get; set; }
    }
}

namespace Flexnet.WrapperDongle.Objects.Activate
{
    /// <summary>Reply of the proxy's activateproduct call.</summary>
    public class ActivateResponse
    {
        public string Status { get; set; }
        public int Error { get; set; }
        public ServerException Exception { get; set; }
        public List<ActivatedFulfillment> ActivatedData { get; set; }
    }

    public class ActivatedFulfillment
    {
        public string fulfillmentId { get; set; }
        public string uniqueId { get; set; }
        public List<LicenseFileText> licenseFiles { get; set; }
    }

    public class LicenseFileText
    {
        public string licenseText { get; set; }
    }
}

namespace Flexnet.WrapperDongle.Objects.Deactivate
{
    /// <summary>Reply of the proxy's deactivateproduct call.</summary>
    public class DeactivateResponse
    {
        public string Status { get; set; }
        public int Error { get; set; }
        public ServerException Exception { get; set; }
        public List<FulfillmentInfo> ReturnedData { get; set; }
    }
}
