using System.Runtime.InteropServices;

namespace EVRALIX.Visualization;

/// <summary>
/// Element reads for <see cref="ReadOnlySpan{T}"/>. Mono's mscorlib, which this build compiles
/// against, declares the span indexer as a <c>ref readonly</c> return without the
/// <c>modreq(InAttribute)</c> the C# compiler requires, so <c>span[i]</c> does not compile
/// (CS0570); <c>span.At(i)</c> reads the same element, with the same range check.
/// </summary>
public static class ReadOnlySpanExtensions
{
    public static T At<T>(this ReadOnlySpan<T> span, int index)
        => MemoryMarshal.GetReference(span.Slice(index, 1));
}
