namespace ElroTo.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO.IsolatedStorage;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using Cyvotra.Common;
    using Cyvotra.Settings;
    using WindowsPhone;
    using Xunit;

    /// <summary>
    /// The rules of 002's common part that the jobs rest on.
    /// </summary>
    public class CommonTests
    {
        public class Ping : CompositePresentationEvent<string>
        {
        }

        [Fact]
        public void PublishedEventReachesSubscribersAndDropsCollectedOnes()
        {
            IEventAggregator aggregator = new EventAggregator();
            var kept = new object();
            var received = new List<string>();
            aggregator.Subscribe<Ping, string>(kept, payload => received.Add("kept " + payload));
            SubscribeShortLived(aggregator);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            aggregator.Publish<Ping, string>("hello");

            Assert.Equal(new[] { "kept hello" }, received);
            Assert.Equal(0, Calls);
            GC.KeepAlive(kept);
        }

        private static int Calls;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SubscribeShortLived(IEventAggregator aggregator)
        {
            aggregator.Subscribe<Ping, string>(new object(), payload => Calls++);
        }

        [Fact]
        public void AppSettingsSurviveSaveAndAFreshStore()
        {
            AppSettings.PreviousCyvotraNameSetting = "alice";
            AppSettings.HomeStickyContactsFilterSetting = ContactsFilter.Online;
            AppSettings.TermsAndConditionsAccepted = true;
            IsolatedStorageSettings.ApplicationSettings.Save();
            AppSettings.TermsAndConditionsAccepted = false;

            PhoneStandIn.ReloadSettings();

            Assert.Equal("alice", AppSettings.PreviousCyvotraNameSetting);
            Assert.Equal(ContactsFilter.Online, AppSettings.HomeStickyContactsFilterSetting);
            Assert.True(AppSettings.TermsAndConditionsAccepted);
        }

        [Fact]
        public void FixedSizeKeyValueListDropsItsOldestEntry()
        {
            var removed = new List<string>();
            var list = new FixedSizeKeyValueList<string, int>(2, (key, value) => true, (key, value) => removed.Add(key));
            list.GetOrAppend("a", () => 1);
            list.GetOrAppend("b", () => 2);
            Assert.Equal(1, list.GetOrAppend("a", () => 10));

            list.GetOrAppend("c", () => 3);

            Assert.Equal(new[] { "a" }, removed);
            Assert.Equal(2, list.GetOrAppend("b", () => 20));
            Assert.Equal(100, list.GetOrAppend("a", () => 100));
        }

        [Fact]
        public void DispatcherHelperRunsActionsOnTheUiThreadInOrder()
        {
            var order = new List<string>();
            var threads = new System.Collections.Generic.HashSet<int>();
            using (var gate = new ManualResetEventSlim())
            using (var done = new ManualResetEventSlim())
            {
                DispatcherHelper.RunDelayedOnUIThread(() => { order.Add("delayed"); done.Set(); }, TimeSpan.FromMilliseconds(300));
                DispatcherHelper.BeginInvoke(() => gate.Wait());
                DispatcherHelper.BeginInvoke(() =>
                {
                    threads.Add(Environment.CurrentManagedThreadId);
                    DispatcherHelper.BeginInvoke(() => order.Add("queued"));
                    DispatcherHelper.InvokeOnUiThread(() => order.Add("inline"));
                    order.Add("first");
                });
                DispatcherHelper.InvokeOnUiThread(() => { threads.Add(Environment.CurrentManagedThreadId); order.Add("second"); });
                gate.Set();
                Assert.True(done.Wait(TimeSpan.FromSeconds(5)));
            }

            Assert.Equal(new[] { "inline", "first", "second", "queued", "delayed" }, order);
            Assert.Single(threads);
            Assert.NotEqual(Environment.CurrentManagedThreadId, Assert.Single(threads));
        }
    }
}
