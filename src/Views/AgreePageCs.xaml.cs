/*
 * Builds the consent-screen pages. The base constructor exposes the product name for binding,
 * loads the XAML, and then builds an AgreementButtonsPanel from styles in the page's resources. It
 * hands that panel to the base page's btn_panel_content, collapsing its member text unless the
 * caller asks for the full flow. The subclasses differ only in their type and in who picks the
 * flow: Cs2, Cs6 and Cs7 always pass false, and EulaTermsPage always passes true.
 */
using System.Windows;
using fenrivo.Abstractions;
using fenrivo.Components;
using fenrivo.Views.Base;

namespace fenrivo.Views
{
    /// <summary>
    /// The layout of the consent-screen variants that the file name forces (-csN); the full flow
    /// adds the login link for members.
    /// </summary>
    public partial class AgreePageCs : TermsDisplayPageBase
    {
        public string Product_name { get; }

        public AgreePageCs(ITermsHandler ui_proxy, bool isFullFlow) : base(ui_proxy)
        {
            Product_name = ui_proxy.product_name;
            // Set before InitializeComponent so bindings declared in the XAML resolve against this
            // page.
            DataContext = this;
            InitializeComponent();
            // FindResource has to come after InitializeComponent, because the styles live in
            // resources that the XAML loads. The same button style fills both button slots, and
            // the last argument is left null.
            var panel = new AgreementButtonsPanel(ui_proxy, ui_proxy.product_name,
                FindResource("BtnPanel_Shared_AlreadyMemberClarificationText") as Style,
                FindResource("NormetiaButton_Shared") as Style,
                FindResource("NormetiaButton_Shared") as Style,
                FindResource("BtnPanel_Shared_BtnText") as Style,
                FindResource("BtnPanel_Shared_Btn_ClarificationText") as Style,
                FindResource("LinkStyle_Shared_AlreadyMember") as Style, null);
            if (!isFullFlow)
            {
                // Collapsed rather than Hidden, so the member text takes no layout space either.
                panel.member_text.Visibility = Visibility.Collapsed;
            }
            // Assigned after the visibility change, so the page receives the finished panel.
            btn_panel_content = panel;
        }
    }

    public class AgreePageCs1 : AgreePageCs
    {
        public AgreePageCs1(ITermsHandler ui_proxy, bool isFullFlow) : base(ui_proxy, isFullFlow) { }
    }

    public class AgreePageCs2 : AgreePageCs
    {
        public AgreePageCs2(ITermsHandler ui_proxy) : base(ui_proxy, isFullFlow: false) { }
    }

    public class AgreePageCs3 : AgreePageCs
    {
        public AgreePageCs3(ITermsHandler ui_proxy, bool isFullFlow) : base(ui_proxy, isFullFlow) { }
    }

    public class AgreePageCs4 : AgreePageCs
    {
        public AgreePageCs4(ITermsHandler ui_proxy, bool isFullFlow) : base(ui_proxy, isFullFlow) { }
    }

    public class AgreePageCs5 : AgreePageCs
    {
        public AgreePageCs5(ITermsHandler ui_proxy, bool isFullFlow) : base(ui_proxy, isFullFlow) { }
    }

    public class AgreePageCs6 : AgreePageCs
    {
        public AgreePageCs6(ITermsHandler ui_proxy) : base(ui_proxy, isFullFlow: false) { }
    }

    public class AgreePageCs7 : AgreePageCs
    {
        public AgreePageCs7(ITermsHandler ui_proxy) : base(ui_proxy, isFullFlow: false) { }
    }

    /// <summary>
    /// The licence and the terms on one page (the eula_terms_combo experiment), with the member
    /// link.
    /// </summary>
    public class EulaTermsPage : AgreePageCs
    {
        public EulaTermsPage(ITermsHandler ui_proxy) : base(ui_proxy, isFullFlow: true) { }
    }
}
