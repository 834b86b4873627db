/*
 * The window that hosts the proxy's pages. The proxy sets the page, title and state through the
 * IWindowControl methods, the first Loaded event reports readiness to it, and Closed reports the
 * close.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using fenrivo.Abstractions;

namespace fenrivo
{
    /// <summary>
    /// The setup's one window: its proxy sets the pages. A close that the proxy did not ask for
    /// is cancelled and raised as ClickedXEvent.
    /// </summary>
    public partial class MainWindow : Window, IWindowControl
    {
        private bool close_requested;
        /// <summary>
        /// Loaded can fire more than once, so readiness is reported only the first time.
        /// </summary>
        private bool reported_ready;

        public MainWindowUIProxyBase Proxy { get; set; }

        public event ClickedXEventHandler ClickedXEvent;

        public MainWindow()
        {
            InitializeComponent();
        }

        public void SetPage(Page page)
        {
            Content = page;
        }

        public void SetTitle(string title)
        {
            Title = title;
        }

        /// <summary>
        /// Hiding keeps the window alive, unlike closing it, so it can be shown again with false.
        /// </summary>
        public void SetHidden(bool state)
        {
            Visibility = state ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// Must be called before the window is closed; otherwise Window_Closing cancels the close.
        /// </summary>
        public void SetCloseRequested()
        {
            close_requested = true;
        }

        public void SetWindowState(WindowState windowState)
        {
            WindowState = windowState;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!reported_ready)
            {
                reported_ready = true;
                Proxy.main_window_is_ready();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!close_requested)
            {
                e.Cancel = true;
                ClickedXEvent?.Invoke(this, e);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Proxy.main_window_is_closing();
        }
    }
}
