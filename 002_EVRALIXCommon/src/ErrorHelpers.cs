using Sentry;
using System;
using System.Runtime.Serialization;
using System.Security;
using System.Text.Json;

namespace EVRALIX.Common
{
    /// <summary>
    /// Process-wide singleton that sends exceptions to Sentry, optionally preceded by a breadcrumb
    /// describing the context.
    /// </summary>
    public sealed class ErrorHelpers
    {
        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so concurrent first calls still build
        /// only one instance.
        /// </summary>
        private static readonly Lazy<ErrorHelpers> _instance = new Lazy<ErrorHelpers>(() => new ErrorHelpers());
        private ErrorHelpers()
        {
        }

        public static ErrorHelpers Instance { get { return _instance.Value; } }
        

        /// <summary>
        /// The context object is serialized to JSON for the breadcrumb. A context the serializer
        /// cannot write (a reference cycle or an unsupported type) is left out and the capture still runs.
        /// </summary>
        public void GenericErrorHandler (Exception ex, object context, string category) {
            try {
                string contextStr = JsonSerializer.Serialize(context);
                SentrySdk.AddBreadcrumb(contextStr, category);
            }
            catch (Exception e) when (e is System.Runtime.Serialization.SerializationException || e is JsonException || e is NotSupportedException) {
                // Do nothing
            }
            // Capture runs after the breadcrumb so the breadcrumb is attached to this event.
            SentrySdk.CaptureException(ex);
        }
        /// <summary>
        /// String context is used as the breadcrumb message directly, with no serialization.
        /// </summary>
        public void GenericErrorHandler (Exception ex, string context, string category) {
            try {
            SentrySdk.AddBreadcrumb(context, category);
            } catch (System.Runtime.Serialization.SerializationException) {
                // Do nothing
            }
            SentrySdk.CaptureException(ex);
        }
        public void GenericErrorHandler(Exception ex) {
            SentrySdk.CaptureException(ex);
        }

    }
}
