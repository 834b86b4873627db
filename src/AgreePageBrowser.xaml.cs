/*
 * Browser-flavoured consent page with three choices. Agree goes to the proxy. The second button
 * opens the premium page with a ref query instead of refusing. Login asks the proxy for its login
 * dialog. Each click first passes its own event name to Log.Instance.perr.
 */
using System.Windows;
using System.Windows.Controls;

namespace fenrivo
{
    /// <summary>
    /// Interaction logic for AgreePageBrowser.xaml
    /// </summary>
    public partial class AgreePageBrowser : Page
    {
        private readonly MainWindowUIProxy ui_proxy;

        public AgreePageBrowser(MainWindowUIProxy _ui_proxy)
        {
            this.ui_proxy = _ui_proxy;
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Marking the event handled keeps the hosting frame from navigating to the link
            // itself, so the link opens only through Process.Start.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void agree_btn_Click(object sender, RoutedEventArgs e)
        {
            Log.Instance.perr("browser_consent_agree_click");
            ui_proxy.user_agreed_to_terms();
        }

        private void not_agree_btn_Click(object sender, RoutedEventArgs e)
        {
            Log.Instance.perr("browser_consent_buy_premium_click");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://" + Conf.Instance.Normetia_domain + "/premium?ref=win_installer_consent"));
        }

        private void login_btn_Click(object sender, RoutedEventArgs e)
        {
            Log.Instance.perr("browser_consent_have_plus_click");
            ui_proxy.open_login_dialog(sender);
            e.Handled = true;
        }
    }
}
