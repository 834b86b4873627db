using fenrivo.Components.Base;

namespace fenrivo.Components.Pages
{
    /// <summary>
    /// Shown while a cancelled installation is cleaned up.
    /// </summary>
    public partial class BrightCancelCleanupPage : PageBase
    {
        public BrightCancelCleanupPage()
        {
            InitializeComponent();
        }
    }
}
