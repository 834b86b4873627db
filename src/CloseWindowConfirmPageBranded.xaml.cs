/*
 * Page that asks about closing the window; its two buttons only forward the user's choice to the
 * proxy given to the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace fenrivo
{
    /// <summary>
    /// Interaction logic for CloseWindowConfirmPageBranded.xaml
    /// </summary>
    public partial class CloseWindowConfirmPageBranded : Page
    {
        private readonly MainWindowUIProxyBranded ui_proxy;

        public CloseWindowConfirmPageBranded(MainWindowUIProxyBranded _ui_proxy)
        {
            // The proxy is stored before InitializeComponent, so it is set before any button click
            // can use it.
            this.ui_proxy = _ui_proxy;

            InitializeComponent();
        }

        private void continue_btn_Click(object sender, RoutedEventArgs e)
        {
            this.ui_proxy.user_selected_continue_after_closing_window();
        }

        private void cancel_btn_Click(object sender, RoutedEventArgs e)
        {
            // The cancel button calls the proxy's confirm-closing method.
            this.ui_proxy.user_confirmed_closing_window();
        }
    }
}
