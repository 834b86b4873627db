/*
 * Branded consent page driven through MainWindowUIProxyBranded. Construction sets the
 * service-level and privacy links from Conf.Instance.Normetia_domain. Agree, close, buy-premium
 * and login clicks each pass an event name to Log.Instance.perr with the same trailing arguments,
 * then act. The proxy handles agree, close and login, while buy-premium only opens the premium
 * page and leaves this page shown.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;

namespace fenrivo  {
    /// Interaction logic for AgreePageFullConsentBranded.xaml
    public partial class AgreePageFullConsentBranded : Page  {

        readonly MainWindowUIProxyBranded ui_proxy;
        readonly Conf conf = Conf.Instance;
        readonly Log log = Log.Instance;

        public AgreePageFullConsentBranded(MainWindowUIProxyBranded _ui_proxy) {

            ui_proxy = _ui_proxy;

            InitializeComponent();
            // This runs after InitializeComponent so the named hyperlinks exist; unlike AgreePage,
            // no premium link is set here.
            Sla_url.NavigateUri=new Uri("https://" + Conf.Instance.Normetia_domain + "/legal/sla");
            Legal_url.NavigateUri=new Uri("https://" + Conf.Instance.Normetia_domain + "/legal/privacy");
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void agree_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Instance.perr("vpn_consent_agree_click", "", null, null, false, false, 5000);
            ui_proxy.user_agreed_to_terms();
        }

        private void close_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Instance.perr("vpn_close_btn_click", "", null, null, false, false, 5000);
            // The close button is reported to the proxy as if the window's X button had been
            // clicked, so both take one route.
            ui_proxy.main_window_x_clicked();
        }

        private void not_agree_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Instance.perr("vpn_consent_buy_premium_click", "", null, null, false, false, 5000);
            Process.Start(new ProcessStartInfo("https://" + Conf.Instance.Normetia_domain + "/premium?ref=win_installer_consent"));
        }

        private void login_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Instance.perr("vpn_consent_have_plus_click", "", null, null, false, false, 5000);
            ui_proxy.open_login_dialog(sender);
            e.Handled = true;
        }
    }
}
