/*
 * Licence page buttons. One set of styles goes to both accept and decline, the V2 screen shows a
 * sub-line under each, and clicks report acceptance or refusal of the licence to the handler.
 */
using System.Windows;
using System.Windows.Controls;
using fenrivo.Abstractions;
using fenrivo.Abstractions.Configurations;

namespace fenrivo.Components
{
    /// <summary>
    /// The styles of the licence page's buttons.
    /// </summary>
    public class EulaButtonsPanelStyles
    {
        /// <summary>
        /// Used by both buttons, so they always look alike.
        /// </summary>
        public Style Button { get; set; }
        public Style Text { get; set; }
        public Style Sub_text { get; set; }
    }

    /// <summary>
    /// Accept and decline of the licence page; the V2 screen adds a line under each.
    /// </summary>
    public partial class EulaButtonsPanel : UserControl
    {
        private readonly IEulaHandler _ui_proxy;

        public EulaButtonsPanel(IEulaHandler ui_proxy, EulaScreenVersion version, EulaButtonsPanelStyles styles)
        {
            _ui_proxy = ui_proxy;
            InitializeComponent();

            // styles is read without a check, so it can't be null, though any single style in it
            // may be null and leave that element unstyled.
            accept_btn.Style = decline_btn.Style = styles.Button;
            accept_text.Style = decline_text.Style = styles.Text;
            accept_sub_text.Style = decline_sub_text.Style = styles.Sub_text;
            // Any version other than V2 leaves the sub-lines at the visibility their XAML gives.
            if (version == EulaScreenVersion.V2)
            {
                accept_sub_text.Visibility = decline_sub_text.Visibility = Visibility.Visible;
            }
        }

        private void accept_btn_Click(object sender, RoutedEventArgs e)
        {
            // Reports the licence, not the terms, which use the agree and refuse calls of the
            // terms pages.
            _ui_proxy.user_agreed_to_eula();
        }

        private void decline_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_refused_eula();
        }
    }
}
