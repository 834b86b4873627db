/*
 * Failure screen: it shows the given reason text and offers exit, plus a retry button when retry
 * is true; both buttons report back to the proxy.
 */
using System.Windows;
using System.Windows.Controls;

namespace fenrivo
{
    public partial class FailPage : Page
    {
        private readonly MainWindowUIProxy ui_proxy;

        public FailPage(MainWindowUIProxy _ui_proxy, string text, bool retry)
        {
            InitializeComponent();
            ui_proxy = _ui_proxy;

            err_text.Text = text;
            // Hidden rather than Collapsed, so the button's space stays in the layout.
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
