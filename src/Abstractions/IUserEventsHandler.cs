/*
 * A single callback that is raised when the user goes back from a marketing page.
 */
namespace fenrivo.Abstractions
{
    public interface IUserEventsHandler
    {
        void user_goes_back_from_marketing();
    }
}
