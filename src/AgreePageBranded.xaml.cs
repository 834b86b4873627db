/*
 * Branded terms page: it points its three legal links at the configured domain and passes agree or
 * refuse clicks to the branded proxy.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;

namespace fenrivo  {
    /// Interaction logic for AgreePageBranded.xaml
    public partial class AgreePageBranded : Page {

        readonly MainWindowUIProxyBranded ui_proxy;

        public AgreePageBranded(MainWindowUIProxyBranded _ui_proxy) {

            ui_proxy = _ui_proxy;

            InitializeComponent();
            // Set after InitializeComponent, because the hyperlink fields exist only once the XAML
            // is loaded. A domain that forms an invalid URI makes the Uri constructor throw here.
            Sla_url.NavigateUri=new Uri("https://" + Conf.Instance.Normetia_domain + "/legal/sla");
            Legal_url.NavigateUri=new Uri("https://" + Conf.Instance.Normetia_domain + "/legal/privacy");
            Premium_url.NavigateUri = new Uri("https://" + Conf.Instance.Normetia_domain + "/premium");
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            // Opens the link with the shell's default handler. Marking the event handled stops the
            // page from navigating to the link itself.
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
}
