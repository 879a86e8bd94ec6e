// Compiler support for `required` members (C# 11), which Mono's 4.5 profile lacks; like
// build/IsExternalInit.cs for `init`.
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The compiler looks this type up by its full name; it puts the attribute on each required
    /// member and on the type that declares them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property, Inherited = false)]
    internal sealed class RequiredMemberAttribute : Attribute { }

    /// <summary>
    /// The compiler puts this on constructors of types with required members and names the feature,
    /// so compilers that lack the feature refuse those constructors.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    internal sealed class CompilerFeatureRequiredAttribute : Attribute
    {
        public CompilerFeatureRequiredAttribute(string featureName) { FeatureName = featureName; }
        public string FeatureName { get; }
    }
}
namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// A constructor with this attribute counts as setting every required member, so callers need
    /// no object initializer for them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, Inherited = false)]
    internal sealed class SetsRequiredMembersAttribute : Attribute { }
}
