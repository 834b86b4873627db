using fenrivo.Abstractions;
using fenrivo.Components.Base;

namespace fenrivo.Components.Pages
{
    /// <summary>
    /// Asks whether to go on: continue or cancel, under a title and a subtitle.
    /// </summary>
    public partial class CloseConfirmPageRebranded : CloseConfirmPageBase
    {
        public CloseConfirmPageRebranded(ICloseConfirmationHandler ui_proxy)
            : this(ui_proxy, $"Do you want to stop installing {ui_proxy.product_name}?", "The setup is not finished yet.")
        {
        }

        public CloseConfirmPageRebranded(ICloseConfirmationHandler ui_proxy, string title, string subtitle) : base(ui_proxy)
        {
            InitializeComponent();
            title_text.Text = title;
            subtitle_text.Text = subtitle;
        }
    }
}
