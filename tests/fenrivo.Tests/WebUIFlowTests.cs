/*
 * End-to-end tests of the setup flow: a LoopbackCdn serves a generated setup script and a WebPage
 * plays the user, expecting host messages in order and sending replies. Outcomes are checked
 * through the marker file the script leaves, the setup file's presence, and whether the host
 * process has ended.
 */
using System.IO;
using Xunit;

namespace fenrivo.Tests
{
    /// <summary>
    /// The setup driven by a web page over the local websocket, with the setup file from a
    /// loopback CDN.
    /// </summary>
    public class WebUIFlowTests
    {
        [Fact]
        public void AgreeAndInstall()
        {
            using var cdn = new LoopbackCdn();
            using var page = new WebPage(cdn.BaseUrl + "/a");
            // The file is put after the page exists because its content comes from page.Script;
            // the host must not fetch it before this point.
            cdn.Put("a", WebPage.SetupFile, page.Script(0));

            page.Expect("agree_page_full_consent");
            page.Send("user_agreed_to_terms");
            page.Expect("progress_page_1");
            page.Expect("update_progress {per: 100}");
            page.Expect("progress_page_2");
            page.Expect("progress_page_3");
            page.Expect("progress_page_4");
            page.Expect("progress_page_3");

            // The marker proves the script ran, and the downloaded setup file must already be
            // removed afterwards.
            Assert.True(File.Exists(page.RanMarker));
            Assert.False(File.Exists(page.SetupPath));
        }

        [Fact]
        public void WrongChecksumFallsThroughAndFailedDownloadRetriesAfterTheCdnIsMended()
        {
            using var cdn = new LoopbackCdn();
            using var page = new WebPage(cdn.BaseUrl + "/a", cdn.BaseUrl + "/b");
            cdn.Put("a", WebPage.SetupFile, page.Script(0), sha1: "0000000000000000000000000000000000000000");

            page.Expect("agree_page_full_consent");
            page.Send("user_agreed_to_terms");
            // The fail page must offer a retry, and nothing ran from the bad download.
            Assert.EndsWith("retry: true}", page.Expect("fail_page"));
            Assert.False(File.Exists(page.RanMarker));

            // Mirror "b" only gets a valid file now, so the retry must download again instead of
            // reusing the first attempt.
            cdn.Put("b", WebPage.SetupFile, page.Script(0));
            page.Send("fail_page_retry");
            page.Expect("return_to_progress");
            page.Expect("progress_page_2");
            page.Expect("progress_page_4");
            Assert.True(File.Exists(page.RanMarker));
        }

        [Fact]
        public void SetupExitingNonZeroFailsAndExitEndsTheSetup()
        {
            using var cdn = new LoopbackCdn();
            using var page = new WebPage(cdn.BaseUrl + "/a");
            // Unlike the other tests, the script is built with 3, and this run leads to the fail
            // page after it ran.
            cdn.Put("a", WebPage.SetupFile, page.Script(3));

            page.Expect("agree_page_full_consent");
            page.Send("user_agreed_to_terms");
            page.Expect("progress_page_2");
            page.Expect("fail_page");
            Assert.True(File.Exists(page.RanMarker));
            // A failed run keeps the host alive until the user chooses to exit.
            Assert.False(page.Host.HasExited);

            page.Send("fail_page_exit");
            Assert.True(page.Ended());
        }

        [Fact]
        public void RefusingAsksAgainContinueGoesBackAndConfirmingEndsTheSetup()
        {
            // No CDN is started because these flows never agree, so nothing is downloaded.
            using var page = new WebPage("http://127.0.0.1:1");

            page.Expect("agree_page_full_consent");
            page.Send("user_refused_terms");
            page.Expect("not_agree_confirm_page");
            page.Send("user_selected_continue_after_refusing_terms");
            page.Expect("agree_page_full_consent");
            page.Send("user_refused_terms");
            page.Expect("not_agree_confirm_page");
            page.Send("user_confirmed_refusing_terms");

            Assert.True(page.Ended());
        }

        [Fact]
        public void UnknownCommandIsIgnored()
        {
            using var page = new WebPage("http://127.0.0.1:1");

            page.Expect("agree_page_full_consent");
            page.Send("user_wants_something_else");
            // Receiving the refusal page proves the host still handles commands after an unknown
            // one.
            page.Send("user_refused_terms");
            page.Expect("not_agree_confirm_page");
            Assert.False(page.Host.HasExited);
        }
    }
}
