// Polyfill: lets records and init-only setters compile for net48 (Mono's mscorlib lacks this marker type).
namespace System.Runtime.CompilerServices
{
    internal static class IsExternalInit { }
}
