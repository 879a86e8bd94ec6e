using EVRALIX.Common.Enums;

namespace EVRALIX.Common.Interfaces
{
    /// <summary>
    /// Something with several sets of arrays; the kind says which set follows the given sizes.
    /// </summary>
    public interface IResizableWithKind
    {
        void Resize(ResizeKind kind, params int[] parameters);
    }
}
