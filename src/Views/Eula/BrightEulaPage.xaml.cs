/*
 * Shows the licence and turns its two buttons into calls on the IEulaHandler passed to the
 * constructor. That handler is kept for the click handlers, and the page binds to itself for
 * Product_name.
 */
using System.Windows;
using fenrivo.Abstractions;
using fenrivo.Components.Base;

namespace fenrivo.Views.Eula
{
    public partial class BrightEulaPage : PageBase
    {
        private readonly IEulaHandler _ui_proxy;

        public string Product_name { get; }

        public BrightEulaPage(IEulaHandler ui_proxy)
        {
            _ui_proxy = ui_proxy;
            Product_name = ui_proxy.product_name;
            // Set before InitializeComponent so the XAML's bindings find Product_name.
            DataContext = this;
            InitializeComponent();
        }

        private void accept_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_agreed_to_eula();
        }

        private void decline_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_refused_eula();
        }
    }
}
