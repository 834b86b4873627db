using System.Windows;
using System.Windows.Controls;
using fenrivo.Abstractions;

namespace fenrivo.Components
{
    /// <summary>
    /// The buttons of a terms page: agree, decline, and the link for those who are already
    /// members.
    /// </summary>
    public partial class AgreementButtonsPanel : UserControl
    {
        private readonly ITermsHandler _ui_proxy;

        /// <summary>
        /// The rebranded form: one text style for the texts of the buttons and the link.
        /// </summary>
        public AgreementButtonsPanel(ITermsHandler ui_proxy, Style text_style, Style learn_more_text_style,
            Style ok_button_style, Style cancel_button_style, Style already_member_link_style, string product_name)
            : this(ui_proxy, product_name, learn_more_text_style, ok_button_style, cancel_button_style,
                text_style, learn_more_text_style, already_member_link_style, null)
        {
        }

        /// <summary>
        /// The shared form with a line that asks the user to decide.
        /// </summary>
        public AgreementButtonsPanel(ITermsHandler ui_proxy, string product_name, Style decide_text_style,
            Style member_clarification_text_style, Style agree_button_style, Style decline_button_style,
            Style button_text_style, Style button_clarification_text_style, Style already_member_link_style,
            Style decline_clarification_text_style)
            : this(ui_proxy, product_name, member_clarification_text_style, agree_button_style, decline_button_style,
                button_text_style, button_clarification_text_style, already_member_link_style, decline_clarification_text_style)
        {
            decide_text.Style = decide_text_style;
            decide_text.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The shared form. Without its own style, the decline clarification takes the agree one.
        /// </summary>
        public AgreementButtonsPanel(ITermsHandler ui_proxy, string product_name,
            Style member_clarification_text_style, Style agree_button_style, Style decline_button_style,
            Style button_text_style, Style button_clarification_text_style, Style already_member_link_style,
            Style decline_clarification_text_style)
        {
            _ui_proxy = ui_proxy;
            InitializeComponent();

            product_run.Text = product_name;
            member_text.Style = member_clarification_text_style;
            agree_btn.Style = agree_button_style;
            decline_btn.Style = decline_button_style;
            agree_text.Style = decline_text.Style = button_text_style;
            agree_clarification_text.Style = button_clarification_text_style;
            decline_clarification_text.Style = decline_clarification_text_style ?? button_clarification_text_style;
            login_link.Style = already_member_link_style;
        }

        private void agree_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_agreed_to_terms();
        }

        private void decline_btn_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.user_refused_terms();
        }

        private void login_link_Click(object sender, RoutedEventArgs e)
        {
            _ui_proxy.open_login_dialog(sender);
            e.Handled = true;
        }
    }
}
