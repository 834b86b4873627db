/*
 * Connects the web page's socket session to a WebUIProxy. Each command name the page sends maps to
 * the proxy method of the same name. Opening the session tells the proxy the UI is ready, and an
 * error or a close shuts the app down through the proxy.
 */
using System;
using System.Collections.Generic;

namespace fenrivo.Services.WebSockets.Behaviors
{
    public class WebUIProxyWebSocketBehavior : WebSocketBehaviorBase
    {
        private WebUIProxy _uiProxy { get; }

        protected override IDictionary<string, Action> CommandHandlers { get; }

        public WebUIProxyWebSocketBehavior(WebUIProxy proxy)
        {
            _uiProxy = proxy;
            // Each key must match the command name sent by the page exactly, and each entry
            // forwards to the proxy method with that name. Renaming either side breaks that
            // command.
            CommandHandlers = new Dictionary<string, Action>
            {
                {"ui_is_closing", () => {_uiProxy.ui_is_closing(); } },
                {"fail_page_retry", () => {_uiProxy.fail_page_retry(); } },
                {"fail_page_exit", () => {_uiProxy.fail_page_exit(); } },
                {"user_agreed_to_terms", () => {_uiProxy.user_agreed_to_terms(); } },
                {"user_refused_terms", () => {_uiProxy.user_refused_terms(); } },
                {"user_selected_continue_after_refusing_terms", () => {_uiProxy.user_selected_continue_after_refusing_terms(); } },
                {"user_confirmed_refusing_terms", () => {_uiProxy.user_confirmed_refusing_terms(); } },
            };
        }

        protected override void OnOpenInternal()
        {
            _uiProxy.ui_is_ready();
        }

        /// <summary>
        /// An error ends the app in the same way as a close, and shutdown_app ends the process.
        /// </summary>
        protected override void OnErrorInternal()
        {
            _uiProxy.shutdown_app();
        }

        protected override void OnCloseInternal()
        {
            _uiProxy.shutdown_app();
        }
    }
}
