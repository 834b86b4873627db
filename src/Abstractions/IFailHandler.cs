/*
 * Callbacks for the two choices on a failure page: exit or retry.
 */
namespace fenrivo.Abstractions
{
    public interface IFailHandler
    {
        void fail_page_exit();
        void fail_page_retry();
    }
}
