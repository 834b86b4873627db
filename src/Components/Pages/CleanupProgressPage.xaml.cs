/*
 * Shown while cleanup runs; it takes no input and only loads its XAML.
 */
using fenrivo.Components.Base;

namespace fenrivo.Components.Pages
{
    public partial class CleanupProgressPage : PageBase
    {
        public CleanupProgressPage()
        {
            InitializeComponent();
        }
    }
}
