/*
 * Premium-cancel callbacks: open a login dialog or close the UI, plus the inherited
 * back-from-marketing event.
 */
namespace fenrivo.Abstractions
{
    public interface IPremiumCancelHandler : IProduct, IUserEventsHandler
    {
        void open_login_dialog(object sender);
        void close_ui();
    }
}
