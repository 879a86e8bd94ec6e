/*
 * Three tests of the notification feed. The first serves a JSON feed to a NotificationService
 * backed by a temp-file store and waits for its NotificationsChanged event. It then opens the
 * centre window and collects every control's text to see which items were filtered out. The second
 * uses a provider whose first fetch comes back cancelled and waits for a later fetch to signal.
 * The third calls NotificationStore.Merge directly at three clock times to see when an item counts
 * as new.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EVRALIX.EE;
using EVRALIX.EE.Notifications;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The notification feed, fetched by NotificationService (as frmMain starts it), filtered by
    // audience and kept in the NotificationStore, listed by the notification centre window.
    [TestFixture]
    public class NotificationCenterTests
    {
        // Serves the feed text through the program's parser, as HttpNotificationProvider does with the body it fetches.
        private class FeedProvider : INotificationProvider
        {
            /// <summary>
            /// Parsed anew on every fetch, so each call returns the same items.
            /// </summary>
            private readonly string _json;
            public FeedProvider(string json) { _json = json; }
            public Task<IReadOnlyList<NotificationItem>> FetchAsync(CancellationToken cancellationToken)
                => Task.FromResult<IReadOnlyList<NotificationItem>>(NotificationFeedParser.Parse(_json));
        }

        /// <summary>
        /// Depth-first: each child, then all of its descendants, so labels inside nested panels are
        /// found; the control passed in is not itself included.
        /// </summary>
        private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        [Test]
        public void TheCentreListsTheFeedsActiveItemsForThisVersionOnly()
        {
            // Published a day ago, written in round-trip ISO 8601 ("o") so the parser reads an
            // exact time.
            string now = DateTime.UtcNow.AddDays(-1).ToString("o");
            // n1 has no audience limit; n2 allows versions up to "10" while the service runs as
            // "12.1"; n3 expired an hour ago; n4 has only an id and a title. The asserts expect
            // only n1 in the window.
            string json = "{ \"notifications\": [" +
                "{ \"id\": \"n1\", \"title\": \"Release 12.1\", \"summary\": \"New grid tools\", \"publishAtUtc\": \"" + now + "\" }," +
                "{ \"id\": \"n2\", \"title\": \"Old release\", \"summary\": \"For 10.x\", \"publishAtUtc\": \"" + now + "\", \"audience\": { \"maxVersion\": \"10\" } }," +
                "{ \"id\": \"n3\", \"title\": \"Expired\", \"summary\": \"Gone\", \"publishAtUtc\": \"" + now + "\", \"expireAtUtc\": \"" + DateTime.UtcNow.AddHours(-1).ToString("o") + "\" }," +
                "{ \"id\": \"n4\", \"title\": \"No summary\" } ] }";
            string file = Path.Combine(Path.GetTempPath(), "ee-notifications-" + Guid.NewGuid().ToString("N") + ".json");
            try
            {
                var store = new NotificationStore(file);
                // The last argument is 6 hours here and 200 ms in the timeout test, where a second
                // fetch must come within the 20-second wait.
                using (var service = new NotificationService(new FeedProvider(json), store, "12.1", null, TimeSpan.Zero, TimeSpan.FromHours(6)))
                {
                    // The handler may run off the test thread, so an event is signalled instead of
                    // polling. It is subscribed before Start so the first change is not missed.
                    var fetched = new ManualResetEventSlim();
                    service.NotificationsChanged += (s, e) => fetched.Set();
                    service.Start();
                    Assert.That(fetched.Wait(TimeSpan.FromSeconds(20)), Is.True, "the service fetched the feed");

                    // Built after the fetch, so its controls already carry the items; the texts
                    // are read without showing it.
                    using (var centre = new frmNotificationCenter(service))
                    {
                        var texts = All(centre).Select(c => c.Text).ToList();
                        Assert.That(texts, Does.Contain("Release 12.1"));
                        Assert.That(texts, Does.Contain("New grid tools"));
                        Assert.That(texts, Has.None.EqualTo("Old release"));
                        Assert.That(texts, Has.None.EqualTo("Expired"));
                        Assert.That(texts, Has.None.EqualTo("No summary"));
                        // Only n1 is counted as unread, matching the one item listed.
                        Assert.That(service.UnreadCount, Is.EqualTo(1));
                    }
                }
                // Checked after the service is disposed: the fetched items stay on disk.
                Assert.That(File.Exists(file), Is.True, "the store keeps the fetched items");
            }
            finally { if (File.Exists(file)) File.Delete(file); }
        }

        // A request that times out ends in a cancellation exception of its own (HttpClient's
        // timeout); the service is not stopping, so the next fetch still comes.
        private class TimingOutOnceProvider : INotificationProvider
        {
            /// <summary>
            /// Incremented with Interlocked because fetches can run on pool threads.
            /// </summary>
            private int _calls;
            public Task<IReadOnlyList<NotificationItem>> FetchAsync(CancellationToken cancellationToken)
            {
                // Call 1 returns an already-cancelled task whose token is not the one passed in;
                // every later call returns an empty list.
                if (Interlocked.Increment(ref _calls) == 1) return Task.FromCanceled<IReadOnlyList<NotificationItem>>(new CancellationToken(true));
                return Task.FromResult<IReadOnlyList<NotificationItem>>(new List<NotificationItem>());
            }
        }

        [Test]
        public void AFetchThatTimesOutIsFollowedByTheNextFetch()
        {
            string file = Path.Combine(Path.GetTempPath(), "ee-notifications-" + Guid.NewGuid().ToString("N") + ".json");
            try
            {
                using (var service = new NotificationService(new TimingOutOnceProvider(), new NotificationStore(file), "12.1", null, TimeSpan.Zero, TimeSpan.FromMilliseconds(200)))
                {
                    var fetched = new ManualResetEventSlim();
                    service.NotificationsChanged += (s, e) => fetched.Set();
                    service.Start();
                    // The first fetch yields no list, so the signal has to come from a later
                    // fetch.
                    Assert.That(fetched.Wait(TimeSpan.FromSeconds(20)), Is.True, "the fetch after the timed-out one was made");
                }
            }
            finally { if (File.Exists(file)) File.Delete(file); }
        }

        [Test]
        public void AnItemFetchedBeforeItsPublishTimeIsNewOnceItIsOut()
        {
            // Fetched at 09:00 with publish time 10:00, the item is new at the 11:00 fetch, and
            // known at the 12:00 one.
            string file = Path.Combine(Path.GetTempPath(), "ee-notifications-" + Guid.NewGuid().ToString("N") + ".json");
            try
            {
                // A fixed UTC day keeps the hours exact and of the same kind as PublishAtUtc.
                var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
                var feed = new[] { new NotificationItem { Id = "n1", Title = "Release 12.2", PublishAtUtc = day.AddHours(10) } };
                var store = new NotificationStore(file);
                // Merge takes the feed and the current time and returns the items that are new at
                // that time. All three calls share one store, so what it knows carries from one
                // call to the next.
                Assert.That(store.Merge(feed, day.AddHours(9)), Is.Empty);
                Assert.That(store.Merge(feed, day.AddHours(11)).Select(i => i.Id), Is.EqualTo(new[] { "n1" }));
                Assert.That(store.Merge(feed, day.AddHours(12)), Is.Empty);
            }
            finally { if (File.Exists(file)) File.Delete(file); }
        }
    }
}
