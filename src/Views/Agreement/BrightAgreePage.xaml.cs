/*
 * A WPF page shows the terms for the handler's product name and passes the user's agree or cancel
 * click back to that handler. A third button opens an external page.
 */
using fenrivo.Abstractions;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace fenrivo.Views.Agreement
{
    /// <summary>
    /// BrightAgreePage.xaml の相互作用ロジック
    /// </summary>
    public partial class BrightAgreePage : Page
    {
        public string Product_name { get; }
        private readonly ITermsHandler _ui_proxy;

        public BrightAgreePage(ITermsHandler ui_proxy)
        {
            _ui_proxy = ui_proxy;
            Product_name = ui_proxy.product_name;
            // The page is its own binding source, so XAML bindings read Product_name from this
            // instance.
            this.DataContext = this;
            InitializeComponent();
        }

        private void agree_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_agreed_to_terms(); 
        }

        private void cancel_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_refused_terms();
        }

        private void learn_more_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute lets the shell open the address in the default browser rather than
            // trying to start it as an executable.
            Process.Start(new ProcessStartInfo("https://sdk-partner.example/trustcenter") { UseShellExecute = true });
        }
    }
}
