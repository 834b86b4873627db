/*
 * Callbacks for a terms page: agree, refuse, then continue or confirm the refusal, or open the
 * login dialog.
 */
namespace fenrivo.Abstractions
{
    public interface ITermsHandler: IProduct
    {
        void user_agreed_to_terms();
        void user_refused_terms();
        void user_selected_continue_after_refusing_terms();
        void user_confirmed_refusing_terms();
        void open_login_dialog(object sender);
    }
}
