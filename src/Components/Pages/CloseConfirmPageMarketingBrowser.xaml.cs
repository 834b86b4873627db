/*
 * Browser variant of the page after a refusal; back, login and close all come from
 * CloseConfirmMarketingPageBase.
 */
using fenrivo.Abstractions;
using fenrivo.Components.Base;

namespace fenrivo.Components.Pages
{
    public partial class CloseConfirmPageMarketingBrowser : CloseConfirmMarketingPageBase
    {
        public CloseConfirmPageMarketingBrowser(IPremiumCancelHandler ui_proxy) : base(ui_proxy)
        {
            InitializeComponent();
        }
    }
}
