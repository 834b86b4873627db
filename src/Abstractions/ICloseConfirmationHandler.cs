/*
 * Callbacks a product receives when the user answers a close-window confirmation prompt.
 */
namespace fenrivo.Abstractions
{
    public interface ICloseConfirmationHandler:IProduct
    {
        void user_selected_continue_after_closing_window();
        void user_confirmed_closing_window();
    }
}
