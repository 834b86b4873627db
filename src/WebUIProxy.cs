/*
 * Drives a UI shown in a web page over a WebSocket server. The overridden show_ and update methods
 * send named commands to the page, some of them with a small object payload. Replies from the page
 * arrive through WebUIProxyWebSocketBehavior, and this class forwards them to install_flow. The
 * server is built in the constructor but only starts in run(). Several hooks send nothing, and
 * shutdown_app stops the server and ends the process.
 */
using System;
using System.Threading;
using fenrivo.Services.WebSockets;
using fenrivo.Services.WebSockets.Behaviors;

namespace fenrivo
{
    public class WebUIProxy : AbstractUIProxy
    {
        /// <summary>
        /// Captured on the constructing thread, and post_in_ui_context posts there. Build the proxy
        /// on the thread whose context should run those callbacks. If that thread has no current
        /// context, this field is null.
        /// </summary>
        private readonly SynchronizationContext main_context;

        private WebSocketServerWrapper _webSocketServerWrapper { get; }

        public bool Is_connected { get; set; }

        public WebUIProxy()
        {
            main_context = SynchronizationContext.Current;
            // Passing this lets the behavior call the proxy's handler methods. The server is
            // created here but not started.
            _webSocketServerWrapper = new WebSocketServerWrapper(new WebUIProxyWebSocketBehavior(this));
        }

        public void run()
        {
            // Starts the socket server built in the constructor; the page can only connect after
            // this.
            _webSocketServerWrapper.Start();
        }

        public override void prepare_ui()
        {
        }

        public override void hide_ui()
        {
        }

        public override void close_ui()
        {
            _webSocketServerWrapper.SendCommand("close_ui");
        }

        public override void shutdown_app()
        {
            // The server is stopped first because Environment.Exit ends the process at once, so
            // nothing after this call runs.
            _webSocketServerWrapper.Stop();

            Environment.Exit(0);
        }

        /// <summary>
        /// For example, fail_reason disk "C" full with retry true sends fail_page with
        /// {fail_reason: "disk \"C\" full", retry: true}.
        /// </summary>
        public override void show_fail_page(string fail_reason, bool retry)
        {
            // fail_reason goes in as a quoted, escaped string, so quotes, backslashes and line
            // breaks in it keep the payload whole.
            _webSocketServerWrapper.SendCommand("fail_page", "{fail_reason: " + Newtonsoft.Json.JsonConvert.ToString(fail_reason) + ", retry: " + (retry ? "true" : "false") + "}");
        }

        public override void set_page_title(string title)
        {
            // The title is inserted into the payload without escaping.
            _webSocketServerWrapper.SendCommand("set_page_title", "{title: \"" + title + "\"}");
        }

        public override void return_to_current_progress_page()
        {
            _webSocketServerWrapper.SendCommand("return_to_progress");
        }

        /// <summary>
        /// Sends nothing. The page's update_progress command comes only from
        /// update_browser_download_progress.
        /// </summary>
        public override void update_progress(int per)
        {
        }

        /// <summary>
        /// The doubled braces in the interpolated string are literal braces, so per 42 sends
        /// update_progress with {per: 42}.
        /// </summary>
        public override void update_browser_download_progress(int per)
        {
            _webSocketServerWrapper.SendCommand("update_progress", $"{{per: {per}}}");
        }

        public override void post_in_ui_context(SendOrPostCallback cb, object state)
        {
            // Post queues cb with state on the captured context and returns without waiting for it
            // to run.
            main_context.Post(cb, state);
        }

        public override void clean_agree_pages()
        {
        }

        /// <summary>
        /// These are handlers for the page's socket session; each one forwards unchanged to the
        /// install_flow member of the same name.
        /// </summary>
        public void ui_is_ready()
        {
            install_flow.ui_is_ready();
        }

        public void ui_is_closing()
        {
            install_flow.ui_is_closing();
        }

        public void fail_page_retry()
        {
            install_flow.fail_page_retry();
        }

        public void fail_page_exit()
        {
            install_flow.fail_page_exit();
        }

        public void user_agreed_to_terms()
        {
            install_flow.user_agreed_to_terms();
        }

        public void user_refused_terms()
        {
            install_flow.user_refused_terms();
        }

        public void user_selected_continue_after_refusing_terms()
        {
            install_flow.user_selected_continue_after_refusing_terms();
        }

        public void user_confirmed_refusing_terms()
        {
            install_flow.user_confirmed_refusing_terms();
        }

        protected override void show_agree_page()
        {
            _webSocketServerWrapper.SendCommand("agree_page");
        }

        /// <summary>
        /// Sends the same agree_page command as show_agree_page, so the page gets the same request
        /// for both.
        /// </summary>
        protected override void show_agree_page_small()
        {
            _webSocketServerWrapper.SendCommand("agree_page");
        }

        protected override void show_agree_page_full_consent()
        {
            _webSocketServerWrapper.SendCommand("agree_page_full_consent");
        }

        protected override void show_agree_page_browser()
        {
            _webSocketServerWrapper.SendCommand("agree_page_browser");
        }

        /// <summary>
        /// Reuses the full-consent page, so a EULA request and a full-consent request send the same
        /// command.
        /// </summary>
        protected override void show_eula_page()
        {
            show_agree_page_full_consent();
        }

        protected override void show_only_peer_page()
        {
            _webSocketServerWrapper.SendCommand("only_peer_page");
        }

        protected override void show_not_agree_confirm_page()
        {
            _webSocketServerWrapper.SendCommand("not_agree_confirm_page");
        }

        /// <summary>
        /// Empty, so no command is sent to the page for a close confirmation or a cleanup page.
        /// </summary>
        protected override void show_close_window_confirm_page()
        {
        }

        protected override void show_close_cleanup_page()
        {
        }

        /// <summary>
        /// Each progress page is its own command name, which the page must recognise.
        /// </summary>
        protected override void show_progress_page_1()
        {
            _webSocketServerWrapper.SendCommand("progress_page_1");
        }

        protected override void show_progress_page_2()
        {
            _webSocketServerWrapper.SendCommand("progress_page_2");
        }

        protected override void show_progress_page_3()
        {
            _webSocketServerWrapper.SendCommand("progress_page_3");
        }

        protected override void show_progress_page_4()
        {
            _webSocketServerWrapper.SendCommand("progress_page_4");
        }

        protected override void show_progress_page_congrats()
        {
            _webSocketServerWrapper.SendCommand("progress_page_3");
        }
    }
}
