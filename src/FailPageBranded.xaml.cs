/*
 * The same failure screen for the branded proxy: the caller's text goes into err_text, retry
 * visibility follows the retry flag, and the two buttons call the proxy's fail_page_retry and
 * fail_page_exit.
 */
using System.Windows;
using System.Windows.Controls;




namespace fenrivo
{
    /// <summary>
    /// Interaction logic for FailPageBranded.xaml
    /// </summary>
    public partial class FailPageBranded : Page
    {
        private readonly MainWindowUIProxyBranded ui_proxy;

        public FailPageBranded(MainWindowUIProxyBranded _ui_proxy, string text, bool retry)
        {
            InitializeComponent();
            ui_proxy = _ui_proxy;

            // Set after InitializeComponent, which creates err_text and retry_btn.
            err_text.Text = text;
            retry_btn.Visibility = retry ? Visibility.Visible : Visibility.Hidden;
        }

        private void retry_btn_Click(object sender, RoutedEventArgs e)
        {
            ui_proxy.fail_page_retry();
        }

        private void exit_btn_Click(object sender, RoutedEventArgs e)
        {
            ui_proxy.fail_page_exit();
        }
    }
}
