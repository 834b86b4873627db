/*
 * Abstracts a window that hosts WPF pages: set its page and title, close it, hide it, mark a close
 * request and change its state, with an event raised when X is clicked.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;

namespace fenrivo.Abstractions
{
    /// <summary>
    /// CancelEventArgs lets a handler set e.Cancel to signal that the close should not go ahead.
    /// </summary>
    public delegate void ClickedXEventHandler(object sender, CancelEventArgs e);

    public interface IWindowControl
    {
        void SetPage(Page page);
        void SetTitle(string title);
        void Close();
        void SetHidden(bool state);
        void SetCloseRequested();
        void SetWindowState(WindowState windowState);
        event ClickedXEventHandler ClickedXEvent;
    }
}
