/*
 * Terms-consent page: at construction it points its three hyperlinks at paths under
 * Conf.Instance.Normetia_domain. Any clicked link opens outside the window. The agree and refuse
 * buttons go to the shared proxy, which passes the choice on to the install flow.
 */
using System;
using System.Windows;
using System.Windows.Controls;




namespace fenrivo
{
    /// <summary>
    /// Interaction logic for AgreePage.xaml
    /// </summary>
    public partial class AgreePage : Page
    {
        private readonly MainWindowUIProxy ui_proxy;
        private readonly Conf conf = Conf.Instance;

        public AgreePage(MainWindowUIProxy _ui_proxy)
        {
            this.ui_proxy = _ui_proxy;
            InitializeComponent();
            // This runs after InitializeComponent because the named hyperlink fields are created
            // from the XAML there.
            Sla_url.NavigateUri = new Uri("https://" + Conf.Instance.Normetia_domain + "/legal/sla");
            Legal_url.NavigateUri = new Uri("https://" + Conf.Instance.Normetia_domain + "/legal/privacy");
            Premium_url.NavigateUri = new Uri("https://" + Conf.Instance.Normetia_domain + "/premium");
        }
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void agree_btn_Click(object sender, RoutedEventArgs e)
        {
            ui_proxy.user_agreed_to_terms();
        }

        private void not_agree_btn_Click(object sender, RoutedEventArgs e)
        {
            ui_proxy.user_refused_terms();
        }

    }
}
