/*
 * Shows a WPF page with continue and cancel buttons and a link. Continue reports agreement to the
 * terms, cancel confirms refusing them, and the link opens its URL in an external process.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using fenrivo.Abstractions;
using fenrivo.Abstractions.Configurations;

using Res = fenrivo.Properties.Resources;

namespace fenrivo
{
	/// <summary>
	/// Interaction logic for OnlyPeer.xaml
	/// </summary>
	public partial class OnlyPeer : Page
	{
        private readonly MainWindowUIProxy ui_proxy;

		public OnlyPeer(MainWindowUIProxy _ui_proxy)
		{
            ui_proxy = _ui_proxy;
			this.InitializeComponent();
		}

        void continue_btn_Click(object sender, RoutedEventArgs e)
        {
            ui_proxy.user_agreed_to_terms();
        }

        void cancel_btn_Click(object sender, RoutedEventArgs e)
        {
            // Goes straight to confirmed refusal, skipping the not-agree confirmation page.
            ui_proxy.user_confirmed_refusing_terms();
        }

        private void Sla_url_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start( new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri) );
            // Marks the event handled, so the page itself does not navigate to the link.
            e.Handled = true;
        }
    }
}
