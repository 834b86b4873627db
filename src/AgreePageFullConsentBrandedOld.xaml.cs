/*
 * Older branded full-consent page with its own close button. Close reports the window's X to the
 * branded proxy, agree accepts the terms, decline opens the premium page in the browser, and login
 * opens the login dialog. Each click is logged first, under the same event names
 * AgreePageFullConsent uses.
 */
using System.Windows;
using System.Windows.Controls;

namespace fenrivo
{
    /// <summary>
    /// Interaction logic for AgreePageFullConsentBrandedOld.xaml
    /// </summary>
    public partial class AgreePageFullConsentBrandedOld : Page
    {
        private readonly MainWindowUIProxyBranded ui_proxy;
        private readonly Conf conf = Conf.Instance;
        private readonly Log log = Log.Instance;

        public AgreePageFullConsentBrandedOld(MainWindowUIProxyBranded _ui_proxy)
        {
            this.ui_proxy = _ui_proxy;
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        /// <summary>
        /// Handled exactly like a click on the window's own X, so the proxy decides what closing
        /// means at this point.
        /// </summary>
        private void close_btn_Click(object sender, RoutedEventArgs e)
        {
            // Only the event name is passed here, while AgreePageFullConsent passes extra
            // arguments for the same events.
            Log.Instance.perr("vpn_close_btn_click");
            ui_proxy.main_window_x_clicked();
        }

        private void agree_btn_Click(object sender, RoutedEventArgs e)
        {
            Log.Instance.perr("vpn_consent_agree_click");
            ui_proxy.user_agreed_to_terms();
        }
        private void not_agree_btn_Click(object sender, RoutedEventArgs e)
        {
            Log.Instance.perr("vpn_consent_buy_premium_click");
            // Declining doesn't refuse the terms; the page stays open and the premium page opens
            // next to it.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://" + Conf.Instance.Normetia_domain + "/premium?ref=win_installer_consent"));
        }

        private void login_btn_Click(object sender, RoutedEventArgs e)
        {
            Log.Instance.perr("browser_consent_have_plus_click");
            // Handled keeps the click from bubbling further once the dialog is asked for.
            ui_proxy.open_login_dialog(sender);
            e.Handled = true;
        }
    }
}
