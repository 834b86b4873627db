/*
 * Shows a greeting page that leaves itself two seconds after it is built. A background thread
 * waits, then runs the proxy's navigation call through the text block's dispatcher, because UI
 * objects must be touched on the thread that owns them.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace fenrivo
{
    /// <summary>
    /// Interaction logic for Hello.xaml
    /// </summary>
    public partial class Hello
        :Page
    {
        readonly MainWindowUIProxyBranded ui_proxy;

     
        public Hello(
            MainWindowUIProxyBranded _ui_proxy)
        {
            ui_proxy = _ui_proxy;

            InitializeComponent();
            Open_next_step(hello_text);
        }

        void Open_next_step(object sender)
        {
            Thread next_step_thread = new Thread(() =>
            {

                Thread.Sleep(2000);

                (sender as TextBlock).Dispatcher.Invoke(() =>
                {
                    ui_proxy.move_from_hello_page();
                });
            });

            next_step_thread.SetApartmentState(ApartmentState.STA);
            // As a background thread, it will not keep the process running if the app exits during
            // the wait.
            next_step_thread.IsBackground = true;
            next_step_thread.Start();

        }


    }
}
