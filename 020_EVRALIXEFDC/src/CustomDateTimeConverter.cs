/*
 * Json.NET converter that reads and writes dates using the shared FormatDateTime pattern, not ISO
 * defaults.
 */
using Newtonsoft.Json.Converters;
using EVRALIX.Common;

namespace EVRALIX.EFDC {
    public class CustomDateTimeConverter : IsoDateTimeConverter {
        public CustomDateTimeConverter() {
            DateTimeFormat = EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime;
        }
    }
}
