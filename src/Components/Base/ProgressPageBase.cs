using fenrivo.Abstractions.Progress;

namespace fenrivo.Components.Base
{
    /// <summary>
    /// A page that shows the installation's step and its percentage.
    /// </summary>
    public abstract class ProgressPageBase : PageBase, IProgressDisplay
    {
        public abstract void Set_progress_step(ProgressStep progress);

        public abstract void Set_progress_percentage(int per);
    }
}
