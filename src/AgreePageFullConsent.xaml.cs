/*
 * Full-consent terms page. Agree accepts the terms through the proxy, decline opens the premium
 * purchase page in the browser instead of refusing, and the login link opens the proxy's login
 * dialog. Each click is logged before it acts.
 */
using System.Diagnostics;
using System.Windows.Controls;

namespace fenrivo  {
    /// Interaction logic for AgreePageFullConsent.xaml
    public partial class AgreePageFullConsent : Page {

        readonly MainWindowUIProxy ui_proxy;
        readonly Conf conf = Conf.Instance;
        readonly Log log = Log.Instance;

        public AgreePageFullConsent(MainWindowUIProxy _ui_proxy) {

            ui_proxy = _ui_proxy;

            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void agree_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Logged before the proxy call, so the event is recorded even if accepting then moves
            // to another page.
            Log.Instance.perr("vpn_consent_agree_click", "", null, null, false, false, 5000);
            ui_proxy.user_agreed_to_terms();
        }

        private void not_agree_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Instance.perr("vpn_consent_buy_premium_click", "", null, null, false, false, 5000);
            // This never calls user_refused_terms, so the page stays up while the browser shows
            // the premium page.
            Process.Start(new ProcessStartInfo("https://" + Conf.Instance.Normetia_domain + "/premium?ref=win_installer_consent"));
        }

        private void login_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Instance.perr("browser_consent_have_plus_click", "", null, null, false, false, 5000);
            // The clicked link goes to the proxy as sender. Handled stops the click from bubbling
            // to parent elements.
            ui_proxy.open_login_dialog(sender);
            e.Handled = true;
        }
    }
}
