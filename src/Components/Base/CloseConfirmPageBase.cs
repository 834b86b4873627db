/*
 * Base for close-confirmation pages: it binds to itself and sends continue or close to the
 * handler.
 */
using System.Windows;
using fenrivo.Abstractions;

namespace fenrivo.Components.Base
{
    /// <summary>
    /// A page that asks whether to stop: continue goes on, close stops.
    /// </summary>
    public abstract class CloseConfirmPageBase : PageBase
    {
        protected readonly ICloseConfirmationHandler _ui_proxy;

        /// <summary>
        /// Read from the handler on each access rather than copied; the page raises no change
        /// notice for it.
        /// </summary>
        public string Product_name => _ui_proxy.product_name;

        protected CloseConfirmPageBase(ICloseConfirmationHandler ui_proxy)
        {
            _ui_proxy = ui_proxy;
            // Set in the base constructor, before the derived page loads its XAML, so bindings
            // like Product_name resolve against this page.
            DataContext = this;
        }

        protected void continue_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_selected_continue_after_closing_window();
        }

        protected void close_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_confirmed_closing_window();
        }
    }
}
