/*
 * Wraps a native licensing library, reached through FlexSignatures P/Invoke calls, and a remote
 * HTTP proxy behind one COM-visible class. Native state lives in two places: a one-element
 * init-handle array, and a job handle with its vendor code. Initialize builds them in order (init
 * handle, job, license path attribute) and Cleanup tears them down in reverse; each public
 * operation that needs them first calls Initialize if either is missing. Activation, deactivation
 * and the info queries post form fields to the proxy with a call query parameter, read the JSON
 * reply with Newtonsoft.Json, and return an XmlResult whose XML is built by string concatenation.
 * Activation writes the received license text as .lic files into a per-software folder, and
 * deactivation deletes them.
 */
using EVRALIX.Common;
using Flexnet.WrapperDongle.Enums;
using Flexnet.WrapperDongle.Helpers;
using Flexnet.WrapperDongle.Objects;
using Flexnet.WrapperDongle.Objects.Activate;
using Flexnet.WrapperDongle.Objects.Deactivate;
using Flexnet.WrapperDongle.Signatures;
using Flexnet.WrapperDongle.Structs;
using Newtonsoft.Json;
using Sentry;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using static System.Runtime.InteropServices.Marshal;

namespace Flexnet.WrapperDongle
{
    /// <summary>
    /// AutoDual makes COM generate a dual class interface from the public members, so callers from
    /// COM see this class's public methods and properties directly; the fixed GUID keeps the COM
    /// class identity stable between builds.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [GuidAttribute("6399E2C8-63E4-4F31-823C-D256C17E7A13")]

    public class FlexWrapperDongle : IDisposable
    {
        /// <summary>
        /// Full URL of the proxy script, set once in the constructor; every activation,
        /// deactivation and info call appends a "?call=..." query to it. If the constructor's
        /// decryption throws, it stays null, which IsProxyServerAvailable reports as an invalid
        /// URL.
        /// </summary>
        protected string m_proxyURL;
        /// <summary>
        /// Time-location service URL built from the same decrypted base as m_proxyURL; it is only
        /// exposed through the timeURL property.
        /// </summary>
        protected string m_timeURL;
        /// <summary>
        /// Set by Dispose(bool) so a second Dispose call, or the finalizer after an explicit
        /// Dispose, does nothing.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Shared instance behind the public Encrypt and Decrypt methods and the constructor's URL
        /// decryption.
        /// </summary>
        private EVRALIX.Common.Encryption encryption = new Encryption("ENCRYPTION_KEY_PLACEHOLDER");
        /// <summary>
        /// Name and version are joined with no separator to name the license and log subfolders;
        /// for example name "App" and version "2.0" give a folder named "App2.0".
        /// </summary>
        protected string m_softwarename = "EEMS";
        protected string m_softwareversion = "8.3";
        /// <summary>
        /// An empty string means logging is off: WriteLog returns at once until GetLogPath assigns
        /// a file path.
        /// </summary>
        protected string m_logfile = "";
        /// <summary>
        /// Root for license folders under the machine-wide application data directory; Initialize
        /// and ActivateProduct append the software name and version to it.
        /// </summary>
        public string LicensePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "EVRALIX");

        /// <summary>
        /// Sent to the proxy with every request that goes through UpdateClientInfo; the
        /// three-argument Initialize overwrites it.
        /// </summary>
        public string ReleaseNo = "Rel wrapper";
        /// <summary>
        /// Holds the single property handle created by InitHandle. Being non-null and non-empty is
        /// what Initialized checks, and CleanupHandle sets it back to null only after both native
        /// teardown calls succeed.
        /// </summary>
        private InitPropertyHandleStruct[] _initHandles;
        /// <summary>
        /// Native job handle. The native calls both receive it and, by ref, write it; JobCreated
        /// treats a zero Value as "no job".
        /// </summary>
        private JobHandleStruct _jobHandle;
        /// <summary>
        /// Vendor code block passed by ref into job creation and checkout; FreeJob replaces it with
        /// a new empty instance together with the job handle.
        /// </summary>
        private VendorCodeStruct _vendorCode;

        /// <summary>
        /// FlexWrapperDongle constructor, resolves the proxy and time service URLs
        /// </summary>
        public FlexWrapperDongle()
        {
            try
            {
                // The proxy and time URLs share one decrypted base. Any exception here is only
                // written to the console, leaving both URLs null.
                var baseUrl = Decrypt("");
                m_proxyURL = baseUrl + "/flexeraproxy.php";
                m_timeURL = baseUrl + "/GetTimeLocation.php";
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error during initialization FlexWrapperDongle: " + ex.Message);
            }
        }

        public string FulfillmentId { get; set; }

        /// <summary>
        /// A job counts as created when the handle's Value is a non-zero pointer; CreateJob and
        /// InitJob fill it in, and FreeJob replaces the handle so this reads false again.
        /// </summary>
        public bool JobCreated => !_jobHandle.Equals(null) && !_jobHandle.Value.Equals(IntPtr.Zero);

        /// <summary>
        /// True once InitHandle has stored its handle array, even if the later set-property or
        /// flexinit steps in InitHandle returned an error.
        /// </summary>
        public bool Initialized => _initHandles != null && _initHandles.Length > 0;

        /// <summary>
        /// Prefers the native library's error text for the current job and falls back to the enum's
        /// description. With no job created, GetErrorString returns an empty string, so the
        /// description is used.
        /// </summary>
        private string GetExceptionString(Enum @enum)
        {
            var errorMessage = GetErrorString();
            return !(errorMessage.Length > 0) ? @enum.GetDescriptionForEnum() : errorMessage;
        }

        /// <summary>
        /// Builds the ForeignData attached to failed native calls: the numeric enum value, the enum
        /// description, and an XML document wrapping the native error text (or the description if
        /// that is empty) in an ApiError element. If the text contains XML markup characters such
        /// as '&lt;' or '&amp;', LoadXml throws and the caller's catch handles it.
        /// </summary>
        private ForeignData GetForeignData(ResultEnum @enum)
        {
            string str = this.GetErrorString();
            if (str.Length <= 0)
                str = @enum.GetDescriptionForEnum();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml("<ApiError>" + str + "</ApiError>");
            return new ForeignData()
            {
                foreignError = (int)@enum,
                foreignMessage = @enum.GetDescriptionForEnum(),
                failedResponse = xmlDocument
            };
        }

        /// <summary>
        /// Three native steps, each run only if the previous one returned Success: create a
        /// property handle, set its SetFlags property to the EncodedCallEmbedded value, then call
        /// lc_flexinit with the handle array. The first non-success code is returned.
        /// </summary>
        private InitResultEnum InitHandle()
        {
            var initPropertyHandle = new InitPropertyHandleStruct();
            var initPropertyHandle2 = new InitPropertyTypeStruct
            {
                Value = Convert.ToInt32(InitPropertyTypeEnum.SetFlags)
            };
            var initPropertyHandle3 = new InitValueTypeStruct
            {
                Value = InitValueTypeEnum.EncodedCallEmbedded
            };
            var initResult = (InitResultEnum)FlexSignatures.lc_flexinit_property_handle_create(ref initPropertyHandle);
            if (!initResult.Equals(InitResultEnum.Success)) return initResult;
            // The array is stored before the set and flexinit calls, so if either of them fails
            // Initialized is already true and a later Initialize will not call InitHandle again.
            _initHandles = new[] { initPropertyHandle };
            initResult = (InitResultEnum)FlexSignatures.lc_flexinit_property_handle_set(_initHandles, initPropertyHandle2, initPropertyHandle3);
            return !initResult.Equals(InitResultEnum.Success) ? initResult : (InitResultEnum)FlexSignatures.lc_flexinit(_initHandles);
        }

        /// <summary>
        /// Starts from empty job and vendor structures and lets lc_new_job fill both through their
        /// ref parameters. Any managed exception, for example from the P/Invoke layer, is logged
        /// and mapped to Failed.
        /// </summary>
        private ResultEnum CreateJob()
        {
            try
            {
                _jobHandle = new JobHandleStruct();
                _vendorCode = new VendorCodeStruct();
                return (ResultEnum)FlexSignatures.lc_new_job(_jobHandle, null, ref _vendorCode, ref _jobHandle);
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return ResultEnum.Failed;
            }
        }

        /// <summary>
        /// Alternative to CreateJob that starts a job with lc_init for a named vendor, passing the
        /// name as an unmanaged ANSI string. It reuses whatever is currently in _vendorCode.
        /// </summary>
        private ResultEnum InitJob(string VendorName)
        {
            try
            {
                _jobHandle = new JobHandleStruct();
                var lmCharPtr = new LmCharPtrStruct
                {
                    Value = StringToHGlobalAnsi(VendorName)
                };
                return (ResultEnum)FlexSignatures.lc_init(_jobHandle, lmCharPtr, ref _vendorCode, ref _jobHandle);
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return ResultEnum.Failed;
            }
        }

     

        /// <summary>
        /// Points the job's LicensePath attribute at the given folder. It returns
        /// LicencePathPointerNull for a null or empty path and JobHandleNull if no job exists, so
        /// it must run after CreateJob.
        /// </summary>
        private ResultEnum SetAttributes(string licensePath)
        {
            try
            {
                if (string.IsNullOrEmpty(licensePath)) return ResultEnum.LicencePathPointerNull;
                if (!JobCreated) return ResultEnum.JobHandleNull;
                var resultEnum = (ResultEnum)FlexSignatures.lc_set_attr(_jobHandle, AttributeEnum.LicensePath, new LmAValTypeStruct
                {
                    Value = StringToHGlobalAnsi(licensePath)
                });
                // Passes the native code through unchanged, so callers see the exact native
                // failure value.
                return resultEnum.Equals(ResultEnum.Success) ? ResultEnum.Success : resultEnum;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return ResultEnum.Failed;
            }
        }

        /// <summary>
        /// Same checks as SetAttributes, but sets the job's License attribute to a single license
        /// file instead of a search path; CheckoutDongleFile calls it just before checkout.
        /// </summary>
        private ResultEnum SetLicenseFile(string LicenseFile)
        {
            try
            {
                if (string.IsNullOrEmpty(LicenseFile)) return ResultEnum.LicencePathPointerNull;
                if (!JobCreated) return ResultEnum.JobHandleNull;

                var resultEnum = (ResultEnum)FlexSignatures.lc_set_attr(_jobHandle, AttributeEnum.License, new LmAValTypeStruct
                {
                    Value = StringToHGlobalAnsi(LicenseFile)
                });

                return resultEnum.Equals(ResultEnum.Success) ? ResultEnum.Success : resultEnum;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return ResultEnum.Failed;
            }
        }

        /// <summary>
        /// Undoes InitHandle: lc_flexinit_cleanup first, then freeing the property handle. It stops
        /// at the first failure without clearing _initHandles, so a later Cleanup can retry. With
        /// nothing initialized it reports Success.
        /// </summary>
        private ResultEnum CleanupHandle()
        {
            if (!Initialized) return ResultEnum.Success;
            var resultEnum = (ResultEnum)FlexSignatures.lc_flexinit_cleanup(ref _initHandles);
            if (!resultEnum.Equals(ResultEnum.Success)) return resultEnum;
            resultEnum = (ResultEnum)FlexSignatures.lc_flexinit_property_handle_free(ref _initHandles);
            if (!resultEnum.Equals(ResultEnum.Success)) return resultEnum;
            _initHandles = null;
            return ResultEnum.Success;
        }

        /// <summary>
        /// Frees the native job if one exists, then replaces the handle and vendor code with new
        /// empty structures so JobCreated turns false and the next Initialize creates a fresh job.
        /// Cleanup calls it before CleanupHandle so the job is released before the init handles.
        /// </summary>
        private ResultEnum FreeJob()
        {
            try
            {
                if (!JobCreated) return ResultEnum.Success;
                FlexSignatures.lc_free_job(_jobHandle);
                _jobHandle = new JobHandleStruct();
                _vendorCode = new VendorCodeStruct();
                return ResultEnum.Success;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return ResultEnum.Failed;
            }
        }

        /// <summary>
        /// Asks the native library for the last error text of the current job. It returns an empty
        /// string when no job exists and the literal "Invalid Handle" when the native call returns
        /// a null pointer.
        /// </summary>
        private string GetErrorString()
        {
            if (!JobCreated) return string.Empty;
            var ptr = FlexSignatures.lc_errstring(_jobHandle);
            return ptr == IntPtr.Zero ? "Invalid Handle" : PtrToStringAnsi(ptr);
        }

        /// <summary>
        /// Reads the machine host id through GenerateMachineId and returns the first hostId element
        /// found under result/hostIds in the XML that XmlResult.InnerXml yields. It returns an
        /// empty string when there is no result element. Any exception, such as a missing hostIds
        /// element, is logged and also yields an empty string.
        /// </summary>
        public string GetNodeLockId()
        {
            try
            {
                var HostIDInnerXml = GenerateMachineId().InnerXml;
                var doc = new XmlDocument();
                doc.LoadXml(HostIDInnerXml);
                var resultElem = doc.DocumentElement["result"];
                if (resultElem == null)
                    return string.Empty;
                var hostIdsElems = resultElem["hostIds"];
                return hostIdsElems["hostId"].InnerText;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Same XML walk as GetNodeLockId, but over GenerateDongleId, so it returns the first
        /// dongle host id or an empty string.
        /// </summary>
        public string GetDongleId()
        {
            try
            {
                var doc = new XmlDocument();
                var HostIDInnerXml = GenerateDongleId().InnerXml;
                doc.LoadXml(HostIDInnerXml);
                var resultElem = doc.DocumentElement["result"];
                if (resultElem == null)
                    return string.Empty;
                var hostIdsElems = resultElem["hostIds"];
                return hostIdsElems["hostId"].InnerText;

            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// The finalizer passes false, so it never calls Cleanup; native job and init handles are
        /// released only through an explicit Dispose or Cleanup call.
        /// </summary>
        ~FlexWrapperDongle()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs Cleanup and then suppresses finalization, since nothing is left for the finalizer
        /// to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by _disposed so repeated calls are harmless. Only the disposing path touches
        /// native state, through Cleanup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
                Cleanup();

            _disposed = true;
        }

        /// <summary>
        /// Activates a license online and stores the returned license files. The flow is: validate
        /// the id, make sure the native job exists, pick the license folder, get a node-lock id,
        /// post client details to the proxy's activateproduct call, and on success replace the
        /// folder's .lic files. Errors use these codes: -6 for a missing id or a local exception,
        /// -1/-3/-7 echoed from the server, -5 for any other server error, and -3 for a failed file
        /// write.
        /// </summary>
        public XmlResult ActivateProduct(string activationId, string nodeLockId = "", string path = "")
        {
            XmlResult XMLResult = new XmlResult();
            XMLResult.success = false;
            try
            {
                
                if (string.IsNullOrEmpty(activationId))
                {
                    XMLResult.success = false;
                    XMLResult.error = -6;
                    XMLResult.errorMessage = "Please enter activation ID.";
                    return XMLResult;
                }
                try
                {
                    if (!Initialized || !JobCreated)
                    {
                        Initialize();
                    }
                    // An empty or blank path falls back to LicensePath plus name and version; for
                    // example "App" and "2.0" give LicensePath\App2.0. A caller-supplied path is
                    // used as given.
                    if (path.Trim() == "")
                    {
                        if (m_softwarename != null && m_softwareversion != null)
                        {
                            path = m_softwarename + m_softwareversion;
                        }
                        path = Path.Combine(this.LicensePath, path);
                    }
                    CommonLib.CreateDirectory(path);

                    // Without a caller-supplied node-lock id, the machine's first host id from the
                    // native library is sent to the server.
                    if (nodeLockId == null || nodeLockId.Trim() == "")
                    {
                        nodeLockId = GetNodeLockId();
                    }
                    NameValueCollection postData = new NameValueCollection();

                    // true makes UpdateClientInfo also collect user, network, IP, CPU, OS and disk
                    // model details; deactivation sends the same keys with empty values.
                    UpdateClientInfo(postData, nodeLockId, true);
                    postData.Add("activationId", activationId);

                    using (WebClient client = new WebClient())
                    {
                        client.Headers.Add("User-Agent", "FlexNet/1.0");
                        client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        // Process-wide setting: it stops the posted form from waiting on an
                        // Expect: 100-continue handshake. It affects every later
                        // ServicePointManager-based request in the process, not just this client.
                        ServicePointManager.Expect100Continue = false;
                        var byRemoteInfo = client.UploadValues(m_proxyURL + "?call=activateproduct", postData);
                        // The reply bytes are decoded with the platform default encoding before
                        // JSON parsing.
                        var data = Encoding.Default.GetString(byRemoteInfo);
                        var settings = new JsonSerializerSettings
                        {
                            MissingMemberHandling = MissingMemberHandling.Ignore
                        };

                        var myDeserializedClass = JsonConvert.DeserializeObject<ActivateResponse>(data);
                        if (myDeserializedClass != null)
                        {
                            var Result_status = myDeserializedClass.Status;
                            // The status comparison is exact and case-sensitive, so only the
                            // string "Success" counts. A Success reply with null ActivatedData
                            // returns with success still false and no result document.
                            if (Result_status.CompareTo("Success") == 0)
                            {
                                if (myDeserializedClass.ActivatedData != null)
                                {
                                    XMLResult.success = true;
                                    XmlDocument doc = new XmlDocument();
                                    var response = new StringBuilder();
                                    var dirInfo = new DirectoryInfo(path);

                                    // Every existing .lic file in the folder is deleted before the
                                    // new ones are written, so the folder ends up holding only
                                    // this activation's licenses.
                                    foreach (var file in dirInfo.GetFiles())
                                    {
                                        if (file.Extension.ToLower() == ".lic")
                                        {
                                            File.Delete(file.FullName);
                                        }
                                    }

                                    response.Append("<fulfillmentIds>");
                                    foreach (var FulfillmentData in myDeserializedClass.ActivatedData)
                                    {
                                        // The public FulfillmentId property is overwritten for
                                        // each fulfillment, so after the loop it holds the last
                                        // one processed.
                                        FulfillmentId = FulfillmentData.fulfillmentId;

                                        foreach (var fileInfo in FulfillmentData.licenseFiles)
                                        {
                                            // The file is named after the fulfillment id, so
                                            // several license texts in one fulfillment all write
                                            // to the same file, and each later one replaces the
                                            // earlier.
                                            var fileName = Path.Combine(path, FulfillmentId + ".lic");

                                            try
                                            {
                                                // Rejects ids that would place the file outside the
                                                // license folder. For example, with folder
                                                // C:\Lic\App2.0 and id "..\x", the full path is
                                                // C:\Lic\x.lic, which does not start with
                                                // "C:\Lic\App2.0\", so an IOException is raised and
                                                // handled by the catch below.
                                                if (!IsInsideFolder(path, fileName))
                                                {
                                                    throw new IOException("Invalid fulfillment ID: " + FulfillmentId);
                                                }
                                                Internal.WriteFile(fileName, fileInfo.licenseText);
                                                response.Append("<fileLocation>" + fileName + "</fileLocation>");
                                                response.Append("<fulfillmentId>" + FulfillmentId + "</fulfillmentId>");
                                                response.Append("<UniqueId>" + FulfillmentData.uniqueId + "</UniqueId>");

                                            }
                                            catch (Exception ex)
                                            {
                                                // When a file cannot be written, the seat just taken
                                                // is returned by deactivating that fulfillment, and
                                                // the message tells the user whether the return
                                                // worked.
                                                var res = DeActivateProduct(FulfillmentId, FulfillmentData.uniqueId, activationId);

                                                XMLResult.errorMessage = "Failed to write the license file due to an error:\n" + ex.Message + ".";

                                                if (res.success)
                                                {
                                                    XMLResult.errorMessage += "\n\nPlease run EEMS as administrator and activate the license again.";
                                                }
                                                else
                                                {
                                                    XMLResult.errorMessage += "\nAdditionally, returning the seat failed. Please contact EVRALIX for support.";
                                                }

                                                XMLResult.error = -3;
                                                XMLResult.success = false;
                                                // break leaves only the inner loop over license
                                                // files; later fulfillments are still processed and
                                                // appended, but success stays false and error stays
                                                // -3.
                                                break;
                                            }
                                        }
                                    }

                                    response.Append("</fulfillmentIds>");
                                    // The collected elements are parsed as one document. Ids or
                                    // paths containing XML markup characters make LoadXml throw,
                                    // which the inner catch turns into error -6.
                                    doc.LoadXml(response.ToString());
                                    XMLResult.result = doc;
                                }
                                return XMLResult;
                            }
                            else
                            {

                                XMLResult.success = false;
                                // For server code -1 with failure details, the full failedData
                                // list is kept as XML in foreignData, and the user message is the
                                // first entry's reason.
                                if (myDeserializedClass.Error == -1)
                                {
                                    XMLResult.error = -1;
                                    if (myDeserializedClass.Exception.failedData != null)
                                    {
                                        XMLResult.success = false;
                                        XMLResult.foreignData = new ForeignData()
                                        {
                                            foreignError = 1,
                                            foreignMessage = myDeserializedClass.Exception.statusInfo.reason,
                                            failedResponse = myDeserializedClass.Exception.failedData.SerializeToXml()
                                        };
                                        XMLResult.errorMessage = myDeserializedClass.Exception.failedData[0].reason;
                                    }
                                }
                                else if (myDeserializedClass.Error == -3)
                                {
                                    XMLResult.error = -3;
                                    XMLResult.errorMessage = MessagesResource.FNOError;
                                }
                                else if (myDeserializedClass.Error == -7)
                                {
                                    XMLResult.error = -7;
                                    XMLResult.errorMessage = MessagesResource.PhpError;
                                }
                                else
                                {
                                    XMLResult.error = -5;
                                    XMLResult.errorMessage = MessagesResource.FailedActivation;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Local failures inside the main flow (I/O, network, JSON, XML) become error
                    // -6 with the exception text; the outer catch below only fills the message and
                    // logs.
                    XMLResult.success = false;
                    XMLResult.error = -6;
                    XMLResult.errorMessage = ex.Message;
                }
            }
            catch (Exception ex)
            { 
                XMLResult.success = false; 
                XMLResult.errorMessage = ex.Message; 
                WriteLog(ex.Message); 
            }
            return XMLResult;
        }

        /// <summary>
        /// Normalizes both paths with GetFullPath and compares them case-insensitively, after
        /// making sure the base ends with a separator. The separator prevents a sibling such as
        /// C:\Lic\App2.0x\a.lic from matching the base C:\Lic\App2.0.
        /// </summary>
        private static bool IsInsideFolder(string folder, string file)
        {
            var baseDir = Path.GetFullPath(folder);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            return Path.GetFullPath(file).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns a seat through the proxy's deactivateproduct call and removes matching local
        /// files. fulfillmentId and uniqueId are required (error -6 if either is empty), and the
        /// activation id is sent as given. Server error codes map the same way as in
        /// ActivateProduct, with -5 using the deactivation message.
        /// </summary>
        public XmlResult DeActivateProduct(string fulfillmentId, string uniqueId, string activationID)
        {
            XmlResult XMLResult = new XmlResult();

            XMLResult.success = false;
            try
            {
                if (string.IsNullOrEmpty(fulfillmentId))
                {
                    XMLResult.success = false;
                    XMLResult.error = -6;
                    XMLResult.errorMessage = "Please enter fulfillment ID.";
                    return XMLResult;
                }
                if (string.IsNullOrEmpty(uniqueId))
                {
                    XMLResult.success = false;
                    XMLResult.error = -6;
                    XMLResult.errorMessage = "Please enter unique ID.";
                    return XMLResult;
                }
                if (!string.IsNullOrEmpty(fulfillmentId) && !string.IsNullOrEmpty(uniqueId))
                {

                    // path starts empty, so it always resolves to LicensePath plus the current
                    // name and version; deactivation cannot target a custom folder passed to
                    // ActivateProduct.
                    var path = "";
                    try
                    {

                        if (!Initialized || !JobCreated)
                        {
                            Initialize();
                        }
                        if (path.Trim() == "")
                        {
                            if (m_softwarename != null && m_softwareversion != null)
                            {
                                path = m_softwarename + m_softwareversion;
                            }
                            path = Path.Combine(this.LicensePath, path);
                        }

                        NameValueCollection postData = new NameValueCollection();
                        var HostID_Flexera_Generated = GetNodeLockId();
                        // Without the client-info flag, only the host id, release number and
                        // paging fields carry values; the machine-detail keys are sent empty.
                        UpdateClientInfo(postData, HostID_Flexera_Generated);

                        postData.Add("fulfillmentId", fulfillmentId);
                        postData.Add("uniqueId", uniqueId);
                        postData.Add("Activation_ID", activationID);

                        ServicePointManager.Expect100Continue = false;

                        using (WebClient client = new WebClient())
                        {
                            client.Headers.Add("User-Agent", "FlexNet/1.0");
                            client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                            var byRemoteInfo = client.UploadValues(m_proxyURL + "?call=deactivateproduct", postData);
                            var data = Encoding.Default.GetString(byRemoteInfo);
                            var settings = new JsonSerializerSettings
                            {
                                MissingMemberHandling = MissingMemberHandling.Ignore
                            };
                            var myDeserializedClass = JsonConvert.DeserializeObject<DeactivateResponse>(data);

                            if (myDeserializedClass != null)
                            {
                                var Result_status = myDeserializedClass.Status;
                                if (Result_status.CompareTo("Success") == 0)
                                {
                                    XMLResult.success = true;
                                    if (myDeserializedClass.ReturnedData != null)
                                    {
                                        // The server's returned data, when present, is passed back
                                        // serialized as XML in result.
                                        XMLResult.result = myDeserializedClass.ReturnedData.SerializeToXml();
                                    }

                                    var dirInfo = new DirectoryInfo(path);
                                    // Files are matched by substring on the full path, so any file
                                    // whose path contains the id is deleted. For example, id "F1"
                                    // also matches F10.lic, and it would match every file if the
                                    // id appeared in the folder path itself.
                                    foreach (var file in dirInfo.GetFiles())
                                    {
                                        if (file.FullName.Contains(fulfillmentId))
                                        {
                                            File.Delete(file.FullName);
                                        }
                                    }
                                }
                                else
                                {
                                    XMLResult.success = false;
                                    if (myDeserializedClass.Error == -1)
                                    {
                                        XMLResult.error = -1;
                                        if (myDeserializedClass.Exception.failedData != null)
                                        {
                                            XMLResult.foreignData = new ForeignData()
                                            {
                                                foreignError = 1,
                                                foreignMessage = myDeserializedClass.Exception.statusInfo.reason,
                                                failedResponse = myDeserializedClass.Exception.failedData.SerializeToXml()
                                            };
                                            XMLResult.errorMessage = myDeserializedClass.Exception.failedData[0].reason;
                                        }
                                    }
                                    else if (myDeserializedClass.Error == -3)
                                    {
                                        XMLResult.error = -3;
                                        XMLResult.errorMessage = MessagesResource.FNOError;
                                    }
                                    else if (myDeserializedClass.Error == -7)
                                    {
                                        XMLResult.error = -7;
                                        XMLResult.errorMessage = MessagesResource.PhpError;
                                    }
                                    else
                                    {
                                        XMLResult.error = -5;
                                        XMLResult.errorMessage = MessagesResource.FailedDeactivation;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        XMLResult.success = false;
                        XMLResult.error = -6;
                        XMLResult.errorMessage = ex.Message;
                    }
                }
                return XMLResult;
            }
            catch (Exception ex)
            {
                XMLResult.success = false;
                XMLResult.error = -6;
                XMLResult.errorMessage = ex.Message;
            }
            return XMLResult;
        }

        /// <summary>
        /// Only stores the values. A job already created keeps the license path attribute it got
        /// from the earlier Initialize until Cleanup runs, but later path and log folder
        /// calculations use the new values.
        /// </summary>
        public void InitializeSoftware(string softwarename,string softwareversion)
        {
            m_softwarename = softwarename;
            m_softwareversion = softwareversion;
        }

        /// <summary>
        /// Creates the license folder, creates the init handle if it is missing, and creates a job
        /// and sets its license path only when no job exists. It then sets the log path. Failures
        /// are logged but not returned; callers detect them through Initialized, JobCreated or the
        /// failing native call that follows.
        /// </summary>
        public void Initialize()
        {
            try
            {
                var path = Path.Combine(this.LicensePath, m_softwarename + m_softwareversion);
                CommonLib.CreateDirectory(path);

                // InitHandle's return code is not examined here; a partial failure still leaves
                // Initialized true, as noted in InitHandle.
                if (!Initialized) InitHandle();
                if (!JobCreated)
                {
                    var resultEnum = CreateJob();
                    if (!resultEnum.Equals(ResultEnum.Success))
                        WriteLog(GetExceptionString(resultEnum));

                    resultEnum = SetAttributes(path);

                    if (!resultEnum.Equals(ResultEnum.Success))
                        WriteLog(GetExceptionString(resultEnum));
                }
                // Runs last, so on the very first Initialize any WriteLog calls made above find
                // m_logfile empty and write nothing.
                GetLogPath();
            }
            catch (Exception ex) { WriteLog(ex.Message); }
        }

        /// <summary>
        /// Builds the log file path under the per-user local application data folder, using a
        /// subfolder named after the software name plus version and a fixed file name, and creates
        /// the folder. Any failure sets m_logfile back to empty, which switches logging off.
        /// </summary>
        private void GetLogPath()
        {
            try
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                path = System.IO.Path.Combine(path, "EVRALIX");
                path = System.IO.Path.Combine(path, m_softwarename + m_softwareversion);
                CommonLib.CreateDirectory(path);
                m_logfile = System.IO.Path.Combine(path, "PELRIRIO1.log");
            }
            catch
            {
                m_logfile = "";
            }
        }

        /// <summary>
        /// Same steps as the parameterless Initialize, after storing the name, version and release
        /// number. If a job already exists, its license path attribute is not updated to the new
        /// folder.
        /// </summary>
        public void Initialize(string softwarename, string softwareversion, string relNo)
        {
            try
            {
                m_softwarename = softwarename;
                m_softwareversion = softwareversion;
                ReleaseNo = relNo;
                var path = Path.Combine(this.LicensePath, m_softwarename + m_softwareversion);
                CommonLib.CreateDirectory(path);

                if (!Initialized) InitHandle();
                if (!JobCreated)
                {
                    var resultEnum = CreateJob();
                    if (!resultEnum.Equals(ResultEnum.Success))
                        WriteLog(GetExceptionString(resultEnum));

                    resultEnum = SetAttributes(path);

                    if (!resultEnum.Equals(ResultEnum.Success))
                        WriteLog(GetExceptionString(resultEnum));
                }
                GetLogPath();
            }
            catch (Exception ex) { WriteLog(ex.Message); }
        }

        /// <summary>
        /// Appends one line made of a local timestamp, a space and the message, opening and closing
        /// the file on each call. All I/O errors are swallowed, so logging never changes a method's
        /// outcome.
        /// </summary>
        private void WriteLog(string msg)
        {
            try
            {
                if (m_logfile == "")
                    return;
                string timeStampInfo = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg;
                using (StreamWriter outFile = new StreamWriter(m_logfile, true))
                {
                    outFile.WriteLine(timeStampInfo);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns a checked-out feature to the native library for the current job, creating the
        /// job first if needed. An empty feature raises an exception that becomes error -1 with the
        /// enum's description as the message.
        /// </summary>
        public XmlResult CheckIn(string feature)
        {
            XmlResult XmlResult = new XmlResult();

            try
            {
                if (string.IsNullOrEmpty(feature)) throw new Exception(ResultEnum.FeaturePointerNull.GetDescriptionForEnum());
                if (!Initialized || !JobCreated)
                {
                    Initialize();
                }

                // The feature name is passed as an unmanaged ANSI string, with a flag value of 0.
                FlexSignatures.lc_checkin(_jobHandle, new LmCharPtrStruct
                {
                    Value = StringToHGlobalAnsi(feature)
                }, 0);



                XmlResult.success = ResultEnum.Success.Equals(ResultEnum.Success);
                if (!XmlResult.success) XmlResult.foreignData = GetForeignData(ResultEnum.Success);

            }

            catch (Exception ex)
            {
                XmlResult.success = false;
                XmlResult.error = -1;
                XmlResult.errorMessage = ex.Message;
                WriteLog(ex.Message);
            }
            return XmlResult;
        }


        /// <summary>
        /// Both methods delegate to the shared encryption instance created with the class.
        /// </summary>
        public string Decrypt(string strInput)
        {
            return encryption.Decrypt(strInput);
        }
        public string Encrypt(string strInput)
        {
            return encryption.Encrypt(strInput);
        }


        /// <summary>
        /// Fills the form fields the proxy expects on activation, deactivation and product queries.
        /// All keys are always added so the server sees the same set. Organization and location are
        /// always empty, and the host id is sent under two keys. Because the Add calls come after
        /// the optional collection, an exception from any machine query means no keys are added at
        /// all.
        /// </summary>
        private void UpdateClientInfo(NameValueCollection nav, string HostID_Flexera_Generated, bool IsGetClientInfo = false)
        {
            try
            {
                var UserName = "";
                var Network_name = "";
                var LocalIPAddress = "";
                var CPUProcessorInfo = "";
                var PlatformName = "";
                var Organization = "";
                var Locaction = "";
                var HardDiskSerialNumber = "";
                if (IsGetClientInfo)
                {
                    UserName = Internal.getUserName();
                    Network_name = Internal.getNetworkName();
                    LocalIPAddress = Internal.getLocalIPAddress();
                    CPUProcessorInfo = Internal.getProcessorInfo();
                    PlatformName = Internal.getOperatingSystemInfo();
                    HardDiskSerialNumber = Internal.identifier("Win32_DiskDrive", "Model");
                }
                // Paging is fixed at one item on page one.
                nav.Add("batchSize", "1");
                nav.Add("pageNumber", "1");
                nav.Add("Local_PC_User_Name", UserName);
                nav.Add("Local_PC_Network_Name", Network_name);
                nav.Add("Local_PC_IP", LocalIPAddress);
                nav.Add("Local_PC_Organization", Organization);
                nav.Add("Local_PC_Location", Locaction);
                nav.Add("Local_PC_CPU_ID", CPUProcessorInfo);
                nav.Add("HDD_Serial", HardDiskSerialNumber);
                nav.Add("Platform_OS", PlatformName);
                nav.Add("HostID_Flexera_Generated", HostID_Flexera_Generated);
                nav.Add("disk_serial_num", HostID_Flexera_Generated);
                nav.Add("ReleaseNo", ReleaseNo);
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
            }
        }

        /// <summary>
        /// Queries fulfillment details through the proxy's getinfo call. An activation id takes
        /// priority and is sent under two key names; otherwise the fulfillment id is used, and with
        /// neither, both keys are posted with null values. On a Success reply with data, each
        /// fulfillment becomes a fulfillmentID element with optional dates, the unique id and
        /// product seat counts.
        /// </summary>
        public XmlResult GetInfo2(string activationId, string fulfillmentId)
        {
            XmlResult XmlResult = new XmlResult();
            try
            {
                using (WebClient client = new WebClient())
                {
                    try
                    {
                        client.Headers.Add("User-Agent", "FlexNet/1.0");
                        client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                        NameValueCollection postData = new NameValueCollection();
                        if (activationId != null && activationId != "")
                        {
                            postData.Add("activationId", activationId);
                            postData.Add("Activation_ID", activationId.ToString());
                        }
                        else if (fulfillmentId != null && fulfillmentId != "")
                        {
                            postData.Add("fulfillmentId", fulfillmentId);
                        }
                        else
                        {
                            postData.Add("activationId", null);
                            postData.Add("fulfillmentId", null);
                        }
                        ServicePointManager.Expect100Continue = false;

                        // Process-wide: from here on every ServicePointManager-based connection in
                        // the process is limited to TLS 1.2.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        var byRemoteInfo = client.UploadValues(m_proxyURL + "?call=getinfo", postData);
                        var data = Encoding.Default.GetString(byRemoteInfo);
                        var settings = new JsonSerializerSettings
                        {
                            MissingMemberHandling = MissingMemberHandling.Ignore
                        };

                        // Unlike ActivateProduct and DeActivateProduct, this call passes the
                        // settings, so JSON members without a matching property are ignored
                        // instead of raising an error.
                        var myDeserializedClass = JsonConvert.DeserializeObject<GetInfoResponse>(data, settings);
                        if (myDeserializedClass != null)
                        {
                            var Result_status = myDeserializedClass.Status;
                            // A Success reply without ReturnedData falls to the error branch
                            // below, where the server's Error value decides the code.
                            if ((Result_status.CompareTo("Success") == 0) && (myDeserializedClass.ReturnedData != null))
                            {
                                XmlDocument doc = new XmlDocument();
                                var response = new StringBuilder("<fulfillmentInfo>");
                                foreach (var FulfillmentData in myDeserializedClass.ReturnedData)
                                {
                                    response.Append("<fulfillmentID>");
                                    response.Append("<id>" + FulfillmentData.id + "</id>");

                                    if (FulfillmentData.fulfillmentDate != null)
                                    {
                                        response.Append("<fulfillmentDate>" + FulfillmentData.fulfillmentDate + "</fulfillmentDate>");
                                    }
                                    if (FulfillmentData.uniqueId != null)
                                    {
                                        response.Append("<uniqueId>" + FulfillmentData.uniqueId + "</uniqueId>");

                                    }

                                    if (FulfillmentData.expirationDate != null)
                                        response.Append("<expirationDate>" + FulfillmentData.expirationDate + "</expirationDate>");

                                    if (FulfillmentData.versionDate != null)
                                        response.Append("<versionDate>" + FulfillmentData.versionDate + "</versionDate>");

                                    response.Append("<product>");

                                    // product is read without a null check; a fulfillment without
                                    // product data throws, and the inner catch reports it as error
                                    // -6.
                                    response.Append("<productName>" + FulfillmentData.product.productName + "</productName>");
                                    response.Append("<productVersion>" + FulfillmentData.product.productVersion + "</productVersion>");
                                    response.Append("<seatsUsed>" + FulfillmentData.product.seatsUsed + "</seatsUsed>");
                                    response.Append("<seatsAvailable>" + FulfillmentData.product.seatsAvailable + "</seatsAvailable>");
                                    response.Append("<seatsTotal>" + FulfillmentData.product.seatsTotal + "</seatsTotal>");
                                    response.Append("</product>");
                                    response.Append("</fulfillmentID>");
                                }
                                response.Append("</fulfillmentInfo>");

                                doc.LoadXml(response.ToString());
                                XmlResult.result = doc;
                            }
                            else
                            {
                                XmlResult.success = false;
                                if (myDeserializedClass.Error == -1)
                                {
                                    // For server code -1, the Exception field is used both as the
                                    // message and, serialized to XML, as the failed response.
                                    XmlResult.foreignData = new ForeignData()
                                    {
                                        foreignError = -1,
                                        foreignMessage = myDeserializedClass.Exception,
                                        failedResponse = myDeserializedClass.Exception.SerializeToXml()
                                    };
                                    XmlResult.error = -1;
                                    XmlResult.errorMessage = myDeserializedClass.Exception;
                                }
                                else if (myDeserializedClass.Error == -3)
                                {
                                    XmlResult.error = -3;
                                    XmlResult.errorMessage = MessagesResource.FNOError;
                                }
                                else if (myDeserializedClass.Error == -7)
                                {
                                    XmlResult.error = -7;
                                    XmlResult.errorMessage = MessagesResource.PhpError;
                                }
                                else
                                {
                                    XmlResult.error = -5;
                                    XmlResult.errorMessage = MessagesResource.GetInfoError;
                                }
                            }
                        }
                    }
                    catch (WebException ex)
                    {
                        // On HTTP errors the response body is read as the error message and
                        // logged. error and success are not set in this branch.
                        using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                        {
                            var result = reader.ReadToEnd();
                            XmlResult.errorMessage = result;
                            WriteLog(result);
                        }
                    }
                    catch (Exception ex)
                    {
                        XmlResult.success = false;
                        XmlResult.error = -6;
                        XmlResult.errorMessage = ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                XmlResult.success = false;
                XmlResult.errorMessage = ex.Message;
                WriteLog(ex.Message);
            }
            return XmlResult;
        }

        /// <summary>
        /// Like GetInfo2 but uses the proxy's getproductinfo call, filters by activation id and
        /// host id, and also passes the host id through UpdateClientInfo. The XML additionally
        /// carries license text and state, and every scalar field is added only when it is
        /// non-null.
        /// </summary>
        public XmlResult GetProductInfo2(string activationId, string hostId)
        {
            XmlResult XmlResult = new XmlResult();
            try
            {
                {
                    NameValueCollection postData = new NameValueCollection();
                    if (activationId != null && activationId != "")
                    {
                        postData.Add("activationId", activationId);
                    }
                    if (hostId != null && hostId != "")
                        postData.Add("hostId", hostId);

                    // Without the client-info flag, only the host id, release and paging fields
                    // carry values here.
                    UpdateClientInfo(postData, hostId);

                    ServicePointManager.Expect100Continue = false;

                    using (WebClient client = new WebClient())
                    {
                        client.Headers.Add("User-Agent", "FlexNet/1.0");
                        client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        var byRemoteInfo = client.UploadValues(m_proxyURL + "?call=getproductinfo", postData);
                        var data = Encoding.Default.GetString(byRemoteInfo);
                        var settings = new JsonSerializerSettings
                        {
                            MissingMemberHandling = MissingMemberHandling.Ignore
                        };
                        var myDeserializedClass = JsonConvert.DeserializeObject<GetInfoResponse>(data, settings);
                        if (myDeserializedClass != null)
                        {
                            var Result_status = myDeserializedClass.Status;
                            // ReturnedData is not null-checked on this path; a Success reply with
                            // no list throws, and the catch below turns that into error -6.
                            if (Result_status.CompareTo("Success") == 0)
                            {
                                XmlDocument doc = new XmlDocument();
                                var response = new StringBuilder("<fulfillmentInfo>");
                                foreach (var FulfillmentData in myDeserializedClass.ReturnedData)
                                {
                                    response.Append("<fulfillmentID>");
                                    if (FulfillmentData.id != null)
                                    {
                                        response.Append("<id>" + FulfillmentData.id + "</id>");
                                    }
                                    if (FulfillmentData.uniqueId != null)
                                    {
                                        response.Append("<uniqueId>" + FulfillmentData.uniqueId + "</uniqueId>");
                                    }
                                    if (FulfillmentData.licenseText != null)
                                    {
                                        // License text is inserted as-is, so text containing '<'
                                        // or '&' makes the LoadXml call below throw, which ends in
                                        // error -6.
                                        response.Append("<licenseText>" + FulfillmentData.licenseText + "</licenseText>");
                                    }
                                    if (FulfillmentData.fulfillmentDate != null)
                                    {
                                        response.Append("<fulfillmentDate>" + FulfillmentData.fulfillmentDate + "</fulfillmentDate>");
                                    }
                                    if (FulfillmentData.expirationDate != null)
                                        response.Append("<expirationDate>" + FulfillmentData.expirationDate + "</expirationDate>");

                                    if (FulfillmentData.versionDate != null)
                                        response.Append("<versionDate>" + FulfillmentData.versionDate + "</versionDate>");

                                    if (FulfillmentData.state != null)
                                    {
                                        response.Append("<state>" + FulfillmentData.state + "</state>");
                                    }
                                    response.Append("<product>");
                                    response.Append("<productName>" + FulfillmentData.product.productName + "</productName>");
                                    response.Append("<productVersion>" + FulfillmentData.product.productVersion + "</productVersion>");
                                    response.Append("<seatsUsed>" + FulfillmentData.product.seatsUsed + "</seatsUsed>");
                                    response.Append("<seatsAvailable>" + FulfillmentData.product.seatsAvailable + "</seatsAvailable>");
                                    response.Append("<seatsTotal>" + FulfillmentData.product.seatsTotal + "</seatsTotal>");
                                    response.Append("</product>");
                                    response.Append("</fulfillmentID>");
                                }
                                response.Append("</fulfillmentInfo>");

                                doc.LoadXml(response.ToString());
                                XmlResult.result = doc;
                            }
                            else
                            {
                                XmlResult.success = false;
                                if (myDeserializedClass.Error == -1)
                                {
                                    XmlResult.foreignData = new ForeignData()
                                    {
                                        foreignError = -1,
                                        foreignMessage = myDeserializedClass.Exception,
                                        failedResponse = myDeserializedClass.Exception.SerializeToXml()
                                    };
                                    XmlResult.error = -1;
                                    XmlResult.errorMessage = myDeserializedClass.Exception;
                                }
                                else if (myDeserializedClass.Error == -3)
                                {
                                    XmlResult.error = -3;
                                    XmlResult.errorMessage = MessagesResource.FNOError;
                                }
                                else if (myDeserializedClass.Error == -7)
                                {
                                    XmlResult.error = -7;
                                    XmlResult.errorMessage = MessagesResource.PhpError;
                                }
                                else
                                {
                                    XmlResult.error = -5;
                                    XmlResult.errorMessage = MessagesResource.GetInfoError;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                XmlResult.success = false;
                XmlResult.error = -6;
                XmlResult.errorMessage = ex.Message;
            }
            return XmlResult;
        }

        /// <summary>
        /// Asks the proxy's isalreadyactived call for fulfillments matching a product name and host
        /// id, sending only those two optional fields with no client details. The reply is shaped
        /// into the same fulfillmentInfo XML as GetProductInfo2, and the same error-code mapping is
        /// used. Unlike GetProductInfo2, exceptions here are also logged.
        /// </summary>
        public XmlResult IsAlreadyActived(string productName, string hostId)
        {
            XmlResult XmlResult = new XmlResult();
            try
            {
                {
                    NameValueCollection postData = new NameValueCollection();
                    if (productName != null && productName != "")
                    {
                        postData.Add("productName", productName);
                    }
                    if (hostId != null && hostId != "")
                        postData.Add("hostId", hostId);

                    ServicePointManager.Expect100Continue = false;

                    using (WebClient client = new WebClient())
                    {
                        client.Headers.Add("User-Agent", "FlexNet/1.0");
                        client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        var byRemoteInfo = client.UploadValues(m_proxyURL + "?call=isalreadyactived", postData);
                        var data = Encoding.Default.GetString(byRemoteInfo);
                        var settings = new JsonSerializerSettings
                        {
                            MissingMemberHandling = MissingMemberHandling.Ignore
                        };
                        var myDeserializedClass = JsonConvert.DeserializeObject<GetInfoResponse>(data, settings);
                        if (myDeserializedClass != null)
                        {
                            var Result_status = myDeserializedClass.Status;
                            if (Result_status.CompareTo("Success") == 0)
                            {
                                XmlDocument doc = new XmlDocument();
                                var response = new StringBuilder("<fulfillmentInfo>");
                                foreach (var FulfillmentData in myDeserializedClass.ReturnedData)
                                {
                                    response.Append("<fulfillmentID>");
                                    if (FulfillmentData.id != null)
                                    {
                                        response.Append("<id>" + FulfillmentData.id + "</id>");
                                    }
                                    if (FulfillmentData.uniqueId != null)
                                    {
                                        response.Append("<uniqueId>" + FulfillmentData.uniqueId + "</uniqueId>");
                                    }
                                    if (FulfillmentData.licenseText != null)
                                    {
                                        response.Append("<licenseText>" + FulfillmentData.licenseText + "</licenseText>");
                                    }
                                    if (FulfillmentData.fulfillmentDate != null)
                                    {
                                        response.Append("<fulfillmentDate>" + FulfillmentData.fulfillmentDate + "</fulfillmentDate>");
                                    }
                                    if (FulfillmentData.expirationDate != null)
                                        response.Append("<expirationDate>" + FulfillmentData.expirationDate + "</expirationDate>");

                                    if (FulfillmentData.versionDate != null)
                                        response.Append("<versionDate>" + FulfillmentData.versionDate + "</versionDate>");

                                    if (FulfillmentData.state != null)
                                    {
                                        response.Append("<state>" + FulfillmentData.state + "</state>");
                                    }
                                    response.Append("<product>");
                                    response.Append("<productName>" + FulfillmentData.product.productName + "</productName>");
                                    response.Append("<productVersion>" + FulfillmentData.product.productVersion + "</productVersion>");
                                    response.Append("<seatsUsed>" + FulfillmentData.product.seatsUsed + "</seatsUsed>");
                                    response.Append("<seatsAvailable>" + FulfillmentData.product.seatsAvailable + "</seatsAvailable>");
                                    response.Append("<seatsTotal>" + FulfillmentData.product.seatsTotal + "</seatsTotal>");
                                    response.Append("</product>");
                                    response.Append("</fulfillmentID>");

                                }
                                response.Append("</fulfillmentInfo>");

                                doc.LoadXml(response.ToString());
                                XmlResult.result = doc;
                            }
                            else
                            {
                                XmlResult.success = false;
                                if (myDeserializedClass.Error == -1)
                                {
                                    XmlResult.foreignData = new ForeignData()
                                    {
                                        foreignError = -1,
                                        foreignMessage = myDeserializedClass.Exception,
                                        failedResponse = myDeserializedClass.Exception.SerializeToXml()
                                    };
                                    XmlResult.error = -1;
                                    XmlResult.errorMessage = myDeserializedClass.Exception;
                                }
                                else if (myDeserializedClass.Error == -3)
                                {
                                    XmlResult.error = -3;
                                    XmlResult.errorMessage = MessagesResource.FNOError;
                                }
                                else if (myDeserializedClass.Error == -7)
                                {
                                    XmlResult.error = -7;
                                    XmlResult.errorMessage = MessagesResource.PhpError;
                                }
                                else
                                {
                                    XmlResult.error = -5;
                                    XmlResult.errorMessage = MessagesResource.GetInfoError;
                                }


                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                XmlResult.success = false;
                XmlResult.error = -6;
                XmlResult.errorMessage = ex.Message;
                WriteLog(ex.Message);
            }
            return XmlResult;
        }

        /// <summary>
        /// Checks out a feature at a version for the current job, creating the job first if needed.
        /// An empty feature or version becomes error -1 with the enum description. A native failure
        /// leaves error unset and fills foreignData and the message from the result enum.
        /// </summary>
        public XmlResult Checkout(string feature, string version)
        {
            XmlResult XmlResult = new XmlResult();

            try
            {
                if (string.IsNullOrEmpty(feature)) throw new Exception(ResultEnum.FeaturePointerNull.GetDescriptionForEnum());
                if (string.IsNullOrEmpty(version)) throw new Exception(ResultEnum.VersionPointerNull.GetDescriptionForEnum());
                if (!Initialized || !JobCreated)
                {
                    Initialize();
                }


                // The vendor code is passed by ref with constant count and flag arguments; any
                // non-Success code is treated as a failed checkout.
                var resultEnum = (ResultEnum)FlexSignatures.lc_checkout(_jobHandle, new LmCharPtrStruct
                {
                    Value = StringToHGlobalAnsi(feature)
                }, new LmCharPtrStruct
                {
                    Value = StringToHGlobalAnsi(version)
                }, 1, 1, ref _vendorCode, 16384);



                XmlResult.success = resultEnum.Equals(ResultEnum.Success);
                if (!XmlResult.success)
                {
                    XmlResult.foreignData = GetForeignData(resultEnum);
                    XmlResult.errorMessage = resultEnum.GetDescriptionForEnum();
                }

            }

            catch (Exception ex)
            {
                XmlResult.success = false;
                XmlResult.error = -1;
                XmlResult.errorMessage = ex.Message;
                WriteLog(ex.Message);
            }


            return XmlResult;
        }


        /// <summary>
        /// Checkout against one specific license file: after the same argument checks as Checkout,
        /// plus a required file, it sets the job's License attribute to that file and then runs the
        /// same native checkout.
        /// </summary>
        public XmlResult CheckoutDongleFile(string feature, string version, string licenseFile)
        {
            XmlResult XmlResult = new XmlResult();
            try
            {
                if (string.IsNullOrEmpty(feature)) throw new Exception(ResultEnum.FeaturePointerNull.GetDescriptionForEnum());
                if (string.IsNullOrEmpty(version)) throw new Exception(ResultEnum.VersionPointerNull.GetDescriptionForEnum());
                if (string.IsNullOrEmpty(licenseFile)) throw new Exception(ResultEnum.LicenseFilePointerNull.GetDescriptionForEnum());
                if (!Initialized || !JobCreated)
                {
                    Initialize();
                }

                // The attribute stays set on the job after this call, so later Checkout calls on
                // the same job still use this license file until Cleanup replaces the job.
                var resultEnumSetLicenseFile = SetLicenseFile(licenseFile);
                var resultEnum = (ResultEnum)FlexSignatures.lc_checkout(_jobHandle, new LmCharPtrStruct
                {
                    Value = StringToHGlobalAnsi(feature)
                }, new LmCharPtrStruct
                {
                    Value = StringToHGlobalAnsi(version)
                }, 1, 1, ref _vendorCode, 16384);

                XmlResult.success = resultEnum.Equals(ResultEnum.Success);
                if (!XmlResult.success)
                {
                    XmlResult.foreignData = GetForeignData(resultEnum);
                    XmlResult.errorMessage = XmlResult.foreignData.InnerText;
                }

            }

            catch (Exception ex)
            {
                XmlResult.success = false;
                XmlResult.error = -1;
                XmlResult.errorMessage = ex.Message;
                WriteLog(ex.Message);
            }

            return XmlResult;
        }

        /// <summary>
        /// Releases native state: the job first through FreeJob, then the init handles through
        /// CleanupHandle. The first failure stops the sequence and is reported as error -1,
        /// preferring the native error text. Dispose calls it, and the public operations recreate
        /// everything through Initialize afterwards.
        /// </summary>
        public XmlResult Cleanup()
        {
            XmlResult XmlResult = new XmlResult();

            try
            {
                var resultEnum = FreeJob();
                XmlResult.success = resultEnum.Equals(ResultEnum.Success);
                if (!XmlResult.success)
                {
                    XmlResult.foreignData = GetForeignData(resultEnum);
                    // The throw moves straight to the catch, so CleanupHandle is skipped when
                    // freeing the job fails.
                    throw new Exception(GetExceptionString(resultEnum));
                }

                resultEnum = CleanupHandle();
                XmlResult.success = resultEnum.Equals(ResultEnum.Success);
                if (!XmlResult.success)
                {
                    XmlResult.foreignData = GetForeignData(resultEnum);
                    throw new Exception(GetExceptionString(resultEnum));
                }
            }
            catch (Exception ex)
            {
                XmlResult.success = false;
                XmlResult.error = -1;
                XmlResult.errorMessage = ex.Message;
                WriteLog(ex.Message);
            }
            return XmlResult;
        }

        /// <summary>
        /// Asks the native library for this machine's host ids into a 4096-byte unmanaged buffer
        /// and turns the space-separated, possibly quoted ANSI result into XML. For example, the
        /// string "A1 B2" (with quotes) becomes
        /// &lt;hostIds&gt;&lt;hostId&gt;A1&lt;/hostId&gt;&lt;hostId&gt;B2&lt;/hostId&gt;&lt;/hostIds&gt;.
        /// Native failures fill foreignData.
        /// </summary>
        public XmlResult GenerateMachineId()
        {
            XmlResult XmlResult = new XmlResult();

            try
            {
                if (!Initialized || !JobCreated)
                {
                    Initialize();
                }


                var psHostId = AllocHGlobal(4096);
                var resultEnum = (ResultEnum)FlexSignatures.lc_hostid(_jobHandle, AttributeEnum.HostId, psHostId);

                XmlResult.success = resultEnum.Equals(ResultEnum.Success);
                if (!XmlResult.success) XmlResult.foreignData = GetForeignData(resultEnum);
                else
                {

                    var response = new StringBuilder("<hostIds>");

                    // Splitting on single spaces keeps empty entries, so two spaces in a row
                    // produce an empty hostId element.
                    var elements = PtrToStringAnsi(psHostId).Split(' ');
                    foreach (var element in elements)
                    {
                        response.Append("<hostId>" + element.Replace("\"", "") + "</hostId>");
                    }
                    response.Append("</hostIds>");

                    var doc = new XmlDocument();
                    doc.LoadXml(response.ToString());
                    XmlResult.result = doc;

                }
            }
            catch (Exception ex)
            {
                XmlResult.success = false;
                XmlResult.error = -1;
                XmlResult.errorMessage = ex.Message;
                WriteLog(ex.Message);
            }

            return XmlResult;
        }
        /// <summary>
        /// Same as GenerateMachineId but requests the DongleId attribute, so the ids come from an
        /// attached dongle rather than the machine.
        /// </summary>
        public XmlResult GenerateDongleId()
        {
            XmlResult XmlResult = new XmlResult();

            try
            {
                if (!Initialized || !JobCreated)
                {
                    Initialize();
                }


                var psHostId = AllocHGlobal(4096);
                var resultEnum = (ResultEnum)FlexSignatures.lc_hostid(_jobHandle, AttributeEnum.DongleId, psHostId);

                XmlResult.success = resultEnum.Equals(ResultEnum.Success);
                if (!XmlResult.success) XmlResult.foreignData = GetForeignData(resultEnum);
                else
                {

                    var response = new StringBuilder("<hostIds>");

                    var elements = PtrToStringAnsi(psHostId).Split(' ');
                    foreach (var element in elements)
                    {
                        response.Append("<hostId>" + element.Replace("\"", "") + "</hostId>");
                    }
                    response.Append("</hostIds>");

                    var doc = new XmlDocument();
                    doc.LoadXml(response.ToString());
                    XmlResult.result = doc;

                }
            }
            catch (Exception ex)
            {
                XmlResult.success = false;
                XmlResult.error = -1;
                XmlResult.errorMessage = ex.Message;
                WriteLog(ex.Message);
            }

            return XmlResult;
        }

        /// <summary>
        /// Returns the native library's version string, copied from the ANSI pointer it returns.
        /// </summary>
        public string GetVersion()
        {
            return PtrToStringAnsi(FlexSignatures.FNP_GetVersion());
        }
        /// <summary>
        /// Read-only access to the time-location URL built in the constructor; it is null if URL
        /// setup failed.
        /// </summary>
        public string timeURL
        {
            get { return m_timeURL; }
        }

        /// <summary>
        /// Checks if the remote proxy server URL is available for internet connection (HTTP or HTTPS URLs only).
        /// </summary>
        /// <returns></returns>
        public bool IsProxyServerAvailable()
        {
            // Any failure is reported to Sentry and yields false, so callers only ever see true
            // for a 200 reply. An invalid URL is logged as a warning, an unreachable server as an
            // error, and anything else as fatal, after the exception itself is captured.
            try
            {
                // Check if URL is valid and uses HTTP or HTTPS protocol
                if (!IsValidUrl(m_proxyURL))
                {
                    SentrySdk.CaptureMessage($"Invalid proxy URL: {m_proxyURL}", SentryLevel.Warning);
                    return false;
                }
                // Both port probes go through the shared network helper, and their results are not
                // used in the decision below.
                bool firstPort = EVRALIX.Common.SystemHelpers.NetHelpers.IsPortAccessible(m_proxyURL, 80);
                bool secondPort = EVRALIX.Common.SystemHelpers.NetHelpers.IsPortAccessible(m_proxyURL, 443);

                // Create HttpWebRequest
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_proxyURL);
                // The current Windows user's default credentials are offered in case the request
                // is answered with an authentication challenge.
                request.Credentials = CredentialCache.DefaultCredentials;
                // Set HttpWebRequest properties
                request.Method = "GET";
                // Applies to the connection and to receiving the response headers; a slower server
                // throws a WebException, which the catch below reports.
                request.Timeout = 30000; // 30 seconds

                request.Headers.Add("User-Agent", "FlexNet/1.0");

                // Get HttpWebResponse
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Check if the response status code is OK (200)
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException webEx)
            {
                // GetResponse also throws WebException for non-success HTTP statuses such as 404
                // or 500, so those cases end up here as well.
                SentrySdk.CaptureMessage($"Proxy URL blocked or unreachable: {m_proxyURL}. WebException: {webEx.Message}", SentryLevel.Error);
                return false;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                SentrySdk.CaptureMessage($"Unexpected error while checking proxy URL: {m_proxyURL}. Exception: {ex.Message}", SentryLevel.Fatal);
                return false;
            }
        }

        // Helper method to validate URL and check if it uses HTTP/HTTPS protocol
        private bool IsValidUrl(string url)
        {
            // A null, empty or all-whitespace URL is rejected before parsing.
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            // Use Uri class to parse the URL
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

    }
}
