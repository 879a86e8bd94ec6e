using System.Reflection;

namespace EVRALIX.Common.DataView;

/// <summary>
/// Decides whether the control built for a model member is enabled in a data view.
/// </summary>
public interface IControlFilter
{
    bool ShouldEnableControl(UiElementAttribute attribute, MemberInfo property);
}
