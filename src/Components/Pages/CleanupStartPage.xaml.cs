/*
 * First cleanup page: it holds the InstallFlow itself and starts the cleanup on click, with no UI
 * proxy in between.
 */
using System.Windows;
using fenrivo.Components.Base;

namespace fenrivo.Components.Pages
{
    public partial class CleanupStartPage : PageBase
    {
        private readonly InstallFlow _install_flow;

        public CleanupStartPage(InstallFlow install_flow)
        {
            _install_flow = install_flow;
            InitializeComponent();
        }

        private void start_btn_Click(object sender, RoutedEventArgs e)
        {
            _install_flow.start_cleanup();
        }
    }
}
