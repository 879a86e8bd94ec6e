// Stand-in: the helpers of the Flexnet.WrapperDongle wrapper (enum descriptions, XML
// serialisation, client information sent with proxy calls, message texts).
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Serialization;

namespace Flexnet.WrapperDongle.Helpers
{
    public static class EnumHelpers
    {
        /// <summary>The [Description] text of an enum value, or its name when it has none.</summary>
        public static string GetDescriptionForEnum(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return attribute?.Description ?? value.ToString();
        }
    }

    public static class XmlHelpers
    {
        public static XmlDocument SerializeToXml<T>(this T value)
        {
            var doc = new XmlDocument();
            using (var writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                doc.LoadXml(writer.ToString());
            }
            return doc;
        }
    }

    public static class MessagesResource
    {
        public const string FNOError = "The licensing server could not process the request.";
        public const string PhpError = "The licensing proxy could not process the request.";
        public const string FailedActivation = "The activation failed.";
        public const string FailedDeactivation = "The deactivation failed.";
        public const string GetInfoError = "The license information could not be read.";
    }
}

namespace Flexnet.WrapperDongle
{
    /// <summary>Client information sent to the licensing proxy, and the licence file writer.</summary>
    public static class Internal
    {
        public static void WriteFile(string fileName, string text) => File.WriteAllText(fileName, text);

        public static string getUserName() => Environment.UserName;

        public static string getNetworkName() => Environment.MachineName;

        public static string getLocalIPAddress()
        {
            try
            {
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList
                    .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? string.Empty;
            }
            catch (Exception) { return string.Empty; }
        }

        public static string getProcessorInfo() => identifier("Win32_Processor", "Name");

        public static string getOperatingSystemInfo() => Environment.OSVersion.VersionString;

        /// <summary>
        /// First non-empty value of a WMI property. Where WMI cannot answer (it throws
        /// NotImplementedException under Mono) the value is empty.
        /// </summary>
        public static string identifier(string wmiClass, string wmiProperty)
        {
            try
            {
                using (var mc = new ManagementClass(wmiClass))
                    foreach (ManagementObject mo in mc.GetInstances())
                    {
                        var value = mo[wmiProperty]?.ToString();
                        if (!string.IsNullOrEmpty(value)) return value;
                    }
            }
            catch (Exception) { }
            return string.Empty;
        }
    }
}
