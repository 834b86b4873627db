/*
 * Each override records its own member name through CallerMemberName, so tests compare plain
 * strings such as show_eula_page. The flow calls in from worker threads, so writes and reads of
 * the list share one lock. post_in_ui_context runs callbacks inline on the calling thread, one at
 * a time, so posted work has finished before the flow's call returns. The two progress updates
 * record nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

namespace fenrivo.Tests
{
    /// <summary>
    /// A UI that records what the flow asks of it, by the name of the call.
    /// </summary>
    public sealed class RecordingProxy : AbstractUIProxy
    {
        private readonly List<string> calls = new List<string>();

        public string Fail_reason { get; private set; }

        public IReadOnlyList<string> Calls
        {
            // A copy, so callers can enumerate it without holding the lock.
            get { lock (calls) return calls.ToArray(); }
        }

        public string Last
        {
            // Throws if nothing has been recorded yet.
            get { lock (calls) return calls[calls.Count - 1]; }
        }

        private void record([CallerMemberName] string call = null)
        {
            lock (calls) calls.Add(call);
        }

        public void WaitFor(string call)
        {
            // Polls every 20 ms for up to 20 seconds, then fails with the calls seen so far.
            var deadline = DateTime.Now.AddSeconds(20);
            while (!Calls.Contains(call))
            {
                Assert.True(DateTime.Now < deadline, $"no {call} among: {string.Join(" | ", Calls)}");
                Thread.Sleep(20);
            }
        }

        public override void prepare_ui() => record();
        public override void hide_ui() => record();
        public override void close_ui() => record();
        public override void shutdown_app() => record();
        public override void show_fail_page(string fail_reason, bool retry)
        {
            // Stored before recording, so once WaitFor sees the call the reason is already set.
            Fail_reason = fail_reason;
            record();
        }
        public override void set_page_title(string title) => record();
        public override void return_to_current_progress_page() => record();
        /// <summary>
        /// Not recorded, so frequent progress updates never displace Last.
        /// </summary>
        public override void update_progress(int per) { }
        public override void update_browser_download_progress(int per) { }
        public override void post_in_ui_context(SendOrPostCallback cb, object state)
        {
            // The lock on the proxy keeps callbacks from different threads from overlapping.
            lock (this) cb(state);
        }
        public override void clean_agree_pages() => record();
        protected override void show_agree_page() => record();
        protected override void show_agree_page_small() => record();
        protected override void show_agree_page_full_consent() => record();
        protected override void show_agree_page_browser() => record();
        protected override void show_eula_page() => record();
        protected override void show_eula_terms_page() => record();
        protected override void show_only_peer_page() => record();
        protected override void show_not_agree_confirm_page() => record();
        protected override void show_not_agree_marketing_page() => record();
        protected override void show_close_window_confirm_page() => record();
        protected override void show_close_cleanup_page() => record();
        protected override void show_progress_page_1() => record();
        protected override void show_progress_page_2() => record();
        protected override void show_progress_page_3() => record();
        protected override void show_progress_page_4() => record();
        protected override void show_progress_page_congrats() => record();
        protected override void show_cleanup_start_page() => record();
    }
}
