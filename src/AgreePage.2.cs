using System;
using System.Diagnostics;
using System.Windows.Controls;

namespace fenrivo  {
    /// Interaction logic for CloseWindowConfirmPage.xaml
    public partial class CloseWindowConfirmPage : Page  {

        readonly MainWindowUIProxy ui_proxy;

        public String Product_name { get; set; }
        readonly Conf conf = Conf.Instance;

        public CloseWindowConfirmPage(MainWindowUIProxy _ui_proxy) {

            ui_proxy = _ui_proxy;
            // The name is copied once at construction, so later changes on the proxy do not reach
            // this page.
            Product_name = _ui_proxy.product_name;

            // set the binding for the vars to be booundr
            DataContext = this;
            InitializeComponent();

            // The note explaining that the terms were never accepted is shown only while
            // Conf.Agree is false, so closing now leaves the product unaccepted.
            not_agreed_text.Visibility = conf.Agree ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
        }

        private void continue_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ui_proxy.user_selected_continue_after_closing_window();
        }

        private void cancel_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ui_proxy.user_confirmed_closing_window();
        }
    }

    /// Interaction logic for ProgressPage3.xaml
    public partial class ProgressPage1Branded : Page  {

        public ProgressPage1Branded() {
            InitializeComponent();
        }

        public void set_progress(int progress_per) {
            // The template receives the raw integer, so a value of 42 is shown as whatever the
            // template places around "42". No clamping is applied.
            msg_text.Text = String.Format(Properties.Resources.progress_page_3_text_1_tmpl, progress_per);
        }
    }

    /// Interaction logic for AgreePageBranded.xaml
    public partial class AgreePageBranded : Page {

        readonly MainWindowUIProxyBranded ui_proxy;

        public AgreePageBranded(MainWindowUIProxyBranded _ui_proxy) {

            ui_proxy = _ui_proxy;

            InitializeComponent();
            Sla_url.NavigateUri=new Uri("https://" + Conf.Instance.Normetia_domain + "/legal/sla");
            Legal_url.NavigateUri=new Uri("https://" + Conf.Instance.Normetia_domain + "/legal/privacy");
            Premium_url.NavigateUri = new Uri("https://" + Conf.Instance.Normetia_domain + "/premium");
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            // This opens the link in the default browser, and marking it handled stops the page
            // from also trying to navigate inside the installer.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void agree_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ui_proxy.user_agreed_to_terms();
        }

        private void not_agree_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ui_proxy.user_refused_terms();
        }
    }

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
            // Each click is logged before its action runs, so the event is recorded even if the
            // action fails.
            Log.Instance.perr("vpn_consent_agree_click", "", null, null, false, false, 5000);
            ui_proxy.user_agreed_to_terms();
        }

        private void not_agree_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Instance.perr("vpn_consent_buy_premium_click", "", null, null, false, false, 5000);
            // Declining does not end the flow here. It only opens the premium page with a ref tag
            // naming this screen, and the page stays open.
            Process.Start(new ProcessStartInfo("https://" + Conf.Instance.Normetia_domain + "/premium?ref=win_installer_consent"));
        }

        private void login_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Instance.perr("browser_consent_have_plus_click", "", null, null, false, false, 5000);
            // The sender is forwarded so the login dialog can relate to the link that was clicked.
            ui_proxy.open_login_dialog(sender);
            e.Handled = true;
        }
    }

    /// Interaction logic for AgreePageFullConsentBranded.xaml
    public partial class AgreePageFullConsentBranded : Page  {

        readonly MainWindowUIProxyBranded ui_proxy;
        readonly Conf conf = Conf.Instance;
        readonly Log log = Log.Instance;

        public AgreePageFullConsentBranded(MainWindowUIProxyBranded _ui_proxy) {

            ui_proxy = _ui_proxy;

            InitializeComponent();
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
            // The close button reuses the handler for the window's X, so the same close
            // confirmation follows.
            ui_proxy.main_window_x_clicked();
        }

        private void not_agree_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Instance.perr("vpn_consent_buy_premium_click", "", null, null, false, false, 5000);
            Process.Start(new ProcessStartInfo("https://" + Conf.Instance.Normetia_domain + "/premium?ref=win_installer_consent"));
        }

        private void login_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // This event name differs from the one used by the non-branded page for the same link.
            Log.Instance.perr("vpn_consent_have_plus_click", "", null, null, false, false, 5000);
            ui_proxy.open_login_dialog(sender);
            e.Handled = true;
        }
    }

}
