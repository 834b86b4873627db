/*
 * Builds the shared V2 agreement page. It binds to itself, copies the product name from the
 * handler, loads its XAML, then fills the inherited button panel slot with an
 * AgreementButtonsPanel styled from page resources.
 */
using fenrivo.Abstractions;
using fenrivo.Components;
using fenrivo.Views.Base;
using System.Windows;

namespace fenrivo.Views.Agreement
{
    /// <summary>
    /// Interaction logic for AgreePageSharedV2.xaml
    /// </summary>
    public partial class AgreePageSharedV2 : TermsDisplayPageBase
    {
        public string Product_name { get; set; }

        public AgreePageSharedV2(ITermsHandler ui_proxy) : base(ui_proxy)
        {
            this.DataContext = this;

            // Assigned before InitializeComponent so bindings read the name as the XAML loads.
            this.Product_name = ui_proxy.product_name;
            InitializeComponent();
            // FindResource needs the resources loaded by InitializeComponent and throws on a
            // missing key. A found resource that is not a Style becomes null through the as cast.
            // The same button style fills two slots.
            this.btn_panel_content = 
                new AgreementButtonsPanel(
                    ui_proxy, 
                    ui_proxy.product_name,
                    FindResource("BtnPanel_Shared_AlreadyMemberClarificationText")  as Style,
                    FindResource("NormetiaButton_Agreement_v2")                         as Style,
                    FindResource("NormetiaButton_Agreement_v2")                         as Style,
                    FindResource("BtnPanel_Shared_BtnText")                         as Style,
                    FindResource("BtnPanel_Shared_Btn_ClarificationText")           as Style,
                    FindResource("LinkStyle_Shared_AlreadyMember")                  as Style,
                    null);
        }
    }
}
