/*
 * Final page whose close button logs the click and then hands closing to the shared window proxy,
 * so the page itself holds no window logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace fenrivo
{
    /// <summary>
    /// Interaction logic for ProgressPageCongratsBranded.xaml
    /// </summary>
    public partial class ProgressPageCongratsBranded
     : Page
    {
        readonly MainWindowUIProxyBranded ui_proxy;

        public ProgressPageCongratsBranded(
            MainWindowUIProxyBranded _ui_proxy)
        {
            InitializeComponent();
            ui_proxy = _ui_proxy;
           
        }

        void close_btn_Click(object sender, RoutedEventArgs e)
        {
            // Logs first, so the click is recorded before closing begins.
            Log.Instance.perr("vpn_close_btn_click");
            ui_proxy.main_window_x_clicked();
        }
    }
}
