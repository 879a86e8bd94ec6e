// Polyfill: Mono's mscorlib holds System.Runtime.Versioning.SupportedOSPlatformAttribute as
// internal, so the main window's [SupportedOSPlatform("windows")] marks (frmMain.Generated.cs)
// take this one.
namespace System.Runtime.Versioning
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    internal sealed class SupportedOSPlatformAttribute : Attribute
    {
        public SupportedOSPlatformAttribute(string platformName) { PlatformName = platformName; }

        public string PlatformName { get; }
    }
}
