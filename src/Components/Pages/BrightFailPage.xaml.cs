/*
 * Bright-themed failure page; the reason, retry visibility and buttons come from FailPageBase.
 */
using fenrivo.Abstractions;
using fenrivo.Components.Base;

namespace fenrivo.Components.Pages
{
    public partial class BrightFailPage : FailPageBase
    {
        public BrightFailPage(IFailHandler ui_proxy, string fail_reason, bool retry) : base(ui_proxy, fail_reason, retry)
        {
            InitializeComponent();
        }
    }
}
