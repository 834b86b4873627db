/*
 * Bright-themed close confirmation; its binding and both buttons come from CloseConfirmPageBase.
 */
using fenrivo.Abstractions;
using fenrivo.Components.Base;

namespace fenrivo.Components.Pages
{
    public partial class BrightCloseConfirmPage : CloseConfirmPageBase
    {
        public BrightCloseConfirmPage(ICloseConfirmationHandler ui_proxy) : base(ui_proxy)
        {
            InitializeComponent();
        }
    }
}
