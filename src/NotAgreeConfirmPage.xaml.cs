/*
 * Confirmation page after the terms are refused: continue calls
 * user_selected_continue_after_refusing_terms on the handler, and cancel calls
 * user_confirmed_refusing_terms.
 */
using System.Windows;
using System.Windows.Controls;

using AB = fenrivo.Abstractions;

namespace fenrivo
{
    public partial class NotAgreeConfirmPage : Page
    {
        private readonly AB.ITermsHandler ui_proxy;

        public string Product_name { get; set; }

        public NotAgreeConfirmPage(AB.ITermsHandler _ui_proxy)
        {
            ui_proxy = _ui_proxy;
            Product_name = ui_proxy.product_name;
            // The page is its own DataContext, so XAML bindings read Product_name, which is copied
            // once from the handler at construction.
            DataContext = this;
            InitializeComponent();
        }

        private void continue_btn_Click(object sender, RoutedEventArgs e)
        {
            ui_proxy.user_selected_continue_after_refusing_terms();
        }

        private void cancel_btn_Click(object sender, RoutedEventArgs e)
        {
            ui_proxy.user_confirmed_refusing_terms();
        }
    }
}
