namespace fenrivo
{
    /// <summary>
    /// A proxy that shows its pages in the main window, which reports when it is shown and closed.
    /// </summary>
    public abstract class MainWindowUIProxyBase : AbstractUIProxy
    {
        public abstract void main_window_is_ready();
        public abstract void main_window_is_closing();
    }
}
