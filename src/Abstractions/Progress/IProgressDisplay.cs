/*
 * Lets a display be told which ProgressStep to show.
 */
namespace fenrivo.Abstractions.Progress
{
    public interface IProgressDisplay
    {
        void Set_progress_step(ProgressStep progress);
    }
}
