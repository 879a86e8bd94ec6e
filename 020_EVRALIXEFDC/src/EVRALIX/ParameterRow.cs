/*
 * Holds the label, value text and tooltip for one displayed parameter row.
 */
using EVRALIX.Common;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX
{
    public struct ParameterRow
    {
        public string Label { get; set; }
        public string Value { get; set; }
        public string ToolTip { get; set; }
    }
}
