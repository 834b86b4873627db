/*
 * Base for failure pages. The reason and the retry visibility are fixed when the page is built and
 * bound from the page itself. The buttons report retry or exit to the handler.
 */
using System.Windows;
using fenrivo.Abstractions;

namespace fenrivo.Components.Base
{
    /// <summary>
    /// The failure page: its reason, and retry (when offered) or exit.
    /// </summary>
    public abstract class FailPageBase : PageBase
    {
        protected readonly IFailHandler _ui_proxy;

        public string Fail_reason { get; }
        public Visibility Retry_visibility { get; }

        protected FailPageBase(IFailHandler ui_proxy, string fail_reason, bool retry)
        {
            _ui_proxy = ui_proxy;
            Fail_reason = fail_reason;
            // Collapsed rather than Hidden, so with retry false the bound element takes no space
            // at all.
            Retry_visibility = retry ? Visibility.Visible : Visibility.Collapsed;
            DataContext = this;
        }

        /// <summary>
        /// Only reachable when retry was true and the bound element is shown.
        /// </summary>
        protected void retry_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.fail_page_retry();
        }

        protected void exit_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.fail_page_exit();
        }
    }
}
