// Polyfill: HttpContent.ReadAsStringAsync(CancellationToken) (.NET 5+), which the notification
// feed calls and the System.Net.Http of net48/Mono lacks. The token is checked before the read.
namespace System.Net.Http
{
    internal static class HttpContentPolyfill
    {
        extension(HttpContent content)
        {
            public System.Threading.Tasks.Task<string> ReadAsStringAsync(System.Threading.CancellationToken cancellationToken)
            {
                cancellationToken.ThrowIfCancellationRequested();
                return content.ReadAsStringAsync();
            }
        }
    }
}
