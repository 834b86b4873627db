using System.Windows;
using fenrivo.Abstractions;

namespace fenrivo.Components.Base
{
    /// <summary>
    /// The page after a refusal that offers the way back, logging in, or closing.
    /// </summary>
    public abstract class CloseConfirmMarketingPageBase : PageBase
    {
        protected readonly IPremiumCancelHandler _ui_proxy;

        public string Product_name => _ui_proxy.product_name;

        protected CloseConfirmMarketingPageBase(IPremiumCancelHandler ui_proxy)
        {
            _ui_proxy = ui_proxy;
            DataContext = this;
        }

        protected void back_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_goes_back_from_marketing();
        }

        /// <summary>
        /// The sender is the login link, which the login hands back to the UI thread through.
        /// </summary>
        protected void login_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.open_login_dialog(sender);
            e.Handled = true;
        }

        protected void close_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.close_ui();
        }
    }
}
