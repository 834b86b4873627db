/*
 * Drives InstallFlow through its user-event methods and checks what it asked the RecordingProxy to
 * show, either the last call or the whole list. The constructor resets every shared Conf field
 * these tests read, then builds the flow, so each test starts from the same state. Downloads start
 * on another thread, so tests that depend on their outcome poll with WaitFor.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using fenrivo.Abstractions.Configurations;
using fenrivo.Properties;
using Xunit;

namespace fenrivo.Tests
{
    /// <summary>
    /// The flow's page rules and its endings, over a proxy that records what it is asked to show.
    /// These share Conf.Instance, so they run one at a time, each setting what it reads.
    /// </summary>
    public class InstallFlowTests
    {
        private readonly Conf conf = Conf.Instance;
        private readonly RecordingProxy proxy = new RecordingProxy();
        private readonly InstallFlow flow;

        public InstallFlowTests()
        {
            conf.InstallType = InstallationType.EarnApp;
            conf.Agree = conf.Silent = conf.Only_peer = conf.Is_small_consent = false;
            conf.Is_full_consent = true;
            conf.Experiments = new List<Experiment>();
            conf.Env_temp = TempDir.Create();
            // A loopback CDN on port 1 makes the download fail, which the silent and retry tests
            // rely on.
            conf.Setup_cdn_list = new[] { "http://127.0.0.1:1" };
            // Built last, so the flow sees the values set above.
            flow = new InstallFlow(proxy);
        }

        /// <summary>
        /// Only_peer wins over the small flag. With both off, the Is_full_consent set in the
        /// constructor picks the full-consent page.
        /// </summary>
        [Theory]
        [InlineData(true, true, "show_only_peer_page")]
        [InlineData(false, true, "show_agree_page_small")]
        [InlineData(false, false, "show_agree_page_full_consent")]
        public void TermsPageFollowsTheConsentFlagsAndComesBackAfterARefusal(bool only_peer, bool small, string terms_page)
        {
            conf.Only_peer = only_peer;
            conf.Is_small_consent = small;

            // The EULA comes first. After a refusal, continuing returns to the same terms page,
            // not to the EULA.
            flow.ui_is_ready();
            Assert.Equal("show_eula_page", proxy.Last);
            flow.user_agreed_to_eula();
            Assert.Equal(terms_page, proxy.Last);
            flow.user_refused_terms();
            Assert.Equal("show_not_agree_confirm_page", proxy.Last);
            flow.user_selected_continue_after_refusing_terms();
            Assert.Equal(terms_page, proxy.Last);
        }

        [Fact]
        public void WithoutFullConsentTheTermsPageIsThePlainAgreePage()
        {
            conf.Is_full_consent = false;

            flow.ui_is_ready();
            flow.user_agreed_to_eula();

            Assert.Equal("show_agree_page", proxy.Last);
        }

        [Fact]
        public void EulaTermsComboShowsTheEulaTermsPage()
        {
            // Added before ui_is_ready, so the first page shown is the combined page instead of
            // the EULA.
            conf.Experiments.Add(Experiment.CreateEnabled("eula_terms_combo", "eula_terms_combo", 1));

            flow.ui_is_ready();

            Assert.Equal("show_eula_terms_page", proxy.Last);
        }

        [Fact]
        public void BrowserRefusalShowsMarketingAndBackReturnsToTheRefusedPage()
        {
            conf.InstallType = InstallationType.Browser;

            // The browser flow is entered from the hello page. Its confirmed refusal leads to
            // marketing, and going back returns to the EULA without shutting down.
            flow.move_from_hello_page();
            flow.user_refused_eula();
            flow.user_confirmed_refusing_terms();
            Assert.Equal("show_not_agree_marketing_page", proxy.Last);
            flow.user_goes_back_from_marketing();

            Assert.Equal("show_eula_page", proxy.Last);
            Assert.DoesNotContain("shutdown_app", proxy.Calls);
        }

        [Fact]
        public void OtherTypesEndTheSetupOnAConfirmedRefusal()
        {
            flow.ui_is_ready();
            flow.user_refused_eula();
            flow.user_confirmed_refusing_terms();

            Assert.Equal("shutdown_app", proxy.Last);
        }

        [Fact]
        public void SilentAgreedSetupHidesTheUiAndItsFailureEndsIt()
        {
            // With Agree and Silent set, the UI is hidden and the download starts at once. When it
            // fails on the unreachable CDN, the flow shuts down instead of showing the fail page,
            // and the exact call sequence is asserted.
            conf.Agree = conf.Silent = true;

            flow.ui_is_ready();
            proxy.WaitFor("shutdown_app");

            Assert.Equal(new[] { "prepare_ui", "hide_ui", "show_progress_page_1", "shutdown_app" }, proxy.Calls);
        }

        [Fact]
        public void FailedDownloadOffersRetryAndTheXButtonThenEndsTheSetup()
        {
            // Agreeing sets Conf.Agree and starts the download, whose failure arrives later on
            // another thread.
            flow.user_agreed_to_terms();
            Assert.True(conf.Agree);
            proxy.WaitFor("show_fail_page");
            Assert.Equal(Resources.fail_download, proxy.Fail_reason);

            flow.user_clicked_the_x_button();

            Assert.Equal("shutdown_app", proxy.Last);
        }

        [Fact]
        public void ClosingWhileDownloadingAsksThenCancelsBehindTheCleanupPage()
        {
            // Takes the connection and never answers.
            var silent_cdn = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port. The download then hangs, so the close
            // request lands mid-download.
            silent_cdn.Start();
            conf.Setup_cdn_list = new[] { $"http://127.0.0.1:{((IPEndPoint)silent_cdn.LocalEndpoint).Port}" };

            flow.user_agreed_to_terms();
            flow.user_clicked_the_x_button();
            Assert.Equal("show_close_window_confirm_page", proxy.Last);
            // Continuing returns to the current progress page. Confirming afterwards shows the
            // cleanup page and shuts down, and the cut download produces no fail page.
            flow.user_selected_continue_after_closing_window();
            Assert.Equal("return_to_current_progress_page", proxy.Last);
            flow.user_clicked_the_x_button();
            flow.user_confirmed_closing_window();
            proxy.WaitFor("shutdown_app");

            Assert.Contains("show_close_cleanup_page", proxy.Calls);
            Assert.DoesNotContain("show_fail_page", proxy.Calls);
            silent_cdn.Stop();
        }

        [Fact]
        public void CleanupContinueAfterTheXReturnsToTheCleanupPage()
        {
            // For this type, ui_is_ready opens the cleanup start page, and continuing after the X
            // returns there.
            conf.InstallType = InstallationType.Cleanup;

            flow.ui_is_ready();
            flow.user_clicked_the_x_button();
            Assert.Equal("show_close_window_confirm_page", proxy.Last);
            flow.user_selected_continue_after_closing_window();

            Assert.Equal("show_cleanup_start_page", proxy.Last);
        }
    }
}
