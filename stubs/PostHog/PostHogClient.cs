// Stand-in for the PostHog .NET client, which no registry serves for net48. Only the members
// 017 Telemetry.cs calls. It is a plain stand-in: events are accepted and dropped, nothing is
// sent anywhere.
namespace PostHog
{
    /// <summary>Settings of the client (kept, not used: nothing is sent).</summary>
    public class PostHogOptions
    {
        public string ProjectToken { get; set; }
        public Uri HostUrl { get; set; }
        public int MaxRetries { get; set; }
    }

    /// <summary>The client Telemetry holds.</summary>
    public interface IPostHogClient : IDisposable
    {
        void Capture(string distinctId, string eventName, Dictionary<string, object> properties);
        Task FlushAsync();
    }

    /// <summary>A client that sends nothing.</summary>
    public class PostHogClient : IPostHogClient
    {
        public PostHogClient(PostHogOptions options)
        {
            Options = options;
        }

        public PostHogOptions Options { get; }

        public void Capture(string distinctId, string eventName, Dictionary<string, object> properties)
        {
        }

        public Task FlushAsync()
        {
            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }
    }
}
