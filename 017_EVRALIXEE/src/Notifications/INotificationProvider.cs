/*
 * Contract for asynchronously fetching notification items as a read-only list, with cancellation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EVRALIX.EE.Notifications
{
    public interface INotificationProvider
    {
        Task<IReadOnlyList<NotificationItem>> FetchAsync(CancellationToken cancellationToken);
    }
}
