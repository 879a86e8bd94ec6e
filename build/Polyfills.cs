// Polyfills for .NET APIs that the code calls and Mono's 4.5 profile lacks (compiled into every assembly, internal).
namespace System
{
    internal static class ArgumentNullExceptionPolyfill
    {
        extension(ArgumentNullException)
        {
            public static void ThrowIfNull(object argument, string paramName = null)
            {
                if (argument is null) throw new ArgumentNullException(paramName);
            }
        }
    }
}
