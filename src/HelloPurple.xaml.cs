/*
 * Shows a hello page that moves on by itself: two seconds after construction, a background thread
 * asks the proxy, on the UI thread, to leave the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace fenrivo
{
    /// <summary>
    /// Interaction logic for HelloPurple.xaml
    /// </summary>
    public partial class HelloPurple : Page
    {
        readonly MainWindowUIProxyBrandedPurple ui_proxy;

        public HelloPurple(MainWindowUIProxyBrandedPurple _ui_proxy)
        {
            ui_proxy = _ui_proxy;
            InitializeComponent();
            Open_next_step(hello_text);
        }
        void Open_next_step(object sender)
        {

            // The sleep runs on a separate background thread so the UI stays responsive;
            // Dispatcher.Invoke then runs move_from_hello_page on the UI thread.
            var next_step_thread = new System.Threading.Thread(() =>
            {
                System.Threading.Thread.Sleep(2000);
                (sender as TextBlock).Dispatcher.Invoke(new Action(() =>
                {
                    ui_proxy.move_from_hello_page();
                }));
            });
            next_step_thread.SetApartmentState(System.Threading.ApartmentState.STA);
            next_step_thread.IsBackground = true;
            next_step_thread.Start();

        }
    }
}
