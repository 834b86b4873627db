using System.Windows;
using fenrivo.Abstractions;
using fenrivo.Components;
using fenrivo.Views.Base;

namespace fenrivo.Views
{
    /// <summary>
    /// The licence and the terms on one page (the eula_terms_combo experiment).
    /// </summary>
    public partial class EulaTermsPage : TermsDisplayPageBase
    {
        public string Product_name { get; }

        public EulaTermsPage(ITermsHandler ui_proxy) : base(ui_proxy)
        {
            Product_name = ui_proxy.product_name;
            DataContext = this;
            InitializeComponent();
            btn_panel_content = new AgreementButtonsPanel(ui_proxy, ui_proxy.product_name,
                FindResource("BtnPanel_Shared_AlreadyMemberClarificationText") as Style,
                FindResource("NormetiaButton_Shared") as Style,
                FindResource("NormetiaButton_Shared") as Style,
                FindResource("BtnPanel_Shared_BtnText") as Style,
                FindResource("BtnPanel_Shared_Btn_ClarificationText") as Style,
                FindResource("LinkStyle_Shared_AlreadyMember") as Style, null);
        }
    }
}
