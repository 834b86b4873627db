/*
 * Last page of a cleanup: its close button asks the handler to close the UI.
 */
using System.Windows;
using fenrivo.Abstractions;
using fenrivo.Components.Base;

namespace fenrivo.Components.Pages
{
    public partial class CleanupFinishPage : PageBase
    {
        private readonly IPremiumCancelHandler _ui_proxy;

        public CleanupFinishPage(IPremiumCancelHandler ui_proxy)
        {
            _ui_proxy = ui_proxy;
            InitializeComponent();
        }

        private void close_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.close_ui();
        }
    }
}
