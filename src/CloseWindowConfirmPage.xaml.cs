/*
 * Asked after the window is closed: continue goes back to the setup and cancel confirms the close,
 * and both go to the proxy. It also shows a note when the terms were not agreed.
 */
using System;
using System.Windows.Controls;

namespace fenrivo  {
    /// Interaction logic for CloseWindowConfirmPage.xaml
    public partial class CloseWindowConfirmPage : Page  {

        readonly MainWindowUIProxy ui_proxy;

        public String Product_name { get; set; }
        readonly Conf conf = Conf.Instance;

        public CloseWindowConfirmPage(MainWindowUIProxy _ui_proxy) {

            ui_proxy = _ui_proxy;
            // Read once when the page is built, so a later change to the proxy's product name
            // won't reach the binding.
            Product_name = _ui_proxy.product_name;

            // set the binding for the vars to be booundr
            DataContext = this;
            InitializeComponent();

            // The note shows only when conf.Agree is false, and is collapsed otherwise.
            not_agreed_text.Visibility = conf.Agree ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
        }

        private void continue_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ui_proxy.user_selected_continue_after_closing_window();
        }

        private void cancel_btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Despite its name, the cancel button confirms the close; it doesn't cancel it.
            ui_proxy.user_confirmed_closing_window();
        }
    }
}
